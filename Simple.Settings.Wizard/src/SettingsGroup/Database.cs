/*
 * Holds database connection and field-mapping settings that are serialized to XML with one element
 * per property, and that bindings watch through PropertyChanged. Every setter stores the value and
 * raises a change notification only when the new value differs, so reassigning the same value is
 * silent. Changing DataSource also asks the settings root to reload the data source, when a root
 * is attached. Clone returns a shallow memberwise copy.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Simple.Settings.Wizard.SettingsGroup
{
    public class Database: SettingsBase, INotifyPropertyChanged
    {
        #region Events

        /// <summary>
        /// Setters raise this through Notify, passing a lambda that names the changed property
        /// rather than a string.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Template Properties
        /// <summary>
        /// Plain int with no range check; the setter accepts and stores any value.
        /// </summary>
        private int _DatabaseMode;
        [XmlElement("DATABASE_MODE")]
        public int DatabaseMode
        {
            get
            {
                return this._DatabaseMode;
            }
            set
            {
                // This inequality check is the pattern every setter below follows: an equal value
                // returns without storing or notifying.
                if (this._DatabaseMode != value)
                {
                    this._DatabaseMode = value;
                    PropertyChanged.Notify(() => this.DatabaseMode);
                }
            }
        }
        /// <summary>
        /// String fields start empty rather than null, so bindings and string comparisons see a
        /// value before any XML is loaded.
        /// </summary>
        private string _DataSource = string.Empty;
        [XmlElement("DATA_SOURCE")]
        public string DataSource
        {
            get
            {
                return this._DataSource;
            }
            set
            {
                // String != compares contents, so assigning an equal string built elsewhere does
                // not count as a change.
                if (this._DataSource != value)
                {
                    this._DataSource = value;
                    PropertyChanged.Notify(() => this.DataSource);
                    // Reloading happens only after the new value is stored and announced, and only
                    // on a real change; when SettingsRoot is null the new name is just stored and
                    // announced.
                    if (this.SettingsRoot != null)
                        this.SettingsRoot.LoadDataSource();
                }
            }
        }

        private string _DataTable = string.Empty;
        [XmlElement("DATA_TABLE")]
        public string DataTable
        {
            get
            {
                return this._DataTable;
            }
            set
            {
                if(this._DataTable != value)
                {
                    this._DataTable = value;
                    PropertyChanged.Notify(() => this.DataTable);
                }
            }
        }

        private string _ImageField = string.Empty;
        [XmlElement("IMAGE_FIELD")]
        public string ImageField
        {
            get
            {
                return this._ImageField;
            }
            set
            {
                if(this._ImageField != value)
                {
                    this._ImageField = value;
                    PropertyChanged.Notify(() => this.ImageField);
                }
            }
        }

        private bool _RenameFiles;
        [XmlElement("RENAME_FILES")]
        public bool RenameFiles
        {
            get
            {
                return this._RenameFiles;
            }
            set
            {
                if (this._RenameFiles != value)
                {
                    this._RenameFiles = value;
                    PropertyChanged.Notify(() => this.RenameFiles);
                }
            }
        }

        private string _RevisionField = string.Empty;
        [XmlElement("REVISION_FIELD")]
        public string RevisionField
        {
            get
            {
                return this._RevisionField;
            }
            set
            {
                if (this._RevisionField != value)
                {
                    this._RevisionField = value;
                    PropertyChanged.Notify(() => RevisionField);
                }
            }
        }

        /// <summary>
        /// Starts at -1, unlike DatabaseMode, which starts at 0; the setter accepts any int.
        /// </summary>
        private int _RevisionLevel = -1;
        [XmlElement("REVISION_LEVEL")]
        public int RevisionLevel
        {
            get
            {
                return this._RevisionLevel;
            }
            set
            {
                if (this._RevisionLevel != value)
                {
                    this._RevisionLevel = value;
                    PropertyChanged.Notify(() => RevisionLevel);
                }
            }
        }

        private string _FullTextField = string.Empty;
        [XmlElement("FULL_TEXT_FIELD")]
        public string FullTextField
        {
            get
            {
                return this._FullTextField;
            }
            set
            {
                if (this._FullTextField != value)
                {
                    this._FullTextField = value;
                    PropertyChanged.Notify(() => this.FullTextField);
                }
            }
        }

        private string _PageCountField = string.Empty;
        [XmlElement("PAGE_COUNT_FIELD")]
        public string PageCountField
        {
            get
            {
                return this._PageCountField;
            }
            set
            {
                if (this._PageCountField != value)
                {
                    this._PageCountField = value;
                    PropertyChanged.Notify(() => this.PageCountField);
                }
            }
        }

        private string _SortField = string.Empty;
        [XmlElement("SORT_FIELD")]
        public string SortField
        {
            get
            {
                return this._SortField;
            }
            set
            {
                if (this._SortField != value)
                {
                    this._SortField = value;
                    PropertyChanged.Notify(() => this.SortField);
                }
            }
        }
        /// <summary>
        /// Starts as "#" rather than empty; the setter accepts any string, null or empty included.
        /// </summary>
        private string _SqlDateChar = "#";
        [XmlElement("SQL_DATE_CHAR")]
        public string SqlDateChar
        {
            get
            {
                return this._SqlDateChar;
            }
            set
            {
                if (this._SqlDateChar != value)
                {
                    this._SqlDateChar = value;
                    PropertyChanged.Notify(() => this.SqlDateChar);
                }
            }
        }

        /// <summary>
        /// Defaults to true, unlike RenameFiles and MySqlFieldNames, which start false.
        /// </summary>
        private bool _EnableSqlBrackets = true;
        [XmlElement("ENABLE_SQL_BRACKETS")]
        public bool EnableSqlBrackets
        {
            get
            {
                return _EnableSqlBrackets;
            }
            set
            {
                if (this._EnableSqlBrackets != value)
                {
                    this._EnableSqlBrackets = value;
                    PropertyChanged.Notify(() => this.EnableSqlBrackets);
                }
            }
        }

        private bool _MySqlFieldNames;
        [XmlElement("MYSQL_FIELD_NAMES")]
        public bool MySqlFieldNames
        {
            get
            {
                return this._MySqlFieldNames;
            }
            set
            {
                if (this._MySqlFieldNames != value)
                {
                    this._MySqlFieldNames = value;
                    PropertyChanged.Notify(() => this.MySqlFieldNames);
                }
            }
        }

        private string _FileTypeField = string.Empty;
        [XmlElement("FILE_TYPE_FIELD")]
        public string FileTypeField
        {
            get
            {
                return this._FileTypeField;
            }
            set
            {
                if (this._FileTypeField != value)
                {
                    this._FileTypeField = value;
                    PropertyChanged.Notify(() => this.FileTypeField);
                }
            }
        }

        #endregion

        /// <summary>
        /// MemberwiseClone copies every field, including those of SettingsBase and the
        /// PropertyChanged delegate, so the copy starts with the same event subscribers and shares
        /// any reference held in the base. Its string and value fields can then be changed
        /// independently.
        /// </summary>
        public Database Clone()
        {
            return (Database)this.MemberwiseClone();
        }
    }
}
