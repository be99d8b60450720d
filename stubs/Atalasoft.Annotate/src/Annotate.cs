// Plain stand-in for the Atalasoft SDK's annotation data (Atalasoft.Annotate and its Formatters, Exporters, Importers
// and Pdf namespaces). An annotation's data and a layer's annotations are only held: the formats, the PDF exporter and
// the importers read and write no annotation data. No WinForms, no WPF, so it loads under Mono.
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using Atalasoft.Imaging;

namespace Atalasoft.Annotate
{
    public enum AnnotateInteractMode { None, Author }
    public enum AnnotationDataFormat { Xml, Xmp }
    public enum AnnotationUnit { Pixel, Inch }
    public enum CreateAnnotationMode { LeftDown }
    public enum FillType { Solid, Hatch }
    public enum AnnotationGripMode { Ignored }
    public enum AnnotationLineCapStyle { Arrow, Diamond, Round }

    public class AnnotationBrush
    {
        public AnnotationBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public FillType FillType { get; set; }
        public Color HatchForeColor { get; set; }
    }

    public class AnnotationPen
    {
        public AnnotationPen(Color color) : this(color, 1f) { }
        public AnnotationPen(Color color, float width) { Brush = new AnnotationBrush(color); Width = width; }
        public AnnotationBrush Brush { get; }
        public Color Color { get { return Brush.Color; } set { Brush.Color = value; } }
        public float Width { get; set; }
        public AnnotationLineCap StartCap { get; set; }
        public AnnotationLineCap EndCap { get; set; }
    }

    public class AnnotationLineCap
    {
        public AnnotationLineCap(AnnotationLineCapStyle style, SizeF size) { }
    }

    public class AnnotationFont
    {
        public AnnotationFont(string name, float size) : this(name, size, false, false, false, false) { }
        public AnnotationFont(string name, float size, bool bold, bool italic, bool underline, bool strikeout)
        {
            Name = name; Size = size; Bold = bold; Italic = italic; Underline = underline; Strikeout = strikeout;
        }
        public string Name { get; }
        public float Size { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public bool Underline { get; }
        public bool Strikeout { get; }
    }

    public class AnnotationImage
    {
        public AnnotationImage(string fileName) { }
    }

    /// <summary>The data of one annotation: its name, place and size.</summary>
    public class AnnotationData
    {
        public string Name { get; set; }
        public PointF Location { get; set; }
        public SizeF Size { get; set; }
    }

    /// <summary>The data of a layer: the data of its annotations.</summary>
    public class LayerData : AnnotationData
    {
        public LayerData() { }
        public AnnotationDataCollection Items { get; } = new AnnotationDataCollection();
    }

    public class AnnotationDataCollection : Collection<AnnotationData> { }
}

namespace Atalasoft.Annotate.Pdf
{
    /// <summary>Both spellings of strike-out are in use by the callers; they are one value.</summary>
    public enum PdfMarkupType { Highlight, Squiggly, StrikeOut, Strikeout = StrikeOut, Underline }
}

namespace Atalasoft.Annotate.Formatters
{
    /// <summary>Names the XMP annotation format; writes nothing here.</summary>
    public class XmpFormatter { }

    /// <summary>Names the WANG annotation format; writes nothing here.</summary>
    public class WangFormatter { }
}

namespace Atalasoft.Annotate.Exporters
{
    /// <summary>Writes annotations onto PDF pages; here it leaves the PDF as it is.</summary>
    public class PdfAnnotationDataExporter
    {
        public bool AlwaysEmbedAnnotationData { get; set; }
        public bool OverwriteExistingAnnotations { get; set; }
        public void ExportOver(Stream pdf, SizeF[] pageSizes, AnnotationUnit units, Dpi[] resolutions, AnnotationDataCollection layers) { }
        public void ExportOver(Stream pdf, SizeF pageSize, AnnotationUnit units, Dpi resolution, LayerData layer, int page) { }
    }
}

namespace Atalasoft.Annotate.Importers
{
    /// <summary>Reads the annotations of a PDF; here it finds none.</summary>
    public class PdfAnnotationDataImporter
    {
        public PdfAnnotationDataImporter() { }
        public PdfAnnotationDataImporter(Stream stream) { }
        public AnnotationDataCollection Import() { return new AnnotationDataCollection(); }
    }

    /// <summary>Reads the XMP annotations of an image file; here it finds none.</summary>
    public class XmpAnnotationDataImporter
    {
        public XmpAnnotationDataImporter(Stream stream) { }
        public AnnotationDataCollection Import() { return new AnnotationDataCollection(); }
    }
}

namespace Atalasoft.Annotate.UndoEngine { internal class Placeholder { } }
namespace Atalasoft.Annotate.UndoEngineUI { internal class Placeholder { } }
