/*
 * Code-behind for the SQL data source page: it sets the instruction text and, when the load button
 * is clicked, resets the table control's field lists and reloads it from the entered connection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for DatasourceSql.xaml
    /// </summary>
    public partial class DatasourceSql : UserControl
    {

     
        public DatasourceSql()
        {
            InitializeComponent();

            Instructions.Text = "Enter the server name and database name. If using integrated Windows "+
                               "authentication, leave the user and password blank. You can also enter an OleDB connection string directly.";
        
          }


        private void cmdLoadSQL_Click(object sender, RoutedEventArgs e)
        {
            // An empty or whitespace-only data source returns here and leaves the table control as
            // it was.
            if (sqlControl.DataSource.Trim().Length == 0)
                return;

            // New collections drop tables and fields from any earlier load before LoadSqlDatabase
            // fills them.
            tableControl.TableFields = new Dictionary<string, List<string>>();
            tableControl.Fields = new List<string>();
            tableControl.LoadSqlDatabase(sqlControl.DataSource, 
                                           WizardReferences.GetActiveTables(),
                                           WizardReferences.UserSettingsRef.ConfigFile.Job.Database.DataTable);
            // Clears the selection after loading; index -1 means no table is selected until the
            // user picks one.
            tableControl.Table = string.Empty;
            tableControl.TableSelectedIndex = -1;
        }
    }
}
