/*
 * View model for the image enhancement wizard step over UserSettings. It marks itself as current
 * when constructed, always reports valid so it never blocks navigation, and passes property
 * changes to the base class.
 */
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    class WizardImageEnhancementVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardImageEnhancementVM(UserSettings u) : base(u)
        {
            IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "Image Enhancement"; }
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
