/*
 * Holds code-behind for two wizard screens: one loads the tables and fields of a DSN data source
 * into its table control, and one only sets the instruction text for defining field zones.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System;

namespace Simple.Settings.Wizard {
    //--------------------- DATA SOURCE SETTINGS SCREENS ---------------
    /// <summary>
    /// Interaction logic for DatasourceDsn.xaml
    /// </summary>

    public partial class DatasourceDsn : UserControl {
        public DatasourceDsn() {
            InitializeComponent();
            Instructions.Text = "Select DSN source";
        }

        private void cmdLoadDSN_Click(object sender, RoutedEventArgs e) {
            // A blank or whitespace-only DSN is ignored, and the previous load is left as it was.
            if (this.databaseDSN.DataSource.Trim().Length == 0) return;
            // Clearing the fields first keeps results from an earlier source from showing if this
            // load finds nothing.
            this.tableControl.TableFields = new Dictionary<string, List<string>>();
            this.tableControl.Fields = new List<string>();
            string source = this.databaseDSN.DataSource;
            source = Simple.FileFunctions.Folders.ReplaceDefaultSpecialFolders(source, WizardReferences.UserSettingsRef.ConfigFilePath);
            this.tableControl.LoadDsnDatabase(source, WizardReferences.GetActiveTables(),
                    WizardReferences.UserSettingsRef.ConfigFile.Job.Database.DataTable, false);
            // Clears the selection after loading, so no table is preselected.
            this.tableControl.Table = string.Empty;
            this.tableControl.TableSelectedIndex = -1;
        }
    }

    //------------------ FIELD SETTINGS SCREENS ----------------------
    /// <summary>
    /// Interaction logic for IndexFieldZones.xaml
    /// </summary>

    public partial class IndexFieldZones : UserControl {
        public IndexFieldZones() {
            InitializeComponent();
            Instructions.Text = "Use zones to define the search area for OCR, Barcode and OMR fields, " +
                                "or to enable automatic zooming for manual entry fields.";
        }
    }
}
