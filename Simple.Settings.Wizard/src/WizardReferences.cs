/*
 * Loads maps of table name to field names from the databases named in the current job settings,
 * and keeps one cached map per use so wizard screens share them. The three properties each fill
 * their cache on first read through LoadDataSource, so UserSettingsRef must be set before any of
 * them is read. Assigning null to a property makes the next read load it again. LoadDataSource
 * picks an Access, SQL-provider or DSN load from the shape of the data source string, and it
 * returns null after showing a message box when no fields come back.
 */
using System.Collections.Generic;
using System.Windows;
using Simple;
using Simple.FileFunctions;

namespace Simple.Settings.Wizard {
    public static class WizardReferences {
        /// <summary>
        /// Every property getter, LoadDataSource and GetActiveTables read the job settings through
        /// this reference, so it has to be assigned first.
        /// </summary>
        public static UserSettings UserSettingsRef;

        static Dictionary<string, List<string>> _AutofillDatasource;
        public static Dictionary<string, List<string>> AutofillDatasource {
            get {
                // A failed load also returns null, so a failure is tried again, and its message
                // box shown again, on every later read.
                if (_AutofillDatasource == null) {
                    _AutofillDatasource = LoadDataSource(UserSettingsRef.ConfigFile.Job.Autofill.MatchSource,
                          null, UserSettingsRef.ConfigFile.Job.Autofill.MatchTable);
                }
                return _AutofillDatasource;
            }
            set { _AutofillDatasource = value; }
        }
        static Dictionary<string, List<string>> _FieldMappingsDatasource;
        public static Dictionary<string, List<string>> FieldMappingsDatasource {
            get {
                if (_FieldMappingsDatasource == null) {
                    _FieldMappingsDatasource = LoadDataSource(UserSettingsRef.ConfigFile.Job.Database.DataSource,
                          null, UserSettingsRef.ConfigFile.Job.Database.DataTable);
                }
                return _FieldMappingsDatasource;
            }
            set { _FieldMappingsDatasource = value; }
        }
        static Dictionary<string, List<string>> _BatchMappingsDatasource;
        public static Dictionary<string, List<string>> BatchMappingsDatasource {
            get {
                if (_BatchMappingsDatasource == null) {
                    // Uses the same connection as FieldMappingsDatasource but reads the batch log
                    // table instead of the data table.
                    _BatchMappingsDatasource = LoadDataSource(UserSettingsRef.ConfigFile.Job.Database.DataSource,
                          null, UserSettingsRef.ConfigFile.Job.Log.BatchLogTable);
                }
                return _BatchMappingsDatasource;
            }
            set { _BatchMappingsDatasource = value; }
        }

        public static Dictionary<string, List<string>> LoadDataSource(string dataSource, 
              Simple.ControlLibrary.DatabaseControl.DatabaseTableFields tableControl = null, string selectedTable = "") {
            // An empty data source gives null with no message, which the property getters treat as
            // not yet loaded.
            if (dataSource.Length == 0) return null;
            // A control that last connected to a different, non-empty connection string is swapped
            // for a fresh one, so its fields from the other source are not returned; a control
            // that never connected is kept.
            if (tableControl != null && tableControl.LastConnectionString != dataSource && !string.IsNullOrEmpty(tableControl.LastConnectionString))
                tableControl = new Simple.ControlLibrary.DatabaseControl.DatabaseTableFields();
            if (tableControl == null) tableControl = new Simple.ControlLibrary.DatabaseControl.DatabaseTableFields();
            // Special-folder placeholders are resolved against the config file path; the Access
            // and DSN branches use this resolved path, while the SQL branch passes the raw string.
            string source = Folders.ReplaceDefaultSpecialFolders(dataSource, UserSettingsRef.ConfigFilePath);
            // The extension test ignores case, so a path ending in ".MDB" or ".Accdb" also takes
            // the Access branch.
            if (dataSource.ToLower().EndsWith(".mdb") || dataSource.ToLower().EndsWith(".accdb")) {
                tableControl.LoadAccessDatabase(source, selectedTable);
                if (!ConnectFailed(tableControl)) {
                    return tableControl.TableFields;
                }
                MessageBox.Show("Invalid data source: " + source, "Cannot Connect to Database");
            }
            else if (dataSource.Contains(tableControl.ProviderMYSQL51) || dataSource.Contains(tableControl.ProviderMYSQL35)
                  || dataSource.Contains(tableControl.ProviderORACLE)
                  || dataSource.Contains(tableControl.ProviderSQLOleDB)
                  || dataSource.Contains(tableControl.ProviderSQLNative)) {
                // Any connection string that contains one of the known provider names is loaded as
                // SQL, limited to the job's active tables.
                tableControl.LoadSqlDatabase(dataSource, GetActiveTables(), selectedTable);
                if (!ConnectFailed(tableControl)) {
                    return tableControl.TableFields;
                }
                MessageBox.Show("Invalid data source: " + dataSource, "Cannot Connect to Database");
            }
            else {
                // The DSN branch connects only when the control has no fields yet; a reused
                // control that already has fields returns them without reconnecting.
                if (tableControl.TableFields == null)
                    tableControl.LoadDsnDatabase(source, GetActiveTables(), selectedTable, false);
                else if (tableControl.TableFields.Count == 0)
                    tableControl.LoadDsnDatabase(source, GetActiveTables(), selectedTable, false);

                if (!ConnectFailed(tableControl)) {
                    return tableControl.TableFields;
                }
                MessageBox.Show("Invalid data source: " + dataSource, "Cannot Connect to Database");
            }

            // Reached only after a failed connection has been reported.
            return null;
        }
        public static List<string> GetActiveTables() {
            // The job's data table comes first, then the autofill match table.
            return new List<string>() { UserSettingsRef.ConfigFile.Job.Database.DataTable, UserSettingsRef.ConfigFile.Job.Autofill.MatchTable };
        }
        /// <summary>
        /// A null or empty field map counts as a failure, so a database that connects but yields no
        /// tables is reported as invalid.
        /// </summary>
        private static bool ConnectFailed(Simple.ControlLibrary.DatabaseControl.DatabaseTableFields tableControl) {
            if (tableControl.TableFields != null && tableControl.TableFields.Count > 0) {
                return false;
            }
            return true;
        }
    }
}
