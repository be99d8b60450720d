using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// Object to store an index field
    /// </summary>
    public class IndexField : SettingsBase, System.ComponentModel.INotifyPropertyChanged
    {
        /******************************Setup*******************************************/
        #region Setup
        #region Object
        /// <summary>
        /// Create an IndexField Object 
        /// </summary>
        public IndexField() { }
        #endregion
        #region Events
        /// <summary>
        /// Event to set off when a property change happens
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Declares
        // Notify property on
        private int _Number = 1;
        /// <summary>
        /// Null means no explicit choice, and the UsePattern and UseDictionary getters then derive
        /// the answer from Template and DictFile. So those getters never return null.
        /// </summary>
        private bool? _UsePattern = null;
        private bool? _UseDictionary = null;

        /// <summary>
        /// A new field starts as type Unused with empty name, template and dictionary file, so both
        /// derived flags read false until a template or dictionary file is set.
        /// </summary>
        private string _Type = "Unused";
        private string _Name = string.Empty;
        private string _Template = string.Empty;
        private bool _Required;
        /// <summary>
        /// Folder and FileName are the only settings on a field whose setters trigger output
        /// recalculation.
        /// </summary>
        private bool _Folder;
        private bool _FileName;
        private bool _Forward;
        /// <summary>
        /// The zone rectangle starts at all zeros, while OcrPagenum and Number start at 1.
        /// </summary>
        private int _ZoneX;
        private int _ZoneY;
        private int _ZoneW;
        private int _ZoneH;
        private int _OcrPagenum = 1;
        private string _DictFile = string.Empty;
        private bool _DictLimit;
        private double _DictError;
        /// <summary>
        /// Held as a string and described as a comma separated list; a new field starts with the
        /// single entry 0.
        /// </summary>
        private string _OcrCase = "0";
        private string _OcrStrip = string.Empty;
        private string _OcrReplace = string.Empty;
        private int _OcrUseFullPage;
        private int _OcrPages;
        private bool _OcrStripSpace;
        private bool _OcrStripFixedFront;

        private bool _OcrStripFixedEnd;
        private string _DbName = string.Empty;
        private bool _DbEditable;
        private string _DbFilter = string.Empty;

        #endregion
        #region Functions
        #region Clone 
        /// <summary>
        /// Create an object that this one shadows
        /// </summary>
        /// <returns></returns>
        public IndexField Clone()
        {
            // Shallow copy: the clone shares the OcrReplaceText collection with this field, so
            // adding or removing pairs on one shows on both. PropertyChanged subscribers and
            // whatever SettingsBase holds are copied as they stand.
            return (IndexField)this.MemberwiseClone();
        } 
        #endregion
        #endregion
        #endregion

        /******************************Properties**************************************/
        #region Properties
        /// <summary>
        /// Contains the number of the field
        /// </summary>
        #region Number
        /// <summary>
        /// Contains the number of the field
        /// </summary>
        [XmlElement("NUMBER")]
        public int Number
        {
            get
            {
                return _Number;
            }
            set
            {
                // No range or uniqueness check, so duplicate, zero or negative numbers are stored
                // as given.
                if (_Number != value)
                {
                    _Number = value;
                    PropertyChanged.Notify(() => this.Number);
                }
            }
        }
        #endregion
        /// <summary>
        /// Whether to use a pattern
        /// </summary>
        #region UsePattern
        /// <summary>
        /// Whether to use a pattern
        /// </summary>
        public bool? UsePattern 
        {
            // Having no XmlElement attribute, this public read-write property is still written by
            // XmlSerializer under its own name. Because the getter never yields null, the saved
            // value is always an explicit true or false.
            get
            {
 	            // Derived when unset: a non-empty Template gives true, and a null or empty one
 	            // gives false. For example, Template "A1" reads true and Template "" reads false.
 	            if (_UsePattern == null)
	            {
                    if (!string.IsNullOrEmpty(_Template))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
	            }
                return _UsePattern;
            }
            set
            {
                // Stores the value as given. Null brings back the derived answer. No notification
                // is raised here, and a change to Template does not notify this property either.
                _UsePattern = value;
            }
        }
        #endregion
        /// <summary>
        /// Hold whether to use a dictionary, calculated if none set
        /// </summary>
        #region UseDictionary
        /// <summary>
        /// Hold whether to use a dictionary, calculated if none set
        /// </summary>
        public Nullable<bool> UseDictionary 
        {
            get
            {
                // Same rule as UsePattern but driven by DictFile. For example, with DictFile
                // "names.txt" and no explicit value, this reads true.
                if (_UseDictionary == null)
                {
                    if (!string.IsNullOrEmpty(_DictFile))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return _UseDictionary;
            }
            set
            {
                // No notification here either, and a change to DictFile does not refresh it.
                _UseDictionary = value;
            }
        }
        #endregion
        /// <summary>
        /// Contains the type of the field
        /// </summary>
        #region Type
        /// <summary>
        /// Contains the type of the field
        /// </summary>
        [XmlElement("TYPE")]
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    PropertyChanged.Notify(() => this.Type);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains the Name
        /// </summary>
        #region Name
        /// <summary>
        /// Contains the Name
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
                if (_Name != value)
                {
                    _Name = value;
                    PropertyChanged.Notify(() => this.Name);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains the Template
        /// </summary>
        #region Template
        /// <summary>
        /// Contains the Template
        /// </summary>
        [XmlElement("TEMPLATE")]
        public string Template
        {
            get
            {
                return _Template;
            }
            set
            {
                if (_Template != value)
                {
                    _Template = value;
                    PropertyChanged.Notify(() => this.Template);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains If to make it required
        /// </summary>
        #region Required
        /// <summary>
        /// Contains If to make it required
        /// </summary>
        [XmlElement("REQUIRED")]
        public bool Required
        {
            get
            {
                return _Required;
            }
            set
            {
                if (_Required != value)
                {
                    _Required = value;
                    PropertyChanged.Notify(() => this.Required);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains If to use it in the folder name
        /// </summary>
        #region Folder
        /// <summary>
        /// Contains If to use it in the folder name
        /// </summary>
        [XmlElement("FOLDER")]
        public bool Folder
        {
            get
            {
                return _Folder;
            }
            set
            {
                if (_Folder != value)
                {
                    _Folder = value;
                    PropertyChanged.Notify(() => this.Folder);
                    // Without a root, for example before the job has passed SettingsRoot down,
                    // only the notification is raised and output is not recalculated. The
                    // notification goes out before the recalculation.
                    if (this.SettingsRoot != null)
                    {
                        this.SettingsRoot.CalculateOutput();
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains If to use it in the filename
        /// </summary>
        #region FileName
        /// <summary>
        /// Contains If to use it in the filename
        /// </summary>
        [XmlElement("FILENAME")]
        public bool FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                if (_FileName != value)
                {
                    _FileName = value;
                    PropertyChanged.Notify(() => this.FileName);
                    if (this.SettingsRoot != null)
                    {
                        this.SettingsRoot.CalculateOutput();
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains if foward propagation is enabled
        /// </summary>
        #region Forward
        /// <summary>
        /// Contains if foward propagation is enabled
        /// </summary>
        [XmlElement("FORWARD")]
        public bool Forward
        {
            get
            {
                return _Forward;
            }
            set
            {
                if (_Forward != value)
                {
                    _Forward = value;
                    PropertyChanged.Notify(() => this.Forward);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains  the zone settings X
        /// </summary>
        #region ZoneX
        /// <summary>
        /// Contains  the zone settings X
        /// </summary>
        [XmlElement("ZONE_X")]
        public int ZoneX
        {
            get
            {
                return _ZoneX;
            }
            set
            {
                if (_ZoneX != value)
                {
                    _ZoneX = value;
                    PropertyChanged.Notify(() => this.ZoneX);
                }
            }
        }

        #endregion
        /// <summary>
        /// Contains  the zone settings Y
        /// </summary>
        #region ZoneY
        /// <summary>
        /// Contains  the zone settings Y
        /// </summary>
        [XmlElement("ZONE_Y")]
        public int ZoneY
        {
            get
            {
                return _ZoneY;
            }
            set
            {
                if (_ZoneY != value)
                {
                    _ZoneY = value;
                    PropertyChanged.Notify(() => this.ZoneY);
                }
            }
        }

        #endregion
        /// <summary>
        /// Contains  the zone settings W
        /// </summary>
        #region ZoneW
        /// <summary>
        /// Contains  the zone settings W
        /// </summary>
        [XmlElement("ZONE_W")]
        public int ZoneW
        {
            get
            {
                return _ZoneW;
            }
            set
            {
                if (_ZoneW != value)
                {
                    _ZoneW = value;
                    PropertyChanged.Notify(() => this.ZoneW);
                }
            }
        }

        #endregion
        /// <summary>
        /// Contains  the zone settings H
        /// </summary>
        #region ZoneH
        /// <summary>
        /// Contains  the zone settings H
        /// </summary>
        [XmlElement("ZONE_H")]
        public int ZoneH
        {
            get
            {
                return _ZoneH;
            }
            set
            {
                if (_ZoneH != value)
                {
                    _ZoneH = value;
                    PropertyChanged.Notify(() => this.ZoneH);
                }
            }
        }

        #endregion
        /// <summary>
        /// Contains the page number for this zone
        /// </summary>
        #region OcrPagenum
        /// <summary>
        /// Contains the page number for this zone
        /// </summary>
        [XmlElement("OCR_PAGENUM")]
        public int OcrPagenum
        {
            get
            {
                return _OcrPagenum;
            }
            set
            {
                if (_OcrPagenum != value)
                {
                    _OcrPagenum = value;
                    PropertyChanged.Notify(() => this.OcrPagenum);
                }
            }
        }
        #endregion
        /// <summary>
        /// Dictionary file to validate the OCR against
        /// </summary>
        #region DictFile
        /// <summary>
        /// Dictionary file to validate the OCR against
        /// </summary>
        [XmlElement("DICT_FILE")]
        public string DictFile
        {
            get
            {
                return _DictFile;
            }
            set
            {
                if (_DictFile != value)
                {
                    _DictFile = value;
                    PropertyChanged.Notify(() => this.DictFile);
                }
            }
        }
        #endregion
        /// <summary>
        /// Whether to limit based on the Dictionary or not
        /// </summary>
        #region DictLimit
        /// <summary>
        /// Whether to limit based on the Dictionary or not
        /// </summary>
        [XmlElement("DICT_LIMIT")]
        public bool DictLimit
        {
            get
            {
                return _DictLimit;
            }
            set
            {
                if (_DictLimit != value)
                {
                    _DictLimit = value;
                    PropertyChanged.Notify(() => this.DictLimit);
                }
            }
        }
        #endregion
        /// <summary>
        /// The margin for error allow part of string to be in dictionary
        /// </summary>
        #region DictError
        /// <summary>
        /// The margin for error allow part of string to be in dictionary
        /// </summary>
        [XmlElement("DICT_ERROR")]
        public double DictError
        {
            get
            {
                return _DictError;
            }
            set
            {
                // Exact double comparison, so any difference, however small, counts as a change.
                if (_DictError != value)
                {
                    _DictError = value;
                    PropertyChanged.Notify(() => this.DictError);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains the ocr case in commat separated list
        /// </summary>
        #region OcrCase
        /// <summary>
        /// Contains the ocr case in commat separated list
        /// </summary>
        [XmlElement("OCR_CASE")]
        public string OcrCase
        {
            get
            {
                return _OcrCase;
            }
            set
            {
                if (_OcrCase != value)
                {
                    _OcrCase = value;
                    PropertyChanged.Notify(() => this.OcrCase);
                }
            }

        }
        #endregion
        /// <summary>
        /// A string of chars to strip before saving
        /// </summary>
        #region OcrStrip
        /// <summary>
        /// A string of chars to strip before saving
        /// </summary>
        [XmlElement("OCR_STRIP")]
        public string OcrStrip
        {
            get
            {
                return _OcrStrip;
            }
            set
            {
                if (_OcrStrip != value)
                {
                    _OcrStrip = value;
                    PropertyChanged.Notify(() => this.OcrStrip);
                }
            }
        }
        #endregion
        /// <summary>
        /// A string of replacements to perform before saving
        /// </summary>
        #region OcrReplace
        /// <summary>
        /// A string of replacements to perform before saving
        /// </summary>
        [XmlElement("OCR_REPLACE")]
        public string OcrReplace
        {
            get
            {
                return _OcrReplace;
            }
            set
            {
                if (_OcrReplace != value)
                {
                    _OcrReplace = value;
                    PropertyChanged.Notify(() => this.OcrReplace);
                }
            }
        }
        #endregion

        /// <summary>
        /// The collection of replace text pairs to perform before storing
        /// </summary>
        #region OcrReplaceText
        private ObservableCollection<ReplacePair> _OcrReplaceText;

        /// <summary>
        /// The collection of replace text pairs to perform before storing
        /// </summary>
        [XmlArray("OCR_REPLACE_LIST")]
        [XmlArrayItem("REPLACE_ITEM")]
        public ObservableCollection<ReplacePair> OcrReplaceText
        {
            get
            {
                // Never returns null: a missing or nulled collection is replaced by a new empty
                // one on read, so callers can add pairs straight away.
                if (_OcrReplaceText == null)
                {
                    _OcrReplaceText = new ObservableCollection<ReplacePair>();
                }
                return _OcrReplaceText;
            }
            set
            {
                // Accepts null and raises no notification, so bindings holding the old collection
                // are not told about the swap.
                _OcrReplaceText = value;
            }
        }
        #endregion

        /// <summary>
        /// Whether to read the full page for this field on OCR
        /// </summary>
        #region OcrUseFullPage
        /// <summary>
        /// Whether to read the full page for this field on OCR
        /// </summary>
        [XmlElement("OCR_USE_FULL_PAGE")]
        public int OcrUseFullPage
        {
            get
            {
                return _OcrUseFullPage;
            }
            set
            {
                if (_OcrUseFullPage != value)
                {
                    _OcrUseFullPage = value;
                    PropertyChanged.Notify(() => this.OcrUseFullPage);
                }
            }
        }
        #endregion
        /// <summary>
        /// How many pages of ocr to read for this field
        /// </summary>
        #region OcrPages
        /// <summary>
        /// How many pages of ocr to read for this field
        /// </summary>
        [XmlElement("OCR_PAGES")]
        public int OcrPages
        {
            get
            {
                return _OcrPages;
            }
            set
            {
                if (_OcrPages != value)
                {
                    _OcrPages = value;
                    PropertyChanged.Notify(() => this.OcrPages);
                }
            }
        }
        #endregion
        /// <summary>
        /// A Bool to indicate whether to strip OCR of spaces before saving
        /// </summary>
        #region OcrStripSpace
        /// <summary>
        /// A Bool to indicate whether to strip OCR of spaces before saving
        /// </summary>
        [XmlElement("OCR_STRIP_SPACE")]
        public bool OcrStripSpace
        {
            get
            {
                return _OcrStripSpace;
            }
            set
            {
                if (_OcrStripSpace != value)
                {
                    _OcrStripSpace = value;
                    PropertyChanged.Notify(() => this.OcrStripSpace);
                }
            }
        }
        #endregion
        /// <summary>
        /// A Bool to indicate whether to strip OCR from the front before saving
        /// </summary>
        #region OcrStripFixedFront
        /// <summary>
        /// A Bool to indicate whether to strip OCR from the front before saving
        /// </summary>
        [XmlElement("OCR_STRIP_FIXED_FRONT")]
        public bool OcrStripFixedFront
        {
            get
            {
                return _OcrStripFixedFront;
            }
            set
            {
                if (_OcrStripFixedFront != value)
                {
                    _OcrStripFixedFront = value;
                    PropertyChanged.Notify(() => this.OcrStripFixedFront);
                }
            }
        }
        #endregion
        /// <summary>
        /// A Bool to indicate whether to strip OCR from the end before saving
        /// </summary>
        #region OcrStripFixedEnd
        /// <summary>
        /// A Bool to indicate whether to strip OCR from the end before saving
        /// </summary>
        [XmlElement("OCR_STRIP_FIXED_END")]
        public bool OcrStripFixedEnd
        {
            get
            {
                return _OcrStripFixedEnd;
            }
            set
            {
                if (_OcrStripFixedEnd != value)
                {
                    _OcrStripFixedEnd = value;
                    PropertyChanged.Notify(() => this.OcrStripFixedEnd);
                }
            }
        }
        #endregion
        /// <summary>
        /// Name of the horizontal value from the database mapping
        /// </summary>
        #region DbName
        /// <summary>
        /// Name of the horizontal value from the database mapping
        /// </summary>
        [XmlElement("DB_NAME")]
        public string DbName
        {
            get
            {
                return _DbName;
            }
            set
            {
                if (_DbName != value)
                {
                    _DbName = value;
                    PropertyChanged.Notify(() => this.DbName);
                }
            }
        }
        #endregion
        /// <summary>
        /// Whether the field is editable for database lookups
        /// </summary>
        #region DbEditable
        /// <summary>
        /// Whether the field is editable for database lookups
        /// </summary>
        [XmlElement("DB_EDITABLE")]
        public bool DbEditable
        {
            get
            {
                return _DbEditable;
            }
            set
            {
                if (_DbEditable != value)
                {
                    _DbEditable = value;
                    PropertyChanged.Notify(() => this.DbEditable);
                }
            }
        }
        #endregion
        /// <summary>
        /// Filter name to use for the database keys
        /// </summary>
        #region DbFilter
        /// <summary>
        /// Filter name to use for the database keys
        /// </summary>
        [XmlElement("DB_FILTER")]
        public string DbFilter
        {
            get
            {
                return _DbFilter;
            }
            set
            {
                if (_DbFilter != value)
                {
                    _DbFilter = value;
                    PropertyChanged.Notify(() => this.DbFilter);
                }
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Object for storing pairs of strings
    /// </summary>
    public class ReplacePair
    {
        /// <summary>
        /// The first string of the pair (find)
        /// </summary>
        public string findValue { get; set; }
        /// <summary>
        /// The second string of the pair (replace)
        /// </summary>
        public string replaceValue { get; set; }

        /// <summary>
        /// Basic Constructor
        /// </summary>
        public ReplacePair()
        {

        }
        
        /// <summary>
        /// Constructor which sets values from params
        /// </summary>
        /// <param name="find">String to find</param>
        /// <param name="replace">Stirng to replace with</param>
        public ReplacePair(string find, string replace)
        {
            this.findValue = find;
            this.replaceValue = replace;
        }
        
        /// <summary>
        /// Constructor which splits the variable string and sets values
        /// </summary>
        /// <param name="pair">The String to split into the two values</param>
        public ReplacePair(string pair)
        {
            // The pair must contain "||". With none, the array has one element and reading index 1
            // throws IndexOutOfRangeException, and a null pair throws before the split. Extra
            // separators are dropped: "a||b||c" gives find "a" and replace "b".
            string[] parts = pair.Split(new string[] { "||" }, StringSplitOptions.None);
            this.findValue = parts[0];
            this.replaceValue = parts[1];
        }
        /// <summary>
        /// Method to store the values in an appropriate manner, using the separator used to split on initialization
        /// </summary>
        /// <returns>Returns string with separator between values</returns>
        public string storeValue()
        {
            // This is the inverse of the splitting constructor: find "O" and replace "0" give
            // "O||0". It only round-trips when findValue holds no "||". Find "a||b" with replace
            // "c" stores "a||b||c", which reads back as find "a" and replace "b". A null value is
            // written as empty.
            return findValue + "||" + replaceValue;
        }
    }
}
