using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// Object to store the autofill settings
    /// </summary>
    public class Autofill : SettingsBase, System.ComponentModel.INotifyPropertyChanged
    {
        /******************************Setup*******************************************/
        #region Setup
        #region Object
        /// <summary>
        /// Create an Autofill Object 
        /// </summary>
        public Autofill() { }

        #endregion
        #region Events
        /// <summary>
        /// Event to set off when a property change happens
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Declares
        /// <summary>
        /// All text settings start empty and matching starts disabled, so a job saved before
        /// anything is chosen writes empty keys and false flags.
        /// </summary>
        private string _MatchSource = string.Empty;

        private string _MatchTable = string.Empty;
        private string _DbKey1 = string.Empty;
        private string _DbKey2 = string.Empty;
        /// <summary>
        /// These keys are integers, unlike the DbKey strings, and start at -1, so a job saved
        /// before one is chosen writes -1. The setters store any number without a range check.
        /// </summary>
        private int _SiKey1 = -1;
        private int _SiKey2 = -1;
        private bool _MatchEnable;
        private bool _MatchAutoSelect;
        private bool _MatchOr;
 
        #endregion
        #region Functions
        /// <summary>
        /// Create an object that this one shadows
        /// </summary>
        /// <returns></returns>
        public Autofill Clone()
        {
            // Every field here is a string, int or bool, so the clone's values are independent of
            // this object. PropertyChanged subscribers and whatever SettingsBase holds are copied
            // as they stand.
            return (Autofill)this.MemberwiseClone();
        }
        #endregion
        #endregion

        /******************************Properties**************************************/
        #region Properties
        /// <summary>
        /// Contains the source folder for files to be autofilled from
        /// </summary>
        #region MatchSource
        /// <summary>
        /// Contains the source folder for files to be autofilled from
        /// </summary>
        [XmlElement("MATCH_SOURCE")]
        public string MatchSource
        {
            get
            {
                return _MatchSource;
            }
            set
            {
                // String comparison is by value, so assigning an equal string raises no
                // notification. Null and empty count as different, so switching between them does
                // notify.
                if (_MatchSource != value)
                {
                    _MatchSource = value;
                    PropertyChanged.Notify(() => this.MatchSource);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains the table to lookup matches in the database
        /// </summary>
        #region MatchTable
        /// <summary>
        /// Contains the table to lookup matches in the database
        /// </summary>
        [XmlElement("MATCH_TABLE")]
        public string MatchTable
        {
            get
            {
                return _MatchTable;
            }
            set
            {
                if (_MatchTable != value)
                {
                    _MatchTable = value;
                    PropertyChanged.Notify(() => this.MatchTable);
                }
            }
        }
        #endregion
        /// <summary>
        /// The db key to check on for verification
        /// </summary>
        #region DbKey1
        /// <summary>
        /// The db key to check on for verification
        /// </summary>
        [XmlElement("DB_KEY_1")]
        public string DbKey1
        {
            get
            {
                return _DbKey1;
            }
            set
            {
                if (_DbKey1 != value)
                {
                    _DbKey1 = value;
                    PropertyChanged.Notify(() => this.DbKey1);
                }
            }
        }
        #endregion
        /// <summary>
        /// The Db key to check on for verification
        /// </summary>
        #region DbKey2
        /// <summary>
        /// The Db key to check on for verification
        /// </summary>
        [XmlElement("DB_KEY_2")]
        public string DbKey2
        {
            get
            {
                return _DbKey2;
            }
            set
            {
                if (_DbKey2 != value)
                {
                    _DbKey2 = value;
                    PropertyChanged.Notify(() => this.DbKey2);
                }
            }
        }
        #endregion
        /// <summary>
        /// The Si key to check on for verification
        /// </summary>
        #region SiKey1
        /// <summary>
        /// The Si key to check on for verification
        /// </summary>
        [XmlElement("SI_KEY_1")]
        public int SiKey1
        {
            get
            {
                return _SiKey1;
            }
            set
            {
                if (_SiKey1 != value)
                {
                    _SiKey1 = value;
                    PropertyChanged.Notify(() => this.SiKey1);
                }
            }
        }
        #endregion
        /// <summary>
        /// The Si key to check on for verification
        /// </summary>
        #region SiKey2
        /// <summary>
        /// The Si key to check on for verification
        /// </summary>
        [XmlElement("SI_KEY_2")]
        public int SiKey2
        {
            get
            {
                return _SiKey2;
            }
            set
            {
                if (_SiKey2 != value)
                {
                    _SiKey2 = value;
                    PropertyChanged.Notify(() => this.SiKey2);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains boolean to whether to match or not
        /// </summary>
        #region MatchEnable
        /// <summary>
        /// Contains boolean to whether to match or not
        /// </summary>
        [XmlElement("MATCH_ENABLE")]
        public bool MatchEnable
        {
            get
            {
                return _MatchEnable;
            }
            set
            {
                if (_MatchEnable != value)
                {
                    _MatchEnable = value;
                    PropertyChanged.Notify(() => this.MatchEnable);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains boolean to whether to select a match automatically
        /// </summary>
        #region MatchAutoSelect
        /// <summary>
        /// Contains boolean to whether to select a match automatically
        /// </summary>
        [XmlElement("MATCH_AUTO_SELECT")]
        public bool MatchAutoSelect
        {
            get
            {
                return _MatchAutoSelect;
            }
            set
            {
                if (_MatchAutoSelect != value)
                {
                    _MatchAutoSelect = value;
                    PropertyChanged.Notify(() => this.MatchAutoSelect);
                }
            }
        }
        #endregion
        /// <summary>
        /// Contains boolean to whether to match on either key
        /// </summary>
        #region MatchOr
        /// <summary>
        /// Contains boolean to whether to match on either key
        /// </summary>
        [XmlElement("MATCH_OR")]
        public bool MatchOr
        {
            get
            {
                return _MatchOr;
            }
            set
            {
                if (_MatchOr != value)
                {
                    _MatchOr = value;
                    PropertyChanged.Notify(() => this.MatchOr);
                }
            }
        }
        #endregion
        #endregion
    }
}
