/*
 * Loads the table and view names of an ODBC DSN, an Access file or a SQL connection string into
 * TableFields, mapping each name to sorted "column | type" strings. Field lists are read at once
 * for every Access table, but for DSN and SQL sources only for active, selected or current tables;
 * the others get an empty list. An empty list is filled when that table is picked in the combo
 * box, by reconnecting through LastConnectionString. After a load, FieldsAndTypes holds the entry
 * for Table, and a selection turns it into bare column names in Fields.
 */
using Simple.ControlLibrary.DatabaseControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Simple.FileFunctions;

namespace Simple.ControlLibrary.DatabaseControl
	{
	public partial class DatabaseTableFields : DatabaseBase {
		#region Dependency Properties
		/// <summary>
		/// Defaults to -1, the value WPF selectors use for no selection.
		/// </summary>
		public static readonly DependencyProperty TableSelectedIndexProperty = DependencyProperty.Register("TableSelectedIndex", typeof(int), typeof(DatabaseTableFields), new FrameworkPropertyMetadata(-1));
		public int TableSelectedIndex {
			get {
				return (int)GetValue(TableSelectedIndexProperty);
				}
			set {
				SetValue(TableSelectedIndexProperty, value);
				}
			}
		/// <summary>
		/// Each key is a table or view name; an empty list means its fields were not read, or
		/// reading them failed.
		/// </summary>
		public static readonly DependencyProperty TableFieldsProperty = DependencyProperty.Register("TableFields", typeof(Dictionary<String, List<String>>), typeof(DatabaseTableFields),
		new FrameworkPropertyMetadata(new Dictionary<String, List<String>>()));
		public Dictionary<String, List<String>> TableFields {
			get {
				return (Dictionary<String, List<String>>)GetValue(TableFieldsProperty);
				}
			set {
				SetValue(TableFieldsProperty, value);
				}
			}
		
		/// <summary>
		/// Empty until a DSN or SQL load runs; the selection handler uses it to fetch fields that
		/// were not loaded up front.
		/// </summary>
		private string _LastConnectionString = string.Empty;
		#endregion
		#region Event Handlers
		public event RoutedEventHandler TableSelected;
		#endregion
		#region Constructor
		public DatabaseTableFields() {
			InitializeComponent();
			}
		#endregion
		#region Methods
		/// <summary>
		/// An existing file path becomes a file DSN and anything else is taken as a DSN name, so
		/// "reports.dsn" on disk gives "FILEDSN=reports.dsn" and "Sales" gives "DSN=Sales".
		/// Failures come back as text and are shown in a message box, not thrown.
		/// </summary>
		public void LoadDsnDatabase(string dsnDataSource, List<string> ActiveTables, String selectedTable = "", bool LoadInBackground = false) {
			this.TableFields = new Dictionary<string, List<string>>();
			this.FieldsAndTypes = new List<string>();
			bool FileDsn = false;
			string ConnectionString = string.Empty;
			FileDsn = File.Exists(dsnDataSource);
			if (FileDsn) {
				ConnectionString = "FILEDSN=" + dsnDataSource;
				}
			else
				{
				ConnectionString = "DSN=" + dsnDataSource;
				}
			string errText = ConnectDSN(ConnectionString, ActiveTables, selectedTable);
			if (errText.Length > 0) {
				MessageBox.Show(errText, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
				}
			}
		/// <summary>
		/// Returns an empty string on success, or the exception message on failure.
		/// LastConnectionString is set before Open, so it keeps the string even when the connection
		/// fails.
		/// </summary>
		private string ConnectDSN(string connString, List<string> ActiveTables, string selectedTable = "") {
			using (new WaitCursor()) {
				string result = string.Empty;
				try {
					Dictionary<String, List<String>> tableTypes = new Dictionary<string, List<string>>();
					using (OdbcConnection odbcConnection = new OdbcConnection()) {
						// start connecting !
						LastConnectionString = connString;
						odbcConnection.ConnectionString = connString;
						odbcConnection.Open();
						List<String> Tables = new List<string>();
						using (DataTable dataSource = odbcConnection.GetSchema("TABLES")) {
							foreach (DataRow row in dataSource.Rows) {
									Tables.Add(row["TABLE_NAME"].ToString());
								}
							}
						using (DataTable dataSource = odbcConnection.GetSchema("VIEWS")) {
							foreach (DataRow row in dataSource.Rows) {
								Tables.Add(row["TABLE_NAME"].ToString());
								}
							}
						// Tables and views share one list, so a name returned by both schemas
						// makes the later Add throw; the outer catch then returns that message.
						Tables.Sort();
						
						foreach(String item in Tables) {
							// A table whose field lookup throws is kept with an empty list, so its
							// fields are fetched again when it is selected.
							if (ActiveTables.Contains(item) || item == selectedTable || item == this.Table)
								try {
									// GetTableFields opens a second connection with the same
									// string for each table it reads.
									tableTypes.Add(item, GetTableFields(connString, item));
								}
								catch {
									tableTypes.Add(item, new List<String>());
									}
							else
								tableTypes.Add(item, new List<String>());
							}
						odbcConnection.Close();
						}
					// TableFields is replaced only after every name has been added, so an earlier
					// failure leaves the empty dictionary set by LoadDsnDatabase.
					TableFields = tableTypes;
					// If nothing matches Table, FieldsAndTypes stays the empty list set by the
					// caller.
					if (string.IsNullOrEmpty(this.Table))
						this.Table = selectedTable;
					foreach(KeyValuePair<String, List<String>> table in TableFields) {
						if (table.Key == this.Table) {
							FieldsAndTypes = new List<String>();
							FieldsAndTypes = table.Value.ToList();
							}
						}
					}
				catch (Exception exceptionError) {
					result = exceptionError.Message;
					}
				return result;
				}
			}

		/// <summary>
		/// A missing or empty path does nothing beyond clearing both properties. No per-table catch
		/// is used here, so one table whose fields cannot be read aborts the whole load and leaves
		/// TableFields empty.
		/// </summary>
		public void LoadAccessDatabase(string accessDatabasePath, String selectedTable = "") {
			using (new WaitCursor()) {
				this.TableFields = new Dictionary<string, List<string>>();
                this.FieldsAndTypes = new List<string>();
                var filename = "";
				if (accessDatabasePath.Length > 0) {
					filename = accessDatabasePath;
					}
				var tableTypes = new Dictionary<string, List<string>>();
				string source95 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";User Id=admin;Password=;";
				string source07 = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filename + ";Persist Security Info=False;";

				if (filename.Length > 0 && File.Exists(filename)) {
					try {
						string sourceConnStr = string.Empty; 
						// The extension test is case-sensitive: "data.mdb" uses Jet, while
						// "data.MDB" or "data.accdb" uses ACE.
						if (Path.GetExtension(filename) == ".mdb") {
							sourceConnStr = source95;
							}
						else {
							sourceConnStr = source07;
							}

						using (OleDbConnection conn = new OleDbConnection(sourceConnStr)) {
							conn.Open();
							// The fourth restriction is TABLE_TYPE, so this call returns base
							// tables and the next returns views.
							var dataSource = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new Object[] { null, null, null, "TABLE" });
							var tables = dataSource.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"].ToString()).ToArray();
							dataSource = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new Object[] {null, null, null, "VIEW"});
							var views = dataSource.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"].ToString()).ToArray();
							var fullList = new List<string>();
							fullList.AddRange(tables);
							fullList.AddRange(views);
							fullList.Sort();
							foreach(var item in fullList) {
								tableTypes.Add(item, GetTableFields(sourceConnStr, item));
								}
							this.TableFields = tableTypes;
							if (string.IsNullOrEmpty(this.Table))
								this.Table = selectedTable;
							foreach(KeyValuePair<String, List<String>> table in TableFields) {
								if (table.Key == this.Table) {
									this.FieldsAndTypes = new List<String>();
									FieldsAndTypes = table.Value.ToList();
									}
								}
							}
						}
					catch (Exception exc) {
						System.Windows.MessageBox.Show(exc.Message);
						}
					}
				}
			}

		public string LastConnectionString {
			get { return _LastConnectionString; }
			set { _LastConnectionString = value; }
			}

		/// <summary>
		/// Chooses ODBC when the string starts with "dsn=" or "filedsn=" or contains "mysql" (any
		/// case), and OLE DB otherwise. Each schema row gives column 0 (ColumnName) and column 5
		/// (DataType), so an Int32 column Id becomes "Id | Int32". The list sorts as plain strings,
		/// which orders it by column name.
		/// </summary>
		private static List<String> GetTableFields(string connectionString, string tableName) {
			var retVal = new List<String>();
			if (connectionString.ToLower().StartsWith("dsn=")
				|| connectionString.ToLower().StartsWith("filedsn=")
				|| connectionString.ToLower().Contains("mysql")) {
				using (var conn = new OdbcConnection(connectionString)) {
					conn.Open();
					using (var cmd = new OdbcCommand()) {
						Boolean isMyOdbcDriver = conn.Driver.Contains("myodbc");
						Boolean isOracleOdbcDriver = conn.ServerVersion.Contains("Oracle");
						cmd.Connection = conn;
						// MyODBC and Oracle get the raw name. Other drivers get a bracketed name
						// with "]" doubled, so a]b becomes [a]]b].
						if (isMyOdbcDriver || isOracleOdbcDriver)
							cmd.CommandText = "SELECT * FROM " + tableName;
						else
							cmd.CommandText = "SELECT * FROM [" + tableName.Replace("]", "]]") + "]";
						// Only the schema is read, so SingleRow keeps the driver from returning
						// more than one row.
						using (var reader = cmd.ExecuteReader(CommandBehavior.SingleRow)) {
							var schemaTable = reader.GetSchemaTable();
							foreach (DataRow row in schemaTable.Rows) {
								var colName = row[0].ToString();
								var colType = row[5].ToString().Replace("System.", string.Empty);
								retVal.Add(string.Format("{0} | {1}", colName, colType));
								}
							// Cancel runs before Close so the driver can drop any rows still
							// pending.
							cmd.Cancel();
							reader.Close();
							}
						retVal.Sort();
						}
					}
				}
			else if (!connectionString.ToLower().Contains("mysql")) {
				// Get the value of Column field
				using (var conn = new OleDbConnection(connectionString)) {
					conn.Open();
					using (var cmd = new OleDbCommand()) {
						cmd.Connection = conn;
						// TableDirect hands the table name to the provider as-is, with no SELECT
						// built around it.
						cmd.CommandType = CommandType.TableDirect;
						cmd.CommandText = tableName;
						using (var reader = cmd.ExecuteReader(CommandBehavior.SingleRow)) {
							var schemaTable = reader.GetSchemaTable();
							foreach (DataRow row in schemaTable.Rows) {
								var colName = row[0].ToString();
								var colType = row[5].ToString().Replace("System.", string.Empty);
								retVal.Add(string.Format("{0} | {1}", colName, colType));
								}
							}
						retVal.Sort();
						}
					}
				}
			return retVal;
			}

		/// <summary>
		/// The "MySQL" test is case-sensitive and picks ODBC; every other string goes through OLE
		/// DB. For Oracle, only the user's own tables come from user_tables, with no views. Unlike
		/// the DSN path, FieldsAndTypes is not cleared first, so it keeps its old value if the load
		/// fails or no table matches.
		/// </summary>
		public void LoadSqlDatabase(string sqlConnectionString, List<string> ActiveTables, String selectedTable = "") {
			using (new WaitCursor()) {
				this.TableFields = new Dictionary<string, List<string>>();
				var isMySql = sqlConnectionString.Contains("MySQL");
				var tableTypes = new Dictionary<string, List<string>>();
				try {
					// Stored before connecting, so a later selection retries with this string even
					// if this load failed.
					LastConnectionString = sqlConnectionString;
					if (isMySql) {
						using (var conn = new OdbcConnection(sqlConnectionString)) {
							conn.Open();
							var tableSchema = conn.GetSchema("TABLES");
							var viewSchema = conn.GetSchema("VIEWS");
							var tableNames = new List<string>();
							var tables = tableSchema.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"].ToString()).ToArray();
							var views = viewSchema.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"].ToString()).ToArray();
							tableNames.AddRange(tables);
							tableNames.AddRange(views);
							tableNames.Sort();
							foreach (var item in tableNames) {
								if (ActiveTables.Contains(item) || item == selectedTable || item == this.Table)
									try {
										tableTypes.Add(item, GetTableFields(sqlConnectionString, item));
										}
									catch {
										tableTypes.Add(item, new List<String>());
										}
								else
									tableTypes.Add(item, new List<String>());
								}
							}
						}
					else {
						using (var conn = new OleDbConnection(sqlConnectionString)) {
							conn.Open();
							var isOracle = conn.ServerVersion.Contains("Oracle");
							var tableNames = new List<string>();
							if (isOracle) {
								using (var cmd = new OleDbCommand("SELECT table_name FROM user_tables", conn)) {
									using (var reader = cmd.ExecuteReader()) {
										var userTables = new DataTable();
										userTables.Load(reader);
										foreach(DataRow row in userTables.Rows)
											tableNames.Add(row["TABLE_NAME"].ToString());
										}
									}
								}
							else {
								var tableSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new Object[] { null, null, null, "TABLE" });
								var viewSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new Object[] {null, null, null, "VIEW"});
								var views = viewSchema.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"].ToString()).ToArray();
								var tables = tableSchema.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"].ToString()).ToArray();
								tableNames.AddRange(tables);
								tableNames.AddRange(views);
								}
							tableNames.Sort();
							foreach(var item in tableNames) {
								if (ActiveTables.Contains(item) || item == selectedTable || item == this.Table)
									try {
										tableTypes.Add(item, GetTableFields(sqlConnectionString, item));
										}
									catch {
										tableTypes.Add(item, new List<String>());
										}
								else
									tableTypes.Add(item, new List<String>());
								}
							}
						}
					}
				catch (Exception exceptionError) {
					// TableFields stays the empty dictionary set above; returning here skips
					// applying Table.
					MessageBox.Show(exceptionError.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
					}
				this.TableFields = tableTypes;
				if (string.IsNullOrEmpty(this.Table))
					this.Table = selectedTable;
				foreach(KeyValuePair<String, List<String>> table in TableFields) {
					if (table.Key == this.Table) {
						this.FieldsAndTypes = new List<String>();
						FieldsAndTypes = table.Value.ToList();
						}
					}
				}
			}

		/// <summary>
		/// Shows the worker's Result as text, so Result must be non-null.
		/// </summary>
		private static void ShowErrorMessage(RunWorkerCompletedEventArgs e) {
			MessageBox.Show(e.Result.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		#endregion
		#region Events
		/// <summary>
		/// Items are the KeyValuePair entries of TableFields. An empty field list is fetched now
		/// through the last ODBC or SQL connection string, and a filled one is copied so edits do
		/// not touch the dictionary.
		/// </summary>
		private void CboxTables_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (e.AddedItems != null && e.AddedItems.Count > 0) {
				try {
					var addedItem = (KeyValuePair<string, List<string>>)e.AddedItems[0];
					if (addedItem.Value.Count == 0) {
						if (this._LastConnectionString != string.Empty) {
							FieldsAndTypes = GetTableFields(this._LastConnectionString, addedItem.Key);
							}
						}
					else
						this.FieldsAndTypes = new List<string>(addedItem.Value);

					var fields = new List<string>();
					Fields = new List<string>();
					foreach (var item in FieldsAndTypes) {
						// Keeps the text before the first '|', trimmed, so "Id | Int32" gives
						// "Id".
						var fieldTableDetails = item.Split('|');
						if (fieldTableDetails.Count() > 0)
							{
							fields.Add(fieldTableDetails[0].Trim());
							}
						//select only the columnName from the table and treat this as a fieldName
						}
					// With no parsed names, Fields stays the empty list assigned before the loop.
					if (fields.Count > 0)
						Fields = fields;
					}
				catch (Exception exceptionError) {
					// The fields of the previous table are not left showing for this one.
					FieldsAndTypes = new List<string>();
					// Fields is cleared too, so it does not keep columns that no longer match
					// FieldsAndTypes.
					Fields = new List<string>();
					MessageBox.Show(exceptionError.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
					}
				}
			}
		#endregion
		}
	}
