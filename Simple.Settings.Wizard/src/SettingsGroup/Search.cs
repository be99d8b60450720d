/*
 * Holds the Search group's settings as XML-serializable properties, each backed by a private field
 * whose initializer is its default. Most setters store and raise PropertyChanged only when the
 * value differs. The PDF password is the exception. PdfPassword and PdfPasswordEncrypted share one
 * field that always holds the EncryptString output. The first decrypts on read and encrypts on
 * write, with no equality check. The second moves the stored text to and from the file untouched.
 * PdfPasswordSaved derives a status message from that same field, so PdfPassword's setter also
 * announces it.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Simple.ControlLibrary;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// These are all the settings in the Search group
    /// that will be serailized into the settings file.
    /// </summary>
    public class Search : SettingsBase, INotifyPropertyChanged
    {
        /// <summary>
        /// These initializers survive deserialization for absent elements; for example,
        /// PersistField stays -1 and _PdfPassword stays "", so a file without PDF_PASSWORD loads
        /// with PdfPasswordSaved returning "".
        /// </summary>
        private int _AndOr = 0;
        private bool _ShowPrint = true;
        private bool _ShowAdvanced = false;
        private int _PersistField = -1;
        private bool _PromtBeforeAppend = false;
        private bool _RemoveEmpty = false;
        private string _PdfPassword = "";
        private bool _PdfUserPassword = false;
        private bool _PdfEncrypt = false;
        private string _DateFormat = string.Empty;
        private bool _SortLists = true;
        private bool _SaveOcrZones = false;
        private bool _SaveAllFirst = true;
        private bool _BarcodeExact = true;
        private string _RegionFile = "Region";
        private bool _DisableMaxRecs = false;
        private bool _DbStreams = true;
        private bool _MatchInsert = false;

        /// <summary>
        /// Shared by every setter; PdfPassword raises it for two property names.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [XmlElement("AND_OR")]
        public int AndOr
        {
            get { return _AndOr; }
            set
            {
                // Equal values return early; on a fresh instance, assigning 0 raises nothing,
                // while assigning 1 stores it and notifies once.
                if (this._AndOr != value)
                {
                    this._AndOr = value;
                    NotificationExtensions.Notify(PropertyChanged, () => AndOr);
                }
            }
        }
        
        [XmlElement("SHOW_PRINT")]
        public bool ShowPrint
        {
            get { return _ShowPrint; }
            set
            {
                if (this._ShowPrint != value)
                {
                    this._ShowPrint = value;
                    NotificationExtensions.Notify(PropertyChanged, () => ShowPrint);
                }
            }
        }

        [XmlElement("SHOW_ADVANCED")]
        public bool ShowAdvanced
        {
            get { return _ShowAdvanced; }
            set
            {
                if (this._ShowAdvanced != value)
                {
                    this._ShowAdvanced = value;
                    NotificationExtensions.Notify(PropertyChanged, () => ShowAdvanced);
                }
            }
        }

        [XmlElement("PERSIST_FIELD")]
        public int PersistField
        {
            get { return _PersistField; }
            set
            {
                if (this._PersistField != value)
                {
                    this._PersistField = value;
                    NotificationExtensions.Notify(PropertyChanged, () => PersistField);
                }
            }
        }

        [XmlElement("PROMPT_BEFORE_APPEND")]
        public bool PromtBeforeAppend
        {
            get { return _PromtBeforeAppend; }
            set
            {
                if (this._PromtBeforeAppend != value)
                {
                    this._PromtBeforeAppend = value;
                    NotificationExtensions.Notify(PropertyChanged, () => PromtBeforeAppend);
                }
                _PromtBeforeAppend = value;
            }
        }

        [XmlElement("REMOVE_EMPTY")]
        public bool RemoveEmpty
        {
            get { return _RemoveEmpty; }
            set
            {
                if (this._RemoveEmpty != value)
                {
                    this._RemoveEmpty = value;
                    NotificationExtensions.Notify(PropertyChanged, () => RemoveEmpty);
                }
            }
        }

        /// <summary>
        /// XmlIgnore keeps this decrypted view out of the file; the PDF_PASSWORD element is written
        /// through PdfPasswordEncrypted from the same field.
        /// </summary>
        [XmlIgnore]
        public string PdfPassword
        {
            get
            {
                // An empty field means no password, and string.Empty is returned without
                // DecryptString ever being called.
                if (!string.IsNullOrEmpty(_PdfPassword))
                {
                    return Dialogs.DecryptString(_PdfPassword);
                }

                return string.Empty;
            }
            set
            {
                // Null and empty both store "", so clearing the password also makes
                // PdfPasswordSaved return "".
                if (string.IsNullOrEmpty(value))
                {
                    this._PdfPassword = "";
                }
                else
                {
                    // Only the encrypted form is kept in the field, and it is what
                    // PdfPasswordEncrypted hands to the serializer.
                    this._PdfPassword = Dialogs.EncryptString(value);
                }

                // There is no equality check here, so each assignment raises both notifications,
                // even when the same password is set again.
                NotificationExtensions.Notify(PropertyChanged, () => PdfPassword);
                // PdfPasswordSaved has no setter of its own, so its change is announced here
                // whenever the shared field may have changed.
                NotificationExtensions.Notify(PropertyChanged, () => PdfPasswordSaved);
            }
        }

        /// <summary>
        /// The password as the settings file holds it: the encrypted form, written and read
        /// without decrypting, so the file never holds the password itself.
        /// </summary>
        [XmlElement("PDF_PASSWORD")]
        public string PdfPasswordEncrypted
        {
            get { return _PdfPassword; }
            // XmlSerializer uses this setter while loading, so no notification fires and nothing
            // is decrypted; null becomes "" so the emptiness checks elsewhere treat a missing
            // value as no password.
            set { _PdfPassword = value ?? ""; }
        }

        [XmlElement("PDF_USER_PASSWORD")]
        public bool PdfUserPassword
        {
            get { return _PdfUserPassword; }
            set
            {
                if (this._PdfUserPassword != value)
                {
                    this._PdfUserPassword = value;
                    NotificationExtensions.Notify(PropertyChanged, () => PdfUserPassword);
                }
            }
        }

        /// <summary>
        /// Being get-only, this is skipped by XmlSerializer. It reports only whether the encrypted
        /// field is non-empty: after PdfPassword = "abc" it returns the message, and after
        /// PdfPassword = null it returns "".
        /// </summary>
        public string PdfPasswordSaved
        {
            get
            {
                if (!string.IsNullOrEmpty(this._PdfPassword))
                {
                    return "PDF Password is Saved";
                }

                return "";
            }
        }

        [XmlElement("PDF_ENCRYPT")]
        public bool PdfEncrypt
        {
            get { return _PdfEncrypt; }
            set
            {
                if (this._PdfEncrypt != value)
                {
                    this._PdfEncrypt = value;
                    NotificationExtensions.Notify(PropertyChanged, () => PdfEncrypt);
                }
            }
        }

        [XmlElement("DATE_FORMAT")]
        public string DateFormat
        {
            get { return _DateFormat; }
            set
            {
                // Unlike the password, a null assigned here passes this check and is stored as
                // null.
                if (this._DateFormat != value)
                {
                    this._DateFormat = value;
                    NotificationExtensions.Notify(PropertyChanged, () => DateFormat);
                }
            }
        }

        [XmlElement("SORT_LISTS")]
        public bool SortLists
        {
            get { return _SortLists; }
            set
            {
                if (this._SortLists != value)
                {
                    this._SortLists = value;
                    NotificationExtensions.Notify(PropertyChanged, () => SortLists);
                }
            }
        }

        [XmlElement("SAVE_OCR_ZONES")]
        public bool SaveOcrZones
        {
            get { return _SaveOcrZones; }
            set
            {
                if (this._SaveOcrZones != value)
                {
                    this._SaveOcrZones = value;
                    NotificationExtensions.Notify(PropertyChanged, () => SaveOcrZones);
                }
            }
        }

        [XmlElement("SAVE_ALL_FIRST")]
        public bool SaveAllFirst
        {
            get { return _SaveAllFirst; }
            set
            {
                if (this._SaveAllFirst != value)
                {
                    this._SaveAllFirst = value;
                    NotificationExtensions.Notify(PropertyChanged, () => SaveAllFirst);
                }
            }
        }

        [XmlElement("BARCODE_EXACT")]
        public bool BarcodeExact
        {
            get { return _BarcodeExact; }
            set
            {
                if (this._BarcodeExact != value)
                {
                    this._BarcodeExact = value;
                    NotificationExtensions.Notify(PropertyChanged, () => BarcodeExact);
                }
            }
        }

        /// <summary>
        /// The default "Region" remains when REGION_FILE is absent from the file.
        /// </summary>
        [XmlElement("REGION_FILE")]
        public string RegionFile
        {
            get { return _RegionFile; }
            set
            {
                if (this._RegionFile != value)
                {
                    this._RegionFile = value;
                    NotificationExtensions.Notify(PropertyChanged, () => RegionFile);
                }
            }
        }

        [XmlElement("DISABLE_MAX_RECS")]
        public bool DisableMaxRecs
        {
            get { return _DisableMaxRecs; }
            set
            {
                if (this._DisableMaxRecs != value)
                {
                    this._DisableMaxRecs = value;
                    NotificationExtensions.Notify(PropertyChanged, () => DisableMaxRecs);
                }
            }
        }

        /// <summary>
        /// Defaults to true, so a file lacking DB_STREAMS loads with it on.
        /// </summary>
        [XmlElement("DB_STREAMS")]
        public bool DbStreams
        {
            get { return _DbStreams; }
            set
            {
                if (this._DbStreams != value)
                {
                    this._DbStreams = value;
                    NotificationExtensions.Notify(PropertyChanged, () => DbStreams);
                }
            }
        }

        [XmlElement("MATCH_INSERT")]
        public bool MatchInsert
        {
            get { return _MatchInsert; }
            set
            {
                // Same store-then-notify pattern as the other simple settings; repeated writes of
                // false on a fresh instance stay silent.
                if (this._MatchInsert != value)
                {
                    this._MatchInsert = value;
                    NotificationExtensions.Notify(PropertyChanged, () => MatchInsert);
                }
            }
        }
    }
}
