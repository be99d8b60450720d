/*
 * Hosts the index-field settings wizard in a window. The constructor builds a WizardViewModel over
 * an IndexFieldSettings object that holds the given IndexField and Database. It registers five
 * pages in order (Page1, Page2, Zones, Template, Dict), and each page's view model shares that
 * same business object. It then sets the starting match type and places a WizardView in
 * wizardHost. When the view model raises RequestClose, ExitWizard records in IsCanceled whether
 * the wizard was canceled and closes the window, so callers read IsCanceled once the window has
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Simple.ControlLibrary.Wizard;
using Simple.ControlLibrary.Wizard.Models;
using Simple.ControlLibrary.Wizard.Views;
using Simple.Settings.Wizard.SettingsGroup;
using Simple.ControlLibrary.DatabaseControl;
using System.Windows.Media.Imaging;
using System.IO;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for IndexFieldMainWindow.xaml
    /// </summary>
    public partial class IndexFieldMainWindow : Window
    {
        #region Constructor and Destructor

        /// <summary>
        /// indexField must not be null: its Name decides edit mode, and in edit mode its
        /// UseDictionary and UsePattern values choose the match type.
        /// </summary>
        public IndexFieldMainWindow(IndexField indexField, Database databaseField)
        {
            InitializeComponent();

            #region  VVVVVVV DON'T MODIFY  VVVVVVV

            //define the view model that ties all wizard stuff together
            var viewModel = new WizardViewModel<IndexFieldSettings>();
            viewModel.BusinessObject.IndexField = indexField;
            viewModel.BusinessObject.DatabaseField = databaseField;

            // Gives the business object a back-reference to the wizard view model that owns it.
            viewModel.BusinessObject.WizModel = viewModel;
            // A field with a non-empty name is treated as an existing one, so the wizard opens in
            // edit mode; a null or empty name means a new field.
            if (!String.IsNullOrEmpty(viewModel.BusinessObject.IndexField.Name))
                viewModel.BusinessObject.IsEditMode = true;

            //create steps and initialize them with their respective view models
            var steps = new List<CompleteStep<IndexFieldSettings>>();

            var vm1 = new IndexFieldPage1VM(viewModel.BusinessObject);
            _ = vm1.WizardTypes;   //VERY IMPORTANT: This creates the option groups

            // Only the first step starts as visited; the other steps keep the default.
            var step1 = new CompleteStep<IndexFieldSettings>
            {
                ViewModel = vm1,
                ViewType = typeof(IndexFieldPage1),
                Visited = true
            };
            steps.Add(step1);

            var vm2 = new IndexFieldPage2VM(viewModel.BusinessObject);

            var step2 = new CompleteStep<IndexFieldSettings>
            {
                ViewModel = vm2,
                ViewType = typeof(IndexFieldPage2),
            };
            steps.Add(step2);

            var vm3 = new IndexFieldZonesVM(viewModel.BusinessObject);

            var step3 = new CompleteStep<IndexFieldSettings>
            {
                ViewModel = vm3,
                ViewType = typeof(IndexFieldZones),
            };

            steps.Add(step3);

            var vm4 = new IndexFieldTemplateVM(viewModel.BusinessObject);

            var step4 = new CompleteStep<IndexFieldSettings>
            {
                ViewModel = vm4,
                ViewType = typeof(IndexFieldTemplate),
            };

            steps.Add(step4);

            var vm5 = new IndexFieldDictVM(viewModel.BusinessObject);

            var step5 = new CompleteStep<IndexFieldSettings>
            {
                ViewModel = vm5,
                ViewType = typeof(IndexFieldDict),
            };

            steps.Add(step5);

            //tell the wizard about the steps
            viewModel.ProvideSteps(steps);
            // ExitWizard casts the sender to WizardViewModel<IndexFieldSettings>, so this event
            // must be raised with the view model itself as sender.
            viewModel.RequestClose += new EventHandler(ExitWizard);
            #endregion

            if (viewModel.BusinessObject.IsEditMode)
            {
                viewModel.RecalculateLists(false); //initialize the WizardType observable collections

                // Dictionary is checked first, so a field with both UseDictionary and UsePattern
                // true opens as Dictionary, not Template.
                if (indexField.UseDictionary.Value)
                    viewModel.BusinessObject.MatchType = MatchingType.Dictionary;
                else if (indexField.UsePattern.Value)
                    viewModel.BusinessObject.MatchType = MatchingType.Template;
                else
                    viewModel.BusinessObject.MatchType = MatchingType.None;
            }
            else
            {
                viewModel.BusinessObject.MatchType = MatchingType.None;
            }

            #region VVVVVVV DON'T MODIFY  VVVVVVV
            var wizardView = new WizardView
            {
                DataContext = viewModel,
                Width = 640,
                Height = 500
            };

            wizardHost.Children.Add(wizardView);
            #endregion

            try
            {
                #region load the icon

                // The icon is optional: it is loaded only when logo.ico sits in the application
                // base directory, and any failure below is swallowed so the window keeps its
                // default icon.
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico")))
                {
                    var iconUri = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico"));
                    this.Icon = BitmapFrame.Create(iconUri);
                }

                #endregion
            }
            catch
            { }
        }

        #endregion

        #region Methods
        public bool IsCanceled { get; private set; }

        public void ExitWizard(object sender, EventArgs e)
        {
            WizardViewModel<IndexFieldSettings> viewModel = (WizardViewModel<IndexFieldSettings>)sender;
            // Only an exact true counts as canceled; any other value leaves IsCanceled false.
            if (viewModel.Canceled == true)
            {
                IsCanceled = true;
            }
            else
            {
                IsCanceled = false;

            }

            // IsCanceled is set before closing, so its value is already final by the time the
            // window is gone.
            this.Close();
        }
        #endregion
    }
}
