/*
 * Drives TWAIN scanning into a document file. InitializeTwain creates the TWAINThread and wires
 * its events, and ScanNew, ScanInsert and ReScan set a mode and page before starting a scan. Each
 * acquired image is saved as a numbered PDF or TIFF page and appended to a temp file whose
 * extension follows the target's. On finish, FileClient appends or inserts that temp file into
 * TWAINFile and it is deleted; on cancel it is discarded. A separate Acquisition and Device pair
 * handles source selection and settings for the UI methods.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Atalasoft.Twain;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Pdf;
using Atalasoft.Imaging.Codec;
using Simple.ImageEdit;
using Simple.FileFunctions;
using System.IO;


namespace Simple.ScanControls.TWAIN
{
    public class TWAINScan
    {
        /// <summary>
        /// Created lazily by InitializeTwain and null until then; Scanning reports false while it
        /// is null or disposed.
        /// </summary>
        private TWAINThread _acquisition = null;
        /// <summary>
        /// Reset at each scan start and used to number page files, so the third image of a run
        /// becomes scan0003.
        /// </summary>
        private int _scanCount = 0;

        public bool Scanning
        {
            get
            {
                if (_acquisition == null) { return false; }
                if (_acquisition.IsDisposed) { return false; }
                return _scanning;
            }
        }

        /// <summary>
        /// Rescanning and Inserting exclude each other: setting one true clears the other, while
        /// setting one false leaves the other unchanged.
        /// </summary>
        public bool Rescanning
        { 
            get 
            {
                return _rescanning; 
            }
            set
            {
                _rescanning = value;
                if (_rescanning) { _inserting = false; }
            }
        }

        public bool Inserting
        {
            get
            {
                return _inserting;
            }
            set 
            { 
                _inserting = value;
                if (_inserting) { _rescanning = false; }
            }
        }

        /// <summary>
        /// Its extension sets the temp file's extension, which in turn decides whether pages are
        /// encoded as PDF or TIFF.
        /// </summary>
        public string TWAINFile = string.Empty;
        private string _TWAINTemp = string.Empty;

        /// <summary>
        /// Page position passed to InsertPages; ScanNew sets it to 0.
        /// </summary>
        private int _PageNumber = 0;

        private string _tempFolderPath = Folders.TempFolderPath("Brightleaf Labs");
        private string _tempFilePath = string.Empty;

        private Control _parentWindow = null;

        FileClient fc = new FileClient();

        /// <summary>
        /// Caller's Finalize handler, run after both cancel and finish once the temp file has been
        /// handled.
        /// </summary>
        private EventHandler FinalEvent = null;
        private EventHandler AcquireEvent = null;

        public AtalaImage LastImage = null;

        /// <summary>
        /// Kept apart from _acquisition, so the UI methods work without InitializeTwain.
        /// </summary>
        Device _deviceUI;
        Acquisition _acquisitionUI;

        bool _scanning = false;
        bool _rescanning = false;
        bool _inserting = false;

        public TWAINScan(Control ParentControl)
        {
            // A null control leaves _parentWindow null, so InitializeTwain builds the thread
            // without an owner.
            if (ParentControl == null) { return; }
            _parentWindow = ParentControl;           
        }

        public void InitializeTwain(EventHandler Finalize = null,EventHandler Acquired = null,EventHandler Canceled = null,EventHandler Finished = null)
        {
            if (_acquisition == null)
            {
                if (_parentWindow == null) 
                {
                    _acquisition = new TWAINThread(null);
                }
                else
                {
                    _acquisition = new TWAINThread(_parentWindow);
                }
            }

            // The thread stays assigned even when this throws.
            if (!_acquisition.SystemHasTwain()) { throw new Exception("No TWAIN compatible devices were found on this system. Scanning is disabled."); }

            // The internal handlers are subscribed before the caller's, so the caller's Canceled
            // and Finished handlers run after cleanup, the merge and FinalEvent.
            _acquisition.AcquireCanceled += new EventHandler(_acquisition_AcquireCanceled);
            if (Canceled != null) { _acquisition.AcquireCanceled += Canceled; }
            _acquisition.AcquireFinished += new EventHandler(_acquisition_AcquireFinished);
            if (Finished != null) { _acquisition.AcquireFinished += Finished; }
            _acquisition.ImageAcquired += new ImageAcquiredEventHandler(_acquisition_ImageAcquired);

            // Acquired is not attached to ImageAcquired; it is invoked only after a non-null page
            // has been appended to the temp file.
            AcquireEvent = Acquired;
            FinalEvent = Finalize;

            System.Threading.Thread.Sleep(300);
        }

        [STAThread]
        private void ScanTWAIN()
        {
            try
            {
                if (_acquisition == null) { InitializeTwain(); }

                _scanCount = 0;

                // The temp file shares the target's type so ImageAcquired picks the matching
                // encoder; its fixed name allows one scan at a time.
                _TWAINTemp = _tempFolderPath + @"\TWAINTemp." + FileTypes.GetFileExtension(TWAINFile);

                // Removes leftovers from an earlier run so new pages do not join old content.
                if (File.Exists(_TWAINTemp)) { System.IO.File.Delete(_TWAINTemp); }

                _scanning = true;
                
                System.Threading.Thread.Sleep(300);

                // Pages then arrive through ImageAcquired, and the run ends in AcquireFinished or
                // AcquireCanceled.
                _acquisition.StartScan(false);               
                
            }
            catch (Exception exc)
            {
                throw exc;
            }
            
        }

        private void ScanTWAIN(string FilePath)
        {
            // A null or empty path returns without scanning, but the mode and page already set by
            // the public caller remain.
            if(string.IsNullOrEmpty(FilePath)) {return;}

            TWAINFile = FilePath;
            
            ScanTWAIN();
        }

        #region ScanStorage.Design.ScanControls functions

         public void ScanNew(string FilePath)
        {
            // Both flags cleared means AcquireFinished appends the whole temp file to the end of
            // FilePath.
            Inserting = false;
            Rescanning = false;
            _PageNumber = 0;
            ScanTWAIN(FilePath);        
        }

        public void ScanInsert(string FilePath, int PageNumber)
        {
            // The Inserting setter also clears Rescanning.
            Inserting = true;
            _PageNumber = PageNumber;
            ScanTWAIN(FilePath);
        }

        public void ReScan(string FilePath, int PageNumber = 0)
        {
            // Rescanning is passed as InsertPages' last argument at finish.
            Rescanning = true;
            _PageNumber = PageNumber;
            ScanTWAIN(FilePath);
        }

        public void ScanClose()
        {
            // The reference is kept, so Scanning turns false through IsDisposed.
            if (_acquisition != null) { _acquisition.Dispose(); }
        }
        #endregion

        #region ScanStorage.Design.Utilities functions

        [STAThread]
        public void ScanSelect()
        {
            // Lazy initialization here attaches no caller handlers.
            if (_acquisition == null) { InitializeTwain(); }
            _acquisition.ShowSelectSource();
        }

        [STAThread]
        public void ScanShowSettings()
        {
            if (_acquisition == null) { InitializeTwain(); }
            _acquisition.ShowSettings();
                 
        }
        #endregion

        #region ScanStorage.Design private TWAINScan UI functions
        public void ScanSelectUI()
        {
            if (_acquisitionUI == null)
            {
                _acquisitionUI = new Acquisition();
            }
            _deviceUI = _acquisitionUI.ShowSelectSource();            
        }

        public void ScanShowSettingsUI()
        {
            // When the chooser yields no device, the settings dialog is skipped.
            if (_acquisitionUI == null || _deviceUI == null) { ScanSelectUI(); }
            if (_acquisitionUI != null && _deviceUI != null)
            {  
                // The device is opened only for the dialog and closed right after.
                _deviceUI.Open();
                _deviceUI.ShowUserInterface();
                _deviceUI.Close();
            }
        }

        public void ScanCloseUI()
        {
            // Either may be missing when no device was chosen; both are cleared so a later
            // ScanSelectUI starts afresh.
            if (_deviceUI != null) { _deviceUI.Dispose(); _deviceUI = null; }
            if (_acquisitionUI != null) { _acquisitionUI.Dispose(); _acquisitionUI = null; }
        }
        #endregion

        private void _acquisition_AcquireCanceled(object sender, EventArgs e)
        {
            _scanning = false;
            // Cancel discards every page scanned so far.
            if (File.Exists(_TWAINTemp)) { System.IO.File.Delete(_TWAINTemp); }

            if (FinalEvent != null) { FinalEvent.Invoke(sender, e); }
        }

        private void _acquisition_AcquireFinished(object sender, EventArgs e)
        {
            if (this.Inserting | this.Rescanning)
            {
                // Pages go into TWAINFile at _PageNumber.
                fc.InsertPages(_TWAINTemp, TWAINFile, _PageNumber, this.Rescanning);
            }
            else
            {
                fc.AppendFiles(_TWAINTemp, TWAINFile);
            }

            Files.Delete(_TWAINTemp, true, false, 2000);

            _scanning = false;

            if (FinalEvent != null) { FinalEvent.Invoke(sender, e); }
        }
        
        private void _acquisition_ImageAcquired(object sender, AcquireEventArgs e)
        { 
            // Null images are ignored entirely: no count, no file and no Acquired callback.
            if (e.Image != null)
            {
                _scanCount += 1;

                AtalaImage aImg = AtalaImage.FromBitmap(e.Image);

                LastImage = aImg;

                string tempName = _tempFolderPath + @"\scan" + _scanCount.ToString().PadLeft(4, '0');

                // Any temp type other than pdf stores the page as a JPEG-compressed TIFF.
                if (Simple.FileFunctions.FileTypes.IsInType(_TWAINTemp, "pdf"))
                {
                    tempName += ".pdf";
                    aImg.Save(tempName, new PdfEncoder());
                }
                else
                {
                    tempName += ".tif";
                    aImg.Save(tempName, new TiffEncoder(TiffCompression.Jpeg, false));
                }

                // Each page is appended at once, so the temp file always holds all pages of the
                // run so far.
                fc.AppendFiles(tempName, _TWAINTemp);

                Files.Delete(tempName, true, false, 50);

                if (AcquireEvent != null) { AcquireEvent.Invoke(sender, e); }
            }
        }   
    }

    public enum ScanControlAction { Start = 0, Dispose = 1, SelectSource = 2, ShowSettings = 3 }
}
