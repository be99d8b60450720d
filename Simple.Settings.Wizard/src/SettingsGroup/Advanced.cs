/*
 * Holds the job's advanced options as one XML-serialized settings group, pairing each backing
 * field's default with a property a view can bind to. Changing NumberFirst or FileNumberLength
 * also calls CalculateOutput on the SettingsRoot inherited from SettingsBase, when one is set. Two
 * pairs share state: EnableZoom reads and writes the DisableZoom field, and SelectedFileTypes is a
 * cached list split from the FileTypes string. The list is rebuilt whenever FileTypes changes, but
 * edits to the list reach FileTypes only when UpdateFileTypes is called.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Simple.Settings.Wizard.SettingsGroup
{
    /// <summary>
    /// Advanced job options saved as XML. The XmlElement names are the keys in saved job files, so
    /// renaming one stops existing files from loading that value. Each setter raises
    /// PropertyChanged only when the value actually changes.
    /// </summary>
    public class Advanced : SettingsBase, INotifyPropertyChanged
    {

        #region Declarations

        /// <summary>
        /// These initial values stay in effect whenever an element is absent from the XML, because
        /// XmlSerializer only calls setters for elements it finds.
        /// </summary>
        private bool _SkipAutonumber = true;
        /// <summary>
        /// DisableZoom and SkipInsert default to true, so a file lacking DISABLE_ZOOM or
        /// SKIP_INSERT loads with both true.
        /// </summary>
        private bool _DisableZoom = true;
        private bool _SkipInsert = true;
        private bool _DisplayImages = false;
        private bool _NumberFirst = true;
        private bool _UseRegex = false;
        private bool _IgnoreRegexValidation=false;
        private bool _StoreBinary = false;
        private bool _ForwardSlash = false;
        /// <summary>
        /// OCR output type and language are free strings, and their setters check neither against
        /// any list of known values.
        /// </summary>
        private string _OcrOutputType = "TEXT";
        private string _OcrLanguage = "English";
        private bool _ExtractTiff = false;
        /// <summary>
        /// This default is written to the field directly, so it never passes through the
        /// lower-casing in the FileTypes setter. A FILE_TYPES element read from XML does pass
        /// through it, so "TIF,PDF" loads as "tif,pdf".
        /// </summary>
        private string _FileTypes = "tif,tiff,pdf,jpg";
        private string _BadFolder = "%DEFAULTBACKUP%";
        private string _PageBreak = "%12%";
        private string _MissingField = "DEFAULT";
        /// <summary>
        /// PdfX and PdfY both start at 200, and their setters accept any int, including zero and
        /// negatives.
        /// </summary>
        private int _PdfX=200;
        private int _PdfY=200;
        private string _InvalidFileChar = "-";
        /// <summary>
        /// Four is the starting value, and each change to it triggers the output recalculation in
        /// the FileNumberLength setter.
        /// </summary>
        private int _FileNumberLength = 4;
        /// <summary>
        /// Edited through SpaceTrimDialog, opened from the Zone OCR page.
        /// </summary>
        private int _SpaceTrimType = 28;
        private bool _StopEmptyInput=false;
        private string _SharepointUrl = string.Empty;
        private bool _SharepointDelete = false;
        private int _UploadMode = 0;
        /// <summary>
        /// Null until SelectedFileTypes is first read. It is set back to null and then rebuilt each
        /// time FileTypes changes.
        /// </summary>
        private ObservableCollection<string> _SelectedFileTypes;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// With no DISPLAY_IMAGES element, this stays false from its field default.
        /// </summary>
        [XmlElement("DISPLAY_IMAGES")]
        public bool DisplayImages
        {
            get { return _DisplayImages; }
            set
            {
                if (_DisplayImages != value)
                {
                    _DisplayImages = value;
                    PropertyChanged.Notify(() => DisplayImages);

                }
            }
        }

        [XmlElement("SKIP_AUTONUMBER")]
        public bool SkipAutonumber
        {
            get { return _SkipAutonumber; }
            set
            {
                if (_SkipAutonumber != value)
                {
                    _SkipAutonumber = value;
                    PropertyChanged.Notify(() => SkipAutonumber);
                }
            }
        }

        [XmlElement("DISABLE_ZOOM")]
        public bool DisableZoom
        {
            get { return _DisableZoom; }
            set
            {
                // Setting DisableZoom raises only the DisableZoom notification, even though
                // EnableZoom reads the same field and its value flips too.
                if (_DisableZoom != value)
                {
                    _DisableZoom = value;
                    PropertyChanged.Notify(() => DisableZoom);

                }
            }
        }

        /// <summary>
        /// Inverse view of DisableZoom for binding. It is not serialized, so only DISABLE_ZOOM is
        /// stored.
        /// </summary>
        [XmlIgnore()]
        public bool EnableZoom
        {
            get { return !_DisableZoom; }
            set
            {
                // Equal values here mean the new EnableZoom differs from the current one. Both
                // names are notified so bindings to either property stay in step.
                if (value == _DisableZoom)
                {
                    // Example: with DisableZoom true, setting EnableZoom to true passes the check
                    // and stores false in DisableZoom. Setting EnableZoom to false instead finds
                    // the values unequal and changes nothing.
                    _DisableZoom = !value;
                    PropertyChanged.Notify(() => DisableZoom);
                    PropertyChanged.Notify(() => EnableZoom);
                }
            }
        }

        [XmlElement("SKIP_INSERT")]
        public bool SkipInsert
        {
            get { return _SkipInsert; }
            set
            {
                if (_SkipInsert != value)
                {
                    _SkipInsert = value;
                    PropertyChanged.Notify(() => SkipInsert);
                }
            }
        }

        [XmlElement("USE_REGEX")]
        public bool UseRegex
        {
            get { return _UseRegex; }
            set
            {
                if (_UseRegex != value)
                {
                    _UseRegex = value;
                    PropertyChanged.Notify(() => UseRegex);
                }
            }
        }

        [XmlElement("IGNORE_REGEX_VALIDATION")]
        public bool IgnoreRegexValidation
        {
            get { return _IgnoreRegexValidation; }
            set
            {
                if (_IgnoreRegexValidation != value)
                {
                    _IgnoreRegexValidation = value;
                    PropertyChanged.Notify(() => IgnoreRegexValidation);
                }
            }
        }

        [XmlElement("STORE_BINARY")]
        public bool StoreBinary
        {
            get { return _StoreBinary; }
            set
            {
                if (_StoreBinary != value)
                {
                    _StoreBinary = value;
                    PropertyChanged.Notify(() => StoreBinary);

                }
            }
        }

        [XmlElement("FORWARD_SLASH")]
        public bool ForwardSlash
        {
            get { return _ForwardSlash; }
            set
            {
                if (_ForwardSlash != value)
                {
                    _ForwardSlash = value;
                    PropertyChanged.Notify(() => ForwardSlash);
                }
            }
        }

        [XmlElement("NUMBER_FIRST")]
        public bool NumberFirst
        {
            get { return _NumberFirst; }
            set
            {
                if (_NumberFirst != value)
                {
                    _NumberFirst = value;
                    // Output is recalculated before listeners are notified. The call is skipped
                    // while SettingsRoot is not set.
                    if (SettingsRoot != null)
                    {
                        SettingsRoot.CalculateOutput();
                    }
                    PropertyChanged.Notify(() => NumberFirst);
                }
            }
        }

        [XmlElement("EXTRACT_TIFF")]
        public bool ExtractTiff
        {
            get { return _ExtractTiff; }
            set
            {
                if (_ExtractTiff != value)
                {
                    _ExtractTiff = value;
                    PropertyChanged.Notify(() => ExtractTiff);
                }
            }
        }

        [XmlElement("OCR_OUTPUT_TYPE")]
        public string OcrOutputType
        {
            get { return _OcrOutputType; }
            set
            {
                if (_OcrOutputType != value)
                {
                    _OcrOutputType = value;
                    PropertyChanged.Notify(() => OcrOutputType);
                }
            }
        }

        [XmlElement("OCR_LANGUAGE")]
        public string OcrLanguage
        {
            get { return _OcrLanguage; }
            set
            {
                if (_OcrLanguage != value)
                {
                    _OcrLanguage = value;
                    PropertyChanged.Notify(() => OcrLanguage);


                }
            }
        }

        [XmlElement("FILE_TYPES")]
        public string FileTypes
        {
            get { return _FileTypes; }
            set
            {
                if (_FileTypes != value)
                {
                    // Stored lower-cased, but the comparison above uses the raw value, so "PDF"
                    // against a stored "pdf" still counts as a change. The value must not be null.
                    _FileTypes = value.ToLower();
                    PropertyChanged.Notify(() => FileTypes);
                    // Drop the cached list and rebuild it at once through the getter, so
                    // SelectedFileTypes matches the new string.
                    _SelectedFileTypes = null;
                    _ = SelectedFileTypes;
                    PropertyChanged.Notify(() => SelectedFileTypes);
                }
            }
        }

        /// <summary>
        /// Built lazily by splitting FileTypes on commas, with no trimming. For example,
        /// "tif,tiff,pdf,jpg" gives four items, and "tif, pdf" gives "tif" and " pdf".
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<string> SelectedFileTypes
        {
            get
            {
                if (_SelectedFileTypes == null)
                {
                    // An empty FileTypes yields a list holding one empty string, not an empty
                    // list, so a freshly built list never has fewer than one item.
                    string[] listTypes = _FileTypes.Split(',');
                    _SelectedFileTypes = new ObservableCollection<string>(listTypes);
                }

                return _SelectedFileTypes;
            }

            // Replacing the list does not change FileTypes; call UpdateFileTypes to write it back.
            set
            {
                // Assigning null is allowed: the next read rebuilds the list from the current
                // FileTypes string.
                _SelectedFileTypes = value;
                PropertyChanged.Notify(() => SelectedFileTypes);
            }
        }

        /// <summary>
        /// Joins SelectedFileTypes back into FileTypes. ["tif","pdf"] builds ",tif,pdf", and
        /// Substring(1) drops the leading comma to give "tif,pdf". An empty list leaves FileTypes
        /// unchanged. The field is written directly, so no lower-casing is applied and no FileTypes
        /// notification is raised.
        /// </summary>
        public void UpdateFileTypes()
        {
            string outputString = string.Empty;
            // Items are joined as they are, with no trimming or lower-casing, so " pdf" stays "
            // pdf" in FileTypes. An item holding a comma, such as "tif,png", becomes two items the
            // next time the list is rebuilt from the string.
            foreach (string newType in SelectedFileTypes)
            {
                outputString = outputString + "," + newType;
            }

            // Example: a list holding only an empty string builds ",", and Substring(1) leaves
            // FileTypes empty. This is how FileTypes can be cleared through the list.
            if (outputString.Length > 0)
                _FileTypes = outputString.Substring(1);

            // The list itself is not rebuilt here, so it keeps the exact items the caller supplied
            // until FileTypes is next set.
            PropertyChanged.Notify(() => SelectedFileTypes);
        }


        [XmlElement("BAD_FOLDER")]
        public string BadFolder
        {
            get { return _BadFolder; }
            set
            {
                // Compared and stored as given, unlike FileTypes, so a change of case alone counts
                // as a change and is kept.
                if (_BadFolder != value)
                {
                    _BadFolder = value;
                    PropertyChanged.Notify(() => BadFolder);
                }
            }
        }

        [XmlElement("PAGE_BREAK")]
        public string PageBreak
        {
            get { return _PageBreak; }
            set
            {
                // Stored exactly as given, with no check on its form or content.
                if (_PageBreak != value)
                {
                    _PageBreak = value;
                    PropertyChanged.Notify(() => PageBreak);
                }
            }
        }

        [XmlElement("MISSING_FIELD")]
        public string MissingField
        {
            get { return _MissingField; }
            set
            {
                if (_MissingField != value)
                {
                    _MissingField = value;
                    PropertyChanged.Notify(() => MissingField);
                }
            }
        }

        [XmlElement("PDF_X")]
        public int PdfX
        {
            get { return _PdfX; }
            set
            {
                if (_PdfX != value)
                {
                    _PdfX = value;
                    PropertyChanged.Notify(() => PdfX);
                }
            }
        }

        [XmlElement("PDF_Y")]
        public int PdfY
        {
            get { return _PdfY; }
            set
            {
                if (_PdfY != value)
                {
                    _PdfY = value;
                    PropertyChanged.Notify(() => PdfY);
                }
            }
        }

        [XmlElement("INVALID_FILE_CHAR")]
        public string InvalidFileChar
        {
            get { return _InvalidFileChar; }
            set
            {
                // Any string is accepted, including an empty one or one of several characters.
                // Nothing here limits it to a single character.
                if (_InvalidFileChar != value)
                {
                    _InvalidFileChar = value;
                    PropertyChanged.Notify(() => InvalidFileChar);
                }
            }
        }

        [XmlElement("FILE_NUMBER_LENGTH")]
        public int FileNumberLength
        {
            get { return _FileNumberLength; }
            set
            {
                // Unlike IndexField.Folder and FileName, which notify first, this setter and
                // NumberFirst run the recalculation before listeners hear of the change.
                if (_FileNumberLength != value)
                {
                    _FileNumberLength = value;
                    // Same as NumberFirst: recalculate output first, skipped while SettingsRoot is
                    // unset.
                    if (SettingsRoot != null)
                    {
                        SettingsRoot.CalculateOutput();
                    }
                    PropertyChanged.Notify(() => FileNumberLength);
                }
            }
        }

        [XmlElement("SPACE_TRIM_TYPE")]
        public int SpaceTrimType
        {
            get { return _SpaceTrimType; }
            set
            {
                // Any int value is stored as given, with no range check here.
                if (_SpaceTrimType != value)
                {
                    _SpaceTrimType = value;
                    PropertyChanged.Notify(() => SpaceTrimType);
                }
            }
        }

        [XmlElement("STOP_EMPTY_INPUT")]
        public bool StopEmptyInput
        {
            get { return _StopEmptyInput; }
            set
            {
                if (_StopEmptyInput != value)
                {
                    _StopEmptyInput = value;
                    PropertyChanged.Notify(() => StopEmptyInput);
                }
            }
        }

        [XmlElement("SHAREPOINT_URL")]
        public string SharepointUrl
        {
            get { return _SharepointUrl; }
            set
            {
                // No URL format check is made, and the empty default is an allowed value.
                if (_SharepointUrl != value)
                {
                    _SharepointUrl = value;
                    PropertyChanged.Notify(() => SharepointUrl);
                }
            }
        }


        [XmlElement("SHAREPOINT_DELETE")]
        public bool SharepointDelete
        {
            get { return _SharepointDelete; }
            set
            {
                if (_SharepointDelete != value)
                {
                    _SharepointDelete = value;
                    PropertyChanged.Notify(() => SharepointDelete);
                }
            }
        }

        [XmlElement("UPLOAD_MODE")]
        public int UploadMode
        {
            get { return _UploadMode; }
            set
            {
                // A plain int with no range check, so any number read from UPLOAD_MODE is kept as
                // read.
                if (_UploadMode != value)
                {
                    _UploadMode = value;
                    PropertyChanged.Notify(() => UploadMode);
                }
            }
        }

        #endregion

    }
}
