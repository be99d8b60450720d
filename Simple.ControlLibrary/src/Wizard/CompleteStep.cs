using System;
using Simple.ControlLibrary.Wizard.Models;

namespace Simple.ControlLibrary.Wizard
{
    /// <summary>
    /// One step of a wizard: its view model and the type of the view that shows it.
    /// </summary>
    public class CompleteStep<TBusinessObject>
    {
        public WizardStepViewModelBase<TBusinessObject> ViewModel { get; set; }

        /// <summary>
        /// Type of the view; the wizard creates it once, when the step is first shown.
        /// </summary>
        public Type ViewType { get; set; }

        /// <summary>
        /// True once the step has been shown.
        /// </summary>
        public bool Visited { get; set; }

        internal object View { get; set; }
    }
}
