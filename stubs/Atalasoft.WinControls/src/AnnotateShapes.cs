// Plain stand-in for the Atalasoft SDK's WinForms shape annotations (Atalasoft.Annotate.UI) that nothing in the first
// commit names but 004's AnnotationDefaults makes for the toolbar's line, connected lines, freehand, ellipse and polygon
// tools: each holds its pen, and fill where the shape has an inside; nothing is drawn.
namespace Atalasoft.Annotate.UI
{
    public class LineAnnotation : AnnotationUI
    {
        public AnnotationPen Outline { get; set; }
    }

    public class LinesAnnotation : AnnotationUI
    {
        public AnnotationPen Outline { get; set; }
    }

    public class FreehandAnnotation : AnnotationUI
    {
        public AnnotationPen Outline { get; set; }
    }

    public class EllipseAnnotation : AnnotationUI
    {
        public AnnotationBrush Fill { get; set; }
        public AnnotationPen Outline { get; set; }
    }

    public class PolygonAnnotation : AnnotationUI
    {
        public AnnotationBrush Fill { get; set; }
        public AnnotationPen Outline { get; set; }
    }
}
