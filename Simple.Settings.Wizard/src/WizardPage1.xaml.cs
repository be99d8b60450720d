/*
 * Code-behind for the welcome page: it builds the instruction text when constructed, opening with
 * the OEM name returned for "SimpleIndex" and then explaining the Scanner, Folder and Both input
 * choices.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Simple.ControlLibrary.Wizard.Models;
using Simple.Settings.Wizard.SettingsGroup;
using Simple.ControlLibrary.Wizard.Views;
using Simple.FileFunctions;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardPage1.xaml
    /// </summary>
    public partial class WizardPage1 : UserControl
    {
        #region Construction and Destructions

        public WizardPage1()
        {
            InitializeComponent();

            // Read once when the page is created; the returned name is placed as-is at the start
            // of the first sentence.
            string oem = Reg32.GetOEMName("SimpleIndex");
            StringBuilder text = new StringBuilder();
            text.AppendLine(oem + " uses job configuration files that define input, processing and export settings for a batch. The wizard will guide you through the configuration process");
            // The empty line separates the two paragraphs in Instructions.
            text.AppendLine();
            text.AppendLine("Select 'Scanner' to scan new files when you run the job, 'Folder' to import existing files, or 'Both' scan and import.");

            Instructions.Text = text.ToString();

        }

        #endregion
    }
}
