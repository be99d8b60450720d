/*
 * Code-behind for the database wizard page: it sets the instruction text and, on load, has the
 * page's view model fill tableControl from the configured data source.
 */
using System.Windows;
using System.Windows.Controls;
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardDatabase.xaml
    /// </summary>
    public partial class WizardDatabase : UserControl
    {
        public WizardDatabase()
        {
            InitializeComponent();

            Instructions.Text = "Set database connection settings here if you want to save images and index data to a database. You can also search, view and edit existing images and index data.";
        }

        /// <summary>
        /// Runs on each Loaded event. If DataContext is of another type the cast throws, and that
        /// or any LoadDataSource failure is swallowed, leaving the table control as it was.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DataContext != null)
                {
                    var dc = (WizardDatabaseVM)this.DataContext;
                    dc.BusinessObject.LoadDataSource(tableControl);
                }
            }
            catch { }
        }
    }
}
