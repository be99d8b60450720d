/*
 * Wizard step view model for the Zones page of the index field settings. It marks itself as the
 * current step when constructed, always reports itself valid, and passes property changes straight
 * to the base class.
 */
using Simple.ControlLibrary.Wizard.Models;
using System.ComponentModel;

namespace Simple.Settings.Wizard
{
    internal class IndexFieldZonesVM : WizardStepViewModelBase<IndexFieldSettings>
    {

        public IndexFieldZonesVM(IndexFieldSettings u) :
            base(u)
        {
            IsCurrentStep = true;
        }

        public override string DisplayName { get { return "Zones"; } }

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
