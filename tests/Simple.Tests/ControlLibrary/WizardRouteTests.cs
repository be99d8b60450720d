/*
 * Builds a four-step wizard whose first step offers two exclusive route options, each naming the
 * view types it skips. The test checks that choosing an option removes those views from the
 * wizard's steps and that MoveNext and MovePrevious follow the route in force at the time. A new
 * choice can be made while the user is past the first step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Simple.ControlLibrary.Wizard;
using Simple.ControlLibrary.Wizard.Models;
using Xunit;

namespace Simple.Tests.ControlLibrary
{
    public class WizardRouteTests
    {
        public class Job { }
        class InputView { }
        class ScanView { }
        class FileView { }
        class SaveView { }

        class Step : WizardStepViewModelBase<Job>
        {
            public Step(Job job, params IRouteOption[] options) : base(job)
            {
                // Every step marks itself current when constructed, so the count at the check
                // below shows that ProvideSteps leaves exactly one step current.
                IsCurrentStep = true;
                // Only a step given options gets a route group, so here only the first step
                // carries one.
                if (options.Length > 0)
                    SetRouteOptionGroup(options.ToList());
            }
            public override string DisplayName { get { return "step"; } }
            public override bool IsValid() { return true; }
        }

        [Fact]
        public void SelectedRouteOption_SkipsItsViewsInLaterSteps()
        {
            var wizard = new WizardViewModel<Job>();
            var scanner = new RouteOptionViewModel<string>("Scanner", 0) { ViewTypesToSkip = new List<Type> { typeof(FileView) } };
            var folder = new RouteOptionViewModel<string>("Folder", 1) { ViewTypesToSkip = new List<Type> { typeof(ScanView) } };
            var views = new[] { typeof(InputView), typeof(ScanView), typeof(FileView), typeof(SaveView) };
            // Each step shares the wizard's BusinessObject, and only the step for index 0
            // (InputView) receives both options.
            var steps = views.Select((v, i) => new CompleteStep<Job> { ViewModel = i == 0 ? new Step(wizard.BusinessObject, scanner, folder) : new Step(wizard.BusinessObject), ViewType = v }).ToList();
            wizard.ProvideSteps(steps);
            Assert.Equal(1, steps.Count(s => s.ViewModel.IsCurrentStep));

            folder.IsSelected = true;
            // Folder skips ScanView, so Next from InputView goes straight to FileView.
            wizard.MoveNext();
            Assert.Equal(typeof(FileView), wizard.CurrentStep.ViewType);

            // Another choice clears the first and changes the route; Next goes on from where the user is.
            scanner.IsSelected = true;
            // Selecting one option clears the other in its group.
            Assert.False(folder.IsSelected);
            Assert.Equal(new[] { typeof(InputView), typeof(ScanView), typeof(SaveView) }, wizard.Steps.Select(s => s.ViewType));
            // FileView is no longer on the route, yet Next still finds the following step,
            // SaveView.
            wizard.MoveNext();
            Assert.Equal(typeof(SaveView), wizard.CurrentStep.ViewType);
            // Previous from SaveView now lands on ScanView, which the Scanner route brings back.
            wizard.MovePrevious();
            Assert.Equal(typeof(ScanView), wizard.CurrentStep.ViewType);
        }
    }
}
