/*
 * Wraps an image-editing WPF control in a Windows Forms user control and exposes it to COM, so
 * that a VB6 host can place it on a form and script it. The constructor builds the hosted editor,
 * then subscribes to its data object's events and re-raises each one as a COM event with plain
 * arguments. Public properties and methods mostly pass straight through to the editor or its data
 * object. WndProc and the focus handlers turn native focus and destroy messages into the Enter,
 * Leave and Validating events the container expects, and convert twip positions from the host into
 * pixels.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;
using System.Security.Permissions;
using Atalasoft.Imaging.Wpf;
using Atalasoft.Licensing;
using Microsoft.VisualBasic.Compatibility.VB6;

namespace Simple.FileEditor.Client {
    [Guid("11022eea-55a5-46e1-9eb7-7b222f224fd8")]
    [ComSourceInterfaces(typeof(IInteropUserControlEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class ImageViewer : UserControl, IInteropUserControl {
        /// <summary>
        /// Repeats the Guid attribute on the class.
        /// </summary>
        public const string ClassId = "11022eea-55a5-46e1-9eb7-7b222f224fd8";
        public const string InterfaceId = "f735fc85-cc1b-4507-a097-2c38f2f313c2";
        public const string EventsId = "52ca01a8-f25c-4cf8-b88b-f0a905ad91ad";

        /// <summary>
        /// The editor object only exists after InitializeComponent, so the event subscriptions
        /// below must come after that call.
        /// </summary>
        public ImageViewer() {
            // Runtime licensing
            AtalaLicense.SetAssemblyLicense("ATALASOFT_LICENSE_PLACEHOLDER");

            // Required to initialize variables
            InitializeComponent();

            // Capture the events for the common ones we want to do something with
            this.DoubleClick += new EventHandler(this.InteropUserControl_DblClick);
            // Uses base.Click because this class declares its own parameterless Click event, which
            // hides the inherited one.
            base.Click += new EventHandler(this.InteropUserControl_Click);
            this.LostFocus += new EventHandler(this.InteropUserControl_LostFocus);
            // Every child added later is hooked to ValidationHandler, so focus leaving the whole
            // control can be detected from its children.
            this.ControlAdded += new ControlEventHandler(InteropUserControl_ControlAdded);

            // Register events that we want to throw back to the VB6 layer
            this.imgEdit.bd.SelectionRectDrawn += new Simple.ImageControls.FileModel.BrowserData.SelectionRectDrawnHandler(RaiseSelectionRectDrawn);
            // Each editor event is routed to a Raise method that forwards it to the COM-visible
            // event of the same meaning.
            this.imgEdit.bd.FileChanged += new Simple.ImageControls.FileModel.BrowserData.FileChangedHandler(RaiseFileChanged);
            this.imgEdit.bd.PageChanged += new Simple.ImageControls.FileModel.BrowserData.PageChangedHandler(RaisePageChanged);
            this.imgEdit.bd.FileListUpdated += new Simple.ImageControls.FileModel.BrowserData.FileListUpdatedHandler(RaiseFileListUpdated);
            this.imgEdit.bd.OCRClickDone += new Simple.ImageControls.FileModel.BrowserData.OCRClickHandler(RaiseOCRClick);
            
            OnCreateControl();
        }

        #region COM registration

        /// <summary>
        /// Called during COM registration and unregistration of the assembly, with the control's
        /// type; the registry work is done by the ComRegistration helper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        private static void Register(Type t) {
            ComRegistration.RegisterControl(t);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        private static void Unregister(Type t) {
            ComRegistration.UnregisterControl(t);
        }

        #endregion

        #region IInteropUserControl Members - InBackground, status event, finish event

        /// <summary>
        /// These delegates and events form the outgoing COM event interface; each is raised only
        /// when at least one handler is attached, so with no subscriber nothing happens.
        /// </summary>
        public delegate void ClickEventHandler();
        public event ClickEventHandler Click;

        public delegate void DblClickEventHandler();
        public event DblClickEventHandler DblClick;

        public delegate void StartEventHandler(string EventText);
        public event StartEventHandler StartEvent;

        public delegate void FinishEventHandler(string EventText);
        public event FinishEventHandler FinishEvent;

        public delegate void FileListUpdatedHandler();
        public event FileListUpdatedHandler FileListUpdated;

        public delegate void SelectionRectDrawnHandler(int x, int y, int w, int h);
        public event SelectionRectDrawnHandler SelectionRectDrawn;

        public delegate void OCRClickHandler(string Result);
        public event OCRClickHandler OCRClick;

        public delegate void FileChangedHandler(string NewFile);
        public event FileChangedHandler FileChanged;

        public delegate void PageChangedHandler(int NewPage);
        public event PageChangedHandler PageChanged;

        private void InteropUserControl_Click(Object sender, EventArgs e) {
            // Raise event
            if (Click != null) {
                Click();
            }
        }

        private void InteropUserControl_DblClick(Object sender, EventArgs e) {
            // Raise event
            if (DblClick != null) {
                DblClick();
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Hides the inherited Visible and Enabled so they appear on the COM class interface; both
        /// only forward to the base values.
        /// </summary>
        public bool Visible {
            get {
                return base.Visible;
            }

            set {
                // Pass thru
                base.Visible = value;
            }
        }

        public bool Enabled {
            get {
                return base.Enabled;
            }

            set {
                // Pass thru
                base.Enabled = value;
            }
        }

        /// <summary>
        /// Converts between the OLE color integer the host uses and the .NET Color stored in
        /// ForeColor; BackgroundColor does the same for BackColor.
        /// </summary>
        public int ForegroundColor {
            get {
                return Simple.FileEditor.Client.ActiveXControlHelpers.GetOleColorFromColor(this.ForeColor);
            }

            set {
                this.ForeColor = Simple.FileEditor.Client.ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public int BackgroundColor {
            get {
                return Simple.FileEditor.Client.ActiveXControlHelpers.GetOleColorFromColor(this.BackColor);
            }

            set {
                this.BackColor = Simple.FileEditor.Client.ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        /// <summary>
        /// The getter always returns null, and the setter always stores null, showing a message
        /// only when a non-null image was passed.
        /// </summary>
        public override System.Drawing.Image BackgroundImage {
            get {
                return null;
            }

            set {
                if (value != null) {
                    MessageBox.Show("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", "Information");
                }
                base.BackgroundImage = null;
            }
        }

        #endregion

        #region InteropUserControl overrides - these handle associating controls with this control properly

        private void InteropUserControl_LostFocus(object sender, EventArgs e) {
            ActiveXControlHelpers.HandleFocus(this);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m) {
            // WM_SETFOCUS
            const int WM_SETFOCUS = 0x0007;
            const int WM_PARENTNOTIFY = 0x0210;
            const int WM_LBUTTONDOWN = 0x0201;
            const int WM_RBUTTONDOWN = 0x0204;

            // A focus message raises Enter directly, because the host does not raise it for this
            // control.
            if (m.Msg == WM_SETFOCUS) {
                base.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == WM_PARENTNOTIFY && (m.WParam.ToInt32() == WM_LBUTTONDOWN || m.WParam.ToInt32() == WM_RBUTTONDOWN)) {
                if (!this.ContainsFocus) {
                    base.OnEnter(EventArgs.Empty);
                }
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY) {
                // When the window is destroyed, the control disposes itself once; the flags stop a
                // second Dispose during an ongoing one.
                if (!IsDisposed && !Disposing) {
                    base.Dispose();
                }
            }
            // Every message, including those handled above, still reaches the base procedure.
            base.WndProc(ref m);
        }

        private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e) {
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
        }

        /// <summary>
        /// Runs when a child loses focus, and returns at once if focus only moved to another child.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e) {
            if (ContainsFocus) {
                return;   //is ok.. just a child getting focus
            }

            this.OnLeave(e);

            // If a Validating handler cancels, focus goes back to the active child and Validated
            // is not raised; with CausesValidation false, only Leave is raised.
            if (this.CausesValidation) {
                CancelEventArgs val = new CancelEventArgs();
                OnValidating(val);

                if (val.Cancel == true && ActiveControl != null) {
                    ActiveControl.Focus(); // focus should have been set by the base class behavior.
                    return;
                }

                OnValidated(e);
            }
        }

        protected override void OnCreateControl() {
            base.OnCreateControl();
        }

        #endregion

        private void RaiseSelectionRectDrawn() {
            // Raise event
            if (SelectionRectDrawn != null) {
                // The selection bounds are read from the editor's data at the moment the event
                // fires, not passed in by the editor event.
                SelectionRectDrawn(this.imgEdit.bd.SelX, this.imgEdit.bd.SelY, this.imgEdit.bd.SelWidth, this.imgEdit.bd.SelHeight);
            }
        }

        private void RaiseOCRClick(string Result) {
            if (OCRClick != null) {
                OCRClick(Result);
            }
        }

        private void RaiseFileChanged(string newFile) {
            // Raise event
            if (FileChanged != null) {
                FileChanged(newFile);
            }
        }

        private void RaisePageChanged(int newPage) {
            // Raise event
            if (PageChanged != null) {
                PageChanged(newPage);
            }
        }

        private void RaiseFileListUpdated() {
            // Raise event
            if (FileListUpdated != null) {
                FileListUpdated();
            }
        }

        public void StartProcessing() {
            // Raise event
            if (StartEvent != null) {
                StartEvent("Starting Process");
            }
        }


        public string Image {
            get { return this.imgEdit.Image; }
            set {
                this.imgEdit.Image = value;
            }
        }
        public int PageCount {
            get { return this.imgEdit.PageCount; }
        }

        public int PageNumber {
            get { return this.imgEdit.PageNumber; }
            set { this.imgEdit.PageNumber = value; }
        }

        public int ColorDepth {
            get {
                // Any exception along the property chain yields 0 instead of reaching the host.
                try {
                    return imgEdit.bd.ataAnno.ImageViewer.Image.ColorDepth;
                } catch {
                    return 0;
                }
            }
        }
        
        public bool Processing { get{return imgEdit.bd.ProcessingInBackground;} }

        public void CancelProcessing() {
            imgEdit.bd.CancelCurrentOp();
        }

        public void ZoomTo(int x, int y, int w, int h) {
            imgEdit.bd.ZoomTo(x, y, w, h);
        }

        public string[] FileList {
            get { return this.imgEdit.bd.GetFileList(); }
            // Replaces the whole list: it is cleared first, then each item is added in array
            // order.
            set { 
                this.imgEdit.bd.CurrentFileList.Clear();
                foreach (string item in value) {
                    this.imgEdit.bd.CurrentFileList.Add(item);
                }
            }
        }

        public double Zoom {
            get { return this.imgEdit.bd.PageZoom; }
            set { this.imgEdit.bd.PageZoom = value; }
        }

        public int ZoomMode {
            // The integer is cast to and from the AutoZoomMode enum; the setter discards any
            // exception raised by the assignment.
            get { return (int)this.imgEdit.bd.ataAnno.ImageViewer.AutoZoom; }
            set {
                try {
                    this.imgEdit.bd.ataAnno.ImageViewer.AutoZoom = (AutoZoomMode)value;
                } catch { }
            }
        }

        public String PdfPassword
        {
            get { return this.imgEdit.bd.PdfPassword; }
            set { this.imgEdit.bd.PdfPassword = value; }
        }

        public void Exit() {
            // Layout is saved before bd.Exit. If SaveLayout throws, Exit still runs and the error
            // reaches the host.
            try {
                this.imgEdit.SaveLayout("");
            } finally {
                this.imgEdit.bd.Exit(null, null);
            }
        }

        public void LoadLayout(string fileName = "") {
            this.imgEdit.LoadLayout(fileName);
        }

        public void SaveLayout(string fileName = "") {
            this.imgEdit.SaveLayout(fileName);
        }

        /// <summary>
        /// Setters take twips and convert them to pixels, but getters return pixels; at 96 DPI,
        /// setting left to 1500 places the control at X = 100.
        /// </summary>
        public int left {
            get { return this.Location.X; }
            // The other coordinate is kept by reading the current pixel value through the getter,
            // so it is not converted a second time.
            set { this.Location = new System.Drawing.Point((int)Support.TwipsToPixelsX(value), this.top); }
        }

        public int top {
            get { return this.Location.Y; }
            set { Location = new System.Drawing.Point(this.left, (int)Support.TwipsToPixelsY(value) ); }
        }

        public int width {
            get { return this.Size.Width; }
            set { this.Size = new System.Drawing.Size((int)Support.TwipsToPixelsX(value), this.height); }
        }

        public int height {
            get { return this.Size.Height; }
            set { this.Size = new System.Drawing.Size(this.width, (int)Support.TwipsToPixelsY(value)); }
        }

        public void BurnAnnotations() {
            this.imgEdit.bd.BurnAnnotations();
        }

        public void SetFileTypes(string newTypes) {
            this.imgEdit.bd.ExtensionFilter = newTypes;
        }

        /// <summary>
        /// OCR click mode is cleared first, so only action 5 leaves it switched on. Codes 2 and 3
        /// turn on selection, 0 turns on zoom and 4 turns on pan. Any other value, such as 1, sets
        /// MouseNone.
        /// </summary>
        public void SetMouseAction(int ActionType) {
            this.imgEdit.bd.OCRClickMode = false;
            switch (ActionType) {                
                case 2:  //RectSelect
                case 3:  //MaskXor
                    this.imgEdit.bd.MouseSelect = true;
                    break;
                case 5:  // OCR
                    this.imgEdit.bd.MouseSelect = true;
                    this.imgEdit.bd.OCRClickMode = true;
                    break;
                case 0:
                    this.imgEdit.bd.MouseZoom = true;
                    break;
                case 4:
                    this.imgEdit.bd.MousePan = true;
                    break;
                default:
                    this.imgEdit.bd.MouseNone = true;
                    break;
            }
        }


        public void RefreshFile() {
            this.imgEdit.bd.RefreshFile();
        }

        public void RefreshPage() {
            this.imgEdit.bd.RefreshPage();
        }

        public void ClearDisplay(bool ClearFolder) {
            this.imgEdit.ClearDisplay(ClearFolder);
        }
    }
}
