/*
 * Builds a one-step settings wizard window for autofill configuration. The constructor copies the
 * given autofill, database and index settings and the config path into the wizard view model's
 * business object. It then registers a single step backed by AutofillPage1VM and the AutofillPage1
 * view, and hosts a 640x480 WizardView in wizHost. When the view model raises RequestClose,
 * ExitWizard records whether the user cancelled and closes the window, so callers read IsCancelled
 * once the window has closed.
 */
using Simple.ControlLibrary.Wizard;
using Simple.ControlLibrary.Wizard.Models;
using Simple.ControlLibrary.Wizard.Views;
using Simple.Settings.Wizard.SettingsGroup;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for AutofillMainWindow.xaml
    /// </summary>
    public partial class AutofillMainWindow : Window
    {
        #region Declarations

        /// <summary>
        /// Stays false unless ExitWizard finds the view model's Canceled flag set.
        /// </summary>
        private bool _IsCancelled = false;
        /// <summary>
        /// Set to true if the user cancels the wizard.
        /// </summary>
        public bool IsCancelled { get { return _IsCancelled; } private set { _IsCancelled = value; } }

        #endregion
    
        #region Constructor

        public AutofillMainWindow(Autofill autofillField, Database databaseField, Index indexField, string configPath = "")

        {
            InitializeComponent();


            // The business object is filled before any step view model is created, so the page
            // starts from the passed-in settings.
            var viewModel = new WizardViewModel<AutofillSettings>();
            viewModel.BusinessObject.AutofillField = autofillField;
            viewModel.BusinessObject.DatabaseField = databaseField;
            viewModel.BusinessObject.IndexField = indexField;
            viewModel.BusinessObject.ConfigFilePath = configPath;
            var steps = new List<CompleteStep<AutofillSettings>>();

            // The page view model is built around the business object that already holds the
            // fields set above.
            var vm1 = new AutofillPage1VM(viewModel.BusinessObject);
            // The only step is marked visited from the start.
            var newStep1 = new CompleteStep<AutofillSettings>()
            {
                ViewModel = vm1,
                ViewType = typeof(AutofillPage1),
                Visited = true
            };
            steps.Add(newStep1);

            // Hands the one-step list to the wizard; RequestClose is hooked next so that
            // ExitWizard runs when the wizard asks to close.
            viewModel.ProvideSteps(steps);
            viewModel.RequestClose += new EventHandler(ExitWizard);

            var wizardView = new WizardView
            {
                DataContext = viewModel,
                Width = 640d,
                Height = 480d

            };

            //Add the wizard view to the window.
            wizHost.Children.Add(wizardView);

            try
            {
                // The icon is loaded only if logo.ico exists in the application's base directory;
                // any error while creating the frame is ignored and the window keeps its default
                // icon.
                if (File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"logo.ico")))
                {
                    Uri iconUri = new Uri(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"logo.ico"));
                    Icon = System.Windows.Media.Imaging.BitmapFrame.Create(iconUri);
                }
            }
            catch
            {

            }

        }
        #endregion




        public void ExitWizard(object sender, EventArgs e)
        {
            // The cast expects the sender to be the wizard view model subscribed in the
            // constructor; any other sender type throws InvalidCastException.
            var currentVM = (WizardViewModel<AutofillSettings>)sender;

            if (currentVM.Canceled)
            {
                IsCancelled = true;
            }

            this.Close();
        }

    }
}
