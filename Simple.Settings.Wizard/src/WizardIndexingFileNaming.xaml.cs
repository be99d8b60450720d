/*
 * Code-behind for the file-naming wizard page: it loads the XAML and then sets the Instructions
 * text explaining how index fields name and organise output files.
 */
using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for IndexingFileNaming.xaml
    /// </summary>
    public partial class WizardIndexingFileNaming : UserControl
    {
        public WizardIndexingFileNaming()
        {
            InitializeComponent();

            Instructions.Text = "Index fields are used to label documents. Select the 'Folder' & 'Filename' boxes to organize & name output files using field types. Preview output file names below.";
        }
    }
}
