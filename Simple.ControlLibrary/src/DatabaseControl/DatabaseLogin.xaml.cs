using System.Windows;
using System.Windows.Controls;

namespace Simple.ControlLibrary.DatabaseControl
{
    /// <summary>
    /// Interaction logic for DatabaseLogin.xaml
    /// </summary>
    public partial class DatabaseLogin : DatabaseBase
    {

        public DatabaseLogin()
        {
            // Loads the XAML: the provider, server, database and login boxes and the connection
            // string they build into DataSource, which can also be typed directly.
            InitializeComponent();
            cboProvider.ItemsSource = new string[] { ProviderSQLOleDB, ProviderSQLNative, ProviderORACLE, ProviderMYSQL51, ProviderMYSQL35 };
            cboProvider.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds DataSource from the boxes: an ODBC string for the MySQL drivers, else an OLE DB
        /// string; a blank user means integrated Windows authentication. A blank server clears it.
        /// </summary>
        private void Login_Changed(object sender, RoutedEventArgs e)
        {
            string provider = cboProvider.SelectedItem as string ?? ProviderSQLOleDB;
            if (txtServer.Text.Trim().Length == 0)
            {
                DataSource = string.Empty;
                return;
            }
            if (provider == ProviderMYSQL51 || provider == ProviderMYSQL35)
            {
                DataSource = "Driver={" + provider + "};Server=" + txtServer.Text + ";Database=" + txtDatabase.Text +
                             ";User=" + txtUser.Text + ";Password=" + txtPassword.Password + ";Option=3;";
                return;
            }
            string source = "Provider=" + provider + ";Data Source=" + txtServer.Text + ";";
            if (txtDatabase.Text.Length > 0)
                source += "Initial Catalog=" + txtDatabase.Text + ";";
            if (txtUser.Text.Length == 0)
                source += "Integrated Security=SSPI;";
            else
                source += "User ID=" + txtUser.Text + ";Password=" + txtPassword.Password + ";";
            DataSource = source;
        }
    }
}
