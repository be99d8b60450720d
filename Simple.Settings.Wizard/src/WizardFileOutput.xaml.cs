using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardFileOutput.xaml: the output folder, file type and export mode
    /// (WizardFileOutputVM).
    /// </summary>
    public partial class WizardFileOutput : UserControl
    {
        public WizardFileOutput()
        {
            InitializeComponent();
            Instructions.Text = "Select the output folder and file type, and what happens when an output file already exists.";
        }
    }
}
