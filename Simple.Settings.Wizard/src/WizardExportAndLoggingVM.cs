using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Step with no required value, always valid, so it never blocks moving on.
    /// </summary>
    class WizardExportAndLoggingVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardExportAndLoggingVM(UserSettings u) : base(u)
        {
        }

        public override string DisplayName
        {
            get { return "Export & Logging"; }
        }

        public override bool IsValid()
        {
            return true;
        }
    }
}
