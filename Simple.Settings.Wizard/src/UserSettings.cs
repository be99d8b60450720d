using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Simple.FileFunctions;
using Simple.Settings.Wizard.SettingsGroup;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Business object of the settings wizard: the job configuration being edited, the file it
    /// came from or goes to, and the state the steps share. Loading and saving are plain XML; the
    /// commands that open windows are in UserSettings.Commands.cs.
    /// </summary>
    public partial class UserSettings : INotifyPropertyChanged
    {
        #region Constructor
        public UserSettings()
        {
            ConfigFile = new SimpleConfig();
            CalculateOutput();
        }
        #endregion

        #region Properties + Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after CalculateOutput has built a new OutputPreview.
        /// </summary>
        public event OutputChangedEventHandler OutputChanged;

        private SimpleConfig _ConfigFile;
        /// <summary>
        /// The configuration being edited. A new one is pointed at this root, which its job hands
        /// on to every group.
        /// </summary>
        public SimpleConfig ConfigFile
        {
            get { return _ConfigFile; }
            set
            {
                if (value != _ConfigFile)
                {
                    _ConfigFile = value;
                    _ConfigFile.SettingsRoot = this;
                    PropertyChanged.Notify(() => ConfigFile);
                }
            }
        }

        private string _ConfigFilePath = string.Empty;
        public string ConfigFilePath { get { return _ConfigFilePath; } set { if (_ConfigFilePath != value) { _ConfigFilePath = value; PropertyChanged.Notify(() => ConfigFilePath); } } }

        private bool _IsConfigFileLoaded;
        /// <summary>
        /// True once the configuration was read from (or saved to) ConfigFilePath.
        /// </summary>
        public bool IsConfigFileLoaded { get { return _IsConfigFileLoaded; } set { if (_IsConfigFileLoaded != value) { _IsConfigFileLoaded = value; PropertyChanged.Notify(() => IsConfigFileLoaded); } } }

        private WizardType _WizType = WizardType.Scanner;
        /// <summary>
        /// The input route; its value is the job's ConfigType (Scanner 0, Folder 1, Both 2).
        /// </summary>
        public WizardType WizType { get { return _WizType; } set { if (_WizType != value) { _WizType = value; PropertyChanged.Notify(() => WizType); } } }

        private string _AppName = "SimpleIndex";
        public string AppName { get { return _AppName; } set { if (_AppName != value) { _AppName = value; PropertyChanged.Notify(() => AppName); } } }

        private bool _IsFileTypesEnabled;
        /// <summary>
        /// The file types of the input may be edited (folder input only).
        /// </summary>
        public bool IsFileTypesEnabled { get { return _IsFileTypesEnabled; } set { if (_IsFileTypesEnabled != value) { _IsFileTypesEnabled = value; PropertyChanged.Notify(() => IsFileTypesEnabled); } } }

        private bool _RunEmptyEnabled = true;
        /// <summary>
        /// Off while Batch.MaxFiles is 0, when the job takes no files and the empty-input option
        /// has no meaning.
        /// </summary>
        public bool RunEmptyEnabled { get { return _RunEmptyEnabled; } set { if (_RunEmptyEnabled != value) { _RunEmptyEnabled = value; PropertyChanged.Notify(() => RunEmptyEnabled); } } }

        private string _OutputPreview = string.Empty;
        /// <summary>
        /// Sample output file name built from the output folder and the index fields.
        /// </summary>
        public string OutputPreview { get { return _OutputPreview; } private set { if (_OutputPreview != value) { _OutputPreview = value; PropertyChanged.Notify(() => OutputPreview); } } }

        private ObservableCollection<BarcodeSelect> _BarcodeTypes = new ObservableCollection<BarcodeSelect>();
        /// <summary>
        /// The barcode types of the selected engine, the stored ones selected.
        /// </summary>
        public ObservableCollection<BarcodeSelect> BarcodeTypes { get { return _BarcodeTypes; } set { _BarcodeTypes = value; PropertyChanged.Notify(() => BarcodeTypes); } }

        /// <summary>
        /// Sets the file types of the input to one of WizardCollections.GetFileTypeGroups.
        /// </summary>
        public string FileTypeGroup
        {
            get { return WizardCollections.GetFileTypeGroups.Where(g => g.Value == ConfigFile.Job.Advanced.FileTypes).Select(g => g.Key).FirstOrDefault(); }
            set
            {
                if (value != null && WizardCollections.GetFileTypeGroups.ContainsKey(value))
                    ConfigFile.Job.Advanced.FileTypes = WizardCollections.GetFileTypeGroups[value];
                PropertyChanged.Notify(() => FileTypeGroup);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads a job configuration file: the job becomes ConfigFile, the route follows its
        /// ConfigType. Throws when the file cannot be read.
        /// </summary>
        public void LoadConfigFile(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SimpleConfig));
            using (StreamReader reader = new StreamReader(fileName))
            {
                ConfigFile = (SimpleConfig)serializer.Deserialize(reader);
            }
            ConfigFilePath = fileName;
            if (ConfigFile.Job.ConfigType >= (int)WizardType.Scanner && ConfigFile.Job.ConfigType <= (int)WizardType.Both)
                WizType = (WizardType)ConfigFile.Job.ConfigType;
            IsConfigFileLoaded = true;
            CalculateOutput();
        }

        /// <summary>
        /// Writes the configuration to fileName, or to ConfigFilePath when fileName is empty.
        /// With prompt the user is asked for a name when neither is known. Returns false when
        /// there is no name or writing fails (the error is shown).
        /// </summary>
        public bool SaveConfigFile(string fileName, bool prompt)
        {
            if (string.IsNullOrEmpty(fileName))
                fileName = ConfigFilePath;
            if (string.IsNullOrEmpty(fileName) && prompt)
                fileName = AskConfigFileName();
            if (string.IsNullOrEmpty(fileName))
                return false;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SimpleConfig));
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    serializer.Serialize(writer, ConfigFile);
                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
                return false;
            }
            ConfigFilePath = fileName;
            IsConfigFileLoaded = true;
            return true;
        }

        /// <summary>
        /// Builds OutputPreview: the output folder, a subfolder for each Folder field and a file
        /// name of the FileName fields joined by the separator (a number when there are none).
        /// </summary>
        public void CalculateOutput()
        {
            SimpleIndexJob job = ConfigFile.Job;
            string folder = job.Batch.Output;
            string name = string.Empty;
            foreach (IndexField field in job.Index.FieldList)
            {
                if (field.Folder)
                    folder += "\\[" + field.Name + "]";
                if (field.FileName)
                    name += (name.Length > 0 ? job.Index.FilenameSeparator : string.Empty) + "[" + field.Name + "]";
            }
            if (name.Length == 0)
                name = "1".PadLeft(Math.Max(job.Advanced.FileNumberLength, 1), '0');
            OutputPreview = folder + "\\" + name + "." + job.Batch.OutputType.ToLower().Replace("/a", string.Empty);
            if (OutputChanged != null)
                OutputChanged();
        }

        /// <summary>
        /// Rebuilds BarcodeTypes for the job's barcode engine and selects the types named in
        /// barcodeType (comma separated).
        /// </summary>
        public void BarcodeSetSelected(string barcodeType)
        {
            ObservableCollection<BarcodeSelect> types = WizardCollections.GetBarcodeEngineTypes(((BarcodeEngine)ConfigFile.Job.Barcode.BarcodeEngine).ToString());
            string[] selected = (barcodeType ?? string.Empty).Split(',');
            foreach (BarcodeSelect type in types)
                type.IsSelected = selected.Contains(type.Name);
            BarcodeTypes = types;
        }

        /// <summary>
        /// Forgets the tables read from the job's database, so the next read connects to the
        /// data source now set.
        /// </summary>
        public void LoadDataSource()
        {
            WizardReferences.FieldMappingsDatasource = null;
            WizardReferences.BatchMappingsDatasource = null;
        }
        #endregion
    }
}
