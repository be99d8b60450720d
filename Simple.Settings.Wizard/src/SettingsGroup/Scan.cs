/*
 * Holds the scanning settings as bindable properties, each mapped to an upper-case XML element
 * name. Most setters raise PropertyChanged only when the value actually changes, so setting the
 * same value twice notifies once. EnableIsis and EnableTwain share one field as opposite views of
 * a single choice, and each notifies both names. ScanWindows is held zero-based in memory and
 * written one-based to XML through ScanWindowsXML. The field initializers supply the defaults that
 * an instance has before any value is assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;


namespace Simple.Settings.Wizard.SettingsGroup
{
    public class Scan : SettingsBase, INotifyPropertyChanged
    {
        #region Members
        bool _ShowSettings = true;
        bool _ShowPrompt = true;
        bool _ScanDisplay = true;
        bool _ManualDuplex = false;
        bool _ScanCompress = false;
        bool _ScanProcess = true;
        bool _EnableIsis = false;
        bool _MagazineScan = false;
        /// <summary>
        /// Stored zero-based, so this default of 3 appears as 4 in the SCAN_WINDOWS element.
        /// </summary>
        int _ScanWindows = 3;
        bool _SplitHorizontal = false;
        bool _SplitVertical = false;
        bool _DisableColor = false;
        /// <summary>
        /// JpegQuality and the two compression codes are plain integers with no range check in this
        /// class. Any int is stored as given.
        /// </summary>
        int _JpegQuality = 90;
        bool _ConvertJpeg7 = false;
        int _BwCompression = 1;
        int _ColorCompression = 3;



        #endregion
        public event PropertyChangedEventHandler PropertyChanged;

        #region Public
        [XmlElement("MANUAL_DUPLEX")]
        public bool ManualDuplex
        {
            get { return _ManualDuplex; }
            set
            {
                // The equality guard keeps bindings from receiving a notification when the value
                // did not change. The other change-checked setters use the same pattern.
                if (_ManualDuplex != value)
                {
                    _ManualDuplex = value;
                    PropertyChanged.Notify(() => ManualDuplex);
                }
            }
        }

        [XmlElement("SHOW_SETTINGS")]
        public bool ShowSettings
        {
            get { return _ShowSettings; }
            set
            {
                if (_ShowSettings != value)
                {
                    _ShowSettings = value;
                    PropertyChanged.Notify(() => ShowSettings);
                }
            }
        }

        [XmlElement("SHOW_PROMPT")]
        public bool ShowPrompt
        {
            get { return _ShowPrompt; }
            set
            {
                if (_ShowPrompt != value)
                {
                    _ShowPrompt = value;
                    PropertyChanged.Notify(() => ShowPrompt);
                }
            }
        }

        [XmlElement("SCAN_DISPLAY")]
        public bool ScanDisplay
        {
            get { return _ScanDisplay; }
            set
            {
                if (_ScanDisplay != value)
                {
                    _ScanDisplay = value;
                    PropertyChanged.Notify(() => ScanDisplay);
                }
            }
        }

        [XmlElement("SCAN_COMPRESS")]
        public bool ScanCompress
        {
            get { return _ScanCompress; }
            set
            {
                if (_ScanCompress != value)
                {
                    _ScanCompress = value;
                    PropertyChanged.Notify(() => ScanCompress);
                }
            }
        }

        [XmlElement("SCAN_PROCESS")]
        public bool ScanProcess
        {
            get { return _ScanProcess; }
            set
            {
                if (_ScanProcess != value)
                {
                    _ScanProcess = value;
                    PropertyChanged.Notify(() => ScanProcess);
                }
            }
        }

        [XmlElement("ENABLE_ISIS")]
        public bool EnableIsis
        {
            get { return _EnableIsis; }
            set
            {
                if (_EnableIsis != value)
                {
                    _EnableIsis = value;
                    PropertyChanged.Notify(() => EnableIsis);
                    // EnableTwain has no field of its own; it is the inverse of _EnableIsis. Both
                    // names are notified so that controls bound to either one refresh.
                    PropertyChanged.Notify(() => EnableTwain);
                }
            }
        }

        /// <summary>
        /// Getting this property returns the negation of _EnableIsis. Setting it writes the
        /// negation of the value into the same field.
        /// </summary>
        public bool EnableTwain
        {
            get { return !_EnableIsis; }
            set
            {
                // The field equals value exactly when EnableTwain currently differs from value.
                // For example, with _EnableIsis true, setting EnableTwain to true stores false and
                // notifies both names. Setting it to false changes nothing.
                if (_EnableIsis == value)
                {
                    _EnableIsis = !value;
                    PropertyChanged.Notify(() => EnableTwain);
                    PropertyChanged.Notify(() => EnableIsis);
                }
            }
        }

        [XmlElement("MAGAZINE_SCAN")]
        public bool MagazineScan
        {
            get { return _MagazineScan; }
            set
            {
                if (_MagazineScan != value)
                {
                    _MagazineScan = value;
                    PropertyChanged.Notify(() => MagazineScan);
                }
            }
        }
        [XmlElement("SPLIT_HORIZONTAL")]
        public bool SplitHorizontal
        {
            get { return _SplitHorizontal; }
            set
            {
                if (_SplitHorizontal != value)
                {
                    _SplitHorizontal = value;
                    PropertyChanged.Notify(() => SplitHorizontal);
                }
            }
        }

        [XmlElement("SPLIT_VERTICAL")]
        public bool SplitVertical
        {
            get { return _SplitVertical; }
            set
            {
                if (_SplitVertical != value)
                {
                    _SplitVertical = value;
                    PropertyChanged.Notify(() => SplitVertical);
                }
            }
        }

        public int ScanWindows
        {
            get { return _ScanWindows; }
            set
            {
                // Negative values are dropped with no notification. For example, setting -1 leaves
                // the old count in place.
                if (_ScanWindows != value && value >= 0)
                {
                    _ScanWindows = value;
                    PropertyChanged.Notify(() => ScanWindows);
                }
            }
        }

        /// <summary>
        /// This is the form used for XML. Reading gives the stored value plus one, and writing
        /// stores the given value minus one. For example, an element value of 1 becomes 0 in
        /// ScanWindows.
        /// </summary>
        [XmlElement("SCAN_WINDOWS")]
        public int ScanWindowsXML
        {
            get { return _ScanWindows + 1; }
            // The setter writes the field directly, so neither the non-negative rule nor change
            // notification applies. For example, an element value of 0 stores -1.
            set { _ScanWindows = value - 1; }
        }

        [XmlElement("DISABLE_COLOR")]
        public bool DisableColor
        {
            get { return _DisableColor; }
            set
            {
                if (_DisableColor != value)
                {
                    _DisableColor = value;
                    PropertyChanged.Notify(() => DisableColor);
                }
            }
        }

        [XmlElement("JPEG_QUALITY")]
        public int JpegQuality
        {
            get { return _JpegQuality; }
            set
            {
                if (_JpegQuality != value)
                {
                    _JpegQuality = value;
                    PropertyChanged.Notify(() => JpegQuality);
                }
            }
        }

        /// <summary>
        /// This is a plain flag that is stored and notified like the others. This class attaches no
        /// behaviour to it.
        /// </summary>
        [XmlElement("CONVERT_JPEG7")]
        public bool ConvertJpeg7
        {
            get { return _ConvertJpeg7; }
            set
            {
                if (_ConvertJpeg7 != value)
                {
                    _ConvertJpeg7 = value;
                    PropertyChanged.Notify(() => ConvertJpeg7);
                }
            }
        }

        [XmlElement("BW_COMPRESSION")]
        public int BwCompression
        {
            get { return _BwCompression; }
            set
            {
                if (_BwCompression != value)
                {
                    _BwCompression = value;
                    PropertyChanged.Notify(() => BwCompression);
                }
            }
        }

        /// <summary>
        /// The default colour code (3) differs from the black-and-white default (1). Both are
        /// stored exactly as given.
        /// </summary>
        [XmlElement("COLOR_COMPRESSION")]
        public int ColorCompression
        {
            get { return _ColorCompression; }
            set
            {
                if (_ColorCompression != value)
                {
                    _ColorCompression = value;
                    PropertyChanged.Notify(() => ColorCompression);
                }
            }
        }

        #endregion
    }
}
