/*
 * View model for the file output step of the UserSettings wizard, shown under the title "File
 * Output Settings".
 */
using System;
using System.ComponentModel;
using Simple.ControlLibrary.Wizard;
using Simple.ControlLibrary.Wizard.Models;
using Simple.ControlLibrary;
using Simple.Settings.Wizard;
using Simple.Settings.Wizard.SettingsGroup;

namespace Simple.Settings.Wizard
{
    internal class WizardFileOutputVM : WizardStepViewModelBase<UserSettings>
    {
        #region Construction and Destructions
        public WizardFileOutputVM(UserSettings u)
            : base(u)
        {
            // The step marks itself as current as soon as it is created.
            this.IsCurrentStep = true;
        }

        #endregion

        #region Properties + Events

        public override string DisplayName
        {
            get
            {
                return "File Output Settings";
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Always returns true, so validation of this step can never fail.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Only forwards to the base class; no property here triggers extra work.
        /// </summary>
        protected override void OnPropertyChanged(System.String propertyName)
        {

            base.OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
