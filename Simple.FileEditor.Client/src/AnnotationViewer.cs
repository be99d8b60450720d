/*
 * Declares the COM-facing contracts for an embeddable document viewer and a file-operation
 * utility. There are two control interfaces with fixed dispatch IDs, two dispatch-only event
 * interfaces and one file interface. Each interface carries a fixed GUID, so COM clients bind to
 * it by that identifier. Position and colours are exposed as plain integers, so hosts without .NET
 * types can read and set them. The annotation kinds are an enum whose numeric values follow
 * declaration order from zero: Callout is 0, Line is 1, and so on up to RubberStamp at 14.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms.Integration;


namespace Simple.FileEditor.Client
{
    /// <summary>
    /// Defines annotation types.
    /// </summary>
    public enum AnnotationType
    {
        /// <summary>
        /// A callout annotation.
        /// </summary>
        Callout,

        /// <summary>
        /// A line annotation.
        /// </summary>
        Line,

        /// <summary>
        /// A lines annotation.
        /// </summary>
        Lines,

        /// <summary>
        /// An ellipse annotation.
        /// </summary>
        Ellipse,

        /// <summary>
        /// A rectangle annotation.
        /// </summary>
        Rectangle,

        /// <summary>
        /// A freehand annotation.
        /// </summary>
        Freehand,

        /// <summary>
        /// A rectangle highlighter annotation.
        /// </summary>
        RectangleHighlighter,

        /// <summary>
        /// A freehand highlighter annotation.
        /// </summary>
        FreehandHighlighter,

        /// <summary>
        /// An embedded image annotation.
        /// </summary>
        EmbeddedImage,

        /// <summary>
        /// A referenced image annotation.
        /// </summary>
        ReferencedImage,

        /// <summary>
        /// A polygon annotation.
        /// </summary>
        Polygon,

        /// <summary>
        /// A text annotation.
        /// </summary>
        Text,

        /// <summary>
        /// A sticky note annotation.
        /// </summary>
        StickyNote,

        /// <summary>
        /// A redaction annotation.
        /// </summary>
        Redaction,

        /// <summary>
        /// A rubberstamp annotation.
        /// </summary>
        RubberStamp
    }

    /// <summary>
    /// There is no InterfaceType attribute, so COM interop exposes this interface as dual by
    /// default, allowing both vtable and late-bound calls. The GUID is what registered clients bind
    /// to, so changing it breaks existing bindings.
    /// </summary>
    [
        Guid("f735fc85-cc1b-4507-a097-2c38f2f313c2")
    ]
    public interface IInteropUserControl
    {
        /// <summary>
        /// Late-bound callers invoke members by these DispId numbers, so renumbering a member
        /// changes which member an existing host reaches.
        /// </summary>
        [DispId(1)]
        Boolean Visible { get; set; }
        [DispId(2)]
        Boolean Enabled { get; set; }
        [DispId(3)]
        Int32 ForegroundColor { get; set; }
        [DispId(4)]
        Int32 BackgroundColor { get; set; }
        [DispId(5)]
        System.Drawing.Image BackgroundImage { get; set; }
        [DispId(6)]
        void Refresh();

        //Members
        [DispId(7)]
        String Image { get; set; }
        [DispId(8)]
        Int32 PageCount { get; }
        [DispId(9)]
        Int32 PageNumber { get; set; }
        /// <summary>
        /// Default parameter values reach COM as optional arguments, so a host may omit the file
        /// name and the call receives the empty string.
        /// </summary>
        [DispId(10)]
        void LoadLayout(String fileName = "");
        [DispId(11)]
        void SaveLayout(String fileName = "");
        [DispId(12)]
        void StartProcessing();
        [DispId(13)]
        void Exit();
        [DispId(14)]
        String PdfPassword { get; set; }
        [DispId(15)]
        string[] FileList { get; set; }
        [DispId(16)]
        double Zoom { get; set; }
        [DispId(17)]
        int ZoomMode { get; set; }
        [DispId(18)]
        void ZoomTo(int x, int y, int w, int h);
        /// <summary>
        /// These lowercase names are what late-bound callers look up by name alongside DispIds 19
        /// to 22, so renaming them changes the lookup.
        /// </summary>
        [DispId(19)]
        int left { get; set; }
        [DispId(20)]
        int top { get; set; }
        [DispId(21)]
        int width { get; set; }
        [DispId(22)]
        int height { get; set; }
        [DispId(23)]
        void BurnAnnotations();
        [DispId(24)]
        void SetFileTypes(string newTypes);
        [DispId(25)]
        void SetMouseAction(int ActionType);
        [DispId(26)]
        void RefreshPage();
        /// <summary>
        /// ColorDepth has only a getter, as do PageCount and Processing, so COM exposes them
        /// read-only and a host assignment to them fails.
        /// </summary>
        [DispId(27)]
        int ColorDepth { get; }
        [DispId(28)]
        void ClearDisplay(bool ClearFolder);
        [DispId(29)]
        bool Processing { get; }
        [DispId(30)]
        void CancelProcessing();
    }

    /// <summary>
    /// Because this interface is IDispatch-only, hosts receive events through Invoke with these
    /// DispIds, so the numbers rather than the method names route each event to the host's handler.
    /// </summary>
    [
        Guid("52ca01a8-f25c-4cf8-b88b-f0a905ad91ad"),
        InterfaceType(ComInterfaceType.InterfaceIsIDispatch)
    ]
    public interface IInteropUserControlEvents
    {
        [DispId(1)]
        void Click();
        [DispId(2)]
        void DblClick();
        [DispId(3)]
        void StartEvent(string EventText);
        [DispId(4)]
        void FinishEvent(string EventText);
        [DispId(5)]
        void FileListUpdated();
        /// <summary>
        /// The rectangle arrives as four integers in x, y, w, h order, the same order that ZoomTo
        /// takes, so a host can pass the drawn selection straight back.
        /// </summary>
        [DispId(6)]
        void SelectionRectDrawn(int x, int y, int w, int h);
        [DispId(7)]
        void FileChanged(string NewFile);
        [DispId(8)]
        void PageChanged(int NewPage);
        [DispId(9)]
        void OCRClick(string Result);
    }

    /// <summary>
    /// This interface has no DispId attributes, so the runtime generates its dispatch IDs. Clients
    /// should look members up by name rather than hard-coding numbers. ComVisible(true) exposes it
    /// to COM explicitly.
    /// </summary>
    [
        Guid("0A1E4555-0559-4936-9C42-BE9951874854"),
        InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
        ComVisible(true)
    ]
    public interface iFileClient
    {
        void New();

        bool AppendFiles(string SourceFile, string DestFile);

        bool ExportSelectedFiles(string[] SourceFiles, string DestFile, bool Overwrite, bool RemoveOriginals);

        bool ExportFile(string SourceFile, string DestFile, bool Overwrite, bool RemoveOriginals );

        bool ConvertFiles(string[] SourceFiles, string FileType);

        bool ConvertTiffFile(string SourceFile, string DestFile);

        /// <summary>
        /// Separator, PageNumberLength and FileSize are optional for COM callers and fall back to
        /// "_", 4 and 1 when omitted.
        /// </summary>
        string[] SplitFile(string SourceFile, string DestFile, string Separator = "_", int PageNumberLength = 4, int FileSize = 1);

        bool SplitFileInTwo(string SourceFile, string DestFile, int PageNumber);

        bool MergeFile(string[] SourceFiles, string DestFile, bool RemoveSource = true);

        bool InsertPages(string SourceFile, string DestFile, int InsertBeforePage);

        bool ReplacePDFPage(string SourceFile, string DestFile, int InPageNumber, int OutPageNumber);

        /// <summary>
        /// NewDPIX and NewDPIY default to 0 and ConvertPages to false, so a caller passing only the
        /// first three arguments gets those values.
        /// </summary>
        bool SaveTiffPage(string SourceFile, string DestFile, int PageNumber, int NewDPIX = 0, int NewDPIY = 0, bool ConvertPages = false);

        bool SavePDFPage(string SourceFile, string DestFile, int PageNumber);

        bool SaveImageAs(string SourceFile, string DestFile, int PageNumber);

        int GetPageCount(string SourceFile);

        void SetJpegQuality(int NewValue, int BWCompType, int ColorCompType);
        void SetPDFResolution(int xres, int yres);

        bool IsNativePDFPage(string fileName, int PageNum);

        void SetColorConvertOption( int ColorConvertSetting);
        
        string MatchRegEx(string Expression,string TextToSearch,bool Reverse=false);

        string ReplaceRegEx(string FindExpression,string ReplaceExpresion,string TextToSearch,bool IgnoreCase=true);
        
        void PrintPDF(string fileName, bool showDialog = false);

        string FixPDF(string fileName, string fixedFileName);

        void ShowWizard(string fileName, bool DialogMode);

        string ConfigFile { get; set; }

        string GetPDFText(string SourceFile, string DestFile = "", bool UseUnicode = false);

        void OCRImage(string InFile, string OutFile);

        int FileNumberLength { get; set; }

        bool NumberFirstFile { get; set; }

        string FileSeparator { get; set; }

        bool SplitPDFToTiff(string SourceFile, string DestFile, string Separator = "_", int PageNumberLength = 4);

        /// <summary>
        /// SourceFiles is passed by ref, so the array is marshalled in both directions and any
        /// replacement made by the callee is visible to the caller.
        /// </summary>
        void EmailFiles(ref string[] SourceFiles, string EmailAddress = "", string Subject = "", string Body = "");
    }
    
    /// <summary>
    /// DispIds 1 and 2 match Click and DblClick in IInteropUserControlEvents, so a host sink
    /// written for either interface sees the same numbers for these two events.
    /// </summary>
    [
        Guid("2e27ff73-0a73-4eda-8aef-3d5ca6c36b7d"),
        InterfaceType(ComInterfaceType.InterfaceIsIDispatch)
    ]
    public interface IAnnotationViewerEvents
    {
        [DispId(1)]
        void Click();
        [DispId(2)]
        void DblClick();
    }

    /// <summary>
    /// This interface is dual by default, like IInteropUserControl, but its DispIds are numbered
    /// independently. For example, PageNumber is 8 here but 9 there, and PageCount is 9 here but 8
    /// there, so hosts must not reuse IDs across the two interfaces.
    /// </summary>
    [
        Guid("f77fd38d-ecd5-4d65-8484-a5a84294636d")
    ]
    public interface IAnnotationViewer
    {
        [DispId(1)]
        Boolean Visible { get; set; }
        [DispId(2)]
        Boolean Enabled { get; set; }
        [DispId(3)]
        Int32 ForegroundColor { get; set; }
        [DispId(4)]
        Int32 BackgroundColor { get; set; }
        [DispId(5)]
        System.Drawing.Image BackgroundImage { get; set; }
        [DispId(6)]
        void Refresh();

        //Members
        [DispId(7)]
        String Image { get; set; }
        [DispId(8)]
        Int32 PageNumber { get; set; }
        [DispId(9)]
        Int32 PageCount { get; }
        /// <summary>
        /// PageZoom is a double, so fractional zoom values cross COM without rounding to an
        /// integer.
        /// </summary>
        [DispId(10)]
        double PageZoom { get; set; } 
        [DispId(11)]
        string PDFPassword { get; set; }
        [DispId(12)]
        bool ShowThumbs { get; set; }
        [DispId(13)]
        void ZoomFit();
        [DispId(14)]
        void ZoomWidth();
        [DispId(15)]
        void RefreshPage();
        /// <summary>
        /// When showDialog is omitted it defaults to false, so a bare PrintFile() call passes
        /// false.
        /// </summary>
        [DispId(16)]
        void PrintFile(bool showDialog = false);
        /// <summary>
        /// Modified has a setter as well as a getter, so COM hosts can both read the flag and
        /// assign it.
        /// </summary>
        [DispId(17)]
        bool Modified { get; set; }
        [DispId(18)]
        void Save();
        [DispId(19)]
        int ThumbPanelWidth { get; set; }
        [DispId(20)]
        int ThumbnailSize { get; set; }
        [DispId(21)]
        void BurnAnnotations();
        [DispId(22)]
        int left { get; set; }
        [DispId(23)]
        int top { get; set; }
        [DispId(24)]
        int width { get; set; }
        [DispId(25)]
        int height { get; set; }
        /// <summary>
        /// ColorDepth is read-only here as well, with its own DispId of 26 rather than 27 as in
        /// IInteropUserControl.
        /// </summary>
        [DispId(26)]
        int ColorDepth { get; }

    }

}
