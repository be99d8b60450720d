/*
 * Code-behind for the folder-input wizard page: after loading its XAML it puts fixed instruction
 * text into its Instructions element.
 */
using System.Windows;
using System.Windows.Controls;
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Interaction logic for WizardFileInput.xaml
    /// </summary>
    public partial class WizardFileInput : UserControl
    {
        public WizardFileInput()
        {
            InitializeComponent();
            Instructions.Text = "Select the folder that contains the files you want to process and set import properties.";
        }
    }
}
