/*
 * Final wizard page; its code-behind only sets the instruction text telling the user the job
 * configuration is complete and should be saved.
 */
using System.Windows.Controls;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardComplete.xaml
    /// </summary>
    public partial class WizardComplete : UserControl
    {


        public WizardComplete()
        {
            InitializeComponent();

            Instructions.Text = "Your job configuration is complete! Be sure to save your changes! Use these options to save and configure advanced settings.";
        }




    }
}
