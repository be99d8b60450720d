using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Step with no required value, always valid, so it never blocks moving on.
    /// </summary>
    class WizardDatabaseVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardDatabaseVM(UserSettings u) : base(u)
        {
        }

        public override string DisplayName
        {
            get { return "Database Settings"; }
        }

        public override bool IsValid()
        {
            return true;
        }
    }
}
