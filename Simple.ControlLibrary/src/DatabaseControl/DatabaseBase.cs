using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Simple.ControlLibrary.DatabaseControl
	{
	/// <summary>
	/// Base of the database controls: the data source, the selected table and its fields, and
	/// the provider names a connection string is recognised by.
	/// </summary>
	public class DatabaseBase : UserControl {
		#region Dependency Properties
		public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(string), typeof(DatabaseBase),
		new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		/// <summary>
		/// DSN name, file DSN path or connection string, as the control edits it.
		/// </summary>
		public string DataSource {
			get {
				return (string)GetValue(DataSourceProperty);
				}
			set {
				SetValue(DataSourceProperty, value);
				}
			}
		public static readonly DependencyProperty TableProperty = DependencyProperty.Register("Table", typeof(string), typeof(DatabaseBase),
		new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public string Table {
			get {
				return (string)GetValue(TableProperty);
				}
			set {
				SetValue(TableProperty, value);
				}
			}
		public static readonly DependencyProperty FieldsAndTypesProperty = DependencyProperty.Register("FieldsAndTypes", typeof(List<String>), typeof(DatabaseBase),
		new FrameworkPropertyMetadata(new List<String>()));
		/// <summary>
		/// Fields of the selected table as "Name | Type" entries.
		/// </summary>
		public List<String> FieldsAndTypes {
			get {
				return (List<String>)GetValue(FieldsAndTypesProperty);
				}
			set {
				SetValue(FieldsAndTypesProperty, value);
				}
			}
		public static readonly DependencyProperty FieldsProperty = DependencyProperty.Register("Fields", typeof(List<String>), typeof(DatabaseBase),
		new FrameworkPropertyMetadata(new List<String>()));
		/// <summary>
		/// Field names of the selected table.
		/// </summary>
		public List<String> Fields {
			get {
				return (List<String>)GetValue(FieldsProperty);
				}
			set {
				SetValue(FieldsProperty, value);
				}
			}
		#endregion
		#region Providers
		public string ProviderSQLOleDB { get { return "SQLOLEDB"; } }
		public string ProviderSQLNative { get { return "SQLNCLI"; } }
		public string ProviderORACLE { get { return "OraOLEDB.Oracle"; } }
		public string ProviderMYSQL51 { get { return "MySQL ODBC 5.1 Driver"; } }
		public string ProviderMYSQL35 { get { return "MySQL ODBC 3.51 Driver"; } }
		#endregion
		}
	}
