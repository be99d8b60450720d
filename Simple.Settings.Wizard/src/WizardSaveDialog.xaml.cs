/*
 * Provides two wizard dialogs: one offers to save the current settings' config file and records
 * where it was saved, the other only shows an error message. Both load logo.ico from the
 * application's base directory when it exists and ignore any failure doing so. Both show
 * "SimpleIndex" in the title when no app name is given.
 */
using System.Windows;
using Simple.Settings.Wizard;
using System.IO;
using System;

namespace Simple.Settings.Wizard {
    /// <summary>
    /// Interación lógica para WizardSaveDialog.xaml
    /// </summary>
    public partial class WizardSaveDialog : Window {
        UserSettings userSettings;
        public string SavedFileName = string.Empty;

        public WizardSaveDialog(UserSettings u){
            this.InitializeComponent();
            try {
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico"))) {
                    Uri iconUri = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico"));
                    this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(iconUri);
                }
            }
            catch { }
            // With no settings the dialog closes at once, before any binding or text is set up.
            if (u == null) { this.Close(); return; }
            userSettings = u;
            DataContext = userSettings;
            string appName="SimpleIndex";
            if (!string.IsNullOrEmpty(u.AppName)) appName = userSettings.AppName;
            this.Title = appName + " Configuration Wizard";
            this.messageText.Text = "Save " + appName + " Configuration File?";
        }
        private void closeDialog_Click(object sender, RoutedEventArgs e){
            // Closing also reports true, so callers tell it apart from a save only by
            // SavedFileName still being empty.
            DialogResult = true;
            Close();
        }
        private void saveConfigFile_Click(object sender, RoutedEventArgs e){
            // When the save fails the dialog stays open, so the user can try again or cancel.
            if (userSettings.SaveConfigFile("", true)) {
                SavedFileName = userSettings.ConfigFilePath;
                DialogResult = true;
                Close();
            }
        }
        private void cancelDialog_Click(object sender, RoutedEventArgs e)    {
            DialogResult = false;
            Close();
        }
    }
    /// <summary>
    /// Interación lógica para WizardErrorDialog.xaml
    /// </summary>
    public partial class WizardErrorDialog : Window{
        public string AppName { get; set; }
        public WizardErrorDialog(string appName, string errorMessage){
            this.InitializeComponent();
            try {
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico"))) {
                    Uri iconUri = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.ico"));
                    this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(iconUri);
                }
            }
            catch { }
            AppName = "SimpleIndex";
            if (!string.IsNullOrEmpty(appName)) AppName = appName;
            this.Title = AppName + " Configuration Wizard";
            this.messageText.Text = errorMessage;
        }
        private void closeDialog_Click(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}
