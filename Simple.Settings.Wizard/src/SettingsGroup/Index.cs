/*
 * Holds one group of wizard settings as XML-serializable properties, each mapped to an upper-case
 * element name by its attribute. Every setter compares the incoming value with the backing field
 * and returns early when they are equal. Only a real change is stored and announced through
 * PropertyChanged, so re-assigning the same value raises no event. FilenameSeparator is the one
 * property that also reaches outside the class: after storing a new value it asks SettingsRoot to
 * recalculate output, then notifies. FieldList is created lazily, so readers always get a
 * collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// XmlSerializer needs the implicit public parameterless constructor. Field initializers
    /// therefore supply the value of any element missing from the XML being read.
    /// </summary>
    public class Index : SettingsBase, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        /// <summary>
        /// Raised through the Notify extension with a lambda naming the property, so a rename keeps
        /// the event's property name in step.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Boolean settings without an initializer start as false until set or deserialized.
        /// </summary>
        private bool _PreIndexBatch;
        [XmlElement("PRE-INDEX_BATCH")]
        public bool PreIndexBatch
        {
          get { return _PreIndexBatch; }
          set
          {
            // The equality guard keeps a binding that writes back the same value from re-raising
            // PropertyChanged in a loop.
            if (_PreIndexBatch == value)
              return;

            _PreIndexBatch = value;
            PropertyChanged.Notify(() => PreIndexBatch);
          }
        }

        private bool _PreIndexDisable;
        [XmlElement("PRE-INDEX_DISABLE")]
        public bool PreIndexDisable
        {
          get { return _PreIndexDisable; }
          set
          {
            if (_PreIndexDisable == value)
              return;

            _PreIndexDisable = value;
            PropertyChanged.Notify(() => PreIndexDisable);
          }
        }

        private bool _StopForward;
        [XmlElement("STOP_FORWARD")]
        public bool StopForward
        {
          get { return _StopForward; }
          set
          {
            if (_StopForward == value)
              return;

            _StopForward = value;
            PropertyChanged.Notify(() => StopForward);
          }
        }

        private bool _ForwardBlank;
        [XmlElement("FORWARD_BLANK")]
        public bool ForwardBlank
        {
          get { return _ForwardBlank; }
          set
          {
            if (_ForwardBlank == value)
              return;

            _ForwardBlank = value;
            PropertyChanged.Notify(() => ForwardBlank);
          }
        }

        /// <summary>
        /// Starts at 0 because it has no initializer.
        /// </summary>
        private int _AutonumberIncrement;
        [XmlElement("AUTONUMBER_INCREMENT")]
        public int AutonumberIncrement
        {
          get { return _AutonumberIncrement; }
          set
          {
            if (_AutonumberIncrement == value)
              return;

            _AutonumberIncrement = value;
            PropertyChanged.Notify(() => AutonumberIncrement);
          }
        }

        /// <summary>
        /// MaxFields and DisplayFields both start at 5. Nothing here ties one to the other or
        /// checks the range of either.
        /// </summary>
        private int _MaxFields = 5;
        [XmlElement("MAX_FIELDS")]
        public int MaxFields
        {
          get { return _MaxFields; }
          set
          {
            if (_MaxFields == value)
              return;

            _MaxFields = value;
            PropertyChanged.Notify(() => MaxFields);
          }
        }

        private int _DisplayFields = 5;
        [XmlElement("DISPLAY_FIELDS")]
        public int DisplayFields
        {
          get { return _DisplayFields; }
          set
          {
            if (_DisplayFields == value)
              return;

            _DisplayFields = value;
            PropertyChanged.Notify(() => DisplayFields);
          }
        }

        /// <summary>
        /// Defaults to a space, hyphen, space; string == compares contents, so assigning an equal
        /// but distinct string does nothing.
        /// </summary>
        private string _FilenameSeparator = " - ";
        [XmlElement("FILENAME_SEPARATOR")]
        public string FilenameSeparator
        {
          get { return _FilenameSeparator; }
          set
          {
            if (_FilenameSeparator == value)
              return;

            // The field is assigned before CalculateOutput runs so the recalculation reads the new
            // separator. Listeners are notified only after that recalculation has finished.
            _FilenameSeparator = value;
            // When SettingsRoot is null the separator is still stored and announced, but no output
            // is recalculated.
            if (SettingsRoot != null)
              SettingsRoot.CalculateOutput();

            PropertyChanged.Notify(() => FilenameSeparator);
          }
        }

        private bool _BookmarkPdf;
        [XmlElement("BOOKMARK_PDF")]
        public bool BookmarkPdf
        {
          get { return _BookmarkPdf; }
          set
          {
            if (_BookmarkPdf == value)
              return;

            _BookmarkPdf = value;
            PropertyChanged.Notify(() => BookmarkPdf);
          }
        }

        /// <summary>
        /// Held as a string with default "-1", unlike AuditField and the bookmark slots, which hold
        /// the same default as an int.
        /// </summary>
        private string _DefaultField = "-1";
        [XmlElement("DEFAULT_FIELD")]
        public string DefaultField
        {
          get { return _DefaultField; }
          set
          {
            if (_DefaultField == value)
              return;

            _DefaultField = value;
            PropertyChanged.Notify(() => DefaultField);
          }
        }

        /// <summary>
        /// -1 is the value kept when the XML has no AUDIT_FIELD element; no range is enforced on
        /// assignment.
        /// </summary>
        private int _AuditField = -1;
        [XmlElement("AUDIT_FIELD")]
        public int AuditField
        {
          get { return _AuditField; }
          set
          {
            if (_AuditField == value)
              return;

            _AuditField = value;
            PropertyChanged.Notify(() => AuditField);
          }
        }

        /// <summary>
        /// BookmarkPdf1 to BookmarkPdf5 are five independent int slots, each defaulting to -1 and
        /// notifying on its own; none checks the others or BookmarkPdf.
        /// </summary>
        private int _BookmarkPdf1 = -1;
        [XmlElement("BOOKMARK_PDF1")]
        public int BookmarkPdf1
        {
          get { return _BookmarkPdf1; }
          set
          {
            if (_BookmarkPdf1 == value)
              return;

            _BookmarkPdf1 = value;
            PropertyChanged.Notify(() => BookmarkPdf1);
          }
        }

        private int _BookmarkPdf2 = -1;
        [XmlElement("BOOKMARK_PDF2")]
        public int BookmarkPdf2
        {
          get { return _BookmarkPdf2; }
          set
          {
            if (_BookmarkPdf2 == value)
              return;

            _BookmarkPdf2 = value;
            PropertyChanged.Notify(() => BookmarkPdf2);
          }
        }

        private int _BookmarkPdf3 = -1;
        [XmlElement("BOOKMARK_PDF3")]
        public int BookmarkPdf3
        {
          get { return _BookmarkPdf3; }
          set
          {
            if (_BookmarkPdf3 == value)
              return;

            _BookmarkPdf3 = value;
            PropertyChanged.Notify(() => BookmarkPdf3);
          }
        }

        private int _BookmarkPdf4 = -1;
        [XmlElement("BOOKMARK_PDF4")]
        public int BookmarkPdf4
        {
          get { return _BookmarkPdf4; }
          set
          {
            if (_BookmarkPdf4 == value)
              return;

            _BookmarkPdf4 = value;
            PropertyChanged.Notify(() => BookmarkPdf4);
          }
        }

        private int _BookmarkPdf5 = -1;
        [XmlElement("BOOKMARK_PDF5")]
        public int BookmarkPdf5
        {
          get { return _BookmarkPdf5; }
          set
          {
            if (_BookmarkPdf5 == value)
              return;

            _BookmarkPdf5 = value;
            PropertyChanged.Notify(() => BookmarkPdf5);
          }
        }

        /// <summary>
        /// Serialized as a FIELD_LIST element wrapping one INDEX_FIELD element per item.
        /// </summary>
        private ObservableCollection<IndexField> _FieldList;
        [XmlArray("FIELD_LIST")]
        [XmlArrayItem("INDEX_FIELD")]
        public ObservableCollection<IndexField> FieldList
        {
          get
          {
            // The getter never returns null. After FieldList is set to null, the next read creates
            // a new empty collection, and that creation raises no PropertyChanged.
            if (null == _FieldList)
            {
              _FieldList = new ObservableCollection<IndexField>();
            }

            return _FieldList;
          }
          set
          {
            // Reference comparison: assigning the same collection instance is ignored. Changes to
            // the items inside are reported by the collection itself, not by this property.
            if (_FieldList == value)
              return;

            _FieldList = value;
            PropertyChanged.Notify(() => FieldList);
          }
        }
        #endregion
    }
}
