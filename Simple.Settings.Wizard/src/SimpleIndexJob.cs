using System;
using System.Linq;
using System.Xml.Serialization;
using Simple.Settings.Wizard.SettingsGroup;
using System.ComponentModel;

namespace Simple.Settings.Wizard
{
    /// <summary>
    /// Class to store an index job and convert it to an from XML
    /// </summary>
    public class SimpleIndexJob : INotifyPropertyChanged
    {
        /******************************Setup*******************************************/
        #region Setup
        #region Object
        /// <summary>
        /// Create an SimpleIndexJob Object 
        /// </summary>
        public SimpleIndexJob() { }

        #endregion
        #region Events
        /// <summary>
        /// Event to set off when a property change happens
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Declares
        // Notify property on
        private string _Name = "Default";

        /// <summary>
        /// Starts at -1, outside the values the setter reacts to, so a first assignment of 0 or 2
        /// counts as a change and runs the batch side effect in the setter.
        /// </summary>
        private int _ConfigType = -1;

        /// <summary>
        /// Not saved to XML because the property is XmlIgnore, so a job read from a file has no
        /// root until one is assigned. The groups get it through the SettingsRoot setter or when
        /// they are first created.
        /// </summary>
        private UserSettings _SettingsRoot;
        /// <summary>
        /// These groups stay null until their getter first runs. The getter then creates one and
        /// hands it the current root, and the SettingsRoot setter skips any that are still null.
        /// </summary>
        private SettingsGroup.Scan _Scan;
        private SettingsGroup.Search _Search;
        private SettingsGroup.Batch _Batch;
        private SettingsGroup.Index _Index;
        private SettingsGroup.Autofill _Autofill;
        private SettingsGroup.Barcode _Barcode;
        private SettingsGroup.Ocr _Ocr;
        private SettingsGroup.Imprint _Imprint;
        /// <summary>
        /// Log, Database, Advanced and Isis are created up front, so they exist and receive the
        /// root even if their getters have never been read.
        /// </summary>
        private SettingsGroup.Log _Log = new SettingsGroup.Log();
        private SettingsGroup.Database _Database = new SettingsGroup.Database();
        private SettingsGroup.Advanced _Advanced = new SettingsGroup.Advanced();
        private SettingsGroup.Isis _Isis = new SettingsGroup.Isis();
        #endregion
        #region Functions
        /// <summary>
        /// Create an object that this one shadows
        /// </summary>
        /// <returns></returns>
        public SimpleIndexJob Clone()
        {
            // Shallow copy: the clone holds the same group objects and the same root as this job,
            // so editing a group through either one affects both. The PropertyChanged delegate is
            // copied too, so changes on the clone reach the same subscribers.
            return (SimpleIndexJob)this.MemberwiseClone();
        }

        #endregion
        #endregion

