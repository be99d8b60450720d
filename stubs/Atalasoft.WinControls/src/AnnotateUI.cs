// Plain stand-in for the Atalasoft SDK's WinForms annotation UI (Atalasoft.Annotate.UI, the UI types of
// Atalasoft.Annotate.Pdf, Atalasoft.Annotate.Icons): the annotation viewer is an image viewer whose controller holds
// layers of annotations, each holding its data. Annotations are added, selected and removed here; there is no undo
// and no clipboard, and they are not drawn, burned in or read from or written to any format. The icons are blank.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Atalasoft.Annotate.UI;
using Atalasoft.Imaging;
using Atalasoft.Imaging.WinControls;
using Atalasoft.Utils.Geometry;

namespace Atalasoft.Annotate
{
    public class AnnotationEventArgs : EventArgs
    {
        public AnnotationEventArgs(AnnotationUI annotation) { Annotation = annotation; }
        public AnnotationUI Annotation { get; }
    }
    public delegate void AnnotationEventHandler(object sender, AnnotationEventArgs e);

    /// <summary>The undo list: this stand-in records no steps, so there is never one to undo or redo.</summary>
    public class UndoManager
    {
#pragma warning disable 67 // raised when steps are recorded, which this stand-in has none of
        public event EventHandler UndoListChanged;
#pragma warning restore 67
        public int Levels { get; set; }
        public int UndoCount { get { return 0; } }
        public int RedoCount { get { return 0; } }
        public void Undo() { }
        public void Redo() { }
        public void Clear() { }
    }
}

namespace Atalasoft.Annotate.UI
{
    /// <summary>An annotation: its data, place and size.</summary>
    public class AnnotationUI
    {
        internal LayerAnnotation Parent;

        protected AnnotationUI() : this(new AnnotationData()) { }
        internal AnnotationUI(AnnotationData data) { Data = data; }

        public AnnotationData Data { get; private set; }
        public RectangleF Bounds { get { return new RectangleF(Data.Location, Data.Size); } }
        public PointF Location { get { return Data.Location; } set { Data.Location = value; } }
        public SizeF Size { get { return Data.Size; } set { Data.Size = value; } }
        public bool Selected { get; set; }
        public ContextMenuStrip ContextMenuStrip { get; set; }

        public void Remove() { Parent?.Items.Remove(this); }

        internal AnnotationUI Duplicate()
        {
            var copy = (AnnotationUI)MemberwiseClone();
            copy.Data = new AnnotationData { Name = Data.Name, Location = Data.Location, Size = Data.Size };
            copy.Parent = null;
            copy.Selected = false;
            return copy;
        }
    }

