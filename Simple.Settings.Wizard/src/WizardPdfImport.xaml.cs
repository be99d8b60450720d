using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardPdfImport.xaml
    /// </summary>
    public partial class WizardPdfImport : UserControl
    {
        /// <summary>
        /// No instruction text is set on this page.
        /// </summary>
        public WizardPdfImport()
        {
            InitializeComponent();
        }
    }
}
