/*
 * First wizard step view model. It offers three input routes (scanner, folder, both) as an option
 * group and reports valid only once a route is picked or restored from a loaded config.
 * WizardTypes builds the group lazily through CreateOptions. Each option's change handler writes
 * the chosen type, the scan-input flag and the config type into the shared UserSettings. Each
 * option carries its own ViewTypesToSkip list of step types.
 */
using Simple.ControlLibrary.Wizard.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Simple.Settings.Wizard
{
    public class WizardPage1VM : WizardStepViewModelBase<UserSettings>
    {
        public WizardPage1VM(UserSettings u) : base(u)
        {
            IsCurrentStep = true;
        }

        /// <summary>
        /// Set when a route is chosen or restored from config and never cleared afterwards, so
        /// IsValid stays true after the first selection.
        /// </summary>
        bool _OptionSelected;



        /// <summary>
        /// required to get option group to output property
        /// </summary>
        RouteOptionGroupViewModel<WizardType> _WizardTypes;



        public override string DisplayName
        {
            get { return "Welcome to " + BusinessObject.AppName; }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }



        /// <summary>
        /// The step stays invalid until _OptionSelected has been set.
        /// </summary>
        public override bool IsValid()
        {
            return _OptionSelected;
        }



        /// <summary>
        /// Builds the group on first read and returns the cached one after that; a direct call to
        /// CreateOptions replaces it.
        /// </summary>
        public RouteOptionGroupViewModel<WizardType> WizardTypes
        {
            get
            {
                if (_WizardTypes == null)
                    CreateOptions();
                return _WizardTypes;
            }
        }

        public void CreateOptions()
        {
            var routeOptionViewModels = new List<RouteOptionViewModel<WizardType>>();

            // The Scanner route lists the file input and PDF import views under ViewTypesToSkip,
            // Folder lists only the scanner view, and Both has an empty list.
            routeOptionViewModels.Add(
                new RouteOptionViewModel<WizardType>(WizardType.Scanner, 0)
                {
                    ViewTypesToSkip = new List<Type>
                    {
                        typeof(WizardFileInput),
                        typeof(WizardPdfImport)
                    }
                });

            routeOptionViewModels.Add(
                new RouteOptionViewModel<WizardType>(WizardType.Folder, 1)
                {
                    ViewTypesToSkip = new List<Type>
                    {
                        typeof(WizardScanner),
                    }
                });

            routeOptionViewModels.Add(
                new RouteOptionViewModel<WizardType>(WizardType.Both, 2)
                {
                    ViewTypesToSkip = new List<Type>()
                });

            // Handlers are attached before the preselection below, so setting IsSelected there
            // also reaches OptionChanged if the option raises PropertyChanged.
            foreach (RouteOptionViewModel<WizardType> routeOptionViewModel in routeOptionViewModels)
            {
                routeOptionViewModel.PropertyChanged += OptionChanged;
            }

            // The same option objects are copied into an IRouteOption list for SetRouteOptionGroup
            // and also wrapped read-only for the bound group.
            var routeOptions = new List<IRouteOption>();
            for (int i = 0; i < routeOptionViewModels.Count; i++)
                routeOptions.Add(routeOptionViewModels[i]);

            SetRouteOptionGroup(routeOptions);

            _WizardTypes =
                new RouteOptionGroupViewModel<WizardType>("Input Type")
                {
                    RouteOptionViewModels = new ReadOnlyCollection<RouteOptionViewModel<WizardType>>(routeOptionViewModels)
                };

            // With a loaded config, the method selects the option whose display name matches the
            // stored WizType and returns at the first match. If nothing matches, no option is
            // selected and the step stays invalid.
            if (BusinessObject.IsConfigFileLoaded)
            {
                foreach (RouteOptionViewModel<WizardType> r in routeOptionViewModels)
                {
                    if (r.DisplayName == "Folder" && BusinessObject.WizType == WizardType.Folder)
                    {
                        r.IsSelected = true;
                        _OptionSelected = true;
                        BusinessObject.ConfigFile.Job.ConfigType = (int)WizardType.Folder;
                        return;
                    }

                    if (r.DisplayName == "Scanner" && BusinessObject.WizType == WizardType.Scanner)
                    {
                        r.IsSelected = true;
                        _OptionSelected = true;
                        BusinessObject.ConfigFile.Job.ConfigType = (int)WizardType.Scanner;
                        return;
                    }

                    if (r.DisplayName == "Both" && BusinessObject.WizType == WizardType.Both)
                    {
                        r.IsSelected = true;
                        _OptionSelected = true;
                        BusinessObject.ConfigFile.Job.ConfigType = (int)WizardType.Both;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Runs for any property change on any option, so it acts only when the sender is now
        /// selected; deselecting the old option changes nothing.
        /// </summary>
        void OptionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var selectedRadioButton = sender as RouteOptionViewModel<WizardType>;

            if (selectedRadioButton.IsSelected)
            {
                BusinessObject.WizType = selectedRadioButton.GetValue();

                // Only Folder clears ScanInput, while Scanner and Both set it to true; ConfigType
                // stores the chosen enum as an int.
                if (BusinessObject.WizType == WizardType.Folder)
                {
                    BusinessObject.ConfigFile.Job.Batch.ScanInput = false;
                    BusinessObject.ConfigFile.Job.ConfigType = (int)WizardType.Folder;
                }
                else if (BusinessObject.WizType == WizardType.Scanner)
                {
                    BusinessObject.ConfigFile.Job.Batch.ScanInput = true;
                    BusinessObject.ConfigFile.Job.ConfigType = (int)WizardType.Scanner;
                }
                else
                {
                    BusinessObject.ConfigFile.Job.Batch.ScanInput = true;
                    BusinessObject.ConfigFile.Job.ConfigType = (int)WizardType.Both;
                }

                _OptionSelected = true;

                // File types are enabled only for the Folder route, found by comparing the
                // option's display name with the enum name "Folder".
                if (selectedRadioButton.DisplayName == WizardType.Folder.ToString())
                    BusinessObject.IsFileTypesEnabled = true;
                else
                    BusinessObject.IsFileTypesEnabled = false;
            }
        }
    }
}