    public class AnnotationUICollection : Collection<AnnotationUI>
    {
        readonly LayerAnnotation _owner;
        internal AnnotationUICollection(LayerAnnotation owner) { _owner = owner; }
        protected override void InsertItem(int index, AnnotationUI item) { item.Parent = _owner; base.InsertItem(index, item); }
        protected override void SetItem(int index, AnnotationUI item) { item.Parent = _owner; base.SetItem(index, item); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); }
        protected override void ClearItems() { foreach (AnnotationUI a in this) a.Parent = null; base.ClearItems(); }
    }

    /// <summary>Makes annotations from data; every kind becomes a plain AnnotationUI here.</summary>
    public class AnnotationUIFactoryCollection { }

    /// <summary>A layer: its annotations, and their data as LayerData.</summary>
    public class LayerAnnotation : AnnotationUI
    {
        public LayerAnnotation() : this(new LayerData()) { }
        public LayerAnnotation(LayerData data) : base(data) { Items = new AnnotationUICollection(this); }

        public AnnotationUICollection Items { get; }

        public new LayerData Data
        {
            get
            {
                var data = (LayerData)base.Data;
                data.Items.Clear();
                foreach (AnnotationUI a in Items) data.Items.Add(a is LayerAnnotation ? ((LayerAnnotation)a).Data : a.Data);
                return data;
            }
        }

        public void CreateAnnotationUIObjects(AnnotationUIFactoryCollection factories)
        {
            foreach (AnnotationData d in ((LayerData)base.Data).Items.ToList())
                Items.Add(d is LayerData ? new LayerAnnotation((LayerData)d) : new AnnotationUI(d));
        }
    }

    public class LayerCollection : Collection<LayerAnnotation> { }

    public class RectangleAnnotation : AnnotationUI
    {
        public AnnotationBrush Fill { get; set; }
        public AnnotationPen Outline { get; set; }
        public bool Translucent { get; set; }
    }

    public class TextAnnotation : AnnotationUI
    {
        public AnnotationFont Font { get; set; }
        public AnnotationBrush FontBrush { get; set; }
        public AnnotationBrush Fill { get; set; }
        public AnnotationPen Outline { get; set; }
        public bool EditMode { get; set; }
    }

    public class CalloutAnnotation : AnnotationUI
    {
        public AnnotationFont Font { get; set; }
        public AnnotationBrush FontBrush { get; set; }
        public AnnotationBrush Fill { get; set; }
        public AnnotationPen Outline { get; set; }
        public bool EditMode { get; set; }
    }

    public class RubberStampAnnotation : AnnotationUI
    {
        public string Text { get; set; }
        public AnnotationFont Font { get; set; }
        public AnnotationBrush FontBrush { get; set; }
        public AnnotationBrush Fill { get; set; }
        public AnnotationPen Outline { get; set; }
    }

    public class EmbeddedImageAnnotation : AnnotationUI
    {
        public AnnotationImage Image { get; set; }
    }

    public class ReferencedImageAnnotation : AnnotationUI
    {
        public string FileName { get; set; }
    }

    /// <summary>The annotations of a viewer: layers, selection, clipboard and creation.</summary>
    public class AnnotationController
    {
        internal Action<AnnotationUI> Created;

        internal AnnotationController(UndoManager undoManager) { UndoManager = undoManager; }

        public bool ClipToDocument { get; set; }
        public UndoManager UndoManager { get; }
        public LayerCollection Layers { get; } = new LayerCollection();

        /// <summary>The first layer; one is added when there is none.</summary>
        public LayerAnnotation CurrentLayer
        {
            get
            {
                if (Layers.Count == 0) Layers.Add(new LayerAnnotation());
                return Layers[0];
            }
        }

        IEnumerable<AnnotationUI> All { get { return Layers.SelectMany(l => l.Items); } }
        public AnnotationUI[] SelectedAnnotations { get { return All.Where(a => a.Selected).ToArray(); } }
        public AnnotationUI ActiveAnnotation { get { return All.FirstOrDefault(a => a.Selected); } }

        public int CountAnnotations(LayerAnnotation layer) { return layer.Items.Count; }

        /// <summary>No format is read here: the layer stays as it is.</summary>
        public void Load(byte[] data, LayerAnnotation layer, AnnotationDataFormat format) { }

        /// <summary>No format is written here: the data is empty.</summary>
        public byte[] Save(LayerAnnotation layer, object formatter) { return new byte[0]; }

        public void CreateAnnotation(AnnotationUI annotation) { CreateAnnotation(annotation, CreateAnnotationMode.LeftDown); }

        /// <summary>Adds the annotation to the current layer at once (there is no mouse to draw it with).</summary>
        public void CreateAnnotation(AnnotationUI annotation, CreateAnnotationMode mode)
        {
            CurrentLayer.Items.Add(annotation);
            Created?.Invoke(annotation);
        }

        public void SelectFromBounds(RectangleF bounds, bool append)
        {
            if (!append) ClearSelection();
            foreach (AnnotationUI a in All.Where(a => bounds.IntersectsWith(a.Bounds))) a.Selected = true;
        }

        public void ClearSelection() { foreach (AnnotationUI a in All) a.Selected = false; }
        /// <summary>There is no annotation clipboard here: nothing is copied, so nothing can be pasted.</summary>
        public bool CanPaste() { return false; }
        public void Copy() { }
        public void Cut() { }
        public void Paste() { }
    }

    /// <summary>An image viewer with a layer of annotations over the image.</summary>
    public class AnnotateViewer : ImageViewer
    {
        public AnnotateViewer()
        {
            UndoManager = new UndoManager();
            Annotations = new AnnotationController(UndoManager) { Created = a => AnnotationCreated?.Invoke(this, new AnnotationEventArgs(a)) };
        }

#pragma warning disable 67 // raised by mouse work, which this stand-in has none of
        public event AnnotationEventHandler AnnotationClicked;
        public event AnnotationEventHandler AnnotationMoved;
        public event AnnotationEventHandler AnnotationResized;
        public event AnnotationEventHandler AnnotationRotated;
#pragma warning restore 67
        public event AnnotationEventHandler AnnotationCreated;

        public AnnotationController Annotations { get; }
        public UndoManager UndoManager { get; }
        public Collection<object> DataImporters { get; } = new Collection<object>();
        public object DefaultSecurity { get; set; }
        public AnnotateInteractMode InteractMode { get; set; }
        public float RotationSnapInterval { get; set; }
        public float RotationSnapThreshold { get; set; }
        public ToolTip ToolTip { get; set; }
        public AnnotationUnit Units { get { return AnnotationUnit.Pixel; } }
        public Dpi Resolution { get { return Image != null ? Image.Resolution : new Dpi(96, 96, ResolutionUnit.DotsPerInch); } }

        /// <summary>Burning draws the annotations into the image; nothing is drawn here.</summary>
        public void Burn() { }
    }
}

namespace Atalasoft.Annotate.Pdf
{
    public class PdfMarkupAnnotation : AnnotationUI
    {
        /// <summary>
        /// The data argument is dropped, so the annotation starts with empty AnnotationData; the
        /// SDK's class takes its annotation data from this argument.
        /// </summary>
        public PdfMarkupAnnotation(object data, PdfMarkupType markupType) { MarkupType = markupType; }

        public PdfMarkupType MarkupType { get; }
        public Collection<QuadrilateralF> Quadrilaterals { get; private set; } = new Collection<QuadrilateralF>();
        public AnnotationBrush Fill { get; set; }
        public AnnotationPen Outline { get; set; }
        public float SquigglyHeight { get; set; }

        public PdfMarkupAnnotation Clone()
        {
            var copy = (PdfMarkupAnnotation)Duplicate();
            copy.Quadrilaterals = new Collection<QuadrilateralF>(Quadrilaterals.ToList());
            return copy;
        }
    }

    public class PdfLineAnnotation : AnnotationUI
    {
        public AnnotationPen Outline { get; set; }
    }
}

namespace Atalasoft.Annotate.Icons
{
    public enum AnnotateIcon { Callout, Ellipse, Freehand, FreehandHighlighter, Highlighter, Image, Line, Lines, Note, PdfLine, PdfMarkup, Polygon, Rectangle, Redaction, ReferencedImage, StampTool, Text }
    public enum AnnotateIconSize { Small }

    public static class IconResource
    {
        /// <summary>A blank 16x16 icon.</summary>
        public static Image ExtractAnnotationIcon(AnnotateIcon icon, AnnotateIconSize size) { return new Bitmap(16, 16); }
    }
}
