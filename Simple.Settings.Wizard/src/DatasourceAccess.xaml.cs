/*
 * Access database page of the data source wizard. Browse writes the chosen file into the Source of
 * the DatasourceSettings held by the DatasourceStepVM in DataContext, and load fills the table
 * control from that file, passing the current Table. Both handlers expand the path against the
 * configuration file path before using it.
 */
using System.Windows;
using System.Windows.Controls;
using Simple.ControlLibrary;
using Simple.FileFunctions;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for DatasourceAccess.xaml
    /// </summary>
    public partial class DatasourceAccess : UserControl
    {
        public DatasourceAccess()
        {
            InitializeComponent();
            Instructions.Text = "Select the Microsoft Access database file (.mdb or .accdb), then load its tables and select one.";
        }

        private DatasourceSettings Settings
        {
            // DataContext has to be a DatasourceStepVM before either button is used, or this cast
            // fails.
            get { return ((DatasourceStepVM)DataContext).BusinessObject; }
        }

        private void cmdBrowse_Click(object sender, RoutedEventArgs e)
        {
            string file = Dialogs.OpenDialog(Folders.ReplaceDefaultSpecialFolders(Settings.Source, WizardReferences.UserSettingsRef.ConfigFilePath),
                "Access Database (*.mdb;*.accdb)|*.mdb;*.accdb|All Files (*.*)|*.*", ".mdb");
            // An empty path leaves Source as it was.
            if (file.Length > 0)
                Settings.Source = file;
        }

        private void cmdLoadAccess_Click(object sender, RoutedEventArgs e)
        {
            // A blank source leaves the current table list as it is.
            if (Settings.Source.Trim().Length == 0)
                return;
            // Source keeps its stored form. Only the path passed to the control is expanded.
            tableControl.LoadAccessDatabase(Folders.ReplaceDefaultSpecialFolders(Settings.Source, WizardReferences.UserSettingsRef.ConfigFilePath), Settings.Table);
        }
    }
}
