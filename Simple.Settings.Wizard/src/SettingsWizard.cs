/*
 * Declares the enumerations shared by the settings wizard, plus a parameterless delegate for
 * output-change notifications. Every enum except LicenseType and SimpleProgram takes implicit
 * values 0, 1, 2 and so on in declaration order, so inserting or reordering members shifts the
 * numbers of the members after them.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows;
using Simple.FileFunctions;
using Simple.ScanControls.TwainLib;

#endregion

/// <summary>
/// Declared at global scope, outside the namespace, so callers need no Simple.Settings.Wizard using
/// directive to name it; it takes no arguments and returns nothing.
/// </summary>
public delegate void OutputChangedEventHandler();

namespace Simple.Settings.Wizard
{
  #region Enumerations

  public enum AdvancedSettingsType
  {
    BatchIndexing,
    FileNaming,
    PdfEncription,
    CustomExport,
    ScreenShotOcr,
    SharePoint,
    DatabaseCompatibility
  }

  /// <summary>
  /// Implicit values run from 0 (intAutoPage) to 6 (intAutoOCR).
  /// </summary>
  public enum AutonumberType
  {
    intAutoPage,
    intAutoBlank,
    intAutoBCode,
    intAutoBatch,
    intAutoMax,
    intAutoOMR,
    intAutoOCR
  }

  public enum BarcodeEngine
  {
    BARPegasus,
    BARDTK,
    BARVoting
  }

  public enum BarcodeInterval
  {
    BAREvery,
    BARFirst,
    BARBarcode,
    BARMax
  }

  public enum BarcodeMisread
  {
    BARValue,
    BARClear,
    BARBadRead,
    BARZero
  }

  public enum CompressionType
  {
    ctNone,
    ctGroup4,
    ctLZW,
    ctJPEG
  }

  public enum DBModes
  {
    DBDisabled,
    DBInsert,
    DBUpdate,
    dbRetrieve,
    DBMatch
  }

  public enum DatasourceType
  {
    SQLDatabase,
    MicrosoftAccess,
    ODBCDataSource
  }

  public enum ExportTypes
  {
    expSingle,
    expAppend,
    expAppendStart,
    expReplace
  }

  public enum FieldType
  {
    Text,
    Fixed,
    Autofill,
    Autonumber,
    Template,
    OCR,
    Barcode,
    Date,
    List,
    Numbers,
    OMR,
    Unused
  }

  public enum ImportTypes
  {
    TIF,
    PDF,
    JPEG,
    Images,
    Office,
    Audio,
    Video
  }

  /// <summary>
  /// Values are explicit, not sequential and not in declaration order, and three are negative;
  /// default(LicenseType) is licTrial because that member is 0.
  /// </summary>
  public enum LicenseType
  {
    licBasic = 9,
    licBarcode = 8,
    licOCR = 7,
    licFull = 6,
    licQC = 22,
    licSend = 21,
    licCS = 20,
    licDG = 23,
    licQB = 24,
    licRetrieval = 14,
    licTransferred = -1,
    licInvalid = -2,
    licExpired = -3,
    licTrial = 0,
    licLongDemo = 13,
    licUpgBarcode = 2,
    licUpgOCR = 3,
    licUpgBasic = 15,
    licReset = 5,
    licRecover = 4,
    licISIS = 16,
    licBasicTrans = 19,
    licServer = 17,
    licAdvBC = 18,
    licCDDrive = 99
  }

  public enum MatchingType
  {
    None,
    Template,
    Dictionary
  }

  public enum OCREngine
  {
    SimpleOCR,
    TextBridge,
    FineReader,
    OmniPage
  }

  public enum PDFType
  {
    PDFNone,
    PDFExtract,
    PDFTIFFBW,
    PDFTIFFColor
  }

  /// <summary>
  /// Numbering starts at 1, so simCS is 2 and simQB is 6, and default(SimpleProgram), which is 0,
  /// matches no named member.
  /// </summary>
  public enum SimpleProgram
  {
    simIndex = 1,
    simCS,
    simQC,
    simSend,
    simDG,
    simQB
  }

  public enum UploadMode
  {
    upNone,
    upHTTP,
    upFTP,
    upWebService,
    upSharePoint
  }

  /// <summary>
  /// Both is 2, after Scanner at 0 and Folder at 1.
  /// </summary>
  public enum WizardType
  {
    Scanner,
    Folder,
    Both
  }

  #endregion
}
