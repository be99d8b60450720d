using System.Windows.Controls;

namespace Simple.ControlLibrary.Wizard.Views
{
    /// <summary>
    /// Shows a WizardViewModel: the route of steps, the current step's view and the Back, Next,
    /// Finish and Cancel buttons. The DataContext is the wizard view model.
    /// </summary>
    public partial class WizardView : UserControl
    {
        public WizardView()
        {
            InitializeComponent();
        }
    }
}
