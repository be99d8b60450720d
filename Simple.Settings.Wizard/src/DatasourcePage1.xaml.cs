/*
 * Code-behind for the data source wizard page: after its XAML loads, it fills the Instructions
 * text block with guidance on choosing SQL Database or ODBC for the connection.
 */
using Simple.FileFunctions;
using System.Text;
using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for DatasourcePage1.xaml
    /// </summary>
    public partial class DatasourcePage1 : UserControl
    {
        public DatasourcePage1()
        {

            InitializeComponent();
            Reg32.GetOEMName("SimpleIndex");

            StringBuilder text = new StringBuilder();

            // AppendLine adds a trailing newline after this single sentence.
            text.AppendLine("Select the type of database you want to connect to. For SQL Server, Oracle or MySQL select 'SQL Database' or use ODBC for other database types.");
            
            Instructions.Text = text.ToString();
        }
    }
}
