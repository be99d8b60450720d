/*
 * Wizard page for full-page and zone OCR options. Besides setting the instruction text, it opens a
 * modal SpaceTrimDialog seeded with the job's current space trim type. The chosen value is written
 * back to the shared job configuration only when the dialog returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardZoneOcr.xaml
    /// </summary>
    public partial class WizardZoneOcr : UserControl
    {

        public WizardZoneOcr()
        {
            InitializeComponent();

            Instructions.Text = "Enable full-page OCR and configure options for Zone OCR.";
        }

        private void SetTrim_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is owned by the window that contains this page, is centred on it, and
            // takes its icon.
            SpaceTrimDialog dialog = new SpaceTrimDialog(WizardReferences.UserSettingsRef.ConfigFile.Job.Advanced.SpaceTrimType)
                                    {
                                        Owner = Window.GetWindow(this),
                                        Icon = (Window.GetWindow(this)).Icon,
                                        WindowStartupLocation = WindowStartupLocation.CenterOwner

                                    };

            // Cancelling or closing the dialog gives false or null, and SpaceTrimType keeps its
            // previous value.
            bool? result = dialog.ShowDialog();
            if (result == true && result != null)
            {
                WizardReferences.UserSettingsRef.ConfigFile.Job.Advanced.SpaceTrimType =
                    dialog.TrimValue;
            }
        }


    }
}
