// Plain stand-in for the Atalasoft SDK's WPF annotation viewer and annotations (Atalasoft.Annotate.Wpf,
// Atalasoft.Annotate.Wpf.Pdf): the viewer shows an AtalaImageViewer and holds layers of annotations, each annotation
// holding its area, fill and outline. Annotations are not drawn or burned in; no annotation format is read or written,
// so a page opens with one empty layer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Atalasoft.Annotate.Pdf;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Wpf;
using Atalasoft.Utils.Geometry;

namespace Atalasoft.Annotate.Wpf
{
    /// <summary>
    /// Every annotation finds its layer through Layer, which WpfAnnotationUICollection sets on
    /// insert and clears on remove or clear. Remove, ActiveAnnotation and CanPaste all read it, so
    /// a cut annotation (Layer null) is what Paste puts back, and opening an image calls Reset,
    /// which drops every layer and the active annotation.
    /// </summary>
    public enum WpfFreehandLineType { Bezier }

    /// <summary>An annotation: its fill, outline and the area it was made with.</summary>
    public class WpfAnnotationUI : FrameworkElement
    {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(AnnotationBrush), typeof(WpfAnnotationUI));
        public static readonly DependencyProperty OutlineProperty = DependencyProperty.Register("Outline", typeof(AnnotationPen), typeof(WpfAnnotationUI));

        internal WpfLayerAnnotation Layer;

        protected WpfAnnotationUI(Rect area, AnnotationBrush fill, AnnotationPen outline)
        {
            Area = area;
            if (fill != null) Fill = fill;
            if (outline != null) Outline = outline;
        }

        /// <summary>Place and size in image pixels.</summary>
        public Rect Area { get; set; }
        public AnnotationBrush Fill { get { return (AnnotationBrush)GetValue(FillProperty); } set { SetValue(FillProperty, value); } }
        public AnnotationPen Outline { get { return (AnnotationPen)GetValue(OutlineProperty); } set { SetValue(OutlineProperty, value); } }

        public virtual object CreateDataSnapshot()
        {
            Rect r = Area.IsEmpty ? new Rect() : Area;
            return new AnnotationData { Name = GetType().Name, Location = new System.Drawing.PointF((float)r.X, (float)r.Y), Size = new System.Drawing.SizeF((float)r.Width, (float)r.Height) };
        }

        public void Remove() { Layer?.Items.Remove(this); }

