using System;
using System.IO;
using System.Linq;

namespace Simple.FileEditor
{
    /// <summary>
    /// Reports an error; warn asks the handler to show it to the user.
    /// </summary>
    public delegate void ErrorHandler(Exception ex, bool warn, string title = "");

    /// <summary>
    /// Base of the file editing modules: the error channel, progress state that the viewer polls
    /// from a timer, codec settings, and the file operations. The base operations are the guards
    /// that check their arguments: a refused guard reports through HandleErr and returns false
    /// (SplitFile: an array whose first entry is the error text).
    /// </summary>
    public abstract class FileBase
    {
        #region Enums
        public enum CompressionType
        {
            Default = 0,
            Packbits = 1,
            LZW = 2,
            CCITT_T6 = 3
        }

        public enum ConvertOption
        {
            None = 0,
            TrueBW = 1
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// Error channel. The default handler keeps the exception in LastException and its text in
        /// StatusMessage; callers chain their own handlers with +=.
        /// </summary>
        public ErrorHandler HandleErr;

        /// <summary>
        /// Pages per file of the current operation, filled by GetTotalPageCount.
        /// </summary>
        protected int[] PageCounts;

        private string[] _progressFiles;
        private bool _inProgress;
        #endregion

        #region Constructors
        protected FileBase()
        {
            HandleErr = DefaultHandleErr;
            JpegQuality = 90;
            PDFXResolution = 200;
            PDFYResolution = 200;
            FileBeingProcessed = "";
            StatusMessage = "";
        }
        #endregion

        #region Properties
        public Exception LastException { get; set; }
        public string StatusMessage { get; set; }
        public string FileBeingProcessed { get; set; }
        public int CurrentProgress { get; set; }
        public int ProgressMax { get; set; }
        public int TotalPages { get { return ProgressMax; } }
        public bool CancelCurrentOp { get; set; }
        public bool ProcessComplete { get; private set; }

        public int JpegQuality { get; set; }
        public CompressionType BWCompression { get; set; }
        public CompressionType ColorCompression { get; set; }
        public int PDFXResolution { get; set; }
        public int PDFYResolution { get; set; }
        public ConvertOption ColorConvert { get; set; }
        #endregion

        #region Errors
        private void DefaultHandleErr(Exception ex, bool warn, string title = "")
        {
            LastException = ex;
            StatusMessage = ex.Message;
        }

        /// <summary>
        /// Reports a refused guard through HandleErr and returns false.
        /// </summary>
        private bool Refuse(string message)
        {
            HandleErr(new ArgumentException(message), false, "");
            return false;
        }

        private bool RequireFile(string file, string name)
        {
            return (!string.IsNullOrEmpty(file) && File.Exists(file)) || Refuse(name + " does not exist: " + file);
        }

        private bool RequireName(string file, string name)
        {
            return !string.IsNullOrEmpty(file) || Refuse(name + " is empty.");
        }

        private bool RequireFiles(string[] files, string name)
        {
            if (files == null || files.Length == 0)
                return Refuse(name + " is empty.");
            return files.All(f => RequireFile(f, name));
        }

        private bool RequirePage(int page)
        {
            return page >= 1 || Refuse("Page number must be 1 or more: " + page);
        }
        #endregion

        #region Progress
        /// <summary>
        /// Starts an operation of max steps. Returns false, changing nothing, when an operation is
        /// already running (a nested call).
        /// </summary>
        public bool StartProgress(int max, string[] files = null, string message = "")
        {
            if (_inProgress)
                return false;
            _inProgress = true;
            ProgressMax = max;
            CurrentProgress = 0;
            CancelCurrentOp = false;
            ProcessComplete = false;
            _progressFiles = files;
            StatusMessage = message;
            return true;
        }

        /// <summary>
        /// Moves to file i: progress becomes the pages of the files before it, or i when the page
        /// counts do not belong to this file list.
        /// </summary>
        public void UpdateFileProgress(int i)
        {
            if (_progressFiles != null && i < _progressFiles.Length)
                FileBeingProcessed = _progressFiles[i];
            if (_progressFiles != null && PageCounts != null && PageCounts.Length == _progressFiles.Length)
                CurrentProgress = PageCounts.Take(i).Sum();
            else
                CurrentProgress = i;
        }

        /// <summary>
        /// Page callback of the image sources: one more page done; cancel follows CancelCurrentOp.
        /// </summary>
        protected void UpdatePageProgress(out bool cancel)
        {
            CurrentProgress++;
            cancel = CancelCurrentOp;
        }

