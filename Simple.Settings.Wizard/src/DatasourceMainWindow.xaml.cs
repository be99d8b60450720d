using System;
using System.Collections.Generic;
using System.Windows;
using Simple.ControlLibrary.Wizard;
using Simple.ControlLibrary.Wizard.Models;
using Simple.ControlLibrary.Wizard.Views;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// A step of the data source wizard that needs a data source before it may finish.
    /// </summary>
    internal class DatasourceStepVM : WizardStepViewModelBase<DatasourceSettings>
    {
        private readonly string _DisplayName;

        public DatasourceStepVM(DatasourceSettings d, string displayName) : base(d)
        {
            _DisplayName = displayName;
        }

        public override string DisplayName
        {
            get { return _DisplayName; }
        }

        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(BusinessObject.Source);
        }
    }

    /// <summary>
    /// The data source wizard: the kind of database, then the page that picks a source and table
    /// of that kind. After Finish, Settings holds the source and table.
    /// </summary>
    public partial class DatasourceMainWindow : Window
    {
        public DatasourceMainWindow(string source, string table)
        {
            InitializeComponent();

            var viewModel = new WizardViewModel<DatasourceSettings>();
            Settings = viewModel.BusinessObject;
            Settings.Source = source ?? string.Empty;
            Settings.Table = table ?? string.Empty;

            var vm1 = new DatasourcePage1VM(Settings);
            _ = vm1.WizardTypes;   // creates the route options, so each kind skips the other pages
            viewModel.ProvideSteps(new List<CompleteStep<DatasourceSettings>>
            {
                new CompleteStep<DatasourceSettings> { ViewModel = vm1, ViewType = typeof(DatasourcePage1), Visited = true },
                new CompleteStep<DatasourceSettings> { ViewModel = new DatasourceStepVM(Settings, "SQL Database"), ViewType = typeof(DatasourceSql) },
                new CompleteStep<DatasourceSettings> { ViewModel = new DatasourceStepVM(Settings, "Microsoft Access"), ViewType = typeof(DatasourceAccess) },
                new CompleteStep<DatasourceSettings> { ViewModel = new DatasourceStepVM(Settings, "ODBC Data Source"), ViewType = typeof(DatasourceDsn) }
            });
            viewModel.RequestClose += (s, e) =>
            {
                IsCanceled = viewModel.Canceled;
                Close();
            };
            wizHost.Children.Add(new WizardView { DataContext = viewModel, Width = 640, Height = 480 });
        }

        public DatasourceSettings Settings { get; private set; }

        /// <summary>
        /// True unless the wizard was finished.
        /// </summary>
        public bool IsCanceled { get; private set; } = true;
    }
}
