/*
 * Wizard step over UserSettings that marks itself current when built and adds no condition for
 * moving on, unlike the basic indexing step, which needs at least one index field.
 */
using System.ComponentModel;
using Simple.ControlLibrary.Wizard.Models;
using Simple.FileFunctions;
namespace Simple.Settings.Wizard
{
	class WizardIndexingAndFileNamingVMAdv : WizardStepViewModelBase<UserSettings>
	{
		public WizardIndexingAndFileNamingVMAdv(UserSettings u)
			: base(u)
		{
			base.IsCurrentStep = true;
		}

		
		public override string DisplayName
		{
			get { return "Advanced Indexing Settings"; }
		}
		public override bool IsValid()
		{
			// This step never blocks moving on; its settings have no required value.
			return true;
		}
		/// <summary>
		/// Only forwards to the base; this step adds no handling of its own.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);
		}

	}
}
