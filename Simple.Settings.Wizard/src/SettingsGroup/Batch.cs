/*
 * Holds the wizard's batch-processing settings as XML-serializable properties, each mapped to an
 * upper-case element name, with their defaults in the private fields at the end. Every setter
 * stores the value and raises PropertyChanged through the Notify extension only when the new value
 * differs from the current one. A few setters also reach the SettingsRoot reference: Output,
 * OutputType and ExportType ask it to recalculate output, and MaxFiles switches its
 * RunEmptyEnabled flag. These side effects are skipped whenever SettingsRoot is null, so values
 * set before a root is attached change only this object.
 */
using System.Xml.Serialization;
using Simple.FileFunctions;
using Simple.ControlLibrary;
using Simple.Settings.Wizard;
using System.ComponentModel;

namespace Simple.Settings.Wizard.SettingsGroup
{
 public class Batch : SettingsBase, INotifyPropertyChanged
 {
  #region "Properties"
  /// <summary>
  /// Raised through the Notify extension with a property lambda. A handler already sees the new
  /// value, because every setter assigns the field before notifying.
  /// </summary>
  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// Input, like most properties here, has no effect beyond notification. XmlSerializer fills it
  /// through this setter on load, so a loaded value also goes through the change check.
  /// </summary>
  [XmlElement("INPUT")]
  public string Input { get { return _Input; } set { if (_Input != value) { _Input = value; PropertyChanged.Notify(() => Input); } } }

  /// <summary>
  /// CalculateOutput runs after the field is stored and before Output is announced, so listeners
  /// see whatever the root recalculated from the new path.
  /// </summary>
  [XmlElement("OUTPUT")]
  public string Output { get { return _Output; } set { if (_Output != value) { _Output = value; if (SettingsRoot != null) SettingsRoot.CalculateOutput(); PropertyChanged.Notify(() => Output); } } }

  [XmlElement("LOG")]
  public string Log { get { return _Log; } set { if (_Log != value) { _Log = value; PropertyChanged.Notify(() => Log); } } }

  [XmlElement("PREPROC")]
  public string PreProc { get { return _PreProc; } set { if (_PreProc != value) { _PreProc = value; PropertyChanged.Notify(() => PreProc); } } }

  [XmlElement("PREPROCWAIT")]
  public bool PreProcWait { get { return _PreProcWait; } set { if (_PreProcWait != value) { _PreProcWait = value; PropertyChanged.Notify(() => PreProcWait); } } }

  [XmlElement("POSTPROC")]
  public string PostProc { get { return _PostProc; } set { if (_PostProc != value) { _PostProc = value; PropertyChanged.Notify(() => PostProc); } } }

  [XmlElement("SCAN_INPUT")]
  public bool ScanInput { get { return _ScanInput; } set { if (_ScanInput != value) { _ScanInput = value; PropertyChanged.Notify(() => ScanInput); } } }

  /// <summary>
  /// OutputType follows the same order as Output: store the value, let SettingsRoot recalculate
  /// when present, then notify.
  /// </summary>
  [XmlElement("OUTPUT_TYPE")]
  public string OutputType { get { return _OutputType; } set { if (_OutputType != value) { _OutputType = value; if (SettingsRoot != null) SettingsRoot.CalculateOutput(); PropertyChanged.Notify(() => OutputType); } } }

  [XmlElement("KEEP_ORIGINALS")]
  public bool KeepOriginals { get { return _KeepOriginals; } set { if (_KeepOriginals != value) { _KeepOriginals = value; PropertyChanged.Notify(() => KeepOriginals); } } }

  [XmlElement("BACKUP_ORIGINALS")]
  public bool BackupOriginals { get { return _BackupOriginals; } set { if (_BackupOriginals != value) { _BackupOriginals = value; PropertyChanged.Notify(() => BackupOriginals); } } }

  [XmlElement("RECURSE_SUBFOLDERS")]
  public bool RecurseSubfolders { get { return _RecurseSubfolders; } set { if (_RecurseSubfolders != value) { _RecurseSubfolders = value; PropertyChanged.Notify(() => RecurseSubfolders); } } }
  [XmlElement("LAST_BATCH")]
  public string LastBatch { get { return _LastBatch; } set { if (_LastBatch != value) { _LastBatch = value; PropertyChanged.Notify(() => LastBatch); } } }
  
