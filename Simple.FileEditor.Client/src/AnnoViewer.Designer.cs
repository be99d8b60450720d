namespace Simple.FileEditor.Client
{
    partial class AnnoViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.ataThumbPage = new Atalasoft.Imaging.WinControls.ThumbnailView();
            this.ataAnno = new Atalasoft.Annotate.UI.AnnotateViewer();
            this.toolStripAnnotations = new System.Windows.Forms.ToolStrip();
            this.toolStripSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripRectangle = new System.Windows.Forms.ToolStripButton();
            this.toolStripEllipse = new System.Windows.Forms.ToolStripButton();
            this.toolStripLine = new System.Windows.Forms.ToolStripButton();
            this.toolStripLines = new System.Windows.Forms.ToolStripButton();
            this.toolStripFreehand = new System.Windows.Forms.ToolStripButton();
            this.toolStripPolygon = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripHighlighter = new System.Windows.Forms.ToolStripButton();
            this.toolStripFreehandHighlighter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripReferencedImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripText = new System.Windows.Forms.ToolStripButton();
            this.toolStripCallout = new System.Windows.Forms.ToolStripButton();
            this.toolStripNote = new System.Windows.Forms.ToolStripButton();
            this.toolStripRubberStamp = new System.Windows.Forms.ToolStripDropDownButton();
            this.cLASSIFIEDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cONFIDENTIALToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dRAFTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iMPORTANTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tOPSECRETToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRedaction = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripPdfMarkup = new System.Windows.Forms.ToolStripButton();
            this.toolStripPdfLine = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.PDFHighlightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PDFSquigglyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PDFStrikeoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PDFUnderlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSelection = new System.Windows.Forms.ToolStripButton();
            this.toolStripPointer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripUndo = new System.Windows.Forms.ToolStripButton();
            this.toolStripRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripCut = new System.Windows.Forms.ToolStripButton();
            this.toolStripCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitThumbSize = new System.Windows.Forms.ToolStripSplitButton();
            this.smallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.largeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.borderColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fillColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.toolStripAnnotations.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitMain);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(795, 570);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(795, 595);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripAnnotations);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.ataThumbPage);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.ataAnno);
            this.splitMain.Size = new System.Drawing.Size(795, 570);
            this.splitMain.SplitterDistance = 234;
            this.splitMain.TabIndex = 3;
            this.splitMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitMain_SplitterMoved);
            // 
            // ataThumbPage
            // 
            this.ataThumbPage.AutoDragDrop = true;
            this.ataThumbPage.BackColor = System.Drawing.SystemColors.Window;
            this.ataThumbPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ataThumbPage.DragSelectionColor = System.Drawing.Color.Red;
            this.ataThumbPage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ataThumbPage.HighlightBackgroundColor = System.Drawing.SystemColors.Highlight;
            this.ataThumbPage.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
            this.ataThumbPage.LoadErrorMessage = "";
            this.ataThumbPage.Location = new System.Drawing.Point(0, 0);
            this.ataThumbPage.Margins = new Atalasoft.Imaging.WinControls.Margin(4, 4, 4, 4);
            this.ataThumbPage.Name = "ataThumbPage";
            this.ataThumbPage.SelectionMode = Atalasoft.Imaging.WinControls.ThumbnailSelectionMode.SingleSelect;
            this.ataThumbPage.SelectionRectangleBackColor = System.Drawing.Color.Transparent;
            this.ataThumbPage.SelectionRectangleDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.ataThumbPage.SelectionRectangleLineColor = System.Drawing.Color.Black;
            this.ataThumbPage.Size = new System.Drawing.Size(234, 570);
            this.ataThumbPage.TabIndex = 1;
            this.ataThumbPage.ThumbnailBackground = null;
            this.ataThumbPage.ThumbnailOffset = new System.Drawing.Point(0, 0);
            this.ataThumbPage.ThumbnailSize = new System.Drawing.Size(100, 100);
            this.ataThumbPage.SelectedIndexChanged += new System.EventHandler(this.ataThumbPage_SelectedIndexChanged);
            this.ataThumbPage.ThumbnailDrop += new Atalasoft.Imaging.WinControls.ThumbnailDropEventHandler(this.ataThumbPage_DragDrop);
            this.ataThumbPage.ThumbnailCreated += new Atalasoft.Imaging.WinControls.ThumbnailEventHandler(this.ataThumbPage_ThumbnailCreated);
            this.ataThumbPage.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ataThumbPage_ItemDrag);
            this.ataThumbPage.Click += new System.EventHandler(this.ataThumbPage_Click);
            // 
            // ataAnno
            // 
            this.ataAnno.AntialiasDisplay = Atalasoft.Imaging.WinControls.AntialiasDisplayMode.ReductionOnly;
            this.ataAnno.DefaultSecurity = null;
            this.ataAnno.DisplayProfile = null;
            this.ataAnno.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ataAnno.Location = new System.Drawing.Point(0, 0);
            this.ataAnno.Magnifier.BackColor = System.Drawing.Color.White;
            this.ataAnno.Magnifier.BorderColor = System.Drawing.Color.Black;
            this.ataAnno.Magnifier.Size = new System.Drawing.Size(100, 100);
            this.ataAnno.Name = "ataAnno";
            this.ataAnno.OutputProfile = null;
            this.ataAnno.RotationSnapInterval = 0F;
            this.ataAnno.RotationSnapThreshold = 0F;
            this.ataAnno.Selection = null;
            this.ataAnno.Size = new System.Drawing.Size(557, 570);
            this.ataAnno.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.ataAnno.TabIndex = 2;
            this.ataAnno.ToolTip = null;
            this.ataAnno.UndoManager.Levels = 0;
            this.ataAnno.AnnotationCreated += new Atalasoft.Annotate.AnnotationEventHandler(this.ataAnno_AnnotationCreated);
            this.ataAnno.AnnotationMoved += new Atalasoft.Annotate.AnnotationEventHandler(this.ataAnno_AnnotationMoved);
            this.ataAnno.AnnotationResized += new Atalasoft.Annotate.AnnotationEventHandler(this.ataAnno_AnnotationResized);
            this.ataAnno.AnnotationRotated += new Atalasoft.Annotate.AnnotationEventHandler(this.ataAnno_AnnotationRotated);
            this.ataAnno.AnnotationClicked += new Atalasoft.Annotate.AnnotationEventHandler(this.ataAnno_AnnotationClicked);
            this.ataAnno.Click += new System.EventHandler(this.ataAnno_Click);
            this.ataAnno.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ataAnno_KeyDown);
            this.ataAnno.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ataAnno_KeyUp);
            this.ataAnno.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ataAnno_MouseDown);
            this.ataAnno.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ataAnno_MouseUp);
            this.ataAnno.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ataAnno_MouseWheel);
            // 
            // toolStripAnnotations
            // 
            this.toolStripAnnotations.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripAnnotations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSave,
            this.toolStripSeparator3,
            this.toolStripRectangle,
            this.toolStripEllipse,
            this.toolStripLine,
            this.toolStripLines,
            this.toolStripFreehand,
            this.toolStripPolygon,
            this.toolStripSeparator6,
            this.toolStripHighlighter,
            this.toolStripFreehandHighlighter,
            this.toolStripSeparator7,
            this.toolStripImage,
            this.toolStripReferencedImage,
            this.toolStripSeparator8,
            this.toolStripText,
            this.toolStripCallout,
            this.toolStripNote,
            this.toolStripRubberStamp,
            this.toolStripRedaction,
            this.toolStripSeparator2,
            this.toolStripPdfLine,
            this.toolStripPdfMarkup,
            this.toolStripDropDownButton1,
            this.toolStripSeparator5,
            this.toolStripSelection,
            this.toolStripPointer,
            this.toolStripSeparator1,
            this.toolStripUndo,
            this.toolStripRedo,
            this.toolStripSeparator4,
            this.toolStripCut,
            this.toolStripCopy,
            this.toolStripPaste,
            this.toolStripRemove,
            this.toolStripSeparator9,
            this.toolStripSplitThumbSize});
            this.toolStripAnnotations.Location = new System.Drawing.Point(3, 0);
            this.toolStripAnnotations.Name = "toolStripAnnotations";
            this.toolStripAnnotations.Size = new System.Drawing.Size(730, 25);
            this.toolStripAnnotations.TabIndex = 3;
            this.toolStripAnnotations.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripAnnotations_ItemClicked);
            // 
            // toolStripSave
            // 
            this.toolStripSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSave.Image = global::Simple.FileEditor.Client.Properties.Resources.Save;
            this.toolStripSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSave.Name = "toolStripSave";
            this.toolStripSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripSave.Text = "Save";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripRectangle
            // 
            this.toolStripRectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRectangle.Name = "toolStripRectangle";
            this.toolStripRectangle.Size = new System.Drawing.Size(23, 22);
            this.toolStripRectangle.Text = "Rectangle";
            // 
            // toolStripEllipse
            // 
            this.toolStripEllipse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripEllipse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripEllipse.Name = "toolStripEllipse";
            this.toolStripEllipse.Size = new System.Drawing.Size(23, 22);
            this.toolStripEllipse.Text = "Ellipse";
            // 
            // toolStripLine
            // 
            this.toolStripLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLine.Name = "toolStripLine";
            this.toolStripLine.Size = new System.Drawing.Size(23, 22);
            this.toolStripLine.Text = "Single Line";
            // 
            // toolStripLines
            // 
            this.toolStripLines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripLines.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLines.Name = "toolStripLines";
            this.toolStripLines.Size = new System.Drawing.Size(23, 22);
            this.toolStripLines.Text = "Connected Lines";
            // 
            // toolStripFreehand
            // 
            this.toolStripFreehand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripFreehand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripFreehand.Name = "toolStripFreehand";
            this.toolStripFreehand.Size = new System.Drawing.Size(23, 22);
            this.toolStripFreehand.Text = "Freehand";
            // 
            // toolStripPolygon
            // 
            this.toolStripPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPolygon.Name = "toolStripPolygon";
            this.toolStripPolygon.Size = new System.Drawing.Size(23, 22);
            this.toolStripPolygon.Text = "Polygon";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripHighlighter
            // 
            this.toolStripHighlighter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripHighlighter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripHighlighter.Name = "toolStripHighlighter";
            this.toolStripHighlighter.Size = new System.Drawing.Size(23, 22);
            this.toolStripHighlighter.Text = "Highlighter";
            // 
            // toolStripFreehandHighlighter
            // 
            this.toolStripFreehandHighlighter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripFreehandHighlighter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripFreehandHighlighter.Name = "toolStripFreehandHighlighter";
            this.toolStripFreehandHighlighter.Size = new System.Drawing.Size(23, 22);
            this.toolStripFreehandHighlighter.Text = "Freehand Highlighter";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripImage
            // 
            this.toolStripImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripImage.Name = "toolStripImage";
            this.toolStripImage.Size = new System.Drawing.Size(23, 22);
            this.toolStripImage.Text = "Embedded Image";
            // 
            // toolStripReferencedImage
            // 
            this.toolStripReferencedImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripReferencedImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripReferencedImage.Name = "toolStripReferencedImage";
            this.toolStripReferencedImage.Size = new System.Drawing.Size(23, 22);
            this.toolStripReferencedImage.Text = "Referenced Image";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripText
            // 
            this.toolStripText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripText.Name = "toolStripText";
            this.toolStripText.Size = new System.Drawing.Size(23, 22);
            this.toolStripText.Text = "Text";
            // 
            // toolStripCallout
            // 
            this.toolStripCallout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCallout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCallout.Name = "toolStripCallout";
            this.toolStripCallout.Size = new System.Drawing.Size(23, 22);
            this.toolStripCallout.Text = "Callout";
            // 
            // toolStripNote
            // 
            this.toolStripNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNote.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripNote.Name = "toolStripNote";
            this.toolStripNote.Size = new System.Drawing.Size(23, 22);
            this.toolStripNote.Text = "Sticky Note";
            // 
            // toolStripRubberStamp
            // 
            this.toolStripRubberStamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRubberStamp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cLASSIFIEDToolStripMenuItem,
            this.cONFIDENTIALToolStripMenuItem,
            this.dRAFTToolStripMenuItem,
            this.iMPORTANTToolStripMenuItem,
            this.tOPSECRETToolStripMenuItem});
            this.toolStripRubberStamp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRubberStamp.Name = "toolStripRubberStamp";
            this.toolStripRubberStamp.Size = new System.Drawing.Size(13, 22);
            this.toolStripRubberStamp.Text = "Rubber Stamp";
            this.toolStripRubberStamp.Click += new System.EventHandler(this.RubberStampTool_Click);
            // 
            // cLASSIFIEDToolStripMenuItem
            // 
            this.cLASSIFIEDToolStripMenuItem.Name = "cLASSIFIEDToolStripMenuItem";
            this.cLASSIFIEDToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.cLASSIFIEDToolStripMenuItem.Text = "CLASSIFIED";
            this.cLASSIFIEDToolStripMenuItem.Click += new System.EventHandler(this.RubberStampTool_Click);
            // 
            // cONFIDENTIALToolStripMenuItem
            // 
            this.cONFIDENTIALToolStripMenuItem.Name = "cONFIDENTIALToolStripMenuItem";
            this.cONFIDENTIALToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.cONFIDENTIALToolStripMenuItem.Text = "CONFIDENTIAL";
            this.cONFIDENTIALToolStripMenuItem.Click += new System.EventHandler(this.RubberStampTool_Click);
            // 
            // dRAFTToolStripMenuItem
            // 
            this.dRAFTToolStripMenuItem.Name = "dRAFTToolStripMenuItem";
            this.dRAFTToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.dRAFTToolStripMenuItem.Text = "DRAFT";
            this.dRAFTToolStripMenuItem.Click += new System.EventHandler(this.RubberStampTool_Click);
            // 
            // iMPORTANTToolStripMenuItem
            // 
            this.iMPORTANTToolStripMenuItem.Name = "iMPORTANTToolStripMenuItem";
            this.iMPORTANTToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.iMPORTANTToolStripMenuItem.Text = "IMPORTANT";
            this.iMPORTANTToolStripMenuItem.Click += new System.EventHandler(this.RubberStampTool_Click);
            // 
            // tOPSECRETToolStripMenuItem
            // 
            this.tOPSECRETToolStripMenuItem.Name = "tOPSECRETToolStripMenuItem";
            this.tOPSECRETToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.tOPSECRETToolStripMenuItem.Text = "TOP SECRET";
            this.tOPSECRETToolStripMenuItem.Click += new System.EventHandler(this.RubberStampTool_Click);
            // 
            // toolStripRedaction
            // 
            this.toolStripRedaction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRedaction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRedaction.Name = "toolStripRedaction";
            this.toolStripRedaction.Size = new System.Drawing.Size(23, 22);
            this.toolStripRedaction.Text = "Redaction";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripPdfMarkup
            // 
            this.toolStripPdfMarkup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPdfMarkup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPdfMarkup.Name = "toolStripPdfMarkup";
            this.toolStripPdfMarkup.Size = new System.Drawing.Size(23, 22);
            this.toolStripPdfMarkup.Text = "PDF Markup";
            this.toolStripPdfMarkup.Click += new System.EventHandler(this.menuAddPdfHighlighter_Click);
            // 
            // toolStripPdfLine
            // 
            this.toolStripPdfLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPdfLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPdfLine.Name = "toolStripPdfLine";
            this.toolStripPdfLine.Size = new System.Drawing.Size(23, 22);
            this.toolStripPdfLine.Text = "PDF Line";
            this.toolStripPdfLine.Click += new System.EventHandler(this.menuAddPdfLine_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PDFHighlightToolStripMenuItem,
            this.PDFSquigglyToolStripMenuItem,
            this.PDFStrikeoutToolStripMenuItem,
            this.PDFUnderlineToolStripMenuItem});
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(13, 22);
            this.toolStripDropDownButton1.Text = "Rubber Stamp";
            // 
            // PDFHighlightToolStripMenuItem
            // 
            this.PDFHighlightToolStripMenuItem.Name = "PDFHighlightToolStripMenuItem";
            this.PDFHighlightToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.PDFHighlightToolStripMenuItem.Text = "Highlight";
            this.PDFHighlightToolStripMenuItem.Click += new System.EventHandler(this.menuAddPdfHighlighter_Click);
            // 
            // PDFSquigglyToolStripMenuItem
            // 
            this.PDFSquigglyToolStripMenuItem.Name = "PDFSquigglyToolStripMenuItem";
            this.PDFSquigglyToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.PDFSquigglyToolStripMenuItem.Text = "Squiggly";
            this.PDFSquigglyToolStripMenuItem.Click += new System.EventHandler(this.menuAddPdfSquiggly_Click);
            // 
            // PDFStrikeoutToolStripMenuItem
            // 
            this.PDFStrikeoutToolStripMenuItem.Name = "PDFStrikeoutToolStripMenuItem";
            this.PDFStrikeoutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.PDFStrikeoutToolStripMenuItem.Text = "Strikeout";
            this.PDFStrikeoutToolStripMenuItem.Click += new System.EventHandler(this.menuAddPdfStrikeout_Click);
            // 
            // PDFUnderlineToolStripMenuItem
            // 
            this.PDFUnderlineToolStripMenuItem.Name = "PDFUnderlineToolStripMenuItem";
            this.PDFUnderlineToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.PDFUnderlineToolStripMenuItem.Text = "Underline";
            this.PDFUnderlineToolStripMenuItem.Click += new System.EventHandler(this.menuAddPdfUnderline_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSelection
            // 
            this.toolStripSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSelection.Image = global::Simple.FileEditor.Client.Properties.Resources.RectangleSelection;
            this.toolStripSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSelection.Name = "toolStripSelection";
            this.toolStripSelection.Size = new System.Drawing.Size(23, 22);
            this.toolStripSelection.Text = "Selection Tool";
            // 
            // toolStripPointer
            // 
            this.toolStripPointer.Checked = true;
            this.toolStripPointer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripPointer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPointer.Image = global::Simple.FileEditor.Client.Properties.Resources.ControlInteractive;
            this.toolStripPointer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPointer.Name = "toolStripPointer";
            this.toolStripPointer.Size = new System.Drawing.Size(23, 22);
            this.toolStripPointer.Text = "Pointer";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripUndo
            // 
            this.toolStripUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripUndo.Image = global::Simple.FileEditor.Client.Properties.Resources.Undo;
            this.toolStripUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripUndo.Name = "toolStripUndo";
            this.toolStripUndo.Size = new System.Drawing.Size(23, 22);
            this.toolStripUndo.Text = "Undo";
            // 
            // toolStripRedo
            // 
            this.toolStripRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRedo.Image = global::Simple.FileEditor.Client.Properties.Resources.Redo;
            this.toolStripRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRedo.Name = "toolStripRedo";
            this.toolStripRedo.Size = new System.Drawing.Size(23, 22);
            this.toolStripRedo.Text = "Redo";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripCut
            // 
            this.toolStripCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCut.Image = global::Simple.FileEditor.Client.Properties.Resources.Cut;
            this.toolStripCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCut.Name = "toolStripCut";
            this.toolStripCut.Size = new System.Drawing.Size(23, 22);
            this.toolStripCut.Text = "Cut";
            // 
            // toolStripCopy
            // 
            this.toolStripCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCopy.Image = global::Simple.FileEditor.Client.Properties.Resources.Copy;
            this.toolStripCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCopy.Name = "toolStripCopy";
            this.toolStripCopy.Size = new System.Drawing.Size(23, 22);
            this.toolStripCopy.Text = "Copy";
            // 
            // toolStripPaste
            // 
            this.toolStripPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPaste.Image = global::Simple.FileEditor.Client.Properties.Resources.Paste;
            this.toolStripPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPaste.Name = "toolStripPaste";
            this.toolStripPaste.Size = new System.Drawing.Size(23, 22);
            this.toolStripPaste.Text = "Paste";
            // 
            // toolStripRemove
            // 
            this.toolStripRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRemove.Image = global::Simple.FileEditor.Client.Properties.Resources.Remove_32;
            this.toolStripRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRemove.Name = "toolStripRemove";
            this.toolStripRemove.Size = new System.Drawing.Size(23, 22);
            this.toolStripRemove.Text = "Remove";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSplitThumbSize
            // 
            this.toolStripSplitThumbSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitThumbSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smallToolStripMenuItem,
            this.mediumToolStripMenuItem,
            this.largeToolStripMenuItem});
            this.toolStripSplitThumbSize.Image = global::Simple.FileEditor.Client.Properties.Resources.ThumbSize;
            this.toolStripSplitThumbSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitThumbSize.Name = "toolStripSplitThumbSize";
            this.toolStripSplitThumbSize.Size = new System.Drawing.Size(32, 22);
            this.toolStripSplitThumbSize.Text = "Thumbnail Size";
            // 
            // smallToolStripMenuItem
            // 
            this.smallToolStripMenuItem.Name = "smallToolStripMenuItem";
            this.smallToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.smallToolStripMenuItem.Text = "Small";
            this.smallToolStripMenuItem.Click += new System.EventHandler(this.smallToolStripMenuItem_Click);
            // 
            // mediumToolStripMenuItem
            // 
            this.mediumToolStripMenuItem.Name = "mediumToolStripMenuItem";
            this.mediumToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.mediumToolStripMenuItem.Text = "Medium";
            this.mediumToolStripMenuItem.Click += new System.EventHandler(this.mediumToolStripMenuItem_Click);
            // 
            // largeToolStripMenuItem
            // 
            this.largeToolStripMenuItem.Name = "largeToolStripMenuItem";
            this.largeToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.largeToolStripMenuItem.Text = "Large";
            this.largeToolStripMenuItem.Click += new System.EventHandler(this.largeToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.borderColorToolStripMenuItem,
            this.fillColorToolStripMenuItem,
            this.fontToolStripMenuItem,
            this.textColorToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(142, 92);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // borderColorToolStripMenuItem
            // 
            this.borderColorToolStripMenuItem.Name = "borderColorToolStripMenuItem";
            this.borderColorToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.borderColorToolStripMenuItem.Text = "Border Color";
            this.borderColorToolStripMenuItem.Click += new System.EventHandler(this.borderColorToolStripMenuItem_Click);
            // 
            // fillColorToolStripMenuItem
            // 
            this.fillColorToolStripMenuItem.Name = "fillColorToolStripMenuItem";
            this.fillColorToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.fillColorToolStripMenuItem.Text = "Fill Color";
            this.fillColorToolStripMenuItem.Click += new System.EventHandler(this.fillColorToolStripMenuItem_Click);
            // 
            // fontToolStripMenuItem
            // 
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.fontToolStripMenuItem.Text = "Font";
            this.fontToolStripMenuItem.Click += new System.EventHandler(this.fontToolStripMenuItem_Click);
            // 
            // textColorToolStripMenuItem
            // 
            this.textColorToolStripMenuItem.Name = "textColorToolStripMenuItem";
            this.textColorToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.textColorToolStripMenuItem.Text = "Text Color";
            this.textColorToolStripMenuItem.Click += new System.EventHandler(this.textColorToolStripMenuItem_Click);
            // 
            // AnnoViewer
            // 
            this.Controls.Add(this.toolStripContainer1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SimpleViewer";
            this.Size = new System.Drawing.Size(795, 595);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SimpleViewer_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SimpleViewer_KeyUp);
            this.MouseLeave += new System.EventHandler(this.SimpleViewer_MouseLeave);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.toolStripAnnotations.ResumeLayout(false);
            this.toolStripAnnotations.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStripAnnotations;
        private System.Windows.Forms.ToolStripButton toolStripRectangle;
        private System.Windows.Forms.ToolStripButton toolStripEllipse;
        private System.Windows.Forms.ToolStripButton toolStripLine;
        private System.Windows.Forms.ToolStripButton toolStripLines;
        private System.Windows.Forms.ToolStripButton toolStripFreehand;
        private System.Windows.Forms.ToolStripButton toolStripPolygon;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripHighlighter;
        private System.Windows.Forms.ToolStripButton toolStripFreehandHighlighter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolStripImage;
        private System.Windows.Forms.ToolStripButton toolStripReferencedImage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton toolStripText;
        private System.Windows.Forms.ToolStripButton toolStripCallout;
        private System.Windows.Forms.ToolStripButton toolStripNote;
        private System.Windows.Forms.ToolStripDropDownButton toolStripRubberStamp;
        private System.Windows.Forms.ToolStripMenuItem cLASSIFIEDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cONFIDENTIALToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dRAFTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem iMPORTANTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tOPSECRETToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripRedaction;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripUndo;
        private System.Windows.Forms.ToolStripButton toolStripRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripCut;
        private System.Windows.Forms.ToolStripButton toolStripCopy;
        private System.Windows.Forms.ToolStripButton toolStripPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripSelection;
        private System.Windows.Forms.ToolStripButton toolStripPointer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem borderColorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fillColorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textColorToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripPdfMarkup;
        private System.Windows.Forms.ToolStripButton toolStripPdfLine;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem PDFHighlightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PDFSquigglyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PDFStrikeoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PDFUnderlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripRemove;
        private System.Windows.Forms.SplitContainer splitMain;
        private Atalasoft.Imaging.WinControls.ThumbnailView ataThumbPage;
        private Atalasoft.Annotate.UI.AnnotateViewer ataAnno;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitThumbSize;
        private System.Windows.Forms.ToolStripMenuItem smallToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mediumToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem largeToolStripMenuItem;
    }
}
