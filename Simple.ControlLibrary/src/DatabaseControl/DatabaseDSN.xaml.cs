using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Simple.ControlLibrary.DatabaseControl
	{
	/// <summary>
	/// Picks an ODBC data source: a DSN from the machine and user lists, or a file DSN.
	/// </summary>
	public partial class DatabaseDSN : DatabaseBase {
		#region Event Handlers
		/// <summary>
		/// Raised when a DSN is picked from the list or a file DSN is chosen.
		/// </summary>
		public event RoutedEventHandler DBSelected;
		#endregion
		#region Constructor
		public DatabaseDSN() {
			InitializeComponent();
			CboxDsn.ItemsSource = GetDsnNames();
			}
		#endregion
		#region Methods
		/// <summary>
		/// Names of the machine and user data sources, sorted, without duplicates.
		/// </summary>
		private static List<string> GetDsnNames() {
			var names = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (RegistryKey root in new RegistryKey[] { Registry.LocalMachine, Registry.CurrentUser }) {
				try {
					using (RegistryKey key = root.OpenSubKey(@"Software\ODBC\ODBC.INI\ODBC Data Sources")) {
						if (key != null)
							names.UnionWith(key.GetValueNames());
						}
					}
				catch {
					}
				}
			return new List<string>(names);
			}
		#endregion
		#region Events
		private void CboxDsn_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (e.AddedItems != null && e.AddedItems.Count > 0) {
				DataSource = e.AddedItems[0].ToString();
				if (DBSelected != null)
					DBSelected(this, new RoutedEventArgs());
				}
			}

		private void cmdBrowse_Click(object sender, RoutedEventArgs e) {
			string file = Dialogs.OpenDialog(DataSource, "File DSN (*.dsn)|*.dsn", ".dsn");
			if (file.Length > 0) {
				DataSource = file;
				if (DBSelected != null)
					DBSelected(this, new RoutedEventArgs());
				}
			}
		#endregion
		}
	}
