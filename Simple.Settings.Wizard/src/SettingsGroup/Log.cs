/*
 * Holds the logging group of a job configuration as a serializable object. XmlSerializer reads and
 * writes each public property under its XmlElement name. When a loaded file lacks an element, the
 * property keeps its field's initial value. Bindings on the page learn of each edit through
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// Index log and batch log settings of the Export &amp; Logging page; the choices come from
    /// WizardCollections. The log folder itself is Batch.Log. Setters notify only on a change.
    /// </summary>
    public class Log : SettingsBase, INotifyPropertyChanged
    {
        #region "Properties"
        /// <summary>
        /// Raised through the Notify extension, which names the property with a lambda expression
        /// rather than a string literal.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Turns the index log on or off. It starts false, so a configuration without INDEX_LOG
        /// writes no index log.
        /// </summary>
        [XmlElement("INDEX_LOG")]
        public bool IndexLog { get { return _IndexLog; } set { if (_IndexLog != value) { _IndexLog = value; PropertyChanged.Notify(() => IndexLog); } } }

        [XmlElement("INDEX_LOG_EXT")]
        public string IndexLogExtension { get { return _IndexLogExtension; } set { if (_IndexLogExtension != value) { _IndexLogExtension = value; PropertyChanged.Notify(() => IndexLogExtension); } } }

        /// <summary>
        /// The string != compares text rather than references, so assigning "," while the value is
        /// already "," raises no event.
        /// </summary>
        [XmlElement("INDEX_LOG_SEPARATOR")]
        public string IndexLogSeparator { get { return _IndexLogSeparator; } set { if (_IndexLogSeparator != value) { _IndexLogSeparator = value; PropertyChanged.Notify(() => IndexLogSeparator); } } }

        [XmlElement("INDEX_LOG_SOURCE")]
        public string IndexLogSource { get { return _IndexLogSource; } set { if (_IndexLogSource != value) { _IndexLogSource = value; PropertyChanged.Notify(() => IndexLogSource); } } }

        /// <summary>
        /// Kept as text exactly as it is read from or written to the XML, not as a number or an
        /// enum.
        /// </summary>
        [XmlElement("LOG_INTERVAL")]
        public string LogInterval { get { return _LogInterval; } set { if (_LogInterval != value) { _LogInterval = value; PropertyChanged.Notify(() => LogInterval); } } }

        [XmlElement("BATCH_LOG")]
        public bool BatchLog { get { return _BatchLog; } set { if (_BatchLog != value) { _BatchLog = value; PropertyChanged.Notify(() => BatchLog); } } }

        [XmlElement("BATCH_LOG_EXT")]
        public string BatchLogExtension { get { return _BatchLogExtension; } set { if (_BatchLogExtension != value) { _BatchLogExtension = value; PropertyChanged.Notify(() => BatchLogExtension); } } }

        [XmlElement("BATCH_LOG_SOURCE")]
        public string BatchLogSource { get { return _BatchLogSource; } set { if (_BatchLogSource != value) { _BatchLogSource = value; PropertyChanged.Notify(() => BatchLogSource); } } }

        /// <summary>
        /// Table of the job's database (Database.DataSource) that receives the batch log.
        /// </summary>
        [XmlElement("BATCH_LOG_TABLE")]
        public string BatchLogTable { get { return _BatchLogTable; } set { if (_BatchLogTable != value) { _BatchLogTable = value; PropertyChanged.Notify(() => BatchLogTable); } } }

        /// <summary>
        /// Starts as an empty string, so a file without EXPORT_TEMPLATE loads with no template
        /// rather than null.
        /// </summary>
        [XmlElement("EXPORT_TEMPLATE")]
        public string ExportTemplate { get { return _ExportTemplate; } set { if (_ExportTemplate != value) { _ExportTemplate = value; PropertyChanged.Notify(() => ExportTemplate); } } }
        #endregion

        #region "Fields"
        /// <summary>
        /// These values serve a new configuration and any element missing from a loaded file: both
        /// logs off, the IDX extension, a comma separator and no interval.
        /// </summary>
        private bool _IndexLog = false;
        private string _IndexLogExtension = "IDX";
        private string _IndexLogSeparator = ",";
        private string _IndexLogSource = "Job Name";
        private string _LogInterval = "None";
        private bool _BatchLog = false;
        private string _BatchLogExtension = "Default";
        private string _BatchLogSource = "Job Name";
        /// <summary>
        /// Empty rather than null, so setters and bindings compare against text from the start.
        /// </summary>
        private string _BatchLogTable = string.Empty;
        private string _ExportTemplate = string.Empty;
        #endregion
    }
}
