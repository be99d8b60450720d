/*
 * Wizard step for indexing and file naming settings; it is valid only when at least one index
 * field exists.
 */
using System;
using System.ComponentModel;
using Simple.ControlLibrary.Wizard.Models;
using Simple.FileFunctions;
namespace Simple.Settings.Wizard
{
	class WizardIndexingAndFileNamingVM : WizardStepViewModelBase<UserSettings>
	{
		public WizardIndexingAndFileNamingVM(UserSettings u) : base(u)
		{
			base.IsCurrentStep = true;
		}


		public override string DisplayName
		{
			get { return "Indexing & File Naming"; }
		}
		public override bool IsValid()
		{	
			// Reads the shared WizardReferences.UserSettingsRef, not the settings passed to the
			// constructor; an empty field list keeps the step invalid.
			return (WizardReferences.UserSettingsRef.ConfigFile.Job.Index.FieldList.Count > 0);
		}
		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);
		}

	}
}