        public void EndProgress()
        {
            ProcessComplete = true;
            FileBeingProcessed = "";
            _inProgress = false;
        }

        public void ClearProgress()
        {
            CurrentProgress = 0;
            ProgressMax = 0;
            StatusMessage = "";
            FileBeingProcessed = "";
            CancelCurrentOp = false;
            LastException = null;
            ProcessComplete = false;
            _inProgress = false;
        }
        #endregion

        #region Settings
        public virtual void New()
        {
            ClearProgress();
        }

        public virtual void SetJpegQuality(int NewValue, int BWCompType, int ColorCompType)
        {
            JpegQuality = NewValue;
            BWCompression = (CompressionType)BWCompType;
            ColorCompression = (CompressionType)ColorCompType;
        }

        public virtual void SetPDFResolution(int xres, int yres)
        {
            PDFXResolution = xres;
            PDFYResolution = yres;
        }

        public virtual void SetColorConvertOption(int ColorConvertSetting)
        {
            ColorConvert = (ConvertOption)ColorConvertSetting;
        }
        #endregion

        #region File Operations
        /// <summary>
        /// DestFile need not exist: it is created.
        /// </summary>
        public virtual bool AppendFiles(string SourceFile, string DestFile)
        {
            return RequireFile(SourceFile, "SourceFile") && RequireName(DestFile, "DestFile");
        }

        public virtual bool ExportSelectedFiles(string[] SourceFiles, string DestFile, bool Overwrite, bool RemoveOriginals)
        {
            return RequireFiles(SourceFiles, "SourceFiles") && RequireName(DestFile, "DestFile");
        }

        public virtual bool ConvertTiffFile(string SourceFile, string DestFile)
        {
            return RequireFile(SourceFile, "SourceFile") && RequireName(DestFile, "DestFile");
        }

        public virtual bool ConvertFiles(string[] SourceFiles, string FileType)
        {
            return RequireFiles(SourceFiles, "SourceFiles") && RequireName(FileType, "FileType");
        }

        /// <summary>
        /// Returns a one-entry array: null in it when the split may go ahead, else the error text.
        /// </summary>
        public virtual string[] SplitFile(string SourceFile, string DestFile, string Separator = "_", int PageNumberLength = 4, int FileSize = 1)
        {
            if (RequireFile(SourceFile, "SourceFile") && RequireName(DestFile, "DestFile"))
                return new string[1];
            return new string[] { LastException.Message };
        }

        public virtual bool MergeFile(string[] SourceFiles, string DestFile, bool RemoveSource = true)
        {
            return RequireFiles(SourceFiles, "SourceFiles") && RequireName(DestFile, "DestFile");
        }

        public virtual bool InsertPages(string SourceFile, string DestFile, int InsertBeforePage)
        {
            return RequireFile(SourceFile, "SourceFile") && RequireFile(DestFile, "DestFile") && RequirePage(InsertBeforePage);
        }

        public virtual bool ReplacePDFPage(string SourceFile, string DestFile, int InPageNumber, int OutPageNumber)
        {
            return false;
        }

        public virtual int GetPageCount(string SourceFile)
        {
            return 1;
        }

        public virtual bool IsNativePDFPage(string fileName, int PageNum)
        {
            return RequireFile(fileName, "fileName") && RequirePage(PageNum);
        }

        public virtual bool SaveTiffPage(string SourceFile, string DestFile, int PageNumber, int NewDPIX = 0, int NewDPIY = 0, bool ConvertPages = false)
        {
            return RequireFile(SourceFile, "SourceFile") && RequirePage(PageNumber) && RequireName(DestFile, "DestFile");
        }

        public virtual bool SavePDFPage(string SourceFile, string DestFile, int PageNumber)
        {
            return RequireFile(SourceFile, "SourceFile") && RequirePage(PageNumber) && RequireName(DestFile, "DestFile");
        }

        public virtual bool SaveImageAs(string SourceFile, string DestFile, int PageNumber)
        {
            return RequireFile(SourceFile, "SourceFile") && RequirePage(PageNumber) && RequireName(DestFile, "DestFile");
        }

        public virtual bool SavePagesAs(string SourceFile, string DestFile, int[] PageNumbers)
        {
            return RequireFile(SourceFile, "SourceFile") && RequireName(DestFile, "DestFile")
                && ((PageNumbers != null && PageNumbers.Length > 0) || Refuse("PageNumbers is empty."));
        }
        #endregion
    }
}