        /******************************Properties**************************************/
        #region Properties
        /// <summary>
        /// Store link to settings root
        /// </summary>
        #region SettingsRoot
        /// <summary>
        /// Store link to settings root
        /// </summary>
        [XmlIgnore]
        public UserSettings SettingsRoot
        {
            get
            {
                return _SettingsRoot;
            }
            set
            {
                // A null value is ignored, so the root cannot be cleared and the groups keep
                // whatever root they had. Setting the root raises no PropertyChanged.
                if (value != null)
                {
                    _SettingsRoot = value;
                    // Fields are read directly rather than through the properties, so setting the
                    // root never creates groups. Any group created later picks up the root in its
                    // own getter.
                    if (_Advanced != null)
                    {
                        _Advanced.SettingsRoot = _SettingsRoot;
                    }
                    if (_Autofill != null)
                    {
                        _Autofill.SettingsRoot = _SettingsRoot;
                    }
                    if (_Barcode != null)
                    {
                        _Barcode.SettingsRoot = _SettingsRoot;
                    }
                    if (_Batch != null)
                    {
                        _Batch.SettingsRoot = _SettingsRoot;
                    }
                    if (_Database != null)
                    {
                        _Database.SettingsRoot = _SettingsRoot;
                    }
                    if (_Imprint != null)
                    {
                        _Imprint.SettingsRoot = _SettingsRoot;
                    }
                    if (_Index != null)
                    {
                        _Index.SettingsRoot = _SettingsRoot;
                        // Each index field needs the root as well, since its Folder and FileName
                        // setters only recalculate output when one is set. Fields added to
                        // FieldList after this runs are not reached by this loop.
                        foreach (SettingsGroup.IndexField item in _Index.FieldList)
                        {
                            item.SettingsRoot = _SettingsRoot;
                        }
                    }
                    if (_Isis != null)
                    {
                        _Isis.SettingsRoot = _SettingsRoot;
                    }
                    if (_Log != null)
                    {
                        _Log.SettingsRoot = _SettingsRoot;
                    }
                    if (_Ocr != null)
                    {
                        _Ocr.SettingsRoot = _SettingsRoot;
                    }
                    if (_Scan != null)
                    {
                        _Scan.SettingsRoot = _SettingsRoot;
                    }
                    if (_Search != null)
                    {
                        _Search.SettingsRoot = _SettingsRoot;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Store the name of this object
        /// </summary>
        #region Name
        
        /// <summary>
        /// Store the name of this object
        /// </summary>
        [XmlElement("NAME")]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Raised only when the name actually changes, and string comparison is by value.
                if (value != _Name)
                {
                    _Name = value;
                    PropertyChanged.Notify(() => this.Name);
                }
            }
        }
        #endregion
        /// <summary>
        /// Store what type of job this job is
        /// </summary>
        #region ConfigType
        /// <summary>
        /// Store what type of job this job is
        /// </summary>
        [XmlElement("CONFIG_TYPE")]
        public int ConfigType 
        { 
            get
            {
	            return _ConfigType;
            }
            set
            {
                if (value != _ConfigType)
                {
                    _ConfigType = value;
                    // Config types 0 and 2 force scan input on in the batch settings. This goes
                    // through the root's ConfigFile.Job, so it is skipped while no root is set (a
                    // job being read from XML, whose file holds SCAN_INPUT itself).
                    // The flag is only turned on here and is not turned back off when the type
                    // changes again.
                    if ((_ConfigType == (int)WizardType.Scanner || _ConfigType == (int)WizardType.Both) && this._SettingsRoot != null)
                    {
                        this._SettingsRoot.ConfigFile.Job.Batch.ScanInput = true;
                    }
                    // Notified after the batch flag is set, so listeners reacting to the type
                    // change already see scan input on.
                    PropertyChanged.Notify(() => this.ConfigType);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the scan object
        /// </summary>
        #region Scan
        /// <summary>
        /// Create a link to the scan object
        /// </summary>
        [XmlElement("SCAN")]
        public SettingsGroup.Scan Scan 
        {
            get 
            {
                // This section handles the lazy instantiation of Scan Object
                if (_Scan == null)
                {
                    // The root may still be null at this point; the SettingsRoot setter fills it
                    // in later for groups that already exist. Every group below follows the same
                    // pattern.
                    _Scan = new SettingsGroup.Scan();
                    _Scan.SettingsRoot = this.SettingsRoot;
                }
                return _Scan;
            }
            set
            {
                // Reference comparison, so assigning the same instance again does nothing. The
                // value must not be null, because the next line dereferences it.
                if (value != _Scan)
                {
                    _Scan = value;
                    // The incoming group is pointed at this job's root, replacing any root it
                    // carried, and gets null if this job has none yet.
                    _Scan.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Scan);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the search object
        /// </summary>
        #region Search
        /// <summary>
        /// Create a link to the search object
        /// </summary>
        [XmlElement("SEARCH")]
        public SettingsGroup.Search Search 
        {
            get 
            {
                // This section handles the lazy instantiation of Search Object
                if (_Search == null)
                {
                    _Search = new SettingsGroup.Search();
                    _Search.SettingsRoot = this.SettingsRoot;
                }
                return _Search;
            }
            set
            {
                if (value != _Search)
                {
                    _Search = value;
                    _Search.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Search);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the batch object
        /// </summary>
        #region Batch
        /// <summary>
        /// Create a link to the batch object
        /// </summary>
        [XmlElement("BATCH")]
        public SettingsGroup.Batch Batch 
        {
            get 
            {
                // This section handles the lazy instantiation of Batch Object
                if (_Batch == null)
                {
                    _Batch = new SettingsGroup.Batch();
                    _Batch.SettingsRoot = this.SettingsRoot;
                }
                return _Batch;
            }
            set
            {
                if (value != _Batch)
                {
                    _Batch = value;
                    _Batch.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Batch);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Index object
        /// </summary>
        #region Index
        /// <summary>
        /// Create a link to the Index object
        /// </summary>
        [XmlElement("INDEX")]
        public SettingsGroup.Index Index 
        {
            get 
            {
                // This section handles the lazy instantiation of Index Object
                if (_Index == null)
                {
                    _Index = new SettingsGroup.Index();
                    _Index.SettingsRoot = this.SettingsRoot;
                }
                return _Index;
            }
            set
            {
                if (value != _Index)
                {
                    _Index = value;
                    // Only the Index object gets the root here. Unlike in the SettingsRoot setter,
                    // the fields in its FieldList keep whatever root they already had.
                    _Index.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Index);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Autofill object
        /// </summary>
        #region Autofill
        /// <summary>
        /// Create a link to the Autofill object
        /// </summary>
        [XmlElement("AUTOFILL")]
        public SettingsGroup.Autofill Autofill
        {
            get
            {
                // This section handles the lazy instantiation of Autofill Object
                if (_Autofill == null)
                {
                    _Autofill = new SettingsGroup.Autofill();
                    _Autofill.SettingsRoot = this.SettingsRoot;
                }
                return _Autofill;
            }
            set
            {
                if (value != _Autofill)
                {
                    _Autofill = value;
                    _Autofill.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Autofill);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Barcode object
        /// </summary>
        #region Barcode
        /// <summary>
        /// Create a link to the Barcode object
        /// </summary>
        [XmlElement("BARCODE")]
        public SettingsGroup.Barcode Barcode 
        {
            get 
            {
                // This section handles the lazy instantiation of Barcode Object
                if (_Barcode == null)
                {
                    _Barcode = new SettingsGroup.Barcode();
                    _Barcode.SettingsRoot = this.SettingsRoot;
                }
                return _Barcode;
            }
            set
            {
                if (value != _Barcode)
                {
                    _Barcode = value;
                    _Barcode.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Barcode);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Ocr object
        /// </summary>
        #region Ocr
        /// <summary>
        /// Create a link to the Ocr object
        /// </summary>
        [XmlElement("OCR")]
        public SettingsGroup.Ocr Ocr 
        {
            get 
            {
                // This section handles the lazy instantiation of Ocr Object
                if (_Ocr == null)
                {
                    _Ocr = new SettingsGroup.Ocr();
                    _Ocr.SettingsRoot = this.SettingsRoot;
                }
                return _Ocr;
            }
            set
            {
                if (value != _Ocr)
                {
                    _Ocr = value;
                    _Ocr.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Ocr);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Imprint object
        /// </summary>
        #region Imprint
        /// <summary>
        /// Create a link to the Imprint object
        /// </summary>
        [XmlElement("IMPRINT")]
        public SettingsGroup.Imprint Imprint 
        {
            get 
            {
                // This section handles the lazy instantiation of Imprint Object
                if (_Imprint == null)
                {
                    _Imprint = new SettingsGroup.Imprint();
                    _Imprint.SettingsRoot = this.SettingsRoot;
                }
                return _Imprint;
            }
            set
            {
                if (value != _Imprint)
                {
                    _Imprint = value;
                    _Imprint.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Imprint);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Log object
        /// </summary>
        #region Log
        /// <summary>
        /// Create a link to the Log object
        /// </summary>
        [XmlElement("LOG")]
        public SettingsGroup.Log Log 
        {
            get 
            {
                // This section handles the lazy instantiation of Log Object
                if (_Log == null)
                {
                    _Log = new SettingsGroup.Log();
                    _Log.SettingsRoot = this.SettingsRoot;
                }
                return _Log;
            }
            set
            {
                if (value != _Log)
                {
                    _Log = value;
                    _Log.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Log);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Database object
        /// </summary>
        #region Database
        /// <summary>
        /// Create a link to the Database object
        /// </summary>
        [XmlElement("DATABASE")]
        public SettingsGroup.Database Database 
        {
            get 
            {
                // This section handles the lazy instantiation of Database Object
                if (_Database == null)
                {
                    _Database = new SettingsGroup.Database();
                    _Database.SettingsRoot = this.SettingsRoot;
                }
                return _Database;
            }
            set
            {
                if (value != _Database)
                {
                    _Database = value;
                    _Database.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Database);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Advanced object
        /// </summary>
        #region Advanced
        /// <summary>
        /// Create a link to the Advanced object
        /// </summary>
        [XmlElement("ADVANCED")]
        public SettingsGroup.Advanced Advanced 
        {
            get 
            {
                // This section handles the lazy instantiation of Advanced Object
                if (_Advanced == null)
                {
                    _Advanced = new SettingsGroup.Advanced();
                    _Advanced.SettingsRoot = this.SettingsRoot;
                }
                return _Advanced;
            }
            set
            {
                if (value != _Advanced)
                {
                    _Advanced = value;
                    _Advanced.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Advanced);
                }
            }
        }
        #endregion
        /// <summary>
        /// Create a link to the Simple Isis Sync object
        /// </summary>
        #region Isis
        /// <summary>
        /// Create a link to the Simple Isis Sync object
        /// </summary>
        [XmlElement("ISIS")]
        public SettingsGroup.Isis Isis 
        {
            get 
            {
                // This section handles the lazy instantiation of Isis Object
                if (_Isis == null)
                {
                    _Isis = new SettingsGroup.Isis();
                    _Isis.SettingsRoot = this.SettingsRoot;
                }
                return _Isis;
            }
            set
            {
                if (value != _Isis)
                {
                    _Isis = value;
                    _Isis.SettingsRoot = this.SettingsRoot;
                    PropertyChanged.Notify(() => this.Isis);
                }
            }
        }
        #endregion
        #endregion
    }
}
