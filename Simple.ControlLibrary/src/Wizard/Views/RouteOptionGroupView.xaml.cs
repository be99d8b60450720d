using System.Windows.Controls;

namespace Simple.ControlLibrary.Wizard.Views
{
    /// <summary>
    /// Shows a RouteOptionGroupViewModel as radio buttons; the DataContext is the group.
    /// </summary>
    public partial class RouteOptionGroupView : UserControl
    {
        public RouteOptionGroupView()
        {
            InitializeComponent();
        }
    }
}
