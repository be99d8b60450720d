/*
 * Supplies the option lists that the settings wizard offers in its choice controls, plus a few
 * lists built at call time from the file system, the registry, shared wizard datasources or the
 * configured index fields. Most methods and both dictionary properties build a new collection on
 * every call, so a caller can sort, filter or add to a result without changing what the next
 * caller gets. The dynamic lookups read state held elsewhere: template folders on disk, ODBC data
 * source keys in the registry, and the autofill and field mapping tables in WizardReferences,
 * which must be loaded before those two lists can be non-empty. GetIndexTypes and GetFileTypeKeys
 * take their lists from the keys of the matching dictionaries, so adding a dictionary entry
 * changes both.
 */
namespace Simple.Settings.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Microsoft.Win32;
    using Simple.FileFunctions;

    /// <summary>
    /// Wizard Collections Static Class
    /// </summary>
    public static class WizardCollections
    {
        /// <summary>
        /// Get Barcode Engines
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetBarcodeEngines()
        {
            // Lower-cased, each of these three names matches a case label in
            // GetBarcodeEngineTypes, so a value picked from this list gives a non-empty type
            // collection there.
            return new List<string> { "Pegasus", "DTK", "Voting" };
        }

        /// <summary>
        /// Get Barcode Low Confidence Action Values
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetBarcodeLowConfidence()
        {
            return new List<string>() { "Use Barcode Value", "Clear Field", "Do Nothing", "BAD_READ", "0", "Custom Text" };
        }

        /// <summary>
        /// Get Minimum File Sizes
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetMinFileSizes()
        {
            // Sizes are returned as strings, not numbers, so a caller needing the numeric value
            // must parse it; "0" is the smallest choice offered.
            return new List<string> { "0", "2500", "7500" };
        }

        /// <summary>
        /// Get rotation values
        /// </summary>
        /// <returns>List of Integers</returns>
        public static List<int> GetImageRotate()
        {
            // Quarter turns in degrees as integers; GetRotation offers the same angles as strings,
            // with "None" in place of 0.
            return new List<int> { 0, 90, 180, 270 };
        }

        /// <summary>
        /// Get Index Type Descriptions Dictionary
        /// </summary>
        public static Dictionary<string, string> GetIndexTypesDescriptions
        {
            get
            {
                // A new dictionary is built on each read, so edits to one returned instance are
                // lost on the next access. Keys are the index field type names and values their
                // descriptions; GetIndexTypes copies its list from these keys.
                return new Dictionary<string, string>() {
                        { "Unused", "Desc Unused" },
                        { "Autofill", "Desc Autofill" },
                        { "Autonumber", "Desc Autonumber" },
                        { "Barcode", "Desc Barcode" },
                        { "Date", "Desc Date" },
                        { "Filename", "Desc Filename" },
                        { "Fixed", "Desc Fixed" },
                        { "List", "Desc List" },
                        { "Numbers", "Desc Numbers" },
                        { "OCR", "Desc OCR" },
                        { "OMR", "Desc OMR" },
                        { "Template", "Desc Template" },
                        { "Text", "Desc Text" }
                    };
            }
        }

        /// <summary>
        /// Get Custom Export Templates
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetCustomExportTemplates()
        {
            // Names from both folders collect here as bare file names, not full paths, so a name
            // present in both folders appears twice.
            List<string> files = new List<string>();
            // Any exception while locating or listing either folder discards everything gathered
            // so far, and an empty list is returned instead.
            try
            {
                // First source is the Templates folder under the common application data folder; a
                // missing folder is skipped rather than treated as an error.
                string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Simple Software\SimpleExport\Templates");
                if (Directory.Exists(path))
                {
                    DirectoryInfo folder = new DirectoryInfo(path);
                    // On Windows a search pattern with a three-letter extension also matches
                    // longer extensions that begin with it, so a file ending in ".settings" would
                    // be listed as well.
                    FileInfo[] found = folder.GetFiles("*.set");
                    foreach (FileInfo file in found)
                    {
                        files.Add(file.Name);
                    }
                }

                // Second source is the folder that Reg32.GetDefaultFolder returns for "Install";
                // Directory.Exists is false for a null or empty path, so an unresolved folder adds
                // nothing and throws nothing.
                path = Reg32.GetDefaultFolder("Install");
                if (Directory.Exists(path))
                {
                    DirectoryInfo folder = new DirectoryInfo(path);
                    FileInfo[] found = folder.GetFiles("*.xslt");
                    foreach (FileInfo file in found)
                    {
                        files.Add(file.Name);
                    }
                }
            }
            catch
            {
                return new List<string>();
            }

            // Sort uses the default string comparer, so .set and .xslt names end up interleaved
            // alphabetically rather than grouped by folder; the count check only skips sorting an
            // empty list.
            if (files.Count > 0)
            {
                files.Sort();
            }

            return files;
        }

        /// <summary>
        /// Get Index Types
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetIndexTypes()
        {
            // Copies the keys of a freshly built description dictionary, so the result holds the
            // same thirteen type names, and a type added there appears here too.
            return new List<string>(GetIndexTypesDescriptions.Keys.ToList<string>());
        }

        /// <summary>
        /// Get Barcode Engine Types Collection
        /// </summary>
        /// <param name="barcodeEngine">Barcode Engine</param>
        /// <returns>Observable Collection of BarcodeSelect</returns>
        public static ObservableCollection<BarcodeSelect> GetBarcodeEngineTypes(string barcodeEngine)
        {
            // Stays empty when the engine name matches no case, so an unknown engine yields an
            // empty collection rather than an error.
            List<string> typeNames = new List<string>();
            var selectlist = new ObservableCollection<BarcodeSelect>();
            // ToLower makes the match case-insensitive, so "Voting", "VOTING" and "voting" all
            // pick the same list; a null barcodeEngine throws NullReferenceException here. Each
            // engine is also accepted with a "bar" prefix, e.g. "BarVoting" lower-cases to
            // "barvoting" and picks the same list as "voting".
            switch (barcodeEngine.ToLower())
            {
                case "pegasus":
                case "barpegasus":
                    // Each engine list starts with "Unknown or all", and the order of names here
                    // is the order the returned collection gets. Spellings differ between engines,
                    // e.g. "QR code" here against "QR Code" in the other two, so names should not
                    // be compared across engines.
                    typeNames = new List<string> { "Unknown or all", "Add 2", "Add 5", "Australian Post 4 State", "Aztec", "Datalogic 2 of 5", "BCD Matrix", "Codabar", "Code 32", "Code 39 (3 of 9)", "Code 39 Extended", "Code 93", "Code 93 Extended", "Code 128", "DataLogic 2 of 5", "DataMatrix", "EAN 8", "EAN 13", "EAN 128/UCC 128", "IATA 2 of 5", "Industry 2 of 5", "Interleaved 2 of 5", "INVERT 2 of 5", "Matrix 2 of 5", "Patch Code", "PDF417", "PostNet", "QR code", "Royal Post 4 State", "UCC-128/EAN-128", "US Postal 4 State", "UPC-A", "UPC-E" };
                    break;
                case "dtk":
                case "bardtk":
                    typeNames = new List<string> { "Unknown or all", "Add 2", "Add 5", "Australian Post 4 State", "Codabar", "Code 11", "Code 39 (3 of 9)", "Code 39 Extended", "Code 93", "Code 128", "DataMatrix", "EAN 8", "EAN 13", "IntelligentMail", "Interleaved 2 of 5", "Micro QRCode", "Patch Code", "PDF417", "Planet", "PostNet", "QR Code", "Royal Post 4 State", "UPC-A", "UPC-E" };
                    break;
                case "voting":
                case "barvoting":
                    typeNames = new List<string> { "Unknown or all", "Add 2", "Add 5", "Australian Post 4 State", "Aztec", "Datalogic 2 of 5", "BCD Matrix", "Codabar", "Code 11", "Code 32", "Code 39 (3 of 9)", "Code 39 Extended", "Code 93", "Code 93 Extended", "Code 128", "DataLogic 2 of 5", "DataMatrix", "EAN 8", "EAN 13", "EAN 128/UCC 128", "IATA 2 of 5", "Industry 2 of 5", "IntelligentMail", "Interleaved 2 of 5", "INVERT 2 of 5", "Matrix 2 of 5", "Micro QRCode", "Patch Code", "PDF417", "Planet", "PostNet", "QR Code", "Royal Post 4 State", "UPC-A", "UPC-E" };
                    break;
            }

            // Each type becomes a fresh BarcodeSelect that starts unselected, so marking one
            // selected in a returned collection does not carry over to a later call.
            foreach (string typeName in typeNames)
            {
                BarcodeSelect select = new BarcodeSelect();
                select.Name = typeName;
                select.IsSelected = false;
                selectlist.Add(select);
            }

            return selectlist;
        }

        /// <summary>
        /// Get Configuration Default Folders
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetDefaultFolders()
        {
            // Placeholder tokens wrapped in percent signs; this method only lists them and does
            // not expand any token to a path.
            return new List<string>{
                "%CONFIGFILEFOLDER%",
                "%DEFAULTINPUT%",
                "%DEFAULTOUTPUT%",
                "%DEFAULTLOG%",
                "%DEFAULTBACKUP%",
                "%DEFAULTTEMP%",
                "%DEFAULTCONFIG%",
                "%MYDOCUMENTS%",
                "%MYPICTURES%",
                "%MYDESKTOP%",
                "%COMMONDOCUMENTS%",
                "%APPDATA%",
                "%COMMONAPPDATA%"
                };
        }

        /// <summary>
        /// Get PDF to Image Resolutions
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetPdfToImageResolutions()
        {
            // Resolutions are strings, from "96" as the lowest choice to "400" as the highest.
            return new List<string> { "96", "100", "150", "200", "300", "400" };
        }

        /// <summary>
        /// Get Index File Extensions
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetIndexFileExtensions()
        {
            // Extensions are upper case with no leading dot.
            return new List<string> { "IDX", "LOG", "TXT", "CSV", "TSV", "XML" };
        }

        /// <summary>
        /// Get Batch File Log Extensions
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetBatchFileExtensions()
        {
            // Same form as GetIndexFileExtensions, but led by a "Default" choice and adding "AUD".
            return new List<string> { "Default", "LOG", "TXT", "CSV", "TSV", "IDX", "AUD" };
        }

        /// <summary>
        /// Get Column Separators
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetColumnSeparators()
        {
            // The tab choice is the word "TAB" rather than a tab character, unlike the other three
            // entries, which are the separator characters themselves.
            return new List<string> { ",", "|", ";", "TAB" };
        }

        /// <summary>
        /// Get Index Log Sources
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetIndexLogSource()
        {
            // Same choices as GetBatchLogSource plus a final "Output File" entry.
            return new List<string> { "User ID", "Computer Name", "Job Name", "Job+User", "Job+User+Computer", "User+Computer", "Output File" };
        }

        /// <summary>
        /// Get Batch Log Sources
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetBatchLogSource()
        {
            // Same six choices and order as the first six of GetIndexLogSource, so an index shared
            // between the two lists refers to the same source.
            return new List<string> { "User ID", "Computer Name", "Job Name", "Job+User", "Job+User+Computer", "User+Computer" };
        }

        /// <summary>
        /// Get PDF to Image Conversions
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetPdfToImageConversions()
        {
            // "No Conversion" comes first, so index 0 of this list is the choice that leaves PDFs
            // unconverted.
            return new List<string> { "No Conversion", "Save Embedded Images", "Convert to B&W TIFF", "Convert to Color TIFF" };
        }

        /// <summary>
        /// Get Date Intervals
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetDateIntervals()
        {
            // "None" comes first, ahead of the intervals from "Year" down to "Hour" and a final
            // "Time" entry.
            return new List<string> { "None", "Year", "Month", "Day", "Hour", "Time" };
        }

        /// <summary>
        /// Get Image File Types
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetImageFileTypes()
        {
            // Unlike the extension lists, this includes "PDF/A", which contains a slash and so
            // cannot be used as a file extension as it stands.
            return new List<string> { "TIF", "JPG", "PDF", "PDF/A" };
        }

        /// <summary>
        /// Get File Type Groups Dictionary
        /// </summary>
        public static Dictionary<string, string> GetFileTypeGroups
        {
            get
            {
                // Values are comma-separated extensions with no dots or spaces, and "All Files"
                // uses "*" in place of a list. As with GetIndexTypesDescriptions, a new dictionary
                // is built on each read.
                return new Dictionary<string, string>() {
            { "TIFF Images", "tif,tiff" },
            { "PDF Files", "pdf" },
            { "JPEG Images", "jpg,jpeg" },
            { "All Supported Images", "tif,tiff,pdf,jpg,jpeg,gif,bmp,png" },
            { "Office Documents", "doc,docx,docm,xls,xlsx,xlsm,ppt,pptx,pptm,vsd,vdx,mpp" },
            { "Audio Files", "flac,m4a,mid,mp3,mpc,ogg,wav,wma" },
            { "Video Files", "avi,asf,flv,mov,m4v,mp4,mpg,mpeg,rm,swf,wmv" },
            { "All Files", "*" }
        };
            }
        }

        /// <summary>
        /// Get All File Type Keys
        /// </summary>
        public static List<string> GetFileTypeKeys
        {
            get
            {
                // Copies the eight group names from a freshly built GetFileTypeGroups dictionary,
                // so a group added there also appears here.
                return new List<string>(GetFileTypeGroups.Keys.ToList<string>());
            }
        }

        /// <summary>
        /// Get Existing Files
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetExistingFiles()
        {
            return new List<string> { "Numbered 1-Page Files", "Append to End", "Append to Start", "Replace Existing Files" };
        }

        /// <summary>
        /// Get the image rotations
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetRotation()
        {
            // String form of the angles in GetImageRotate, with "None" in place of 0.
            return new List<string> { "None", "90", "180", "270" };
        }

        /// <summary>
        /// Get Pages to Display
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetPagesToDisplay()
        {
            // Page counts one to nine as strings.
            return new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        }

        /// <summary>
        /// Get Pages to Process
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetPagesToProcess()
        {
            return new List<string> { "Every Page", "Last Page Only", "Pages with > 1 Barcode", "Odd Pages", "Even Pages" };
        }

        /// <summary>
        /// Get OCR Pages to Process
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetOcrPagesToProcess()
        {
            // Differs from GetPagesToProcess: it adds first-page, blank-relative and
            // barcode-relative choices but has no "Last Page Only" or "Pages with > 1 Barcode".
            return new List<string> { "Every Page", "First Page Only", "Pages With Barcodes", "Pages After Barcodes", "Pages After Blanks", "Odd Pages", "Even Pages", "Pages Without Barcodes" };
        }

        /// <summary>
        /// Get Case Fixing Options
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetCaseFixing()
        {
            return new List<string> { "None", "ALL CAPS", "all lower case", "First Letter Only" };
        }

        /// <summary>
        /// Get Dates Pattern
        /// </summary>
        /// <returns>List of Strings</returns>
        public static List<string> GetDatesPattern()
        {
            // These are lower-case patterns, not .NET custom format strings; passed to
            // DateTime.ToString, "mm" would produce minutes, and "hh24" and "mi" have no meaning
            // there.
            return new List<string> { "yyyy-mm-dd", "mm/dd/yyyy", "mm-dd-yyyy", "m/d/yyyy", "m-d-yyyy", "m/d/yy", "m-d-yy", "dd/mm/yyyy" , "dd-mm-yyyy" , "d/m/yyyy" , "d-m-yyyy" , "d/m/yy" , "d-m-yyyy" , "d/m/yyyy" , "d-m-yyyy" , "d/m/yy" , "d-m-yy" , "dd-mmm-yy" , "dd-mmm-yyyy" , "yyyy-mm-dd hh24:mi:ss" };
        }

        /// <summary>
        /// Get the list autofill field options
        /// </summary>
        /// <param name="tableName">Table to get the autofill field options for</param>
        /// <returns>List of values for the autofill table</returns>
        public static List<string> GetAutofill(string tableName)
        {
            // Returned as it is when the name is blank or the table is absent.
            List<string> newlist = new List<string>();

            // Trim is called before the emptiness check, so tableName must not be null; a
            // whitespace-only name counts as empty. The lookup below uses the untrimmed name, so "
            // North" does not match a "North" key.
            if (string.IsNullOrEmpty(tableName.Trim()))
            {
                return newlist;
            }

            // The datasource may be null or empty until it has been loaded; both cases give an
            // empty list instead of an exception.
            if (WizardReferences.AutofillDatasource != null && WizardReferences.AutofillDatasource.Keys.Count > 0)
            {
                if (WizardReferences.AutofillDatasource.Keys.Contains(tableName))
                {
                    List<string> entries = WizardReferences.AutofillDatasource[tableName];
                    newlist = new List<string>();
                    foreach (string item in entries)
                    {
                        // Only the trimmed text before the first '|' is kept: "North | East" gives
                        // "North", and an entry with no '|' is kept whole. Split always returns at
                        // least one element, so the count check passes for every entry.
                        string[] parts = item.Split('|');
                        if (parts.Count() > 0)
                        {
                            newlist.Add(parts[0].Trim());
                        }
                    }
                }
            }

            return newlist;
        }

        /// <summary>
        /// Get the list autonumber field options
        /// </summary>
        /// <returns>List of autonumber options</returns>
        public static List<string> GetAutoNumber()
        {
            return new List<string> { "1", "0001", "ABC0001" };
        }

        /// <summary>
        /// Get the list of autonumber events
        /// </summary>
        /// <returns>List of autonumber events</returns>
        public static List<string> GetAutoNumberEvents()
        {
            return new List<string> { "Every Page", "Every Blank Page", "Barcode Field Found", "End of Each Batch", "Max Pages per File", "OMR Field Found", "OCR Field Found" };
        }

        /// <summary>
        /// Get the list field mapping field options
        /// </summary>
        /// <param name="tableName">Table to get the field mapping field options for</param>
        /// <returns>List of values for the field mapping table</returns>
        public static List<string> GetFieldMapping(string tableName)
        {
            List<string> newlist = new List<string>();

            // Same rules as GetAutofill, with FieldMappingsDatasource as the source: tableName
            // must not be null, a blank name or unknown table gives an empty list, and each entry
            // contributes only its trimmed text before the first '|'.
            if (string.IsNullOrEmpty(tableName.Trim()))
            {
                return newlist;
            }

            if (WizardReferences.FieldMappingsDatasource != null && WizardReferences.FieldMappingsDatasource.Keys.Count > 0)
            {
                if (WizardReferences.FieldMappingsDatasource.Keys.Contains(tableName))
                {
                    List<string> entries = WizardReferences.FieldMappingsDatasource[tableName];
                    foreach (string item in entries)
                    {
                        string[] parts = item.Split('|');
                        if (parts.Count() > 0)
                        {
                            newlist.Add(parts[0].Trim());
                        }
                    }
                }
            }

            return newlist;
        }

        /// <summary>
        /// Get the list of barcode formatting options
        /// </summary>
        /// <returns>List of barcode options</returns>
        public static List<string> GetBarcode()
        {
            // Entries are either a token followed by a parenthesised explanation, or ready-made
            // patterns, some holding several alternatives separated by '|'. The strings are
            // verbatim, so the backslash entry lists the wildcard characters each preceded by a
            // literal backslash.
            return new List<string> { @"# (Number)", @"A (Letter)", @"X (Letter or Number)", @"* (Any Character)", @"? (Optional Character)", @"\# \A \X \* \? (#, A, X, * or ?)", "%DATE% (Any Date)", "%DATE2% (Date 2-Digit Year)", "%DATE4% (Date 4-Digit Year)", "%SSN% (Social Security Number)", "%MONEY% (Amount of Money)", "%PHONEUS% (US Phone Number)", "%EMAIL% (E-mail Address)", "##/##/####|##/#/####|#/##/####|#/#/####", "###-##-####", "Invoice Number #????????????", "###,###.##|##,###.##|#,###.##|###.##|##.##|#.##" };
        }

        /// <summary>
        /// Get the list of index file date options
        /// </summary>
        /// <returns>List of date options</returns>
        public static List<string> GetDate()
        {
            // "Default Date Value" comes first; the others are tokens in percent signs, each
            // followed by a parenthesised explanation.
            return new List<string> { "Default Date Value", "%TODAY% (Today's Date)", "%MM/DD/YYYY% (Format As MM/DD/YYYY)", "%YYYY-MM-DD% (Format as YYYY-MM-DD)" };
        }

        /// <summary>
        /// Get the list of index file fixed options
        /// </summary>
        /// <returns>List of fixed options</returns>
        public static List<string> GetFixed()
        {
            // Each entry is a token in percent signs followed by a space and a parenthesised
            // explanation, so a caller wanting the token alone must cut the text at the first
            // space.
            return new List<string> { "%FIELD#% (Value of Index Field #)", "%FIELD#[Start,Length]% (Index Field # Substring)", "%FIELD#|EMPTY% (Substitute Value for Empty Field)", "%USERID% (User Name)", "%CONFIGNAME% (Configuration File Name)", "%CONFIGPATH% (Full Path to Configuration)", "%INFILE% (Input File Name)", "%INFOLDER% (Input Folder)", "%INSUBFOLDER% (Input Subfolder)", "%OUTFILE% (Output File Name)", "%OCRFILE% (OCR Output File)", "%PAGECOUNT% (Page Count)", "%BATCHID% (Current Batch ID)", "%WINUSER% (Windows Login Name)", "%COMPUTER% (Computer Name)", "%FILEHASH% (SHA File Hash)", "%NOW% (Current Date/Time)", "%TODAY% (Today's Date)", "%YEAR% (Current Year)", "%MONTH% (Current Month)", "%DAY% (Current Day)", "%HOUR% (Hour of Batch Start)", "%MINUTE% (Minute of Batch Start)", "%SECOND% (Second of Batch Start)", "%TITLE% (Title Property/Tag)", "%SUBJECT% (Subject Property/Tag)", "%AUTHOR% (Author Property/Tag)", "%KEYWORDS% (Keywords Property/Tag)", "%COMMENTS% (Comments Property/Tag)", "%IMAGEDESCRIPTION% (EXIF Image Description)", "%ARTIST% (EXIF Artist)", "%COPYRIGHT% (EXIF Copyright)", "%DATETIME% (EXIF Date/Time)", "%EQUIPMAKE% (EXIF Equipment Maker)", "%EQUIPMODEL% (EXIF Equipment Model)", "%IMAGETITLE% (EXIF Image Title)", "%PAGENAME% (EXIF Page Name)", "%SOFTWAREUSED% (EXIF Software)", "%USERCOMMENT% (EXIF Comments)", "%INKNAMES% (EXIF Ink Names)", "%HOSTCOMPUTER% (EXIF Host Computer)", "%DOCUMENTNAME% (EXIF Document Name)", "%PRODUCER% (EXIF Producer)", "%CREATOR% (EXIF Creator)" };
        }

        /// <summary>
        /// Get the list of list autofill field options
        /// </summary>
        /// <returns>List of list autofill field options</returns>
        public static List<string> GetList()
        {
            // Holds only the single "Unused" entry, the same as GetUnused.
            return new List<string> { "Unused" };
        }

        /// <summary>
        /// Get the list of index file number options
        /// </summary>
        /// <returns>List of number options</returns>
        public static List<string> GetNumbers()
        {
            return new List<string> { "Default Numeric Value" };
        }

        /// <summary>
        /// Get the list of index file OMR options
        /// </summary>
        /// <returns>List of OMR options</returns>
        public static List<string> GetOmr()
        {
            // Positive values are thresholds; the negative entries of the same sizes are the
            // "Extract Region" choices, as their labels show.
            return new List<string> { "500 (500 Pixel Threshold)", "1000 (1000 Pixel Threshold)", "-500 (Extract Region)", "-1000 (Extract Region)" };
        }

        /// <summary>
        /// Get the list of index file unused options
        /// </summary>
        /// <returns>List of unused options</returns>
        public static List<string> GetUnused()
        {
            return new List<string> { "Unused" };
        }

        /// <summary>
        /// Get Sample Text String
        /// </summary>
        /// <returns>Sample Text</returns>
        public static string GetSampleText()
        {
            // The same fixed text is returned on each call. AppendLine ends every line, the last
            // included, with Environment.NewLine, and AppendLine(string.Empty) puts a blank line
            // between groups. The first and last lines are text wrapped in asterisks.
            StringBuilder str = new StringBuilder();
            str.AppendLine("*123ABC*");
            str.AppendLine(string.Empty);
            str.AppendLine("Account #: 8675048");
            str.AppendLine("Name: Simon Acres");
            str.AppendLine("Business: Tech Type Interfaces");
            str.AppendLine("Order # 253642");
            str.AppendLine("Customer Order # 37586");
            str.AppendLine(string.Empty);
            str.AppendLine("Date Ordered 11/03/2001");
            str.AppendLine("Date Shipped 11/05/2001");
            str.AppendLine(string.Empty);
            str.AppendLine("Sales Person John");
            str.AppendLine("Terms Net 30");
            str.AppendLine("Shipping Type Ground");
            str.AppendLine("Quantity 1");
            str.AppendLine(string.Empty);
            str.AppendLine("Item # 645-2645");
            str.AppendLine("Description Picker Pad for Canaman 1300");
            str.AppendLine("Unit Price $34.00");
            str.AppendLine(string.Empty);
            str.AppendLine("Total $34.00");
            str.AppendLine("Tax: $5.00");
            str.AppendLine("Total Due: $39.00");
            str.AppendLine(string.Empty);
            str.AppendLine("*ABC123*");
            return str.ToString();
        }

        /// <summary>
        /// Get OCR Languages
        /// </summary>
        /// <returns>OCR Languages</returns>
        public static List<string> GetOcrLanguages()
        {
            // Names are single words without spaces, with a region or variant appended, as in
            // "EnglishUnitedStates"; the list also has a "Null" entry.
            return new List<string> { "Abkhaz", "Adyghe", "Afrikaans", "Agul", "Albanian", "Altaic", "ArmenianEastern", "ArmenianGrabar", "ArmenianWestern", "Awar", "Aymara", "AzeriCyrillic", "AzeriLatin", "Bashkir", "Basque", "Belarusian", "Bemba", "Blackfoot", "Breton", "Bugotu", "Bulgarian", "Buryat", "Catalan", "Chamorro", "Chechen", "ChineseMacau", "Chukcha", "Chuvash", "Corsican", "CrimeanTatar", "Croatian", "Crow", "Czech", "Danish", "Dargwa", "Dungan", "DutchBelgian", "DutchStandard", "English", "EnglishAustralian", "EnglishBelize", "EnglishCanadian", "EnglishCaribbean", "EnglishIreland", "EnglishJamaica", "EnglishLaw", "EnglishMedical", "EnglishNewZealand", "EnglishPhilippines", "EnglishSouthAfrica", "EnglishTrinidad", "EnglishUnitedKingdom", "EnglishUnitedStates", "EnglishZimbabwe", "EskimoCyrillic", "EskimoLatin", "Esperanto", "Estonian", "Even", "Evenki", "Faeroese", "Fijian", "Finnish", "French", "FrenchBelgian", "FrenchCanadian", "FrenchLuxembourg", "FrenchMonaco", "FrenchStandard", "FrenchSwiss", "Frisian", "Friulian", "GaelicScottish", "Gagauz", "Galician", "Ganda", "German", "GermanAustrian", "GermanLaw", "GermanLiechtenstein", "GermanLuxembourg", "GermanMedical", "GermanNewSpelling", "GermanNewSpellingLaw", "GermanNewSpellingMedical", "GermanStandard", "GermanSwiss", "Greek", "Guarani", "Hani", "Hausa", "Hawaiian", "Hungarian", "Icelandic", "Ido", "Indonesian", "Ingush", "Interlingua", "Irish", "Italian", "ItalianStandard", "ItalianSwiss", "Kabardian", "Kalmyk", "KarachayBalkar", "Karakalpak", "Kasub", "Kawa", "Kazakh", "Khakas", "Khanty", "Kikuyu", "Kirgiz", "Kongo", "Koryak", "Kpelle", "Kumyk", "Kurdish", "Lak", "Lappish", "Latin", "Latvian", "LatvianGothic", "Lezgin", "Lithuanian", "LithuanianClassic", "Luba", "Macedonian", "Malagasy", "MalayBruneiDarussalam", "MalayMalaysian", "Malinke", "Maltese", "Mansi", "Maori", "Mari", "Maya", "Miao", "Minankabaw", "Mohawk", "Mongol", "Mordvin", "Nahuatl", "Nenets", "Nivkh", "Nogay", "NorwegianBokmal", "NorwegianNynorsk", "Null", "Nyanja", "Occidental", "Ojibway", "OldEnglish", "OldFrench", "OldGerman", "OldItalian", "OldSpanish", "Ossetic", "Papiamento", "PidginEnglish", "Polish", "PortugueseBrazilian", "PortugueseStandard", "Provencal", "Quechua", "RhaetoRomanic", "Romanian", "RomanianMoldavia", "Romany", "Ruanda", "Rundi", "Russian", "RussianMoldavia", "RussianOldSpelling", "Samoan", "Selkup", "SerbianCyrillic", "SerbianLatin", "Shona", "Sioux", "Slovak", "Slovenian", "Somali", "Sorbian", "Sotho", "Spanish", "SpanishArgentina", "SpanishBolivia", "SpanishChile", "SpanishColombia", "SpanishCostaRica", "SpanishDominicanRepublic", "SpanishEcuador", "SpanishElSalvador", "SpanishGuatemala", "SpanishHonduras", "SpanishMexican", "SpanishModernSort", "SpanishNicaragua", "SpanishPanama", "SpanishParaguay", "SpanishPeru", "SpanishPuertoRico", "SpanishTraditionalSort", "SpanishUruguay", "SpanishVenezuela", "Sunda", "Swahili", "Swazi", "Swedish", "SwedishFinland", "Tabassaran", "Tagalog", "Tahitian", "Tajik", "Tatar", "Tinpo", "Tongan", "Tswana", "Tun", "Turkish", "Turkmen", "Tuvin", "Udmurt", "UighurCyrillic", "UighurLatin", "Ukrainian", "UzbekCyrillic", "UzbekLatin", "Visayan", "Welsh", "Wolof", "Xhosa", "Yakut", "Yiddish", "Zapotec", "Zulu" };
        }

        /// <summary>
        /// Get Database Modes
        /// </summary>
        /// <returns>Database Modes</returns>
        public static List<string> GetDatabaseModes()
        {
            return new List<string> { "Disabled", "Insert New Records", "Update Existing Records", "Retrieve and View Records", "Match and Attach Records" };
        }

        /// <summary>
        /// Get Database Revision Levels
        /// </summary>
        /// <returns>Database Revision Levels</returns>
        public static List<string> GetRevLevel()
        {
            // "None" is a separate entry from "0", so having no level and level zero are different
            // choices.
            return new List<string> { "None", "0", "1", "2", "3", "4" };
        }

        /// <summary>
        /// Get Dsns
        /// </summary>
        /// <returns>Dsns</returns>
        public static HashSet<string> GetDsns()
        {
            // The set merges the names found under both hives; its default comparer is
            // case-sensitive, so names that differ only in case are both kept.
            HashSet<string> dsns = new HashSet<string>();
            // Walks HKEY_LOCAL_MACHINE\Software\ODBC\ODBC.INI\ODBC Data Sources one level at a
            // time and stops at the first missing key.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software");
            if (rk != null)
            {
                // The using disposes the parent as soon as its child is opened, so only the
                // deepest key stays open; rk becomes the child, which may be null.
                using (RegistryKey parent = rk) rk = parent.OpenSubKey("ODBC");
                if (rk != null)
                {
                    using (RegistryKey parent = rk) rk = parent.OpenSubKey("ODBC.INI");
                    if (rk != null)
                    {
                        using (RegistryKey parent = rk) rk = parent.OpenSubKey("ODBC Data Sources");
                        if (rk != null)
                        {
                            // The data source names are the value names of this key; the values
                            // themselves are not read.
                            foreach (string name in rk.GetValueNames())
                            {
                                dsns.Add(name);
                            }
                        }

                        // Each key on the way is closed once its subkey is open. rk is null here
                        // when the "ODBC Data Sources" subkey is missing, and the failed Close is
                        // ignored like any failure while closing.
                        try
                        {
                            rk.Close();
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // The same walk repeated under HKEY_CURRENT_USER, reusing rk; names already added from
            // the machine hive are not added twice.
            rk = Registry.CurrentUser.OpenSubKey("Software");
            if (rk != null)
            {
                using (RegistryKey parent = rk) rk = parent.OpenSubKey("ODBC");
                if (rk != null)
                {
                    using (RegistryKey parent = rk) rk = parent.OpenSubKey("ODBC.INI");
                    if (rk != null)
                    {
                        using (RegistryKey parent = rk) rk = parent.OpenSubKey("ODBC Data Sources");
                        if (rk != null)
                        {
                            foreach (string name in rk.GetValueNames())
                            {
                                dsns.Add(name);
                            }
                        }

                        try
                        {
                            rk.Close();
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return dsns;
        }

        /// <summary>
        /// Get the list of OCR File Types
        /// </summary>
        /// <returns>List of OCR File Types</returns>
        public static List<string> GetOcrFileTypes()
        {
            return new List<string> { "TEXT", "WORD", "HTML", "PDF" };
        }

        /// <summary>
        /// Get the list of index field names
        /// </summary>
        /// <param name="fieldList">SettingsGroup.Configuration.IndexFields observable collection.</param>
        /// <returns>List of index field names</returns>
        public static List<string> GetFieldSelectList(ObservableCollection<Wizard.SettingsGroup.IndexField> fieldList)
        {
            // The list is empty for a null collection or when every field is Unused.
            List<string> newlist = new List<string>();

            if (fieldList != null)
            {
                foreach (SettingsGroup.IndexField field in fieldList)
                {
                    // != on strings is an exact, case-sensitive comparison with the enum name
                    // "Unused", so a Type of "unused" is still listed; names keep the collection's
                    // order and are not deduplicated.
                    if (field.Type != FieldType.Unused.ToString())
                    {
                        newlist.Add(field.Name);
                    }
                }
            }

            return newlist;
        }
    }
}