        protected static Rect Around(params Point[] points)
        {
            if (points == null || points.Length == 0) return Rect.Empty;
            var r = new Rect(points[0], points[0]);
            foreach (Point p in points) r.Union(p);
            return r;
        }
    }

    public class WpfAnnotationUICollection : Collection<WpfAnnotationUI>
    {
        readonly WpfLayerAnnotation _owner;
        internal WpfAnnotationUICollection(WpfLayerAnnotation owner) { _owner = owner; }
        protected override void InsertItem(int index, WpfAnnotationUI item) { item.Layer = _owner; base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { this[index].Layer = null; base.RemoveItem(index); }
        protected override void ClearItems() { foreach (WpfAnnotationUI a in this) a.Layer = null; base.ClearItems(); }
    }

    /// <summary>A layer: its annotations; its snapshot is a LayerData.</summary>
    public class WpfLayerAnnotation : WpfAnnotationUI
    {
        public WpfLayerAnnotation() : base(Rect.Empty, null, null) { Items = new WpfAnnotationUICollection(this); }

        public WpfAnnotationUICollection Items { get; }

        public override object CreateDataSnapshot()
        {
            var data = new LayerData { Name = GetType().Name };
            foreach (WpfAnnotationUI a in Items) data.Items.Add((AnnotationData)a.CreateDataSnapshot());
            return data;
        }
    }

    public class WpfLayerCollection : Collection<WpfLayerAnnotation> { }

    public class SelectedCollection : IEnumerable
    {
        readonly WpfAnnotationUI[] _items;
        internal SelectedCollection(IEnumerable<WpfAnnotationUI> items) { _items = items.ToArray(); }
        public int Count { get { return _items.Length; } }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>The annotations of a viewer. The annotation last made is the active, selected one.</summary>
    public class WpfAnnotationController
    {
        WpfAnnotationUI _active;
        WpfAnnotationUI[] _clip = new WpfAnnotationUI[0];

        public WpfLayerCollection Layers { get; } = new WpfLayerCollection();

        /// <summary>The first layer; one is added when there is none.</summary>
        public WpfLayerAnnotation CurrentLayer
        {
            get
            {
                if (Layers.Count == 0) Layers.Add(new WpfLayerAnnotation());
                return Layers[0];
            }
        }

        IEnumerable<WpfAnnotationUI> All { get { return Layers.SelectMany(l => l.Items); } }
        public WpfAnnotationUI ActiveAnnotation { get { return _active != null && _active.Layer != null && Layers.Contains(_active.Layer) ? _active : null; } }
        public SelectedCollection SelectedAnnotations { get { return new SelectedCollection(ActiveAnnotation == null ? new WpfAnnotationUI[0] : new[] { ActiveAnnotation }); } }
        public AnnotateInteractMode InteractMode { get; set; }
        public Visibility Visibility { get; set; }

        public int CountAnnotations() { return All.Count(); }

        /// <summary>Adds the annotation to the current layer at once (there is no mouse to draw it with).</summary>
        public void CreateAnnotation(WpfAnnotationUI annotation)
        {
            CurrentLayer.Items.Add(annotation);
            _active = annotation;
        }

        public void Copy() { _clip = SelectedAnnotations.Cast<WpfAnnotationUI>().ToArray(); }
        public void Cut() { Copy(); foreach (WpfAnnotationUI a in _clip) a.Remove(); }
        public bool CanPaste { get { return _clip.Any(a => a.Layer == null); } }

        /// <summary>Puts cut annotations back on the current layer; copies of annotations still on a page are not made.</summary>
        public void Paste()
        {
            foreach (WpfAnnotationUI a in _clip.Where(a => a.Layer == null)) CreateAnnotation(a);
            _clip = new WpfAnnotationUI[0];
        }

        /// <summary>No annotation format is written here.</summary>
        public void Save(string fileName, object formatter) { }

        /// <summary>No annotation format is read here.</summary>
        public void Load(string fileName, object formatter) { }

        internal void Reset()
        {
            Layers.Clear();
            Layers.Add(new WpfLayerAnnotation());
            _active = null;
        }
    }

    /// <summary>An image viewer with layers of annotations over its image.</summary>
    public class AtalaAnnotationViewer : Control
    {
        public AtalaAnnotationViewer()
        {
            AddVisualChild(ImageViewer);
            AddLogicalChild(ImageViewer);
        }

        public AtalaImageViewer ImageViewer { get; } = new AtalaImageViewer();
        public WpfAnnotationController Annotations { get; } = new WpfAnnotationController();

        public void Open(string fileName) { Open(fileName, 0); }
        public void Open(string fileName, int frameIndex) { ImageViewer.Image = new AtalaImage(fileName, frameIndex); Annotations.Reset(); }
        public void Open(Stream stream, int frameIndex) { ImageViewer.Open(stream, frameIndex); Annotations.Reset(); }
        public void Save(string fileName, ImageEncoder encoder) { ImageViewer.Save(fileName, encoder); }

        /// <summary>Burning draws the annotations into the image; nothing is drawn here.</summary>
        public void Burn() { }

        protected override int VisualChildrenCount { get { return 1; } }
        protected override Visual GetVisualChild(int index) { return ImageViewer; }
        protected override Size MeasureOverride(Size constraint) { ImageViewer.Measure(constraint); return ImageViewer.DesiredSize; }
        protected override Size ArrangeOverride(Size arrangeBounds) { ImageViewer.Arrange(new Rect(arrangeBounds)); return arrangeBounds; }
    }

    public class WpfRectangleAnnotation : WpfAnnotationUI
    {
        public WpfRectangleAnnotation(Rect bounds, AnnotationBrush fill, AnnotationPen outline) : base(bounds, fill, outline) { }
    }

    public class WpfEllipseAnnotation : WpfAnnotationUI
    {
        public WpfEllipseAnnotation(Rect bounds, AnnotationBrush fill, AnnotationPen outline) : base(bounds, fill, outline) { }
    }

    public class WpfLineAnnotation : WpfAnnotationUI
    {
        public WpfLineAnnotation(Point start, Point end, AnnotationPen outline) : base(Around(start, end), null, outline) { }
    }

    public class WpfLinesAnnotation : WpfAnnotationUI
    {
        public WpfLinesAnnotation(Point[] points, AnnotationPen outline) : base(Around(points), null, outline) { }
    }

    public class WpfPolygonAnnotation : WpfAnnotationUI
    {
        /// <summary>
        /// Only the bounding area of the points is kept here, and shadow and shadowOffset are
        /// dropped, while the real polygon keeps its points.
        /// </summary>
        public WpfPolygonAnnotation(Point[] points, AnnotationBrush fill, AnnotationPen outline, object shadow, Point shadowOffset) : base(Around(points), fill, outline) { }
    }

    public class WpfFreehandAnnotation : WpfAnnotationUI
    {
        public WpfFreehandAnnotation(AnnotationPen outline, WpfFreehandLineType lineType, bool closed) : base(Rect.Empty, null, outline) { }
        public AnnotationGripMode GripMode { get; set; }
    }

    public class WpfTextAnnotation : WpfAnnotationUI
    {
        /// <summary>
        /// The text, font and font brush are dropped and the area stays empty in this stub, while
        /// the real text annotation keeps and draws its text.
        /// </summary>
        public WpfTextAnnotation(string text, AnnotationFont font, AnnotationBrush fontBrush, AnnotationBrush fill, AnnotationPen outline) : base(Rect.Empty, fill, outline) { }
        public AnnotationBrush Shadow { get; set; }
        public Point ShadowOffset { get; set; }
        public bool CanEditMirrored { get; set; }
        public bool CanEditRotated { get; set; }
    }

    public class WpfCalloutAnnotation : WpfAnnotationUI
    {
        public WpfCalloutAnnotation(string text, AnnotationFont font, AnnotationBrush fontBrush, AnnotationPen outline, int margin, AnnotationBrush fill, AnnotationPen leader) : base(Rect.Empty, fill, outline)
        {
            Leader = leader;
        }
        public AnnotationPen Leader { get; }
        public bool CanEditMirrored { get; set; }
        public bool CanEditRotated { get; set; }
    }

    public class WpfRubberStampAnnotation : WpfAnnotationUI
    {
        public WpfRubberStampAnnotation(string text, AnnotationFont font, AnnotationBrush fontBrush, AnnotationBrush fill, AnnotationPen outline, int cornerRadius, int margin) : base(Rect.Empty, fill, outline) { }
    }

    public class WpfEmbeddedImageAnnotation : WpfAnnotationUI
    {
        public WpfEmbeddedImageAnnotation(AnnotationImage image, Point location, object shadow, Point shadowOffset) : base(Around(location), null, null) { }
    }

    public class WpfReferencedImageAnnotation : WpfAnnotationUI
    {
        public WpfReferencedImageAnnotation(string fileName, Point location, object shadow, Point shadowOffset) : base(Around(location), null, null) { }
    }
}

namespace Atalasoft.Annotate.Wpf.Pdf
{
    public class WpfPdfMarkupAnnotation : WpfAnnotationUI
    {
        /// <summary>quadrilaterals (image pixels) mark the text; null leaves the area to be drawn.</summary>
        public WpfPdfMarkupAnnotation(QuadrilateralF[] quadrilaterals, PdfMarkupType markupType, AnnotationBrush fill, AnnotationPen outline, string contents, string author, DateTime created)
            : base(Around((quadrilaterals ?? new QuadrilateralF[0]).SelectMany(q => new[] { new Point(q.Bounds.Left, q.Bounds.Top), new Point(q.Bounds.Right, q.Bounds.Bottom) }).ToArray()), fill, outline)
        {
        }
    }

    public class WpfPdfLineAnnotation : WpfAnnotationUI
    {
        public WpfPdfLineAnnotation(Point start, Point end, bool open, object lineStyle, AnnotationPen outline, string contents, string author, DateTime created) : base(Around(start, end), null, outline) { }
    }
}
