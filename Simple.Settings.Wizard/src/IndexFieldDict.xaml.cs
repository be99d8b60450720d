using System.Windows.Controls;
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Dictionary step of the index field wizard: the list the field's text is matched against.
    /// </summary>
    internal class IndexFieldDictVM : WizardStepViewModelBase<IndexFieldSettings>
    {
        public IndexFieldDictVM(IndexFieldSettings i) : base(i)
        {
        }

        public override string DisplayName
        {
            get { return "Dictionary"; }
        }

        /// <summary>
        /// A dictionary match needs a dictionary file.
        /// </summary>
        public override bool IsValid()
        {
            return BusinessObject.IndexField.DictFile.Trim().Length > 0;
        }
    }

    /// <summary>
    /// Interaction logic for IndexFieldDict.xaml
    /// </summary>
    public partial class IndexFieldDict : UserControl
    {
        public IndexFieldDict()
        {
            InitializeComponent();
            Instructions.Text = "Select the dictionary file (one entry per line, or a database source) the field's value is matched against, and how many errors a match may have.";
        }
    }
}
