using Simple.Settings.Wizard.SettingsGroup;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Business object of the autofill wizard (AutofillMainWindow): the job's groups it edits in
    /// place, and the configuration file the data source paths are relative to.
    /// </summary>
    public class AutofillSettings
    {
        public Autofill AutofillField { get; set; }

        public Database DatabaseField { get; set; }

        /// <summary>
        /// The job's Index group, whose fields the lookup keys refer to.
        /// </summary>
        public Index IndexField { get; set; }

        public string ConfigFilePath { get; set; }
    }
}
