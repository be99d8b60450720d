/*
 * Shows the job's barcode types as a check list and writes the checked names back into the job
 * configuration. The constructor marks entries from the stored BarcodeType before binding the
 * window to the settings, and OK collects the checked names.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace Simple.Settings.Wizard
{
    public class BarcodeSelect : INotifyPropertyChanged
    {
        public string Name { get; set; }
        private Boolean? _IsSelected ;
        public Boolean? IsSelected
        {
            get { return _IsSelected; }
            // Raises the change notice after storing, so a bound check box shows the new state.
            set { _IsSelected = value; PropertyChanged.Notify(() => IsSelected); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
} 

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Check list of the barcode types of the job's engine; OK stores the checked ones in
    /// Barcode.BarcodeType (comma separated).
    /// </summary>
    public partial class SelectBarcodeScreen : Window
    {
        private UserSettings userSettings;

        public SelectBarcodeScreen(UserSettings u)
        {
            InitializeComponent();
            userSettings = u;
            u.BarcodeSetSelected(u.ConfigFile.Job.Barcode.BarcodeType);
            DataContext = u;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            var selected = new System.Collections.Generic.List<string>();
            foreach (BarcodeSelect type in userSettings.BarcodeTypes)
            {
                // The comparison with true skips both false and null entries.
                if (type.IsSelected == true)
                    selected.Add(type.Name);
            }
            // Checked names A and B give "A,B"; no checked entries give an empty string.
            userSettings.ConfigFile.Job.Barcode.BarcodeType = string.Join(",", selected);
            DialogResult = true;
        }
    }
}
