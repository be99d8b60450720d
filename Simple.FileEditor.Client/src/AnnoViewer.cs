using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Simple.ImageEdit;
using Simple.FileFunctions;

using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Channels;
using Atalasoft.Imaging.Codec;
using Atalasoft.Annotate;
using Atalasoft.Annotate.UI;
using Atalasoft.Annotate.Pdf;
using Atalasoft.Annotate.Icons;
using Atalasoft.Annotate.Formatters;
using Atalasoft.Annotate.Exporters;
using Atalasoft.Imaging.WinControls;
using Atalasoft.Imaging.AdvancedDrawing;
using Atalasoft.Imaging.Metadata;
using Atalasoft.Imaging.ColorManagement;
using Atalasoft.Imaging.Codec.Tiff;
using Atalasoft.Shared;
using Atalasoft.Annotate.Importers;
using Atalasoft.Licensing;
using Atalasoft.PdfDoc;
using Atalasoft.Utils.Geometry;

namespace Simple.FileEditor.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAnnotationViewerEvents))]
    [Guid(ClassId)]
    public partial class AnnoViewer : UserControl, IAnnotationViewer
    {
        #region COM Registration Functions
        // The these functions are invoked on COM registration, the aim is to put the correct keys
        // in the two areas every Interop control needs:
        // HKCR\CLSID\{<our CLSID>}\Control
        // HKCR\CLSID\{<our CLSID>}\Insertable

        [ComRegisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
        static void Register(Type t)
        {
            // call the register helper to do all the registration needed for an interop control
            ComRegistration.RegisterControl(t);
        }

        [ComUnregisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
        static void Unregister(Type t)
        {
            // call the unregister helper to undo all the registration needed for an interop control
            ComRegistration.UnregisterControl(t);
        }
        #endregion

        #region Attributes

        /// <summary>
        /// These GUIDs are the identity COM hosts register and look up. Changing ClassId leaves
        /// existing registrations and host references pointing at a class that no longer exists.
        /// </summary>
        public const string ClassId = "27c58e2b-365f-444a-a13d-1f8839d7647f";
        public const string InterfaceId = "f77fd38d-ecd5-4d65-8484-a5a84294636d";
        public const string EventsId = "2e27ff73-0a73-4eda-8aef-3d5ca6c36b7d";

        #endregion

        #region Event Delegates
        //Declaration of the Events
        public delegate void ClickEventHandler();
        public delegate void DblClickEventHandler();

        /// <summary>
        /// COM hosts see these events through IAnnotationViewerEvents and match them to that
        /// interface's methods by name, so renaming an event or changing its signature breaks the
        /// binding.
        /// </summary>
        public event ClickEventHandler Click;
        public event DblClickEventHandler DblClick;

        private void AnnotationViewer_Click(object sender, EventArgs e)
        {
            //Firing the Event
            if (Click != null) Click();
        }

        private void AnnotationViewer_DblClick(object sender, EventArgs e)
        {
            //Firing the Event
            if (DblClick != null) DblClick();
        }

        public bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        public bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        public int ForegroundColor
        {
            get
            {
                // COM hosts pass OLE_COLOR integers. The helpers convert to and from
                // System.Drawing.Color.
                return ActiveXControlHelpers.GetOleColorFromColor(this.ForeColor);
            }
            set
            {
                this.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public int BackgroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(this.BackColor);
            }
            set
            {
                this.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                // this image is never used, the DISP_BACKCOLOR property is always used by the Interop layer, 
                // because we return null no image is ever drawn
                return null;
            }
            set
            {
                // the Interop layer will attempt to set this to null at activation.
                // if anything else is set a user message will be displayed because no drawing will be done.
                if (value != null)
                {
                    MessageBox.Show("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", "Information");
                }
                base.BackgroundImage = null;
            }
        }

        #endregion

        private void AnnotationViewer_LostFocus(object sender, EventArgs e)
        {
            // in Interop, the container is expecting us to obey our TabIndex and TabStop properties
            // so we need to configure out container properly
            ActiveXControlHelpers.HandleFocus(this);
        }
       
        
        string _Image = string.Empty;
        int _PageCount = 1;
        double _PageZoom = 1;
        string _PDFPW = string.Empty;
        bool _ShowThumbs = true;
        int _ThumbPanelWidth = 125;
        int _ThumbnailSize = 100;
        AnnotationDefaults _defaultAnnotations = new AnnotationDefaults();
        TemporaryImageCollection _tempImages = new TemporaryImageCollection();
        int[] dragDropIndex = new int[0];

        private AdvancedPdfDecoder _pdfd;
        private TiffDecoder _decTIFF;
        private JpegDecoder _decJPEG;
        private GifDecoder _decGIF;
        private PngDecoder _decPNG;
        private BmpDecoder _decBMP;
        private bool _FileIsPDF;
        private bool _FileIsTiff;
        private int _PageNumber;
        private bool _ctrl;
        private UpdateableTiffFile _tiffFile;
        private TemplateManager _templates;
        private bool _annotationDataChanged;
        private FileClient fc;
        private ImageList _annotationImages;
        private PdfMarkupAnnotation _lastPdfAnnotation;
        public int ZoneX;
        public int ZoneY;
        public int ZoneW;
        public int ZoneH;
        private int _StartX;
        private int _StartY;
        private bool imageChanged;

        public AnnoViewer()
        {
            AtalaLicense.SetAssemblyLicense("ATALASOFT_LICENSE_XML_PLACEHOLDER");

            InitializeComponent();
            this.DoubleClick += new System.EventHandler(this.AnnotationViewer_DblClick);
            // Click is redeclared above as the COM event. The Windows Forms Click has to be
            // reached through base, because this.Click refers to the COM event.
            base.Click += new System.EventHandler(this.AnnotationViewer_Click);
            this.LostFocus += new EventHandler(this.AnnotationViewer_LostFocus);
            this.ControlAdded += new ControlEventHandler(this.AnnotationViewer_ControlAdded);

            // we call this manually, not because we have handles to create, but because we want all the parent info
            // accounted for before we start initing our controls, this way our controls have everything they need
            OnCreateControl();
        }

        #region Events
        /// <summary>
        /// Handles any window messages we need to take care of
        /// </summary>
        /// <param name="m"></param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
            {
                // the control is receiving the setfocus message, which we always want to handle via the
                // OnEnter handler in ActiveX
                OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY)
            {
                // this could be a click on a child window, we need to unpack the low word and check it
                IntPtr lowPart;
                lowPart = m.WParam;

                // check the low word
                if (lowPart.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN ||
                    m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)
                {
                    // a mouse button went down on a windowed control contained on this control, we need to
                    // check it for focus and validation, since it cannot trigger it
                    // itself because this control is sinking the message

                    // don't give control away if have it already
                    if (!ContainsFocus)
                    {
                        // manually invoke the hander that does all the validation on matching Windows Forms user actions
                        OnEnter(EventArgs.Empty);
                    }
                }
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY)
            {
                // our window is being destroyed, we need to cleanup

                // this function call will ensure we don't attempt to recleanup in the Dispose call
                if (!IsDisposed && !Disposing)
                {
                    // let Windows Forms cleanup its garbage, this is important even in Interop, since
                    // WF will attempt to cleanup when your app calls GC.Collect()...so if you don't clean up
                    // you will get an Access Violation in your app.
                    Dispose();
                }
            }

            // always let base class see the message, not having this will kill the Interop container
            base.WndProc(ref m);
        }
        #endregion

        /// <summary>
        /// Called when a new control is added to the controls collection of this control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnnotationViewer_ControlAdded(object sender, ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(this.ValidationHandler));
        }
        #region Properties and Methods required for COM operations

        /// <summary>
        /// Handles all the global events we need to validate, since we are handling things on our own, 
        /// we always handle all the events from our children controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ValidationHandler(object sender, EventArgs e)
        {
            // only validate if we are truly losing focus, this way focus never goes missing
            if (this.ContainsFocus) return;

            OnLeave(e);

            // handle the validation, this is a hybrid version of what you will see in VB.NET 
            // because we need to work agains the CausesValidation and events on Control, but VB.NET
            // is hard-coded against Form, so Form is hard-coded to always be able to survice a validation
            // failure on a child.  In an ActiveX control, we cannot do this, so we need to work with
            // the properties of our control instead

            // this is a close approximate of what Control.WndProc WM_SETFOCUS does
            if (this.CausesValidation)
            {
                CancelEventArgs ev = new CancelEventArgs();
                OnValidating(ev);

                // we always focus what was cancelling the focus change, this lets us define
                // the validation equivalent of a modal dialog
                if (ev.Cancel && this.ActiveControl != null)
                {
                    this.ActiveControl.Focus();
                    // if we don't return we will OnValidated, which we don't want
                    return;
                }

                OnValidated(e);
            }
        }
        #endregion

        /// <summary>
        /// Initialize the document editor in a new complete state.
        /// </summary>        
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            fc = new FileClient();
            
            ataAnno.AutoDispose = false;
            ataAnno.MouseWheelScrolling = true;
            ataAnno.AntialiasDisplay = AntialiasDisplayMode.Full;
            ataAnno.AutoZoom = AutoZoomMode.BestFit;

            // RegisteredDecoders is static, so the decoders added here are shared by every viewer
            // in the process.
            _decTIFF = new TiffDecoder();
            _decJPEG = new JpegDecoder();
            _decGIF = new GifDecoder();
            _decPNG = new PngDecoder();
            _decBMP = new BmpDecoder();

            // add all the desired decoders
            RegisteredDecoders.Decoders.Add(_decTIFF);
            RegisteredDecoders.Decoders.Add(_decJPEG);
            RegisteredDecoders.Decoders.Add(_decGIF);
            RegisteredDecoders.Decoders.Add(_decPNG);
            RegisteredDecoders.Decoders.Add(_decBMP);

            try
            {
                // The PDF decoder already registered is reused when there is one, so the password
                // set on _pdfd reaches the decoder that opens the file. If the lookup throws or
                // finds none, a new decoder is created and registered.
                _pdfd = (AdvancedPdfDecoder)RegisteredDecoders.GetDecoderFromType(typeof(AdvancedPdfDecoder));
                if (_pdfd == null)
                    throw new InvalidOperationException("No AdvancedPdfDecoder is registered.");
            }
            catch {
                _pdfd = new AdvancedPdfDecoder();
                RegisteredDecoders.Decoders.Add(_pdfd);
            }
            
            // _PageZoom starts as the zoom that BestFit produced.
            _PageZoom = ataAnno.Zoom;

            ataThumbPage.SelectionMode = ThumbnailSelectionMode.None;
            ShowThumbs = true;

            _templates = new TemplateManager();

            this.ataAnno.DataImporters.Add(new PdfAnnotationDataImporter());

            LoadAnnotationToolbarImages();

            ataAnno.Annotations.ClipToDocument = true;

            // This subscription is the only place _annotationDataChanged is set, so
            // SaveCurrentLayer writes nothing unless the undo list changed.
            ataAnno.Annotations.UndoManager.UndoListChanged += new EventHandler(UndoManager_UndoListChanged);
        }

        public string Image
        {
            get
            {
                return _Image;
            }

            set
            {
                try
                {
                    // The path is stored before anything is opened, so the getter returns it even
                    // when opening fails and the exception is swallowed below.
                    _Image = value;

                    // Both type flags are reset before opening, so a failed open leaves no TIFF or
                    // PDF mode from the previous file.
                    _FileIsTiff = false;
                    _FileIsPDF = false;

                    if (_Image.Length > 0)
                    {
                        if (CloseCurrentFile())
                        {
                            AtalaFileStream fs = new AtalaFileStream(_Image, FileMode.Open, FileAccess.Read);

                            // Reading the frame count moves the stream position. The Seek below
                            // rewinds it before the viewer opens the same stream.
                            _PageCount = RegisteredDecoders.GetImageInfo(fs).FrameCount;

                            // clear temp images
                            _tempImages.Clear();
                            ataAnno.Annotations.Layers.Clear();

                            // The password must be on the shared PDF decoder before Open. An empty
                            // password leaves whatever the decoder already holds.
                            if (_PDFPW.Length > 0)
                            {
                                _pdfd.Password = _PDFPW;
                            }

                            fs.Seek(0, SeekOrigin.Begin);
                            ataAnno.Open(fs, 0, true);
                            fs.Close();

                            LoadThumbs();

                            ataAnno.Annotations.UndoManager.Clear();
                            // This is cleared before LoadPage(1), whose first step is
                            // SaveCurrentLayer, so annotations from the previous file are never
                            // written into this one.
                            _annotationDataChanged = false;

                            // The type comes from the path through FileTypes, not from the
                            // decoder. _tiffFile exists only for TIFF files and is what
                            // SaveCurrentLayer and SaveImageFile write through.
                            if (Simple.FileFunctions.FileTypes.IsInType(_Image, "tif"))
                            {
                                _tiffFile = new UpdateableTiffFile(_Image);

                                _FileIsTiff = true;
                            }
                            else
                            {
                                _tiffFile = null;

                                if (Simple.FileFunctions.FileTypes.IsInType(_Image, "pdf"))
                                {
                                    _FileIsPDF = true;
                                }
                            }

                            // This runs after the type flags and _tiffFile are set, so the toolbar
                            // state and the TIFF writer used inside LoadPage match the new file.
                            LoadPage(1);
                        }
                    }
                    else
                    {
                        // An empty path clears the thumbnails and the displayed image but keeps
                        // the last page count.
                        ataThumbPage.Items.Clear();
                        ataAnno.Image = null;
                    }
                }
                catch
                {
                }

                // This is reset on every assignment. After a successful load it already equals 0
                // from LoadPage(1).
                _PageNumber = 0;
            }
        }

        public int PageNumber
        {
            get
            {
                // Public page numbers are one-based. _PageNumber is the zero-based frame index.
                return (_PageNumber + 1);
            }

            set
            {
                try
                {
                    // A request for the page already shown, or outside 1..PageCount, is ignored. A
                    // load failure is swallowed and leaves whatever state LoadPage reached.
                    if (value != (_PageNumber + 1) && value > 0 && value <= _PageCount)
                    {
                        LoadPage(value);
                    }
                }
                catch
                {
                }
            }
        }

        private void LoadPage(int value)
        {
            // This must run before _PageNumber changes. SaveCurrentLayer writes the pending
            // annotations into the TIFF tag of the page still on screen, so moving it below the
            // next line would store them on the page being opened.
            SaveCurrentLayer();

            // _PageNumber is zero-based, while the value passed in and the public PageNumber are
            // one-based. Page 1 is frame 0.
            _PageNumber = (value - 1);

            ataAnno.Open(_Image, _PageNumber, true);

            if (ataThumbPage.Items.Count > _PageNumber)
            {
                // The selection is changed only when it differs. When it does change, the
                // SelectedIndexChanged handler asks for the same page, and the PageNumber setter
                // ignores it because _PageNumber is already set.
                if (!ataThumbPage.Items[_PageNumber].Selected)
                {
                    ataThumbPage.SelectedItems.Clear();
                    ataThumbPage.Items[_PageNumber].Selected = true;
                    if (!ataThumbPage.IsVisible(ataThumbPage.Items[_PageNumber]))
                    {
                        ataThumbPage.ScrollTo(ataThumbPage.Items[_PageNumber]);
                    }
                }
            }

            // Undo lists and the change flag start empty for each page, so SaveCurrentLayer writes
            // a page only after an edit made on it.
            ataAnno.Undos.Clear();
            ataAnno.Annotations.UndoManager.Clear();
            _annotationDataChanged = false;

            EnableDisableMenuAndToolbarItems();
        }

        public int PageCount
        {
            get { return _PageCount; }
        }

        
        public double PageZoom {
			get { return _PageZoom; }
			set
            {
				try
                {
					// Auto zoom is turned off even when the value is rejected below, so any
					// assignment to PageZoom ends BestFit or FitToWidth.
					ataAnno.AutoZoom = AutoZoomMode.None;
					
					// Accepted values lie strictly between 0.001 and 100. Values out of that
					// range, or equal to the current one, are ignored.
					if (_PageZoom != value && value > 0.001 && value < 100)
                    {
						_PageZoom = value;

                        // Values above 1 are treated as an exponent, not a factor. The viewer zoom
                        // becomes 10^(value - 1), so 1.5 gives about 3.16, 2 gives 10 and 3 gives
                        // 100. Values up to 1 are used as the zoom directly. _PageZoom keeps the
                        // value passed in, not the resulting zoom.
                        if (value > 1)
                        {
                            ataAnno.Zoom = Math.Pow(10, (value - 1));
                        }
                        else
                        {
                            ataAnno.Zoom = value;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public string PDFPassword
        {
            get
            {
                return _PDFPW;
            }

            set
            {
                if (value != _PDFPW)
                {
                    _PDFPW = value;
                    _pdfd.Password = _PDFPW;
                }
            }
        }

        public bool ShowThumbs
        {
            get
            {
                return _ShowThumbs;
            }

            set
            {
                if (value != _ShowThumbs)
                {
                    _ShowThumbs = value;

                    splitMain.Panel1Collapsed = !_ShowThumbs;
                    
                    // Thumbnails load lazily, only when the panel is shown and empty. Hiding the
                    // panel keeps the items.
                    if(_ShowThumbs && ataThumbPage.Items.Count == 0)
                    {
                        LoadThumbs();
                    }
                }
            }
        }

        private void LoadThumbs()
        {
            ataThumbPage.Items.Clear();

            // While the panel is hidden the list stays empty. LoadFileAnnotations also returns
            // early in that state, and it is reached only through thumbnail creation, so TIFF
            // annotations are not read while thumbnails are hidden.
            if (_ShowThumbs)
            {
                ataThumbPage.Items.Add(_Image, -1, "", "");
            }
        }

        /// <summary>
        /// Fit the image into the window.
        /// </summary>
        public void ZoomFit()
        {
            ataAnno.AutoZoom = AutoZoomMode.BestFit;
            // This is read after AutoZoom is set, so _PageZoom holds the zoom the viewer chose.
            _PageZoom = ataAnno.Zoom;
        }

        /// <summary>
        /// Fit the image to the window width.
        /// </summary>
        public void ZoomWidth()
        {
            ataAnno.AutoZoom = AutoZoomMode.FitToWidth;
            _PageZoom = ataAnno.Zoom;
        }

        public void RefreshPage(Boolean RefreshThumbnails)
        {
            if (RefreshThumbnails && _Image.Length > 0)
            {
                LoadPage(_PageNumber + 1);
            }

            if (RefreshThumbnails)
            {
                // Only the current page's thumbnail takes the viewer's image. The other thumbnails
                // keep theirs.
                if (ataThumbPage != null && ataThumbPage.Items.Count > _PageNumber)
                {
                    ataThumbPage.Items[_PageNumber].Image = ataAnno.Image;
                }
            }
            else if (_Image.Length > 0)
            {
                LoadPage(_PageNumber + 1);
            }
        }

        public void RefreshPage()
        {
            RefreshPage(false);
        }

        /// <summary>
        /// Modified is set by the created, moved, resized and rotated handlers and cleared only by
        /// SaveImageFile. Undo, redo, cut, paste and style changes do not set it.
        /// </summary>
        public bool Modified
        {
            get;
            set;
        }

        public void Save()
        {
            SaveImageFile();
        }

        public int ThumbPanelWidth
        {
            get { return _ThumbPanelWidth; }
            set 
            {
                if (value != _ThumbPanelWidth)
                {
                    _ThumbPanelWidth = value;
                    // The width is pushed to the splitter. SplitterMoved writes user drags back,
                    // which keeps the two in step.
                    splitMain.SplitterDistance = _ThumbPanelWidth;
                }
            }
        }

        private void splitMain_SplitterMoved(object sender, SplitterEventArgs e)
        {
            _ThumbPanelWidth = splitMain.SplitterDistance;
        }

        public int ThumbnailSize 
        {
            get
            {
                return _ThumbnailSize ;
            }
            set
            {
                if (value != _ThumbnailSize)
                {
                    _ThumbnailSize = value;
                    ataThumbPage.ThumbnailSize = new Size(_ThumbnailSize, _ThumbnailSize);
                }
            }
        }

        public int left 
        {
            get 
            {
                return this.Location.X;
            }
            set 
            {
                // The setter takes twips and converts them to pixels, while the getter returns
                // pixels. At 96 DPI, 1440 twips become 96 pixels. The other coordinate keeps its
                // current pixel value.
                this.Location = new Point((int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsX(value), top);
            }
        }

        public int top
        {
            get
            {
                return this.Location.Y;
            }
            set
            {
                this.Location = new Point(left , (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsY(value));
            }
        }

        public int width
        {
            get { return this.Size.Width; }
            // This uses the same conversion as left and top: twips in, pixels out.
            set { this.Size = new Size((int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsX(value), height); }
        }

        public int height
        {
            get { return this.Size.Height; }
            set { this.Size = new Size(width, (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsY(value)); }
        }

        /// <summary>
        /// Returns the color depth of the currently loaded image.
        /// </summary>
        public int ColorDepth
        {
            get
            {
                try
                {
                    return ataAnno.Image.ColorDepth;
                }
                catch 
                {
                    // The result is 0 when no image is loaded or the image cannot be read.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Prints the loaded file.
        /// </summary>
        /// <param name="showDialog">When true shows a print dialog that allows the selecting the pages to print from.  
        /// When False prints the entire document without any dialog.</param>
        public void PrintFile(bool showDialog = false)
        {
            try
            {
                ImagePrintDocument printImage = new ImagePrintDocument(ataAnno.Image);

                //Pop Print Dialog to Print only certain pages.
                PrintDialog printDlg = new PrintDialog();
                printDlg.AllowSomePages = true;
                printDlg.AllowSelection = false;
                printDlg.AllowCurrentPage = true;
                printDlg.Document = printImage;
                printDlg.PrinterSettings.MinimumPage = 1;
                // The dialog offers pages 1..PageCount and preselects all of them.
                printDlg.PrinterSettings.MaximumPage = this.PageCount;
                printDlg.PrinterSettings.FromPage = 1;
                printDlg.PrinterSettings.ToPage = this.PageCount;

                // The collection is built from the file path, so it reflects the file as last
                // saved rather than the viewer.
                ImageCollection pages = new ImageCollection(this.Image, null);
                printImage.SetImagesFromImageCollection(pages);

                printImage.ScaleMode = PrintScaleMode.ScaleToFit;            

                if (!showDialog)
                {
                    printImage.Print();
                }
                else
                {
                    // Only the dialog path supplies pages through GetImage. Without a dialog the
                    // pages come from the collection above.
                    printImage.GetImage += new PrintImageEventHandler(this.printImage_GetImage);

                    if (printDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        printImage.Print();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Handle the individual pages for printing by pulling the correct page out of the file and making that an image
        /// for print processing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printImage_GetImage(object sender, PrintImageEventArgs e)
        {
            AtalaFileStream advStream = null;
            try
            {
                if (this.PageNumber - 1 != e.ImageIndex)
                {
                    // Any page other than the one compared above is decoded from the file on disk,
                    // one frame per call.
                    advStream = new AtalaFileStream(this.Image, FileMode.Open, FileAccess.Read);
                    AtalaImage img = new AtalaImage(advStream, e.ImageIndex, null);
                    advStream.Close();
                    e.Image = img;
                }
                else
                {
                    e.Image = ataAnno.Image;
                }
            }
            finally
            {
                // close the stream we opened if necessary    
                if (advStream != null)
                {
                    advStream.Close();
                }
            }
            

            // on the last page, the caller has to indicate that there are no more pages to be printed by
            // setting e.HasMorePages to false.
            if ((e.ImageIndex) == this.PageCount - 1)
                e.HasMorePages = false;
            else
                e.HasMorePages = true;
        }

        private void ataAnno_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Wheel zooming works only while Ctrl is held. _ctrl is set by the key-down
                // handlers and cleared by any key-up.
                if (_ctrl)
                {
                    ataAnno.AutoZoom = AutoZoomMode.None;
                    // PageZoom is seeded from the viewer's current zoom, so the step starts from
                    // what is on screen, including after auto zoom. A zoom above 1 is given back
                    // as the exponent the PageZoom setter takes, so 10 is seeded as 2.
                    PageZoom = ataAnno.Zoom > 1 ? 1 + Math.Log10(ataAnno.Zoom) : ataAnno.Zoom;

                    // Each tick moves 0.02. A wheel-down lowers the zoom only while it is above
                    // 0.02, so it stays above zero, and every other tick raises it. Example: 0.50
                    // becomes 0.48 on wheel-down and 0.52 on wheel-up.
                    if (e.Delta < 0 && PageZoom > 0.02)
                    {
                        PageZoom = PageZoom - 0.02;
                    }
                    else
                    {
                        PageZoom = PageZoom + 0.02;
                    }
                }
            }
            catch
            {
            }
        }

        private void SimpleViewer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                _ctrl = true;
            }
        }

        private void SimpleViewer_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key clears the flag, not only Ctrl.
            _ctrl =  false;
        }

        private void SimpleViewer_MouseLeave(object sender, EventArgs e)
        {
        }

        private void ataAnno_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control)
            {
                _ctrl = true;
            }
        }

        private void ataAnno_KeyUp(object sender, KeyEventArgs e)
        {
            _ctrl =  false;
        }      

        private void ataThumbPage_Click(object sender, EventArgs e)
        {
            try
            {
                //thread can get here before finishing up thumbnail creation!
                if (ataThumbPage.FocusedItem != null)
                {
                    // FrameIndex is zero-based like _PageNumber, hence the + 1 when it is handed
                    // to PageNumber.
                    if (ataThumbPage.FocusedItem.FrameIndex != this._PageNumber)
                    {
                        PageNumber = ataThumbPage.FocusedItem.FrameIndex + 1;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the ImageList to be used by the Annotation Toolbar with the IconResources
        /// provided by Atalasoft.
        /// </summary>
        void LoadAnnotationToolbarImages()
        {
            //Load tool images into image strip
            _annotationImages = new ImageList();
            _annotationImages.ImageSize = new Size(16, 16);
            // it is highly recomended to use color depth 24bpp or above, 
            // otherwise you might get unexpected results.
            _annotationImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Callout, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Ellipse, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Freehand, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.FreehandHighlighter, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Highlighter, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Image, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Line, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Lines, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Note, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Polygon, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Rectangle, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Redaction, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.ReferencedImage, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.StampTool, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.Text, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.PdfMarkup, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));
            _annotationImages.Images.Add(IconResource.ExtractAnnotationIcon(Atalasoft.Annotate.Icons.AnnotateIcon.PdfLine, Atalasoft.Annotate.Icons.AnnotateIconSize.Small));

            toolStripAnnotations.ImageList = _annotationImages;
            // assign image indices, we'll do them all manually just for clarity, but you can do this in 
            // any order.  You can also get your image index numbers from the Images IntelliSense list.
            toolStripCallout.ImageIndex = 0;
            toolStripEllipse.ImageIndex = 1;
            toolStripFreehand.ImageIndex = 2;
            toolStripFreehandHighlighter.ImageIndex = 3;
            toolStripHighlighter.ImageIndex = 4;
            toolStripImage.ImageIndex = 5;
            toolStripLine.ImageIndex = 6;
            toolStripLines.ImageIndex = 7;
            toolStripNote.ImageIndex = 8;
            toolStripPolygon.ImageIndex = 9;
            toolStripRectangle.ImageIndex = 10;
            toolStripRedaction.ImageIndex = 11;
            toolStripReferencedImage.ImageIndex = 12;
            toolStripRubberStamp.ImageIndex = 13;
            toolStripText.ImageIndex = 14;
            toolStripPdfMarkup.ImageIndex = 15;
            toolStripPdfLine.ImageIndex = 16;
        }

        /// <summary>
        /// Saves the image file, and by default does not complain if no image is loaded.
        /// </summary>
        private void SaveImageFile()
        {
            // Only TIFF and PDF files are written. For TIFF the current layer is stored first,
            // since the user may save without switching pages. For any other type nothing is
            // written, but Modified is still cleared at the end.
            if (_FileIsTiff)
            {
                // file must be tiff
                if (_tiffFile == null)
                    return;

                // save the current layer incase the user didn't switch pages - saving layers is cheap
                SaveCurrentLayer();

                // replace tags with the current layer
                _tiffFile.Save(_Image);
            }
            else if (_FileIsPDF)
            {
                //Pdf does not allow annotations to be saved to a loaded file, Annotations must be saved to a temporary PDF
                //and then the image must be modifed to replace the loaded PDF with the temporary one with annotations.
                string NewPdfLoc = Files.TempFileExt("pdf", "Northwind Apps");
                // There are two temporary files. AnnotatedPdfLoc holds the current page alone with
                // its annotations, and NewPdfLoc holds the rebuilt document that replaces _Image.
                string AnnotatedPdfLoc = Files.TempFileExt("pdf", "Northwind Apps");

                //Saves only the current page to temp spot.
                fc.SavePDFPage(_Image, AnnotatedPdfLoc, this.PageNumber);
                
                // The one-page copy is the export target, so page 0 there is the current page.
                SavePdfAnnotations(AnnotatedPdfLoc, 0, this.ataAnno);   // only should save the annotations on the current layer

                PdfDocument src = null;
                PdfDocument dest = new PdfDocument();

                src = new PdfDocument(_Image);
                PdfDocument ann = new PdfDocument(AnnotatedPdfLoc);

                // Every page is copied from the original except the current one, which comes from
                // the annotated copy. PageNumber is one-based, so for page 3 the replaced index is
                // 2.
                for (int i = 0; i < src.Pages.Count; i++)
                {
                    if (i == this.PageNumber - 1)
                    {
                        dest.Pages.Add(ann.Pages[0]);
                    }
                    else
                    {
                        dest.Pages.Add(src.Pages[i]);
                    }
                }

                // This is written to a separate path because src is still reading _Image. The
                // order that follows matters: ann closes before its file is deleted, and src
                // closes before Files.Move overwrites _Image.
                dest.Save(NewPdfLoc);
                dest.Close();     // Without closing docs file handle isn't liberated.
                ann.Close();
                System.IO.File.Delete(AnnotatedPdfLoc);
                src.Close();

                //This needs to be done since resaving to the same PDF location doesn't
                //overwrite the original.  Seems to duplicate Pages.

                // this time we'll move it so we remove the original
                Files.Move(NewPdfLoc, _Image, true, false, false);

                //this is the easiest way to refresh file
                RefreshPage();
            }

            // This is cleared for every file type, including when no file was written.
            Modified = false;
        }

        /// <summary>
        /// Clears the undo lists of the current image file.
        /// </summary>
        /// <returns></returns>
        private bool CloseCurrentFile()
        {
            // clear undos
            ataAnno.Undos.Clear();
            // This always returns true, so the Image setter always goes on to open the file.
            ataAnno.Annotations.UndoManager.Clear();

            return true;
        }

        public void BurnAnnotations()
        {
            // The annotations are burned into the image first, then the normal save path for the
            // file type runs.
            ataAnno.Burn();
            Save();
        }

        /// <summary>
        /// Loads the current annotations from the specified page into the viewer.  If there are already annotations in the viewer,
        /// this method does nothing.
        /// </summary>
        private void LoadFileAnnotations(Thumbnail thumbnail)
        {
            // Without a thumbnail, a path or a current layer there is nothing to load into.
            if (thumbnail == null || string.IsNullOrEmpty(thumbnail.FilePath) || ataAnno.Annotations.CurrentLayer == null)
                return;

            // if there are annotations displayed and thumbs are shown, do not load annotations
            //otherwise if autosizing, annotations should be adjusted 
            try 
            {
                // Annotations already on the layer take precedence. Loading is skipped so they are
                // not duplicated when another thumbnail is created.
                if (ataAnno.Annotations.CountAnnotations(ataAnno.Annotations.CurrentLayer) > 0)
                    return;
            }
            catch
            {
                // in case of exception we just let it go through as we can't determine presence of annotation data
            }

            // for an ImageCollection loaded from a PDF, the filepath is the same as it is for all the other thumbs.
            if (!_ShowThumbs)
                return;

            bool loaded = false;
            LayerAnnotation layer = ataAnno.Annotations.CurrentLayer;

            // tiff images can have format independent or serialized stored in PropertyItems
            if (_FileIsTiff)
            {
                try
                {
                    using (FileStream fs = new FileStream(thumbnail.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // first check for our serialized markup
                        fs.Seek(0, SeekOrigin.Begin);
                        // Tag 32932 is read first and loaded as XML. The XMP block below is loaded
                        // into the same layer as well, so a page carrying both gets both sets.
                        // SaveCurrentLayer writes only the XMP tag.
                        TiffTag markup = TiffDecoder.GetTiffTag(32932, fs, thumbnail.FrameIndex);

                        if (markup != null)
                        {
                            // our most resilent markup storage is XmlFormatter which will serialize the XML in the PropertyItem
                            // correctly as long as it remains on a tiff image.  This is the most resilent storage for our serialized
                            // markup - note that it doesn't have to be base-64 encoded.
                            ataAnno.Annotations.Load((byte[])markup.Data, layer, AnnotationDataFormat.Xml);
                            loaded = true;
                        }

                        // try to load XMP
                        fs.Seek(0, SeekOrigin.Begin);
                        // The stream is rewound again because GetTiffTag has moved it.
                        Atalasoft.Imaging.Metadata.XmpParser xmp = new Atalasoft.Imaging.Metadata.XmpParser();
                        byte[] data = xmp.BytesFromImage(fs, thumbnail.FrameIndex);
                        if (data != null)
                        {
                            ataAnno.Annotations.Load(data, layer, AnnotationDataFormat.Xmp);
                            loaded = true;
                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The index shown is the zero-based _PageNumber, not the thumbnail's frame.
                    MessageBox.Show("There was an error while trying to load annotations from the " + _PageNumber.ToString() + " index page." + "\r\n\r\n" + "Additional Information:" + "\r\n" + ex.Message, "Load Annotations Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            // This runs even when nothing was loaded, so every annotation on the layer, including
            // those inside nested layers, gets the shared context menu.
            SetContextMenu(layer);

            // see if we actually added annotations
            if (loaded)
            {
                ProcessThumbnail(thumbnail.FrameIndex);
            }

            // load must clear the undo manager
            ataAnno.Annotations.UndoManager.Clear();
            EnableDisableMenuAndToolbarItems();

            // Loading is not an edit. The flag stays clear, so the loaded data is not written back
            // on the next page change.
            _annotationDataChanged = false;
        }

        /// <summary>
        /// Saves the current layer into the file
        /// </summary>
        private void SaveCurrentLayer()
        {
            // Only TIFF files keep per-page annotations this way, and only after an edit flagged
            // through UndoListChanged.
            if (_annotationDataChanged && _FileIsTiff)
            {
                // Layer 0 is serialized as XMP and replaces the XMP tag of the page at _PageNumber
                // in _tiffFile. The file on disk changes only when SaveImageFile calls
                // _tiffFile.Save.
                byte[] data = ataAnno.Annotations.Save(ataAnno.Annotations.Layers[0], new XmpFormatter());
                _tiffFile.ReplaceTiffTag(_PageNumber, new TiffTag(TiffTagID.Xmp, data, TiffTagDataType.Byte));
                _annotationDataChanged = false;
            }
        }

        /// <summary>
        /// Listen for annotations change so we know if we need to save them to the file during a LoadPage
        /// or a Save
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UndoManager_UndoListChanged(object sender, EventArgs e)
        {
            _annotationDataChanged = true;
        }


        /// <summary>
        /// Sets the context menu for the layer
        /// </summary>
        private void SetContextMenu(LayerAnnotation layer)
        {
            if (layer == null)
                return;

            foreach (AnnotationUI annotation in layer.Items)
            {
                LayerAnnotation la = annotation as LayerAnnotation;
                if (la != null)
                    SetContextMenu(la);
                else
                    annotation.ContextMenuStrip = contextMenuStrip1;
            }
        }

        /// <summary>
        /// Called whenever the thumbnail of a page may need refreshing.
        /// </summary>
        /// <param name="index"></param>
        private void ProcessThumbnail(int index)
        {
            if (index == -1)
                return;
        }

        /// <summary>
        /// Called on Load and anytime the state of the viewer has changed to make sure controls are left
        /// in a good state.
        /// </summary>
        private void EnableDisableMenuAndToolbarItems()
        {
            // if no images, nothing is available
            bool hasImages = ataAnno.Images.Count > 0;

            // if no active annotation, no cut/copy/paste are available
            toolStripAnnotations.Enabled = hasImages;
            toolStripPointer.Enabled = hasImages;
            toolStripSelection.Enabled = hasImages;

            bool hasActive = ataAnno.Annotations.ActiveAnnotation != null;

            toolStripCut.Enabled = hasActive;
            toolStripCopy.Enabled = hasActive;
            toolStripRemove.Enabled = hasActive;

            // if nothing to paste, can't paste
            bool canPaste = ataAnno.Annotations.CanPaste();
            toolStripPaste.Enabled = canPaste;

            bool canUndo = ataAnno.Annotations.UndoManager.UndoCount > 0;
            bool canRedo = ataAnno.Annotations.UndoManager.RedoCount > 0;

            toolStripUndo.Enabled = canUndo;
            toolStripRedo.Enabled = canRedo;

            // PDF markup tools are enabled only for PDF files with an image loaded.
            if (_FileIsPDF)
            {
                toolStripPdfLine.Enabled = hasImages;
                toolStripPdfMarkup.Enabled = hasImages;
            }
            else
            {
                toolStripPdfLine.Enabled = false;
                toolStripPdfMarkup.Enabled = false;
            }
        }

        private void PerformUndo()
        {
            ataAnno.Annotations.UndoManager.Undo();

            EnableDisableMenuAndToolbarItems();

            ProcessThumbnail(_PageNumber);
        }

        private void PerformRedo()
        {
            ataAnno.Annotations.UndoManager.Redo();
            
            EnableDisableMenuAndToolbarItems();
            
            ProcessThumbnail(_PageNumber);
        }

        private void PerformCut()
        {
            ataAnno.Annotations.Cut();

            EnableDisableMenuAndToolbarItems();

            ProcessThumbnail(_PageNumber);
        }

        private void PerformCopy()
        {
            ataAnno.Annotations.Copy();

            EnableDisableMenuAndToolbarItems();

            ProcessThumbnail(_PageNumber);
        }

        private void PerformPaste()
        {
            ataAnno.Annotations.Paste();

            EnableDisableMenuAndToolbarItems();

            ProcessThumbnail(_PageNumber);
        }

        /// <summary>
        /// Returns the specified AnnotationBrush property from an AnnotationUI instance, or null
        /// </summary>
        /// <param name="annotation"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private AnnotationBrush GetAnnotationBrush(AnnotationUI annotation, string propertyName)
        {
            Type t = annotation.GetType();
            System.Reflection.PropertyInfo info = t.GetProperty(propertyName);
            // The result is null when the type lacks the property or the property holds something
            // other than a brush.
            if (info == null)
                return null;

            return info.GetValue(annotation, null) as AnnotationBrush;
        }

        /// <summary>
        /// Returns the specified AnnotationPen property from an AnnotationUI instance, or null
        /// </summary>
        /// <param name="annotation"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private AnnotationPen GetAnnotationPen(AnnotationUI annotation, string propertyName)
        {
            Type t = annotation.GetType();
            System.Reflection.PropertyInfo info = t.GetProperty(propertyName);
            if (info == null)
                return null;

            return info.GetValue(annotation, null) as AnnotationPen;
        }

        /// <summary>
        /// Gets a System.Drawing.Color from the color picker dialog.
        /// </summary>
        /// <param name="current"></param>
        /// <returns></returns>
        private Color GetColor(Color current)
        {
            using (ColorDialog c = new ColorDialog())
            {
                c.Color = current;
                if (c.ShowDialog(this) == DialogResult.OK)
                    return c.Color;
            }

            return Color.Empty;
        }

        /// <summary>
        /// Updates a single annotation type in our defaults list
        /// </summary>
        private void UpdateAnnotationDefault(AnnotationUI annotation)
        {
            if (string.IsNullOrEmpty(annotation.Data.Name))
                return;

            Type t = typeof(AnnotationType);
            // Only annotations whose Data.Name exactly spells an AnnotationType member, with the
            // same case, update the defaults. Others are ignored.
            if (Enum.IsDefined(t, annotation.Data.Name))
            {
                AnnotationType type = (AnnotationType)Enum.Parse(t, annotation.Data.Name);

                // there is no RelativeToImage property, so we need to manually apply it to our defaults
                _defaultAnnotations.UpdateAnnotation(type, annotation);
            }
        }

        /// <summary>
        /// Toggles annotations on and off on the viewer
        /// </summary>
        private void SwitchAnnotationAuthorMode(bool authoring)
        {
            if (authoring)
            {
                ataAnno.MouseTool = MouseToolType.None;
                ataAnno.InteractMode = AnnotateInteractMode.Author;
            }
            else
            {
                ataAnno.InteractMode = AnnotateInteractMode.None;
                // This is captured before MouseTool changes. Selection starts null from the
                // designer, so the Changed handler is attached only on the switch that finds it
                // null, and not again on later switches.
                bool noSelection = ataAnno.Selection == null;
                ataAnno.MouseTool = MouseToolType.Selection;
                if (noSelection)
                {
                    ataAnno.Selection.Changed += new RubberbandEventHandler(ataAnno_SelectionRectangleChanged);
                    ataAnno.Selection.ClickLock = false;
                }
                ataAnno.Selection.SetDisplayBounds(RectangleF.Empty);
            }
            ataAnno.Selection.Visible = !authoring;

            // we want to go into selection mode if we route clicks to the AtalaImage
            // since that is where selection mode should be implemented.  This will also
            // mean that you can annotate only one image at a time.
            toolStripSelection.Checked = !authoring;
            toolStripPointer.Checked = authoring;

            // Annotation tools are usable only in author mode. EnableDisableMenuAndToolbarItems
            // also sets this flag from image presence, so whichever runs last decides.
            toolStripAnnotations.Enabled = authoring;
        }

        /// <summary>
        /// Returns a filename from a file dialog
        /// </summary>
        /// <returns></returns>
        private string GetFilename()
        {
            using (OpenFileDialog o = new OpenFileDialog())
            {
                o.Filter = "Images|*.jpg;*.png;*.tif;*.tiff;*.bmp;*.emf;*.wmf;*.gif";
                if (o.ShowDialog(this) == DialogResult.OK)
                    return o.FileName;
            }

            return null;
        }

        private void toolStripAnnotations_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // we clear selection for all created items, but not for anything else
            switch (e.ClickedItem.Text)
            {
                // Cut, Copy, Paste and Remove act on the current selection, so only they keep it.
                // Every other item clears it first.
                case "Cut":
                case "Copy":
                case "Paste":
                case "Remove":
                    break;
                default:
                    ataAnno.Annotations.ClearSelection();
                    break;
            }
            // Dispatch is by the item's Text. A text change in the designer must be matched here,
            // or the item does nothing.
            switch (e.ClickedItem.Text)
            {
                case "Rectangle":
                    // by default we create at the origin, RelativeToImage is set in our defaults list
                    // all you really need to be able to do this is an AnnotationUI of any type, call
                    // Annotations.CreateAnnotation(), and let the user click - our auto-size
                    // will create the right annotation shape for the user.  Clearly you can handle other
                    // features, like defaults, serialization and deserialization, etc.
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Rectangle));
                    break;

                case "Ellipse":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Ellipse));
                    break;

                case "Single Line":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Line));
                    break;

                case "Connected Lines":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Lines));
                    break;

                case "Freehand":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Freehand));
                    break;

                case "Polygon":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Polygon));
                    break;

                case "Highlighter":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.RectangleHighlighter));
                    break;

                case "Freehand Highlighter":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.FreehandHighlighter));
                    break;

                case "Embedded Image":
                    string file = GetFilename();
                    // A cancelled file dialog returns null, and nothing is created.
                    if (file == null)
                        break;

                    EmbeddedImageAnnotation embedded = _defaultAnnotations.GetAnnotation(AnnotationType.EmbeddedImage) as EmbeddedImageAnnotation;
                    embedded.Image = new AnnotationImage(file);

                    ataAnno.Annotations.CreateAnnotation(embedded);
                    break;

                case "Referenced Image":
                    string referencedFile = GetFilename();
                    if (referencedFile == null)
                        break;

                    ReferencedImageAnnotation referenced = _defaultAnnotations.GetAnnotation(AnnotationType.ReferencedImage) as ReferencedImageAnnotation;
                    referenced.FileName = referencedFile;

                    ataAnno.Annotations.CreateAnnotation(referenced);
                    break;

                case "Text":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Text));
                    break;

                case "Callout":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Callout));
                    break;

                case "Sticky Note":
                    // Sticky notes and stamps are created with LeftDown, unlike the shapes, which
                    // use the default mode.
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.StickyNote), CreateAnnotationMode.LeftDown);
                    break;

                case "Rubber Stamp":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.RubberStamp), CreateAnnotationMode.LeftDown);
                    break;

                case "Redaction":
                    ataAnno.Annotations.CreateAnnotation(_defaultAnnotations.GetAnnotation(AnnotationType.Redaction));
                    break;

                case "Save":
                    SaveImageFile();
                    break;

                case "Undo":
                    PerformUndo();
                    break;

                case "Redo":
                    PerformRedo();
                    break;

                case "Cut":
                    PerformCut();
                    break;

                case "Copy":
                    PerformCopy();
                    break;

                case "Paste":
                    PerformPaste();
                    break;

                case "Remove":
                    // Nothing is removed unless an annotation is active, even when others are
                    // selected.
                    if (ataAnno.Annotations.ActiveAnnotation != null)
                    {
                        foreach (AnnotationUI a in ataAnno.Annotations.SelectedAnnotations)
                            a.Remove();
                    }
                    break;

                case "Pointer":
                    // Clicking the mode that is already active does nothing.
                    if (!toolStripPointer.Checked)
                        SwitchAnnotationAuthorMode(true);
                    break;

                case "Selection Tool":
                    if (!toolStripSelection.Checked)
                        SwitchAnnotationAuthorMode(false);
                    break;
                
                // The last markup created acts as the template. With none yet, an underline is
                // made. A highlight clone is created directly, without AddNewAnnotation, so
                // _templates defaults are not applied to it. Other types go through
                // AddNewAnnotation.
                case "PDF Markup":
                    // The toolbar button will create an underline unless there is a current markup annotation in
                    // which case it is a clone of that annotation.
                    if (_lastPdfAnnotation == null)
                        AddPdfMarkupAnnotation(PdfMarkupType.Underline);
                    else if (_lastPdfAnnotation.MarkupType == PdfMarkupType.Highlight)
                        ataAnno.Annotations.CreateAnnotation(_lastPdfAnnotation.Clone(), default(CreateAnnotationMode));
                    else
                        AddNewAnnotation(_lastPdfAnnotation.Clone());

                    break;

                case "PDF Line":
                    AddNewAnnotation(new PdfLineAnnotation());
                    break;
                default:
                    break;
            }
        }

        private void ataThumbPage_ThumbnailCreated(object sender, ThumbnailEventArgs e)
        {
            // Thumbnails of temporary images skip annotation loading and are removed from the
            // tracking set, so each one is skipped only once.
            if (_tempImages.Contains(e.Thumbnail))
            {
                // if the thumbnail comes from a temporary image, we don't need to display annotations
                // from the backing store, don't need to do anything else, either.
                _tempImages.Remove(e.Thumbnail);
                return;
            }

            // this will be called if our page has been initialized with a new thumbnail, this check
            // will make sure tiff pages are displayed correctly.
            LoadFileAnnotations(e.Thumbnail);
            EnableDisableMenuAndToolbarItems();
        }

        /// <summary>
        /// Defaults the annotation options and adds it to the Image
        /// </summary>
        /// <param name="annotation"></param>
        private void AddNewAnnotation(AnnotationUI annotation)
        {
            if (annotation == null)
                return;

            // Defaults are applied before CreateAnnotation, so the user draws an annotation that
            // already carries them.
            _templates.SetAnnotationDefaults(annotation);

            // by default this will address layers
            ataAnno.Annotations.CreateAnnotation(annotation, default(CreateAnnotationMode));
        }

        /// <summary>
        /// This will convert annotations that are not PDF standard (the only one we do not support
        /// on export is IncrementalShapeAnnotation) into AnnotationMarkup pdf tokens (which are rotated
        /// to match the RotationAngle property or our shapes and text tools)
        /// </summary>
        /// <param name="origLayers"></param>
        /// <returns></returns>
        private AnnotationDataCollection ConvertForPdfExport(LayerCollection origLayers)
        {
            AnnotationDataCollection data = new AnnotationDataCollection();

            // copy out in our newly constructed layer
            foreach (LayerAnnotation layer in origLayers)
            {
                data.Add(ConvertPdfLayer(layer).Data);
            }

            // return the modified layers
            return data;
        }

        /// <summary>
        /// ConvertForPdfExport helper that deals with a single layer
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        private LayerAnnotation ConvertPdfLayer(LayerAnnotation layer)
        {
            LayerAnnotation newLayer = new LayerAnnotation();

            foreach (AnnotationUI anno in layer.Items)
            {
                // we promote the highlighters to real highlighter annotations - they need to be rebound into
                // AnnotationData which has been converted away from the highlighters and back to rectangle
                // annotations with the Translucent bit set.
                if (anno is RectangleAnnotation)
                {
                    RectangleAnnotation ra = anno as RectangleAnnotation;
                    // A translucent rectangle becomes a PDF highlight with the same size and fill.
                    // Its location is the origin and its bounds are carried by the quadrilateral.
                    // An opaque rectangle is copied as it is.
                    if (ra != null && ra.Translucent)
                    {
                        PdfMarkupAnnotation pma = new PdfMarkupAnnotation(null, PdfMarkupType.Highlight);
                        pma.Location = new PointF(0, 0);
                        pma.Size = ra.Size;
                        pma.Fill = ra.Fill;
                        pma.Quadrilaterals.Add(BoundingQuad(ra));
                        newLayer.Items.Add(pma);
                    }
                    else
                    {
                        newLayer.Items.Add(anno);
                    }
                }
            }

            return newLayer;
        }

        /// <summary>
        /// Because PDF does not understand rotated annotation bounds, we need to create a bounding annotation that
        /// we will use to hold the rotated annotation.  We are doing this for all but PDF annotations, which we are
        /// not modifying - this is important because PDF tools do not save correctly if you've so much as changed
        /// their display.  They do not obey RotationAngle at all.
        /// </summary>
        private QuadrilateralF BoundingQuad(AnnotationUI anno)
        {
            // the quads will be "rotate", but we calculate them in the rotated coordinate system in
            // which they were created to get the corners correctly in the right oriention.
            // Quad.FromBounds creates them in the way you expect in image coordinates
            PointF ul = new PointF(anno.Bounds.X, (anno.Bounds.Y));
            PointF ur = new PointF(anno.Bounds.X + (anno.Bounds.Width), (anno.Bounds.Y));
            // Bottom corners are placed at Y minus Height. Example: bounds X 10, Y 50, width 20,
            // height 30 give ul (10,50), ur (30,50), ll (10,20) and lr (30,20). These are passed
            // to the quad in the order ll, lr, ul, ur.
            PointF ll = new PointF(anno.Bounds.X, (anno.Bounds.Y - (anno.Bounds.Height)));
            PointF lr = new PointF(anno.Bounds.X + (anno.Bounds.Width), (anno.Bounds.Y - (anno.Bounds.Height)));

            return new QuadrilateralF(ll, lr, ul, ur);
        }

        /// <summary>
        /// Exports the annotations of the current layer over the given PDF file.
        /// </summary>
        private void SavePdfAnnotations(string fileName, int page, AnnotateViewer av = null)
        {
            // we will have a single layer in the main scan, any annotations there get exported
            // to the file.
            // A failure in this export reaches SaveImageFile, which then stops before the original
            // is replaced and before Modified is cleared.
            if (av == null)
                av = ataAnno;

            if (av.Annotations.CurrentLayer != null)
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    PdfAnnotationDataExporter pdfe = new PdfAnnotationDataExporter();
                    pdfe.AlwaysEmbedAnnotationData = false;

                    // ensure we aren't erroring against layers
                    AnnotationDataCollection layerCollection = new AnnotationDataCollection();

                    // add the layer
                    layerCollection.Add(ataAnno.Annotations.CurrentLayer.Data);

                    // Exactly one page size and one resolution are given, both taken from the
                    // viewer's image in pixel units, so the target file is expected to hold a
                    // single page of that size.
                    Size sz = av.Image.Size;

                    SizeF[] pageSizes = { new SizeF(sz.Width, sz.Height) };

                    Dpi[] dpi = { av.Image.Resolution };

                    // Annotations already on that page are replaced rather than added to.
                    pdfe.OverwriteExistingAnnotations = true;


                    // The exporter reads the PDF from the start.
                    fs.Position = 0;

                    pdfe.ExportOver(fs, pageSizes, AnnotationUnit.Pixel, dpi, layerCollection);
                }
            }
        }

        private void SavePdfAnnotations(string fileName, AnnotateViewer av = null)
        {
            AtalaFileStream fs = new AtalaFileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
               
            fs.Position = 0;
            // Each GetImageInfo call reads from the stream, so the position goes back to 0 before
            // every call.
            int cntFrames = RegisteredDecoders.GetImageInfo(fs).FrameCount;
            fs.Position = 0;

            SizeF[] pageSizes = new SizeF[cntFrames];
            Dpi[] dpi = new Dpi[cntFrames];

            ImageInfo ii;
            int i;
            for (i = 0; i < cntFrames; i++)
            {
                ii = RegisteredDecoders.GetImageInfo(fs, i);
                pageSizes[i] = ii.Size;
                dpi[i] = ii.Resolution;

                fs.Position = 0;
            }

            AnnotationDataCollection layerCollection = new AnnotationDataCollection();
            
            // A single-frame file gets only layer 0. Otherwise every layer is passed, in layer
            // order.
            if(cntFrames == 1){
               layerCollection.Add(av.Annotations.Layers[0].Data);
            }else{
                foreach (LayerAnnotation la in av.Annotations.Layers)
                {
                    layerCollection.Add(la.Data);
                }
            }
            
            PdfAnnotationDataExporter pdfe = new PdfAnnotationDataExporter();

            pdfe.ExportOver(fs, pageSizes, AnnotationUnit.Pixel, dpi, layerCollection);

            fs.Dispose();
        }

        private void AddPdfMarkupAnnotation(PdfMarkupType markup)
        {
            switch (markup)
            {
                case PdfMarkupType.Highlight:
                    // _lastPdfAnnotation is kept as the template for the PDF Markup button. Only
                    // clones are placed, so the template itself never joins a layer.
                    _lastPdfAnnotation = new PdfMarkupAnnotation(null, PdfMarkupType.Highlight);
                    _lastPdfAnnotation.Fill = new AnnotationBrush(System.Drawing.Color.Yellow);
                    ataAnno.Annotations.CreateAnnotation(_lastPdfAnnotation.Clone(), default(CreateAnnotationMode));
                    return;
                case PdfMarkupType.Squiggly:
                    // For units other than pixels, the squiggle height is 4 pixels converted by
                    // the horizontal resolution. At 200 DPI that is 4 × 1/200 = 0.02.
                    _lastPdfAnnotation = new PdfMarkupAnnotation(null, PdfMarkupType.Squiggly);

                    // update jagged height if not pixel
                    if (ataAnno.Units != AnnotationUnit.Pixel)
                        _lastPdfAnnotation.SquigglyHeight = 4 * (1/ataAnno.Resolution.X);

                    break;
                case PdfMarkupType.Strikeout:
                    _lastPdfAnnotation = new PdfMarkupAnnotation(null, PdfMarkupType.Strikeout);
                    break;
                case PdfMarkupType.Underline:
                    _lastPdfAnnotation = new PdfMarkupAnnotation(null, PdfMarkupType.Underline);
                    break;
            }

            // Squiggly, strikeout and underline reach this point, so _templates defaults apply to
            // them but not to highlights.
            AddNewAnnotation(_lastPdfAnnotation.Clone());
        }

        private void menuAddPdfLine_Click(object sender, EventArgs e)
        {
            AddNewAnnotation(new PdfLineAnnotation());
        }

        private void menuAddPdfHighlighter_Click(object sender, EventArgs e)
        {
            //needed to enable highlighter
            AddPdfMarkupAnnotation(PdfMarkupType.Highlight);
        }

        private void menuAddPdfSquiggly_Click(object sender, EventArgs e)
        {
            AddPdfMarkupAnnotation(PdfMarkupType.Squiggly);
        }

        private void menuAddPdfStrikeout_Click(object sender, EventArgs e)
        {
            AddPdfMarkupAnnotation(PdfMarkupType.Strikeout);
        }

        private void menuAddPdfUnderline_Click(object sender, EventArgs e)
        {
            AddPdfMarkupAnnotation(PdfMarkupType.Underline);
        }

        private void ataAnno_AnnotationMoved(object sender, AnnotationEventArgs e)
        {
            // if this happens to us we changed something, refresh the thumb
            ProcessThumbnail(_PageNumber);
            Modified = true;
        }

        private void ataAnno_AnnotationResized(object sender, AnnotationEventArgs e)
        {
            // if this happens to us we changed something, refresh the thumb
            ProcessThumbnail(_PageNumber);
            Modified = true;
        }

        private void ataAnno_AnnotationRotated(object sender, AnnotationEventArgs e)
        {
            // if this happens to us we changed something, refresh the thumb
            ProcessThumbnail(_PageNumber);
            Modified = true;
        }

        private void ataAnno_AnnotationCreated(object sender, AnnotationEventArgs e)
        {
            ProcessThumbnail(_PageNumber);
            Modified = true;

            // if we created a text annotationui, turn editing on
            TextAnnotation ta = e.Annotation as TextAnnotation;
            if (ta != null)
                ta.EditMode = true;

            CalloutAnnotation co = e.Annotation as CalloutAnnotation;
            if (co != null)
                co.EditMode = true;

            e.Annotation.Selected = true;
            e.Annotation.ContextMenuStrip = contextMenuStrip1;

            EnableDisableMenuAndToolbarItems();
        }

        private void ataAnno_AnnotationClicked(object sender, AnnotationEventArgs e)
        {
            // right clicking on our annotations will provide us with our available context menu
            e.Annotation.ContextMenuStrip = contextMenuStrip1;
        }

        /// <summary>
        /// When the selection rectangle changes, we want to notify the annotation manager so the UI can
        /// get updated on the screen.  This is really optional, because you can add a method to the
        /// Rubberband.Changed event that will check the annotations that are there.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ataAnno_SelectionRectangleChanged(object sender, RubberbandEventArgs e)
        {
            // this gets expensive when there are lots of annotations.  If you simply need containment,
            // you might want to consider a different path.
            Rectangle rect = ataAnno.Selection.Bounds;
            // Author mode is restored before selecting, so each rubber band selects once and the
            // selection tool must be chosen again for the next one.
            RectangleF bounds = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);

            // after a rectlink selection, we need to re-enable pointers or any selection will
            // keep us in rectlink mode.
            this.SwitchAnnotationAuthorMode(true);
            
            ataAnno.Annotations.SelectFromBounds(bounds, true);
        }
      
        /// <summary>
        /// Allows the creation any of the custom stamps that are exposed by the tools menu.  It depends
        /// on the Default annotation setup and the UI to create the different stamps.  As long as the menu
        /// text matches the type of stamp desired, this code works.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RubberStampTool_Click(object sender, EventArgs e)
        {
            RubberStampAnnotation stamp = (RubberStampAnnotation)_defaultAnnotations.GetAnnotation(AnnotationType.RubberStamp);

            // we know both possible cases.  do it this way since we're
            // effectively cloning the stamp by coallescing
            if (sender is ToolStripDropDownButton)
            {
                stamp.Text = ((ToolStripDropDownButton)sender).Text;
            }
            else
            {
                stamp.Text = ((ToolStripMenuItem)sender).Text;
            }

            // start on new stamp
            ataAnno.Annotations.CreateAnnotation(stamp, CreateAnnotationMode.LeftDown);
        }

        private void ataAnno_Click(object sender, EventArgs e)
        {
            EnableDisableMenuAndToolbarItems();
        }

        private void ataAnno_MouseUp(object sender, MouseEventArgs e)
        {
            ZoneX = e.X;
            ZoneY = e.Y;

            if (ZoneX < this._StartX)
            {
                ZoneW = _StartX - ZoneX;
                ZoneH = _StartY - ZoneY;
            }
            else
            {
                ZoneW = ZoneX - _StartX;
                ZoneH = ZoneY - _StartY;
                ZoneX = _StartX;
                ZoneY = _StartY; 
            }
        }

        private void ataAnno_MouseDown(object sender, MouseEventArgs e)
        {
            _StartX = e.X;
            _StartY = e.Y;

            // The zone is reset on every press, so until MouseUp runs it reads as empty.
            ZoneX = 0;
            ZoneY = 0;
            ZoneW = 0;
            ZoneH = 0;
        }

        private void smallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ThumbnailSize = 100;
        }

        private void mediumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ThumbnailSize = 200;
        }

        private void largeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ThumbnailSize = 400;
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            AnnotationUI a = ataAnno.Annotations.ActiveAnnotation;
            Type t = a.GetType();

            // Each item is enabled by whether the active annotation's type has the property its
            // handler reads by reflection. Fill stays off for rubber stamps, matched by type name.
            borderColorToolStripMenuItem.Enabled = t.GetProperty("Outline") != null;
            fillColorToolStripMenuItem.Enabled = (t.GetProperty("Fill") != null) && (t.Name != "RubberStampAnnotation");
            textColorToolStripMenuItem.Enabled = t.GetProperty("FontBrush") != null;
            fontToolStripMenuItem.Enabled = t.GetProperty("Font") != null;
        }

        private void borderColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AnnotationPen pen = GetAnnotationPen(ataAnno.Annotations.ActiveAnnotation, "Outline");
            if (pen == null)
                return;

            Color c = GetColor(pen.Color);
            // Color.Empty is GetColor's cancel result and means no change. For hatched pens the
            // colour goes to the hatch foreground. UpdateAnnotationDefault runs either way.
            if (c != Color.Empty)
            {
                // the structure was accessed directly, so we don't have to reset it.
                if (pen.Brush != null && pen.Brush.FillType == FillType.Hatch)
                {
                    pen.Brush.HatchForeColor = c;
                }
                else
                {
                    pen.Color = c;
                }
            }

            UpdateAnnotationDefault(ataAnno.Annotations.ActiveAnnotation);
            ProcessThumbnail(_PageNumber);
        }

        private void fillColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AnnotationBrush brush = GetAnnotationBrush(ataAnno.Annotations.ActiveAnnotation, "Fill");
            if (brush == null)
                return;

            Color c = GetColor(brush.Color);
            if (c != Color.Empty)
                brush.Color = c;

            UpdateAnnotationDefault(ataAnno.Annotations.ActiveAnnotation);
            ProcessThumbnail(_PageNumber);
        }

        private void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AnnotationUI a = ataAnno.Annotations.ActiveAnnotation;

            Type t = a.GetType();

            System.Reflection.PropertyInfo prop = t.GetProperty("Font");
            if (prop == null)
                return;

            AnnotationFont font = prop.GetValue(a, null) as AnnotationFont;
            if (font == null)
                return;

            // get the .NET font style
            FontStyle fontStyle = FontStyle.Regular;
            // Bold starts the style set and the other flags are added to it, so bold italic gives
            // Bold | Italic.
            if (font.Bold)
                fontStyle = FontStyle.Bold;
            if (font.Italic)
                fontStyle |= FontStyle.Italic;
            if (font.Strikeout)
                fontStyle |= FontStyle.Strikeout;
            if (font.Underline)
                fontStyle |= FontStyle.Underline;

            using (FontDialog f = new FontDialog())
            {
                f.Font = new Font(font.Name, font.Size, fontStyle);
                
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // A new AnnotationFont is built and written back through the property rather
                    // than the old one being changed.
                    font = new AnnotationFont(f.Font.Name, f.Font.Size, f.Font.Bold, f.Font.Italic, f.Font.Underline, f.Font.Strikeout);

                    // set and return the changed font
                    prop.SetValue(a, font, null);
                }
            }

            UpdateAnnotationDefault(a);
            ProcessThumbnail(_PageNumber);
        }

        private void textColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AnnotationBrush brush = GetAnnotationBrush(ataAnno.Annotations.ActiveAnnotation, "FontBrush");
            if (brush == null)
                return;

            Color c = GetColor(brush.Color);
            if (c != Color.Empty)
            {
                // the structure was accessed directly, so we don't have to reset it.
                if (brush.FillType == FillType.Hatch)
                {
                    brush.HatchForeColor = c;
                }
                else
                {
                    brush.Color = c;
                }
            }

            UpdateAnnotationDefault(ataAnno.Annotations.ActiveAnnotation);
            ProcessThumbnail(_PageNumber);
        }

        private void ataThumbPage_DragDrop(object sender, ThumbnailDropEventArgs e)
        {
            // Only a drop that follows an ItemDrag on this view carries indices. dragDropIndex is
            // emptied at the end, so a later unrelated drop returns here.
            if (dragDropIndex.Length == 0)
            {
                return;
            }

            // InsertIndex may equal Count, which means after the last page.
            if (e.InsertIndex < 0 || e.InsertIndex > ataThumbPage.Items.Count)
            {
                return;
            }

            try
            {
                // GetTempFileName creates the empty file, which is why FileMode.Open succeeds
                // below.
                string tempFile = Path.GetTempFileName();

                TiffFile tf = new TiffFile();
                using (FileStream fs = new FileStream(Image, FileMode.Open, FileAccess.ReadWrite))
                {
                    tf.Read(fs);

                    if (_FileIsTiff)
                    {
                        // Only the first dragged index is moved.
                        TiffDirectory dir = tf.Images[dragDropIndex[0]];
                        tf.Images.RemoveAt(dragDropIndex[0]);
                        // Removing first shrinks the list, so an insert index past the moved page
                        // is one lower. Example: with five pages, index 1 dropped at InsertIndex 3
                        // is inserted at 2, before the page it was dropped on, and dropped at
                        // InsertIndex 5 it is inserted at 4 and becomes the last page.
                        tf.Images.Insert(e.InsertIndex > dragDropIndex[0] ? e.InsertIndex - 1 : e.InsertIndex, dir);

                        using (FileStream fs2 = new FileStream(tempFile, FileMode.Open, FileAccess.ReadWrite))
                        {
                            tf.Save(fs2);
                        }
                    }
                }

                // The original is overwritten only after the using block has closed it, since the
                // source stream held the file open for read and write. Only a TIFF was written to
                // the temporary file; otherwise it is still empty.
                if (_FileIsTiff)
                    File.Copy(tempFile, Image, true);

                // This reloads the current page and gives its thumbnail the viewer's image.
                RefreshPage(true);
            }
            catch (Exception exp)
            {
                MessageBox.Show(this, exp.Message, "Error Updating ImageCollection");
            }

            dragDropIndex = new int[0];
        }

        private void ataThumbPage_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The indices are captured when the drag starts. The drop handler uses the first one.
            dragDropIndex = this.ataThumbPage.SelectedIndices;
        }

        private void ataThumbPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ataThumbPage.SelectedItems.Count > 0)
            {
                // Pending page-image changes are written before PageNumber changes, because they
                // are stored at _PageNumber, the page being left.
                if (imageChanged)
                {
                    //Should save rotations

                    string tempFile = Path.GetTempFileName();

                    TiffFile tf = new TiffFile();
                    using (FileStream fs = new FileStream(Image, FileMode.Open, FileAccess.ReadWrite))
                    {
                        tf.Read(fs);

                        // The page's directory is replaced with the viewer's current image,
                        // re-encoded through TiffEncoder.
                        tf.Images[_PageNumber] = new TiffDirectory(this.ataAnno.Image, new TiffEncoder());

                        using (FileStream fs2 = new FileStream(tempFile, FileMode.Open, FileAccess.ReadWrite))
                        {
                            tf.Save(fs2);
                        }
                    }

                    // As with reordering, the temporary file replaces the original only after the
                    // source stream has closed.
                    System.IO.File.Copy(tempFile, Image, true);
                    imageChanged = false;
                }

                // The selected index is zero-based and PageNumber is one-based.
                PageNumber = ataThumbPage.SelectedIndices[0] + 1;

                try
                {
                    // The page is opened again here so that a decode failure is reported. The
                    // PageNumber setter swallows its own load errors.
                    ataAnno.Open(Image, _PageNumber);
                }
                catch (Exception)
                {
                    MessageBox.Show(this, "Page " + PageNumber.ToString() + " is an invalid or corupt image." ,"Error Loading Page");
                }
            }
        }

    }
}
