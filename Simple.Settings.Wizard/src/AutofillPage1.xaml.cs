using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Simple.ControlLibrary.Wizard.Models;
using Simple.FileFunctions;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// The autofill step: the database table looked up, the keys matched between its fields and
    /// the index fields, and how matches are taken.
    /// </summary>
    internal class AutofillPage1VM : WizardStepViewModelBase<AutofillSettings>
    {
        public AutofillPage1VM(AutofillSettings a) : base(a)
        {
            a.AutofillField.PropertyChanged += Autofill_PropertyChanged;
        }

        public override string DisplayName
        {
            get { return "Database Lookup"; }
        }

        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Tables of the lookup data source.
        /// </summary>
        public List<string> Tables
        {
            get
            {
                var source = WizardReferences.AutofillDatasource;
                return source == null ? new List<string>() : source.Keys.ToList();
            }
        }

        /// <summary>
        /// Fields of the lookup table.
        /// </summary>
        public List<string> Fields
        {
            get { return WizardCollections.GetAutofill(BusinessObject.AutofillField.MatchTable); }
        }

        /// <summary>
        /// Index fields, in the order of the key settings (SiKey1, SiKey2).
        /// </summary>
        public List<string> IndexFields
        {
            get { return BusinessObject.IndexField.FieldList.Select(f => f.Name).ToList(); }
        }

        /// <summary>
        /// Runs the data source wizard for the lookup source and table.
        /// </summary>
        public ICommand DatasourceCommand
        {
            get
            {
                return new SimpleCommand
                {
                    ExecuteDelegate = x =>
                    {
                        DatasourceMainWindow window = new DatasourceMainWindow(BusinessObject.AutofillField.MatchSource, BusinessObject.AutofillField.MatchTable);
                        window.ShowDialog();
                        if (window.IsCanceled)
                            return;
                        BusinessObject.AutofillField.MatchSource = window.Settings.Source;
                        BusinessObject.AutofillField.MatchTable = window.Settings.Table;
                    }
                };
            }
        }

        /// <summary>
        /// A new source is read again on the next use; its tables and fields are new lists.
        /// </summary>
        private void Autofill_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MatchSource")
            {
                WizardReferences.AutofillDatasource = null;
                OnPropertyChanged("Tables");
            }
            if (e.PropertyName == "MatchSource" || e.PropertyName == "MatchTable")
                OnPropertyChanged("Fields");
        }
    }

    /// <summary>
    /// Interaction logic for AutofillPage1.xaml
    /// </summary>
    public partial class AutofillPage1 : UserControl
    {
        public AutofillPage1()
        {
            InitializeComponent();
            Instructions.Text = "Select the database table that fills in index fields, and the key fields that find the record: the first index field(s) entered are matched with these table fields.";
        }
    }
}
