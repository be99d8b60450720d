/*
 * Code-behind for the Template wizard page; it only loads its XAML and holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Simple.Settings.Wizard.SettingsGroup;
using Simple.ControlLibrary.DatabaseControl;
using Simple.FileFunctions;


namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for IndexFieldTemplate.xaml
    /// </summary>
    public partial class IndexFieldTemplate : UserControl
    {
        public IndexFieldTemplate()
        {
            InitializeComponent();

        }
    }
}
