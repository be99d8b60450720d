/*
 * Offers three data source types as wizard route options. Each option lists the page view types of
 * the other two types to skip. WizardTypes builds the option group the first time it is read and
 * registers the same options with the base route group. Every option's property changes go to
 * OptionChanged, which sets the flag that IsValid reports. Nothing here clears that flag.
 */
using System.Collections.Generic;
using Simple.ControlLibrary.Wizard.Models;
namespace Simple.Settings.Wizard
{
	// Selection of the data source type; each choice skips the pages of the other types
	class DatasourcePage1VM : WizardStepViewModelBase<DatasourceSettings>
	{
		private bool _OptionSelected = false;

		private RouteOptionGroupViewModel<DatasourceType> _WizardTypes;


		public DatasourcePage1VM(DatasourceSettings d)
			: base(d)
		{
			base.IsCurrentStep = true;
		}

		public override string DisplayName { get { return "Data Source"; } }

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);
		}

		public override bool IsValid()
		{
			// True once any option has reported a change while selected; a later deselection
			// leaves it true.
			return _OptionSelected;
		}

		public RouteOptionGroupViewModel<DatasourceType> WizardTypes
		{
			get
			{
				// The first read builds and registers the options; later reads reuse them, so
				// CreateOptions runs only once.
				if (_WizardTypes == null)
					CreateOptions();

				return _WizardTypes;
			}
		}

		void CreateOptions()
		{
			List<RouteOptionViewModel<DatasourceType>> routeOptions = new List<RouteOptionViewModel<DatasourceType>>();

			// create options - each option skips the pages of the other data source types
			//=========================================================
			routeOptions.Add(new RouteOptionViewModel<DatasourceType>(DatasourceType.SQLDatabase, 0) { ViewTypesToSkip = new List<System.Type> { typeof(DatasourceAccess), typeof(DatasourceDsn) } });
			routeOptions.Add(new RouteOptionViewModel<DatasourceType>(DatasourceType.MicrosoftAccess, 1) { ViewTypesToSkip = new List<System.Type> { typeof(DatasourceSql), typeof(DatasourceDsn) } });
			routeOptions.Add(new RouteOptionViewModel<DatasourceType>(DatasourceType.ODBCDataSource, 2) { ViewTypesToSkip = new List<System.Type> { typeof(DatasourceSql), typeof(DatasourceAccess) } });
			

			// wire up property changed
			//--------------------------------------------------------
			foreach (RouteOptionViewModel<DatasourceType> option in routeOptions)
			{
				// Subscribed before the group is exposed, so every selection change reaches
				// OptionChanged.
				option.PropertyChanged += OptionChanged;
			}

			// create route list
			List<IRouteOption> routeList = new List<IRouteOption>();
			// List<T> is not covariant, so the options are copied into a List<IRouteOption> for
			// SetRouteOptionGroup.
			for (int i = 0; i < routeOptions.Count; i++)
			{
				routeList.Add(routeOptions[i]);
			}
			this.SetRouteOptionGroup(routeList);

			// create command VM
			//============================================================
			this._WizardTypes = new RouteOptionGroupViewModel<DatasourceType>("Select Data Source Type")
			{
				RouteOptionViewModels = new System.Collections.ObjectModel.ReadOnlyCollection<RouteOptionViewModel<DatasourceType>>(routeOptions)
			};
		}
		void GetSelectedOption(RouteOptionViewModel<DatasourceType> option)
		{
		}
		void OptionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OptionViewModel<DatasourceType> option = sender as OptionViewModel<DatasourceType>;
			// Any property change on a selected option counts, not just a change of IsSelected.
			if (option.IsSelected)
			{
				// Some option must be checked before moving on
				_OptionSelected = true;
			}

		}
	}
}
