using System.Drawing;
using Atalasoft.Annotate;
using Atalasoft.Annotate.Pdf;
using Atalasoft.Annotate.UI;

namespace Simple.FileEditor.Client
{
    /// <summary>
    /// The template style of the PDF annotations made from the toolbar: an annotation that does
    /// not carry a pen yet gets the template's one for its kind.
    /// </summary>
    internal class TemplateManager
    {
        public void SetAnnotationDefaults(AnnotationUI annotation)
        {
            PdfLineAnnotation line = annotation as PdfLineAnnotation;
            if (line != null && line.Outline == null)
                line.Outline = new AnnotationPen(Color.Red, 2);

            PdfMarkupAnnotation markup = annotation as PdfMarkupAnnotation;
            if (markup != null && markup.Outline == null)
                markup.Outline = new AnnotationPen(Color.Red, 1);
        }
    }
}
