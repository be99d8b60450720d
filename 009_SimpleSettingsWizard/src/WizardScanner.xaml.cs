using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardScanner.xaml
    /// </summary>
    public partial class WizardScanner : UserControl
    {
        public WizardScanner()
        {
            this.InitializeComponent();
            // Sets the page's instruction text in code instead of XAML, so it can only be set
            // after InitializeComponent has created the Instructions element.
            this.Instructions.Text = "ISIS scanning is recommended because it is faster than " +
                 "TWAIN and lets you save settings with the job configuration file. " +
                 "Scan options can also be set from 'Scan' menu.";
        }
    }
}
