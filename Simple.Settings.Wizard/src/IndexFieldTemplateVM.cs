/*
 * View model for the template control step, built over IndexFieldSettings. It marks itself as the
 * current step when constructed, always reports valid so it never blocks navigation, and leaves
 * property-change notification to the base class.
 */
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.Settings.Wizard
{
    class IndexFieldTemplateVM : WizardStepViewModelBase<IndexFieldSettings>
    {
        public IndexFieldTemplateVM(IndexFieldSettings i) : base(i)
        {
            IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "Template Control"; }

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
