using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Simple.ControlLibrary.Wizard.Models
{
    /// <summary>
    /// Base of the view model of one wizard step. The step edits the wizard's business object,
    /// says whether the user may go on (IsValid), and may carry route options that take later
    /// steps out of the route.
    /// </summary>
    public abstract class WizardStepViewModelBase<TBusinessObject> : INotifyPropertyChanged
    {
        private bool _isCurrentStep;

        protected WizardStepViewModelBase(TBusinessObject businessObject)
        {
            BusinessObject = businessObject;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TBusinessObject BusinessObject { get; private set; }

        /// <summary>
        /// Title of the step.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// True when the step is the one shown; the wizard sets it as it moves.
        /// </summary>
        public bool IsCurrentStep
        {
            get { return _isCurrentStep; }
            set
            {
                if (value == _isCurrentStep)
                    return;
                _isCurrentStep = value;
                OnPropertyChanged("IsCurrentStep");
            }
        }

        /// <summary>
        /// The step's route options; null when it has none.
        /// </summary>
        public RouteOptionGroup RouteOptionGroup { get; private set; }

        /// <summary>
        /// True when the user may leave the step forwards (or finish on it).
        /// </summary>
        public abstract bool IsValid();

        /// <summary>
        /// Sets the step's route options; a change of the selected option is reported as a
        /// change of RouteOptionGroup, so the wizard recalculates its route.
        /// </summary>
        protected void SetRouteOptionGroup(List<IRouteOption> routeOptions)
        {
            RouteOptionGroup = new RouteOptionGroup(routeOptions);
            RouteOptionGroup.SelectionChanged += (s, e) => OnPropertyChanged("RouteOptionGroup");
            OnPropertyChanged("RouteOptionGroup");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
