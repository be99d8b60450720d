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
            // Loads the XAML, which only names this control thisControl and adds no content.
            InitializeComponent();
        }
    }
}
