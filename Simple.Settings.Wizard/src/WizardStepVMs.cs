/*
 * Defines four wizard step view models, for file input, OCR options, scanner and PDF import
 * settings, each wrapping the same UserSettings object. They differ only in the title each
 * returns. Each one marks itself as the current step when constructed, reports every state as
 * valid and passes property-change notices straight to the base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Simple.ControlLibrary.Wizard.Models;
using Microsoft.Win32;
using Simple.FileFunctions;
using System.Windows.Threading;

namespace Simple.Settings.Wizard
{
    internal class WizardFileInputVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardFileInputVM(UserSettings u)
            : base(u)
        {
            this.IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "File Input Settings"; }
        }

        public override bool IsValid()
        {
            // Returns true without looking at the settings, so nothing entered on this page can
            // make the step invalid.
            return true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Adds nothing beyond the base notification.
            base.OnPropertyChanged(propertyName);
        }
    }

    internal class WizardZoneOcrVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardZoneOcrVM(UserSettings u)
            : base(u)
        {
            this.IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "OCR Options"; }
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

    internal class WizardScannerVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardScannerVM(UserSettings u)
            : base(u)
        {
            this.IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "Scanner Settings"; }
        }

        public override bool IsValid()
        {
            // The scanner page's code-behind writes its ISIS settings straight into the job
            // configuration, so this model has no state of its own to check.
            return true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
    }

    internal class WizardPdfImportVM : WizardStepViewModelBase<UserSettings>
    {
        public WizardPdfImportVM(UserSettings u)
            : base(u)
        {
            this.IsCurrentStep = true;
        }

        public override string DisplayName
        {
            get { return "PDF Import Settings"; }
        }

        public override bool IsValid()
        {
            // Like the other steps here, the PDF import step accepts any input.
            return true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
