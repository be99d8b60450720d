using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Simple.ControlLibrary.Wizard;
using Simple.ControlLibrary.Wizard.Views;
using Simple.FileFunctions;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// The job configuration wizard: creates a configuration, or edits the one in the file given,
    /// and offers to save it when finished.
    /// </summary>
    public partial class SettingsWizard : Window
    {
        #region Declarations
        private WizardViewModel<UserSettings> viewModel;

        /// <summary>
        /// The configuration file after the wizard has closed: the file saved to, else the file
        /// the wizard was opened with (empty when neither).
        /// </summary>
        public string SavedConfigFile { get; private set; }
        #endregion

        #region Constructor
        public SettingsWizard() : this(string.Empty)
        {
        }

        public SettingsWizard(string fileName)
        {
            InitializeComponent();
            SavedConfigFile = fileName ?? string.Empty;

            viewModel = new WizardViewModel<UserSettings>();
            UserSettings settings = viewModel.BusinessObject;
            settings.AppName = Reg32.GetOEMName("SimpleIndex");
            Title = settings.AppName + " Configuration Wizard";
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    settings.LoadConfigFile(fileName);
                }
                catch (Exception ex)
                {
                    new WizardErrorDialog(settings.AppName, "Cannot read the configuration file " + fileName + ": " +
                        (ex.InnerException != null ? ex.InnerException.Message : ex.Message)).ShowDialog();
                }
            }

            // The pages and lists reach the settings through this reference; tables read for an
            // earlier configuration are forgotten.
            WizardReferences.UserSettingsRef = settings;
            WizardReferences.AutofillDatasource = null;
            settings.LoadDataSource();

            var vm1 = new WizardPage1VM(settings);
            _ = vm1.WizardTypes;   // creates the route options, so the route skips by the input type
            var steps = new List<CompleteStep<UserSettings>>
            {
                new CompleteStep<UserSettings> { ViewModel = vm1, ViewType = typeof(WizardPage1), Visited = true },
                new CompleteStep<UserSettings> { ViewModel = new WizardScannerVM(settings), ViewType = typeof(WizardScanner) },
                new CompleteStep<UserSettings> { ViewModel = new WizardFileInputVM(settings), ViewType = typeof(WizardFileInput) },
                new CompleteStep<UserSettings> { ViewModel = new WizardPdfImportVM(settings), ViewType = typeof(WizardPdfImport) },
                new CompleteStep<UserSettings> { ViewModel = new WizardImageEnhancementVM(settings), ViewType = typeof(WizardImageEnhancement) },
                new CompleteStep<UserSettings> { ViewModel = new WizardIndexingAndFileNamingVM(settings), ViewType = typeof(WizardIndexingFileNaming) },
                new CompleteStep<UserSettings> { ViewModel = new WizardIndexingAndFileNamingVMAdv(settings), ViewType = typeof(WizardIndexingFileNamingAdv) },
                new CompleteStep<UserSettings> { ViewModel = new WizardZoneOcrVM(settings), ViewType = typeof(WizardZoneOcr) },
                new CompleteStep<UserSettings> { ViewModel = new WizardFileOutputVM(settings), ViewType = typeof(WizardFileOutput) },
                new CompleteStep<UserSettings> { ViewModel = new WizardExportAndLoggingVM(settings), ViewType = typeof(WizardExportAndLogging) },
                new CompleteStep<UserSettings> { ViewModel = new WizardDatabaseVM(settings), ViewType = typeof(WizardDatabase) },
                new CompleteStep<UserSettings> { ViewModel = new WizardCompleteVM(settings), ViewType = typeof(WizardComplete) }
            };
            viewModel.ProvideSteps(steps);
            viewModel.RequestClose += new EventHandler(ExitWizard);

            wizHost.Children.Add(new WizardView { DataContext = viewModel, Width = 820, Height = 580 });

            try
            {
                // The icon is optional: logo.ico in the application folder.
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico")))
                    Icon = BitmapFrame.Create(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico")));
            }
            catch
            { }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Finish offers to save (its Cancel keeps the wizard open); Cancel closes without saving.
        /// </summary>
        public void ExitWizard(object sender, EventArgs e)
        {
            if (!viewModel.Canceled)
            {
                WizardSaveDialog dlg = new WizardSaveDialog(viewModel.BusinessObject) { Owner = this };
                if (dlg.ShowDialog() != true)
                    return;
                if (!string.IsNullOrEmpty(dlg.SavedFileName))
                    SavedConfigFile = dlg.SavedFileName;
            }
            Close();
        }
        #endregion
    }
}
