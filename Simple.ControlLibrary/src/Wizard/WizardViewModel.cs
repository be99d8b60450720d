using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Simple.FileFunctions;

namespace Simple.ControlLibrary.Wizard
{
    /// <summary>
    /// Drives a wizard over a business object: the route of steps, the current step, and the
    /// Back, Next, Finish and Cancel commands. The route is the provided steps in order, less the
    /// steps removed with RemoveStep and the views skipped by the selected route option of an
    /// earlier step in the route.
    /// </summary>
    public class WizardViewModel<TBusinessObject> : INotifyPropertyChanged where TBusinessObject : new()
    {
        #region Declarations
        private List<CompleteStep<TBusinessObject>> _allSteps = new List<CompleteStep<TBusinessObject>>();
        private readonly HashSet<Type> _removedViewTypes = new HashSet<Type>();
        private ReadOnlyCollection<CompleteStep<TBusinessObject>> _steps = new ReadOnlyCollection<CompleteStep<TBusinessObject>>(new List<CompleteStep<TBusinessObject>>());
        private CompleteStep<TBusinessObject> _currentStep;
        #endregion

        #region Constructor
        public WizardViewModel()
        {
            BusinessObject = new TBusinessObject();
        }
        #endregion

        #region Properties + Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by Finish and Cancel; the sender is this view model. Canceled tells them apart.
        /// </summary>
        public event EventHandler RequestClose;

        public TBusinessObject BusinessObject { get; private set; }

        /// <summary>
        /// True when the wizard was closed with Cancel.
        /// </summary>
        public bool Canceled { get; private set; }

        /// <summary>
        /// The steps of the current route, in order.
        /// </summary>
        public ReadOnlyCollection<CompleteStep<TBusinessObject>> Steps
        {
            get { return _steps; }
        }

        public CompleteStep<TBusinessObject> CurrentStep
        {
            get { return _currentStep; }
            private set
            {
                if (_currentStep != null)
                    _currentStep.ViewModel.IsCurrentStep = false;
                _currentStep = value;
                if (_currentStep != null)
                {
                    _currentStep.ViewModel.IsCurrentStep = true;
                    _currentStep.Visited = true;
                }
                OnPropertyChanged("CurrentStep");
                OnPropertyChanged("CurrentView");
            }
        }

        /// <summary>
        /// The view of the current step, created from its ViewType on first use and kept.
        /// </summary>
        public object CurrentView
        {
            get
            {
                if (_currentStep == null)
                    return null;
                if (_currentStep.View == null)
                    _currentStep.View = Activator.CreateInstance(_currentStep.ViewType);
                return _currentStep.View;
            }
        }

        public ICommand MovePreviousCommand
        {
            get { return new SimpleCommand { CanExecuteDelegate = x => PreviousStep() != null, ExecuteDelegate = x => MovePrevious() }; }
        }

        public ICommand MoveNextCommand
        {
            get { return new SimpleCommand { CanExecuteDelegate = x => _currentStep != null && NextStep() != null && _currentStep.ViewModel.IsValid(), ExecuteDelegate = x => MoveNext() }; }
        }

        public ICommand FinishCommand
        {
            get { return new SimpleCommand { CanExecuteDelegate = x => _currentStep != null && NextStep() == null && _currentStep.ViewModel.IsValid(), ExecuteDelegate = x => Close(false) }; }
        }

        public ICommand CancelCommand
        {
            get { return new SimpleCommand { ExecuteDelegate = x => Close(true) }; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the steps in their order and shows the first step of the route.
        /// </summary>
        public void ProvideSteps(List<CompleteStep<TBusinessObject>> steps)
        {
            _allSteps = steps;
            foreach (CompleteStep<TBusinessObject> step in _allSteps)
            {
                // Every step view model marks itself current when it is built.
                step.ViewModel.IsCurrentStep = false;
                step.ViewModel.PropertyChanged += Step_PropertyChanged;
            }
            RecalculateLists(false);
            CurrentStep = _steps.FirstOrDefault();
        }

        /// <summary>
        /// Builds the route again from the steps, the removed views and the selected route
        /// options; notify also reports the new route to the view.
        /// </summary>
        public void RecalculateLists(bool notify)
        {
            List<CompleteStep<TBusinessObject>> route = new List<CompleteStep<TBusinessObject>>();
            HashSet<Type> skipped = new HashSet<Type>(_removedViewTypes);
            foreach (CompleteStep<TBusinessObject> step in _allSteps)
            {
                if (skipped.Contains(step.ViewType))
                    continue;
                route.Add(step);
                if (step.ViewModel.RouteOptionGroup != null)
                    skipped.UnionWith(step.ViewModel.RouteOptionGroup.ViewTypesToSkip);
            }
            _steps = new ReadOnlyCollection<CompleteStep<TBusinessObject>>(route);
            if (notify)
                OnPropertyChanged("Steps");
        }

        /// <summary>
        /// Puts the step with this view type back into the route after RemoveStep.
        /// </summary>
        public void AddStep(Type viewType)
        {
            if (_removedViewTypes.Remove(viewType))
                RecalculateLists(true);
        }

        /// <summary>
        /// Takes the step with this view type out of the route.
        /// </summary>
        public void RemoveStep(Type viewType)
        {
            if (_removedViewTypes.Add(viewType))
                RecalculateLists(true);
        }

        public void MoveNext()
        {
            CompleteStep<TBusinessObject> next = NextStep();
            if (next != null && _currentStep.ViewModel.IsValid())
                CurrentStep = next;
        }

        public void MovePrevious()
        {
            CompleteStep<TBusinessObject> previous = PreviousStep();
            if (previous != null)
                CurrentStep = previous;
        }

        /// <summary>
        /// The first step of the route after the current one, in the order the steps were given.
        /// </summary>
        private CompleteStep<TBusinessObject> NextStep()
        {
            int index = _allSteps.IndexOf(_currentStep);
            return _steps.FirstOrDefault(s => _allSteps.IndexOf(s) > index);
        }

        private CompleteStep<TBusinessObject> PreviousStep()
        {
            int index = _allSteps.IndexOf(_currentStep);
            return _steps.LastOrDefault(s => _allSteps.IndexOf(s) < index);
        }

        private void Close(bool canceled)
        {
            Canceled = canceled;
            if (RequestClose != null)
                RequestClose(this, EventArgs.Empty);
        }

        private void Step_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RouteOptionGroup")
                RecalculateLists(true);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
