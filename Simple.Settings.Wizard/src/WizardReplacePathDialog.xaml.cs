using System.Windows;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Asks whether a path under a default folder is stored with the folder's keyword.
    /// </summary>
    public partial class WizardReplacePathDialog : Window
    {
        /// <summary>
        /// True when the user answered Yes.
        /// </summary>
        public bool Replace { get; private set; }

        public WizardReplacePathDialog(string appName)
        {
            InitializeComponent();
            Title = (string.IsNullOrEmpty(appName) ? "SimpleIndex" : appName) + " Configuration Wizard";
        }

        private void yes_Click(object sender, RoutedEventArgs e)
        {
            Replace = true;
            DialogResult = true;
        }
    }
}
