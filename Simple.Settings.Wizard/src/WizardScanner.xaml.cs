using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Simple.ScanControls.ISIS;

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

        /// <summary>
        /// The ISIS session of this page, opened on first use; it refuses without a licence.
        /// </summary>
        private ISISScan isisScan;

        private void IsisSelect_Click(object sender, RoutedEventArgs e)
        {
            RunIsis(() => isisScan.ScanSelect());
        }

        /// <summary>
        /// Shows the driver's settings and keeps them, as text, in the job's ISIS group.
        /// </summary>
        private void IsisSettings_Click(object sender, RoutedEventArgs e)
        {
            var isis = WizardReferences.UserSettingsRef.ConfigFile.Job.Isis;
            RunIsis(() =>
            {
                isisScan.ScannerSettings = isis.IsisScanSettings;
                isisScan.ScanSettings();
                isis.IsisScanSettings = isisScan.ScannerSettings;
            });
        }

        private void RunIsis(System.Action action)
        {
            try
            {
                if (isisScan == null)
                    isisScan = new ISISScan(Window.GetWindow(this));
                action();
            }
            catch (System.Exception ex)
            {
                new WizardErrorDialog(WizardReferences.UserSettingsRef.AppName, "ISIS scanning is not available: " + ex.Message) { Owner = Window.GetWindow(this) }.ShowDialog();
            }
        }
    }
}
