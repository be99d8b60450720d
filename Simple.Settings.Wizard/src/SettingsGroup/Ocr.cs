/*
 * Holds the OCR options of a settings group as XML-serializable properties, each backed by a
 * private field whose initializer is the value used when the element is missing from the XML.
 * Every setter follows the same pattern: it compares the incoming value with the stored one, and
 * only when they differ does it store the value and call PropertyChanged.Notify with a lambda
 * naming that property. XML element names come from the XmlElement attributes, not from the
 * property names.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// Implements INotifyPropertyChanged directly; the event is declared here and is raised only
    /// from the property setters below.
    /// </summary>
    public class Ocr : SettingsBase, INotifyPropertyChanged
    {
        // OCR Settings
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// OutputFullPage is the only field in this block that starts as true; the other booleans
        /// and ints start at false and 0 until a setter or the XML changes them.
        /// </summary>
        private bool _OutputFullPage = true;
        private bool _EnableFullPage;
        private bool _AppendOcr;
        private bool _FastOcr;
        private int _OcrPixelThreshold;
        private int _OcrPixelMargin;
        private int _OcrPixelStart;
        private bool _ManualOcr;
        private int _OcrReplaceCount;

        [XmlElement("ENABLE_FULL_PAGE")]
        public bool EnableFullPage
        {
            get { return _EnableFullPage; }
            set
            {
                // The inequality check means that writing back an unchanged value raises no event;
                // every setter in this class uses the same guard.
                if (_EnableFullPage != value)
                {
                    _EnableFullPage = value;
                    PropertyChanged.Notify(() => EnableFullPage);
                }
            }
        }

        [XmlElement("OUTPUT_FULL_PAGE")]
        public bool OutputFullPage
        {
            get { return _OutputFullPage; }
            set
            {
                if (_OutputFullPage != value)
                {
                    _OutputFullPage = value;
                    PropertyChanged.Notify(() => OutputFullPage);
                }
            }
        }

        [XmlElement("APPEND_OCR")]
        public bool AppendOcr
        {
            get { return _AppendOcr; }
            set
            {
                if (_AppendOcr != value)
                {
                    _AppendOcr = value;
                    PropertyChanged.Notify(() => AppendOcr);
                }
            }
        }

        [XmlElement("FAST_OCR")]
        public bool FastOcr
        {
            get { return _FastOcr; }
            set
            {
                if (_FastOcr != value)
                {
                    _FastOcr = value;
                    PropertyChanged.Notify(() => FastOcr);
                }
            }
        }

        /// <summary>
        /// Stored and serialized as text rather than a number, with "0" as the default from
        /// _OcrFieldLength; string != compares contents, so assigning an equal string raises no
        /// notification.
        /// </summary>
        [XmlElement("OCR_FIELD_LENGTH")]
        public string OcrFieldLength
        {
            get { return _OcrFieldLength; }
            set
            {
                if (_OcrFieldLength != value)
                {
                    _OcrFieldLength = value;
                    PropertyChanged.Notify(() => OcrFieldLength);
                }
            }            
        }

        [XmlElement("OCR_PIXEL_THRESHOLD")]
        public int OcrPixelThreshold
        {
            get { return _OcrPixelThreshold; }
            set
            {
                if (_OcrPixelThreshold != value)
                {
                    _OcrPixelThreshold = value;
                    PropertyChanged.Notify(() => OcrPixelThreshold);
                }
            }
        }

        [XmlElement("OCR_PIXEL_MARGIN")]
        public int OcrPixelMargin
        {
            get { return _OcrPixelMargin; }
            set
            {
                if (_OcrPixelMargin != value)
                {
                    _OcrPixelMargin = value;
                    PropertyChanged.Notify(() => OcrPixelMargin);
                }
            }
        }

        [XmlElement("OCR_PIXEL_START")]
        public int OcrPixelStart
        {
            get { return _OcrPixelStart; }
            set
            {
                if (_OcrPixelStart != value)
                {
                    _OcrPixelStart = value;
                    PropertyChanged.Notify(() => OcrPixelStart);
                }
            }
        }

        /// <summary>
        /// Defaults to "|" when the element is absent; a null assignment is stored as is and counts
        /// as a change whenever the current value is non-null.
        /// </summary>
        [XmlElement("OCR_DICT_SEPARATOR")]
        public string OcrDictSeparator
        {
            get { return _OcrDictSeparator; }
            set
            {
                if (_OcrDictSeparator != value)
                {
                    _OcrDictSeparator = value;
                    PropertyChanged.Notify(() => OcrDictSeparator);
                }
            }
        }

        /// <summary>
        /// Plain int with a default of 10; no range is enforced here, so any integer read from XML
        /// or set by a caller is kept.
        /// </summary>
        [XmlElement("OCR_TEXT_TYPE")]
        public int OcrTextType
        {
            get { return _OcrTextType; }
            set
            {
                if (_OcrTextType != value)
                {
                    _OcrTextType = value;
                    PropertyChanged.Notify(() => OcrTextType);
                }
            }
        }

        [XmlElement("MANUAL_OCR")]
        public bool ManualOcr
        {
            get 
            {
                return _ManualOcr; 
            }
            set
            {
                if (_ManualOcr != value)
                {
                    _ManualOcr = value;
                    PropertyChanged.Notify(() => ManualOcr);
                }
            }
        }

        [XmlElement("OCR_WINDOW")]
        public string OcrWindow
        {
            get { return _OcrWindow; }
            set
            {
                if (_OcrWindow != value)
                {
                    _OcrWindow = value;
                    PropertyChanged.Notify(() => OcrWindow);
                }
            }
        }

        [XmlElement("OCR_REPLACE_COUNT")]
        public int OcrReplaceCount
        {
            get { return _OcrReplaceCount; }
            set
            {
                if (_OcrReplaceCount != value)
                {
                    _OcrReplaceCount = value;
                    PropertyChanged.Notify(() => OcrReplaceCount);
                }
            }
        }

        [XmlElement("USE_TEXT")]
        public bool UseText
        {
            get { return _UseText; }
            set
            {
                // _UseText starts as true, so a file without USE_TEXT yields true rather than
                // false.
                if(_UseText != value)
                {
                    _UseText = value;
                    PropertyChanged.Notify(() => UseText);
                }
            }
        }

        /// <summary>
        /// These initializers run before XmlSerializer fills in elements, so they supply the
        /// defaults for missing elements; placing them after the properties does not change that.
        /// </summary>
        private string _OcrFieldLength = "0";
        private string _OcrDictSeparator = "|";
        private int _OcrTextType = 10;
        private string _OcrWindow = string.Empty;
        private bool _UseText = true;
    }
}
