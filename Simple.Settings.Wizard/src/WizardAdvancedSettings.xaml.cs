using System.Windows;
using Simple.Settings.Wizard.SettingsGroup;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// The advanced settings of the job, one tab per AdvancedSettingsType. Edits go straight
    /// into the configuration.
    /// </summary>
    public partial class WizardAdvancedSettings : Window
    {
        public WizardAdvancedSettings(UserSettings u, AdvancedSettingsType section = AdvancedSettingsType.BatchIndexing)
        {
            InitializeComponent();
            DataContext = u;
            Title = u.AppName + " Advanced Settings";
            sections.SelectedIndex = (int)section;
        }

        /// <summary>
        /// A new PDF password replaces the saved one.
        /// </summary>
        private void ok_Click(object sender, RoutedEventArgs e)
        {
            if (pdfPassword.Password.Length > 0)
            {
                Search search = ((UserSettings)DataContext).ConfigFile.Job.Search;
                search.PdfPassword = pdfPassword.Password;
            }
            DialogResult = true;
        }
    }
}
