/*
 * Drives the wizard page where the user picks how an index field's text is matched: none, a
 * template pattern, or a dictionary. Reading MatchingTypes for the first time builds three route
 * options, and each option lists the follow-up pages it skips. Building them also registers the
 * options with the base route group, preselects one from the field's saved settings and asks the
 * wizard model to recalculate its lists. Selecting an option writes the match type and the two use
 * flags back to the shared IndexFieldSettings, and adds or removes the template and dictionary
 * steps. The page control itself only sets its instruction text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Simple.ControlLibrary.Wizard.Models;
using System.ComponentModel;

namespace Simple.Settings.Wizard
{
    internal class IndexFieldPage2VM : WizardStepViewModelBase<IndexFieldSettings>
    {
        /// <summary>
        /// Built once by CreateOptions and null until MatchingTypes is first read.
        /// </summary>
        private RouteOptionGroupViewModel<MatchingType> _MatchingTypes;

        public IndexFieldPage2VM(IndexFieldSettings i)
            : base(i)
        {
            this.IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "Index Field"; }
        }

        public override bool IsValid()
        {
            // A name made only of spaces trims to length zero, so it counts as empty and the step
            // is invalid.
            return (base.BusinessObject.IndexField.Name.Trim().Length > 0);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        public RouteOptionGroupViewModel<MatchingType> MatchingTypes
        {
            get
            {
                // The first read, normally from a binding, builds the options, subscribes to them
                // and runs the preselection, which can in turn add or remove steps in the wizard
                // model.
                if (_MatchingTypes == null)
                {
                    CreateOptions();
                }
                return _MatchingTypes;
            }
        }

        private List<Type> AddExistingTypes(List<Type> types)
        {
            if (base.RouteOptionGroup != null)
            {
                foreach (Type t in base.RouteOptionGroup.ViewTypesToSkip)
                {
                    types.Add(t);
                }
            }
            return types;
        }

        public void CreateOptions()
        {
            List<RouteOptionViewModel<MatchingType>> matchingOptions = new List<RouteOptionViewModel<MatchingType>>();
            RouteOptionViewModel<MatchingType> opt = null;
            
            // None
            opt = new RouteOptionViewModel<MatchingType>(MatchingType.None, 0);
            opt.ViewTypesToSkip = new List<Type>();
            // With None chosen, Barcode and OCR fields skip the template page, and any field whose
            // type is not List skips the dictionary page. For example, a Barcode field skips both
            // pages and a List field skips neither.
            if (base.BusinessObject.IndexField.Type == FieldType.Barcode.ToString() || base.BusinessObject.IndexField.Type == FieldType.OCR.ToString())
            {
                opt.ViewTypesToSkip.Add(typeof(IndexFieldTemplate));
            }

            if (base.BusinessObject.IndexField.Type != FieldType.List.ToString())
            {
                opt.ViewTypesToSkip.Add(typeof(IndexFieldDict));
            }
            matchingOptions.Add(opt);

            // Template
            opt = new RouteOptionViewModel<MatchingType>(MatchingType.Template, 1);
            opt.ViewTypesToSkip = new List<Type>();
            // Choosing Template always bypasses the dictionary page, and choosing Dictionary below
            // always bypasses the template page.
            opt.ViewTypesToSkip.Add(typeof(IndexFieldDict)); 
            matchingOptions.Add(opt);

            // Dict
            opt = new RouteOptionViewModel<MatchingType>(MatchingType.Dictionary, 2);
            opt.ViewTypesToSkip = new List<Type>();
            opt.ViewTypesToSkip.Add(typeof(IndexFieldTemplate));
            matchingOptions.Add(opt);

            foreach (var route in matchingOptions)
            {
                // Handlers are attached before the preselection loop, so selections made there
                // also pass through OptionChanged and update the settings and steps.
                route.PropertyChanged += this.OptionChanged;
            }

            // The base group takes IRouteOption items, so the typed options are copied into a list
            // of the interface type. The same option objects are shared with the UI group built
            // below.
            List<IRouteOption> roOption = new List<IRouteOption>();
            for (int index = 0; index < matchingOptions.Count; index++)
            {
                roOption.Add(matchingOptions[index]);
            }

            // Set the route option group
            base.SetRouteOptionGroup(roOption);

            // Now create the group for UI binding.
            _MatchingTypes = new RouteOptionGroupViewModel<MatchingType>("Text Matching Type")
            {
                RouteOptionViewModels = new System.Collections.ObjectModel.ReadOnlyCollection<RouteOptionViewModel<MatchingType>>(matchingOptions),
            };


            // Now check for currently set controls
            foreach (var mt in matchingOptions)
            {
                // Options are told apart by their display text, so these literals must match the
                // names the options report. None is preselected only when the template editor is
                // hidden, while Template and Dictionary follow the saved UsePattern and
                // UseDictionary flags.
                if (mt.DisplayName == "None" && base.BusinessObject.IsTemplateEditor == System.Windows.Visibility.Hidden)
                {
                    mt.IsSelected = true;
                    continue;
                }
                if (mt.DisplayName == "Template")
                {
                    if (base.BusinessObject.IndexField.UsePattern.Value)
                    {
                        mt.IsSelected = true;
                        continue;
                    }
                }
                if (mt.DisplayName == "Dictionary")
                {
                    if (base.BusinessObject.IndexField.UseDictionary.Value)
                    {
                        mt.IsSelected = true;
                        continue;
                    }
                }
            }

            // Runs last, after the preselection has had its chance to add or remove steps.
            base.BusinessObject.WizModel.RecalculateLists(true);

        }

        private void OptionChanged(object sender, PropertyChangedEventArgs e)
        {
            OptionViewModel<MatchingType> option = sender as OptionViewModel<MatchingType>;
            // Every property change on an option arrives here, but only a selected option acts, so
            // deselecting the previous choice changes nothing by itself.
            if (option.IsSelected)
            {
                // The stored match type comes from the option's own value, not from its display
                // text.
                base.BusinessObject.MatchType = option.GetValue();

                // Each branch sets both flags so pattern and dictionary are never on together, and
                // adds one follow-up step while removing the other. None clears both flags and puts
                // both steps back, so the None option alone decides which of them are skipped.
                if (base.BusinessObject.MatchType == MatchingType.Dictionary)
                {
                    base.BusinessObject.IndexField.UseDictionary = true;
                    base.BusinessObject.IndexField.UsePattern = false;

                    base.BusinessObject.WizModel.AddStep(typeof(IndexFieldDict));
                    base.BusinessObject.WizModel.RemoveStep(typeof(IndexFieldTemplate));
                }
                else if (base.BusinessObject.MatchType == MatchingType.Template)
                {
                    base.BusinessObject.IndexField.UsePattern = true;
                    base.BusinessObject.IndexField.UseDictionary = false;
                    

                    base.BusinessObject.WizModel.RemoveStep(typeof(IndexFieldDict));
                    base.BusinessObject.WizModel.AddStep(typeof(IndexFieldTemplate));
                }
                else
                {
                    base.BusinessObject.IndexField.UsePattern = false;
                    base.BusinessObject.IndexField.UseDictionary = false;

                    base.BusinessObject.WizModel.AddStep(typeof(IndexFieldDict));
                    base.BusinessObject.WizModel.AddStep(typeof(IndexFieldTemplate));
                }
            }
        }

    }


    /// <summary>
    /// Interaction logic for IndexFieldPage2.xaml
    /// </summary>
    public partial class IndexFieldPage2 : UserControl
    {
        public IndexFieldPage2()
        {
            // InitializeComponent must run first, because it creates the named Instructions
            // element assigned below.
            this.InitializeComponent();
            this.Instructions.Text = "Enter the field label and general indexing settings. If you are using a " +
                                       "database, select the corresponding field.";
        }
    }
}
