/*
 * Wizard page for image enhancement settings. The code-behind only loads the XAML and sets the
 * instruction text about skew, orientation and blank-page handling.
 */
using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardImageEnhancement.xaml
    /// </summary>
    public partial class WizardImageEnhancement : UserControl
    {
        public WizardImageEnhancement()
        {
            InitializeComponent();

            Instructions.Text = "Improve the quality of scanned images. Automatically correct skew, page orientation and other common issues. Detect and remove blank pages.";
        }
    }
}
