using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardIndexingFileNamingAdv.xaml: the barcode and numbering settings
    /// of the index fields (WizardIndexingAndFileNamingVMAdv).
    /// </summary>
    public partial class WizardIndexingFileNamingAdv : UserControl
    {
        public WizardIndexingFileNamingAdv()
        {
            InitializeComponent();
            Instructions.Text = "Set how barcodes are read for barcode fields and how automatic numbers are counted.";
        }
    }
}