  [XmlElement("SPLIT_INPUT")]
  public bool SplitInput { get { return _SplitInput; } set { if (_SplitInput != value) { _SplitInput = value; PropertyChanged.Notify(() => SplitInput); } } }
  
  [XmlElement("SORT_FILES_BY_DATE")]
  public bool SortFilesByDate { get { return _SortFilesByDate; } set { if (_SortFilesByDate != value) { _SortFilesByDate = value; PropertyChanged.Notify(() => SortFilesByDate); } } }
  
  [XmlElement("SORT_FOLDERS_BY_DATE")]
  public bool SortFoldersByDate { get { return _SortFoldersByDate; } set { if (_SortFoldersByDate != value) { _SortFoldersByDate = value; PropertyChanged.Notify(() => SortFoldersByDate); } } }

  [XmlElement("CONVERT_OFFICE_TO_PDF")]
  public bool ConvertOfficeToPdf { get { return _ConvertOfficeToPdf; } set { if (_ConvertOfficeToPdf != value) { _ConvertOfficeToPdf = value; PropertyChanged.Notify(() => ConvertOfficeToPdf); } } }

  [XmlElement("OUTPUT_MULTI")]
  public bool OutputMulti { get { return _OutputMulti; } set { if (_OutputMulti != value) { _OutputMulti = value; PropertyChanged.Notify(() => OutputMulti); } } }
  
  /// <summary>
  /// ExportType is the only setter that changes another property of this object.
  /// </summary>
  [XmlElement("EXPORT_TYPE")]
  public int ExportType { get { return _ExportType; } set
  {
   if (_ExportType != value)
   {
    _ExportType = value;
    // Any value above 1 forces OutputMulti on through its public setter, which sends its own
    // notification. Values of 1 or less leave OutputMulti unchanged rather than turning it off.
    // For example, going from 1 to 3 sets OutputMulti true, and going back from 3 to 1 keeps it
    // true.
    if (_ExportType > 1)
     OutputMulti = true;
    if (SettingsRoot != null)
     SettingsRoot.CalculateOutput();
    // Notifications arrive as OutputMulti first (if it changed), then ExportType. CalculateOutput
    // runs between them when a root exists.
    PropertyChanged.Notify(() => ExportType);}}}

  [XmlElement("AUTO_SAVE")]
  public bool AutoSave { get { return _AutoSave; } set { if (_AutoSave != value) { _AutoSave = value; PropertyChanged.Notify(() => AutoSave); } } }

  [XmlElement("AUTO_RESET")]
  public bool AutoReset { get { return _AutoReset; } set { if (_AutoReset != value) { _AutoReset = value; PropertyChanged.Notify(() => AutoReset); } } }

  [XmlElement("MAX_PAGES")]
  public int MaxPages { get { return _MaxPages; } set { if (_MaxPages != value) { _MaxPages = value; PropertyChanged.Notify(() => MaxPages); } } }

  /// <summary>
  /// MaxFiles announces its change before updating the root, the reverse of the order used by the
  /// output setters.
  /// </summary>
  [XmlElement("MAX_FILES")]
  public int MaxFiles
  {
   get { return _MaxFiles; }
   set
   {
    if (_MaxFiles != value)
    {
     _MaxFiles = value;
     PropertyChanged.Notify(() => MaxFiles);
     if (SettingsRoot != null)
     {
      // Only zero disables RunEmptyEnabled; every other value, negatives included, enables it. For
      // example, 0 gives false and 5000 gives true. Re-assigning the same count does nothing, so
      // the flag is not resynchronised that way.
      if (_MaxFiles == 0)
       SettingsRoot.RunEmptyEnabled = false;
      else
       SettingsRoot.RunEmptyEnabled = true;
     }
    }
   }
  }

  [XmlElement("DESKEW")]
  public bool Deskew { get { return _Deskew; } set { if (_Deskew != value) { _Deskew = value; PropertyChanged.Notify(() => Deskew); } } }

  [XmlElement("DESPECKLE")]
  public bool Despeckle { get { return _Despeckle; } set { if (_Despeckle != value) { _Despeckle = value; PropertyChanged.Notify(() => Despeckle); } } }

  [XmlElement("AUTO_ROTATE")]
  public bool AutoRotate { get { return _AutoRotate; } set { if (_AutoRotate != value) { _AutoRotate = value; PropertyChanged.Notify(() => AutoRotate); } } }

