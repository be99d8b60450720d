/*
 * View model for the final wizard step that completes and saves the shared UserSettings. It marks
 * itself as current when constructed, always reports valid, and passes property-change
 * notification straight to the base class.
 */
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    class WizardCompleteVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardCompleteVM(UserSettings u) : base(u)
        {
            IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "Complete & Save Settings"; }
        }

        public override bool IsValid()
        {
            return true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
