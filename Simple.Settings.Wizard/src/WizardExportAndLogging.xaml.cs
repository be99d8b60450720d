/*
 * Wizard page for export and logging options. Its code-behind only loads the XAML and sets the
 * instruction text describing the index log as a delimited text file of index field values.
 */
using System.Windows.Controls;
using Simple.ControlLibrary;
using Simple.FileFunctions;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardExportAndLogging.xaml
    /// </summary>
    public partial class WizardExportAndLogging : UserControl
    {
        public WizardExportAndLogging()
        {
            InitializeComponent();
            Instructions.Text = "Use the Index log to save index field values to " +
                                "delimited text file that can be imported into 'Excel' as well as many common applications and databases.";
 
        }

    }
}