  [XmlElement("ROTATE_ODD")]
  public int RotateOdd { get { return _RotateOdd; } set { if (_RotateOdd != value) { _RotateOdd = value; PropertyChanged.Notify(() => RotateOdd); } } }

  [XmlElement("ROTATE_EVEN")]
  public int RotateEven { get { return _RotateEven; } set { if (_RotateEven != value) { _RotateEven = value; PropertyChanged.Notify(() => RotateEven); } } }

  [XmlElement("MIN_FILE_SIZE")]
  public int MinFileSize { get { return _MinFileSize; } set { if (_MinFileSize != value) { _MinFileSize = value; PropertyChanged.Notify(() => MinFileSize); } } }

  [XmlElement("INVERT_IMAGE")]
  public bool InvertImage { get { return _InvertImage; } set { if (_InvertImage != value) { _InvertImage = value; PropertyChanged.Notify(() => InvertImage); } } }

  [XmlElement("MIRROR_IMAGE")]
  public bool MirrorImage { get { return _MirrorImage; } set { if (_MirrorImage != value) { _MirrorImage = value; PropertyChanged.Notify(() => MirrorImage); } } }

  [XmlElement("ERASE_BLACK_BORDERS")]
  public bool EraseBlackBorders { get { return _EraseBlackBorders; } set { if (_EraseBlackBorders != value) { _EraseBlackBorders = value; PropertyChanged.Notify(() => EraseBlackBorders); } } }

  [XmlElement("SET_FILE_PROPS")]
  public bool SetFileProps { get { return _SetFileProps; } set { if (_SetFileProps != value) { _SetFileProps = value; PropertyChanged.Notify(() => SetFileProps); } } }

  [XmlElement("SHOW_GRID")]
  public bool ShowGrid { get { return _ShowGrid; } set { if (_ShowGrid != value) { _ShowGrid = value; PropertyChanged.Notify(() => ShowGrid); } } }

  [XmlElement("PDF_CONVERSION")]
  public int PdfConversion { get { return _PdfConversion; } set { if (_PdfConversion != value) { _PdfConversion = value; PropertyChanged.Notify(() => PdfConversion); } } }

  [XmlElement("FIX_PDFS")]
  public bool FixPdf { get { return _FixPdf; } set { if (_FixPdf != value) { _FixPdf = value; PropertyChanged.Notify(() => FixPdf); } } }
  #endregion

  #region "Fields"
  /// <summary>
  /// Path defaults are percent-wrapped keyword tokens rather than concrete folders; this class
  /// stores them verbatim and never expands them.
  /// </summary>
  private string _Input = "%DEFAULTINPUT%";
  private string _Output = "%DEFAULTOUTPUT%";
  private string _Log = "%DEFAULTLOG%";
  private string _PreProc = string.Empty;
  /// <summary>
  /// Defaults set here bypass the setters, so none of them raise PropertyChanged or touch
  /// SettingsRoot.
  /// </summary>
  private bool _PreProcWait = true;
  private string _PostProc = string.Empty;
  private bool _ScanInput = true;
  private string _OutputType = "TIF";
  private bool _KeepOriginals = false;
  private bool _BackupOriginals = false;
  private bool _RecurseSubfolders = false;
  private string _LastBatch = string.Empty;
  private bool _SplitInput = true;
  private bool _SortFilesByDate = false;
  private bool _SortFoldersByDate = false;
  private bool _ConvertOfficeToPdf = false;
  /// <summary>
  /// Because OutputMulti starts true, ExportType values of 1 or less still leave it on unless it is
  /// cleared directly.
  /// </summary>
  private bool _OutputMulti = true;
  private int _ExportType = 1;
  private bool _AutoSave = false;
  private bool _AutoReset = false;
  private int _MaxPages = 0;
  /// <summary>
  /// The 5000 default is assigned without the setter, so it does not set a root's RunEmptyEnabled.
  /// The root's flag follows MaxFiles only after a later change.
  /// </summary>
  private int _MaxFiles = 5000;
  private bool _Deskew = false;
  private bool _Despeckle = false;
  private bool _AutoRotate = false;
  private int _RotateOdd = 0;
  private int _RotateEven = 0;
  private int _MinFileSize = 0;
  private bool _InvertImage = false;
  private bool _MirrorImage = false;
  private bool _EraseBlackBorders = false;
  private bool _SetFileProps = false;
  private bool _ShowGrid = false;
  private int _PdfConversion = 0;
  private bool _FixPdf = true;
  #endregion
 }
}
