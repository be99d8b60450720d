// Plain stand-in for the Atalasoft SDK's WinForms controls (Atalasoft.Imaging.WinControls): the image viewer holds and
// paints its image at its zoom, the thumbnail views hold their items (frame -1: one per page) and selection (a folder
// view lists the folder's files), and the print document prints its images. No thumbnail images are made, no mouse
// tools are drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.WinControls
{
    /// <summary>
    /// Each Thumbnail finds its view through Owner, which ThumbnailCollection sets when the item is
    /// added and clears when it is removed. A change of Selected calls back into the view's
    /// OnSelectedIndexChanged, which raises SelectedIndexChanged and repaints. SelectedItems,
    /// SelectedIndices and FocusedItem are worked out again from the items on every read.
    /// ImageViewer keeps a Bitmap copy of its AtalaImage to paint, and Fit works out the zoom and
    /// scroll size again whenever the image, zoom, zoom mode or control size changes.
    /// </summary>
    public enum AntialiasDisplayMode { ReductionOnly, Full }
    public enum AutoZoomMode { None, BestFit, FitToWidth }
    public enum MouseToolType { None, Selection }
    public enum ThumbnailSelectionMode { None, SingleSelect }
    public enum ThumbLoadMethod { Automatic, EnsureVisible, Immediate }
    public enum PrintScaleMode { ScaleToFit, ShrinkToFit }

    /// <summary>Shows one image, scaled by Zoom (or fitted to the control by AutoZoom).</summary>
    public class ImageViewer : ScrollableControl
    {
        AtalaImage _image;
        Bitmap _shown;
        double _zoom = 1;
        AutoZoomMode _autoZoom;
        MouseToolType _mouseTool;

        public ImageViewer() { DoubleBuffered = true; AutoScroll = true; }

        public AtalaImage Image
        {
            get { return _image; }
            set
            {
                if (AutoDispose && _image != null && _image != value) _image.Dispose();
                _image = value;
                if (_shown != null) _shown.Dispose();
                _shown = value == null ? null : value.ToBitmap();
                Fit();
            }
        }

        /// <summary>The images held: the one shown.</summary>
        public ImageCollection Images
        {
            get
            {
                var images = new ImageCollection();
                if (_image != null) images.Add(_image);
                return images;
            }
        }

        public double Zoom { get { return _zoom; } set { _zoom = value > 0 ? value : 1; Fit(); } }
        public AutoZoomMode AutoZoom { get { return _autoZoom; } set { _autoZoom = value; Fit(); } }
        public bool AutoDispose { get; set; }
        public bool MouseWheelScrolling { get; set; }
        public AntialiasDisplayMode AntialiasDisplay { get; set; }
        public SmoothingMode SmoothingMode { get; set; }
        public object DisplayProfile { get; set; }
        public object OutputProfile { get; set; }
        public Magnifier Magnifier { get; } = new Magnifier();
        public UndoCollection Undos { get; } = new UndoCollection();

        /// <summary>Null until the selection tool is first chosen.</summary>
        public Rubberband Selection { get; set; }

        public MouseToolType MouseTool
        {
            get { return _mouseTool; }
            set
            {
                _mouseTool = value;
                if (value == MouseToolType.Selection && Selection == null) Selection = new Rubberband();
            }
        }

        public void Open(string fileName, int frameIndex) { Image = new AtalaImage(fileName, frameIndex); }
        public void Open(string fileName, int frameIndex, bool reload) { Open(fileName, frameIndex); }
        public void Open(Stream stream, int frameIndex, bool reload) { Image = new AtalaImage(stream, frameIndex, null); }

        void Fit()
        {
            if (_image != null && _autoZoom != AutoZoomMode.None && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                double w = (double)ClientSize.Width / _image.Width;
                _zoom = _autoZoom == AutoZoomMode.FitToWidth ? w : Math.Min(w, (double)ClientSize.Height / _image.Height);
            }
            AutoScrollMinSize = _image == null ? Size.Empty : new Size((int)(_image.Width * _zoom), (int)(_image.Height * _zoom));
            Invalidate();
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); Fit(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_shown != null)
                e.Graphics.DrawImage(_shown, AutoScrollPosition.X, AutoScrollPosition.Y, (float)(_shown.Width * _zoom), (float)(_shown.Height * _zoom));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _shown != null) _shown.Dispose();
            base.Dispose(disposing);
        }
    }

    public class Magnifier
    {
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Size Size { get; set; }
    }

    public class RubberbandEventArgs : EventArgs { }
    public delegate void RubberbandEventHandler(object sender, RubberbandEventArgs e);

    /// <summary>The selection rectangle. Changed is raised by a mouse drag, which this stand-in has none of.</summary>
    public class Rubberband
    {
#pragma warning disable 67
        public event RubberbandEventHandler Changed;
#pragma warning restore 67
        public bool ClickLock { get; set; }
        public bool Visible { get; set; }
        public Rectangle Bounds { get; private set; }
        public void SetDisplayBounds(RectangleF bounds) { Bounds = Rectangle.Round(bounds); }
    }

    public class UndoCollection : Collection<object> { }

    public class Margin
    {
        /// <summary>
        /// The four margins are dropped in this stub, while the real Margin keeps its left, top,
        /// right and bottom values.
        /// </summary>
        public Margin(int left, int top, int right, int bottom) { }
    }

    public class Thumbnail
    {
        bool _selected;
        internal ThumbnailView Owner;

        public Thumbnail(string filePath, int frameIndex, string text, string toolTipText)
        {
            FilePath = filePath; FrameIndex = frameIndex; Text = text;
        }

        public string FilePath { get; }
        public int FrameIndex { get; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public AtalaImage Image { get; set; }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value) return;
                _selected = value;
                Owner?.OnSelectedIndexChanged(EventArgs.Empty);
            }
        }
    }

    public class ThumbnailCollection : IEnumerable
    {
        readonly List<Thumbnail> _items = new List<Thumbnail>();
        readonly ThumbnailView _owner;

        internal ThumbnailCollection(ThumbnailView owner) { _owner = owner; }

        public int Count { get { return _items.Count; } }
        public Thumbnail this[int index] { get { return _items[index]; } }
        internal IEnumerable<Thumbnail> All { get { return _items; } }

        public void Add(Thumbnail item) { item.Owner = _owner; _items.Add(item); _owner.Invalidate(); }
        public void Add(string filePath, int frameIndex, string text) { Add(filePath, frameIndex, text, ""); }

        /// <summary>Frame -1 adds one item per page of the file (frames 0..n-1).</summary>
        public void Add(string filePath, int frameIndex, string text, string toolTipText)
        {
            int first = frameIndex == -1 ? 0 : frameIndex;
            int last = frameIndex == -1 ? RegisteredDecoders.GetImageInfo(filePath).FrameCount - 1 : frameIndex;
            for (int i = first; i <= last; i++)
                Add(new Thumbnail(filePath, i, text, toolTipText));
        }
        public void Remove(Thumbnail item) { if (_items.Remove(item)) Removed(item); }
        public void RemoveAt(int index) { var item = _items[index]; _items.RemoveAt(index); Removed(item); }
        public void Clear() { var items = _items.ToArray(); _items.Clear(); foreach (var t in items) Removed(t); }
        public void Update(Thumbnail item, AtalaImage image) { item.Image = image; _owner.Invalidate(); }
        public void Reload() { _owner.Invalidate(); }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }

        void Removed(Thumbnail item)
        {
            bool wasSelected = item.Selected;
            item.Owner = null;
            if (wasSelected) _owner.OnSelectedIndexChanged(EventArgs.Empty);
            _owner.Invalidate();
        }
    }

    /// <summary>The selected items of a view, in item order.</summary>
    public class SelectedThumbnailCollection
    {
        readonly ThumbnailView _owner;

        internal SelectedThumbnailCollection(ThumbnailView owner) { _owner = owner; }

        Thumbnail[] Items { get { return _owner.Items.All.Where(t => t.Selected).ToArray(); } }
        public int Count { get { return Items.Length; } }
        public Thumbnail this[int index] { get { return Items[index]; } }
        public void Clear() { _owner.ClearSelection(); }
    }

    public class ThumbnailEventArgs : EventArgs
    {
        public Thumbnail Thumbnail { get; }
    }
    public delegate void ThumbnailEventHandler(object sender, ThumbnailEventArgs e);

    public class ThumbnailDropEventArgs : EventArgs
    {
        public int InsertIndex { get; }
    }
    public delegate void ThumbnailDropEventHandler(object sender, ThumbnailDropEventArgs e);

    /// <summary>Holds thumbnail items and their selection; draws their captions in a column.</summary>
    public class ThumbnailView : Control
    {
#pragma warning disable 67 // raised by mouse work, which this stand-in has none of
        public event ThumbnailDropEventHandler ThumbnailDrop;
        public event ThumbnailEventHandler ThumbnailCreated;
        public event ItemDragEventHandler ItemDrag;
#pragma warning restore 67
        public event EventHandler SelectedIndexChanged;

        public ThumbnailView()
        {
            Items = new ThumbnailCollection(this);
            SelectedItems = new SelectedThumbnailCollection(this);
        }

        public ThumbnailCollection Items { get; }
        public SelectedThumbnailCollection SelectedItems { get; }
        public int[] SelectedIndices { get { return Enumerable.Range(0, Items.Count).Where(i => Items[i].Selected).ToArray(); } }
        public Thumbnail FocusedItem { get { return Items.All.FirstOrDefault(t => t.Selected); } }

        public bool AutoDragDrop { get; set; }
        public Color DragSelectionColor { get; set; }
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightTextColor { get; set; }
        public string LoadErrorMessage { get; set; }
        public Margin Margins { get; set; }
        public ThumbnailSelectionMode SelectionMode { get; set; }
        public Color SelectionRectangleBackColor { get; set; }
        public DashStyle SelectionRectangleDashStyle { get; set; }
        public Color SelectionRectangleLineColor { get; set; }
        public AtalaImage ThumbnailBackground { get; set; }
        public Point ThumbnailOffset { get; set; }
        public Size ThumbnailSize { get; set; } = new Size(100, 100);
        public ThumbLoadMethod LoadMethod { get; set; }

        /// <summary>
        /// Here an item counts as visible whenever it belongs to this view, whatever the scroll
        /// position, while the real view reports whether the item is on screen.
        /// </summary>
        public bool IsVisible(Thumbnail item) { return item.Owner == this; }
        /// <summary>
        /// This stub only repaints and scrolls nothing, while the real view scrolls the item into
        /// sight.
        /// </summary>
        public void ScrollTo(Thumbnail item) { Invalidate(); }
        public void SelectAll() { foreach (var t in Items.All) t.Selected = true; }
        public void ClearSelection() { foreach (var t in Items.All) t.Selected = false; }

        internal protected virtual void OnSelectedIndexChanged(EventArgs e) { SelectedIndexChanged?.Invoke(this, e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = 0;
            foreach (var t in Items.All)
            {
                var row = new Rectangle(0, y, ClientSize.Width, Font.Height + 4);
                if (t.Selected) e.Graphics.FillRectangle(SystemBrushes.Highlight, row);
                TextRenderer.DrawText(e.Graphics, t.Text, Font, row, t.Selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.Left);
                y += row.Height;
            }
        }
    }

    /// <summary>A thumbnail view of one folder: setting ImageFolder lists its files that match ExtensionFilter.</summary>
    public class FolderThumbnailView : ThumbnailView
    {
        string _folder = string.Empty;

        /// <summary>
        /// This is ignored here, because ImageFolder always lists the folder at once on the calling
        /// thread, while the real view loads in the background when this is true.
        /// </summary>
        public bool Asynchronous { get; set; }
        public string ExtensionFilter { get; set; } = "*.*";

        public string ImageFolder
        {
            get { return _folder; }
            set
            {
                _folder = value ?? string.Empty;
                Items.Clear();
                if (!Directory.Exists(_folder)) return;
                var files = ExtensionFilter.Split(';').SelectMany(p => Directory.GetFiles(_folder, p.Trim())).Distinct().OrderBy(f => f);
                foreach (string f in files) Items.Add(f, 0, Path.GetFileName(f), f);
            }
        }
    }

    public class PrintImageEventArgs : EventArgs
    {
        public PrintImageEventArgs(int imageIndex, AtalaImage image, bool hasMorePages) { ImageIndex = imageIndex; Image = image; HasMorePages = hasMorePages; }
        public int ImageIndex { get; }
        public AtalaImage Image { get; set; }
        public bool HasMorePages { get; set; }
    }
    public delegate void PrintImageEventHandler(object sender, PrintImageEventArgs e);

    /// <summary>Prints its images one a page, or the images a GetImage handler supplies.</summary>
    public class ImagePrintDocument : PrintDocument
    {
        readonly List<AtalaImage> _images = new List<AtalaImage>();
        int _index;

        public ImagePrintDocument(AtalaImage image) { if (image != null) _images.Add(image); }
        public ImagePrintDocument(ImageCollection images) { SetImagesFromImageCollection(images); }

        public event PrintImageEventHandler GetImage;
        public PrintScaleMode ScaleMode { get; set; }

        public void SetImagesFromImageCollection(ImageCollection images)
        {
            _images.Clear();
            foreach (AtalaImage image in images) _images.Add(image);
        }

        protected override void OnBeginPrint(PrintEventArgs e) { _index = 0; base.OnBeginPrint(e); }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            var args = new PrintImageEventArgs(_index, _index < _images.Count ? _images[_index] : null, _index + 1 < _images.Count);
            GetImage?.Invoke(this, args);
            if (args.Image != null)
            {
                using (Bitmap bmp = args.Image.ToBitmap())
                {
                    // Page units are hundredths of an inch.
                    RectangleF area = e.MarginBounds;
                    Dpi dpi = args.Image.Resolution;
                    float w = bmp.Width * 100f / (dpi.X > 0 ? dpi.X : 96f), h = bmp.Height * 100f / (dpi.Y > 0 ? dpi.Y : 96f);
                    float scale = Math.Min(area.Width / w, area.Height / h);
                    if (ScaleMode == PrintScaleMode.ShrinkToFit) scale = Math.Min(scale, 1f);
                    e.Graphics.DrawImage(bmp, area.X, area.Y, w * scale, h * scale);
                }
            }
            e.HasMorePages = args.HasMorePages;
            _index++;
            base.OnPrintPage(e);
        }
    }
}
