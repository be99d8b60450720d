using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// First step of the index field wizard: the field type. Types without a zone skip the zones
    /// step; types whose text is not matched skip the template and dictionary steps.
    /// </summary>
    internal class IndexFieldPage1VM : WizardStepViewModelBase<IndexFieldSettings>
    {
        private RouteOptionGroupViewModel<FieldType> _WizardTypes;

        /// <summary>
        /// Types whose text can be checked by a template or a dictionary.
        /// </summary>
        private static readonly List<FieldType> MatchedTypes = new List<FieldType> { FieldType.Text, FieldType.Numbers, FieldType.OCR, FieldType.Barcode, FieldType.List };

        /// <summary>
        /// Types that are read from, or zoomed to, a zone of the page.
        /// </summary>
        private static readonly List<FieldType> ZoneTypes = new List<FieldType> { FieldType.Text, FieldType.Numbers, FieldType.Date, FieldType.List, FieldType.OCR, FieldType.Barcode, FieldType.OMR };

        public IndexFieldPage1VM(IndexFieldSettings i) : base(i)
        {
        }

        public override string DisplayName
        {
            get { return "Field Type"; }
        }

        public override bool IsValid()
        {
            return WizardTypes.RouteOptionViewModels.Any(o => o.IsSelected);
        }

        /// <summary>
        /// Built on first read: the options, their skipped steps and the field's current type.
        /// </summary>
        public RouteOptionGroupViewModel<FieldType> WizardTypes
        {
            get
            {
                if (_WizardTypes == null)
                    CreateOptions();
                return _WizardTypes;
            }
        }

        private void CreateOptions()
        {
            var options = new List<RouteOptionViewModel<FieldType>>();
            foreach (FieldType type in Enum.GetValues(typeof(FieldType)))
            {
                var option = new RouteOptionViewModel<FieldType>(type, (int)type) { ViewTypesToSkip = new List<Type>() };
                if (!ZoneTypes.Contains(type))
                    option.ViewTypesToSkip.Add(typeof(IndexFieldZones));
                if (!MatchedTypes.Contains(type))
                {
                    option.ViewTypesToSkip.Add(typeof(IndexFieldTemplate));
                    option.ViewTypesToSkip.Add(typeof(IndexFieldDict));
                }
                option.PropertyChanged += OptionChanged;
                options.Add(option);
            }
            SetRouteOptionGroup(new List<IRouteOption>(options));
            _WizardTypes = new RouteOptionGroupViewModel<FieldType>("Field Type")
            {
                RouteOptionViewModels = new ReadOnlyCollection<RouteOptionViewModel<FieldType>>(options)
            };
            FieldType current;
            if (BusinessObject.IsEditMode && Enum.TryParse(BusinessObject.IndexField.Type, out current))
                options[(int)current].IsSelected = true;
        }

        private void OptionChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = (RouteOptionViewModel<FieldType>)sender;
            if (!option.IsSelected)
                return;
            BusinessObject.IndexField.Type = option.GetValue().ToString();
            BusinessObject.IsTemplateEditor = MatchedTypes.Contains(option.GetValue()) ? Visibility.Visible : Visibility.Hidden;
        }
    }

    /// <summary>
    /// Interaction logic for IndexFieldPage1.xaml
    /// </summary>
    public partial class IndexFieldPage1 : UserControl
    {
        public IndexFieldPage1()
        {
            InitializeComponent();
            Instructions.Text = "Select the type of the index field. The type decides how the field gets its value: typed, read from a zone by OCR, barcode or OMR, looked up, or generated.";
        }
    }
}
