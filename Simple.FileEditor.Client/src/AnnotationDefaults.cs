/*
 * Keeps one template annotation per AnnotationType, built with fixed styles when the instance is
 * made. GetAnnotation builds a fresh annotation and overwrites its style with copies from the
 * template, while UpdateAnnotation copies the other way. Style moves by reflection over five
 * property names, so a class lacking a property just skips it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Atalasoft.Annotate;
using Atalasoft.Annotate.UI;

namespace Simple.FileEditor.Client
{
    /// <summary>
    /// The default annotation of each AnnotationType. GetAnnotation hands out a new annotation
    /// with the type's default style, named after the type so that UpdateAnnotation can find
    /// its type again; UpdateAnnotation makes an annotation's style the new default.
    /// </summary>
    internal class AnnotationDefaults
    {
        /// <summary>
        /// Looked up by name on each annotation's runtime type; a name added here is carried
        /// wherever both classes have that property, and Copy decides whether its value is cloned.
        /// </summary>
        private static readonly string[] StyleProperties = { "Outline", "Fill", "Font", "FontBrush", "Translucent" };
        private readonly Dictionary<AnnotationType, AnnotationUI> _defaults = new Dictionary<AnnotationType, AnnotationUI>();

        public AnnotationDefaults()
        {
            // Every enum value gets a template, so _defaults[type] only throws
            // KeyNotFoundException for an integer cast to AnnotationType that is not one of its
            // values.
            foreach (AnnotationType type in Enum.GetValues(typeof(AnnotationType)))
                _defaults[type] = Create(type);
        }

        public AnnotationUI GetAnnotation(AnnotationType type)
        {
            // Create gives a separate object of the right class, and the template's style then
            // replaces Create's built-in one. For example, after UpdateAnnotation gave the
            // Rectangle template a blue pen, a new Rectangle gets a copy of that blue pen instead
            // of the red one.
            AnnotationUI annotation = Create(type);
            CopyStyle(_defaults[type], annotation);
            annotation.Data.Name = type.ToString();
            return annotation;
        }

        public void UpdateAnnotation(AnnotationType type, AnnotationUI annotation)
        {
            // The template keeps its own class, and only the style properties both classes have
            // change. Pens and brushes are copied, so later edits to annotation do not reach the
            // template.
            CopyStyle(annotation, _defaults[type]);
        }

        private static AnnotationUI Create(AnnotationType type)
        {
            // Built on each call, so each template starts with its own font object.
            AnnotationFont font = new AnnotationFont("Arial", 12);
            switch (type)
            {
                case AnnotationType.Callout:
                    return new CalloutAnnotation { Font = font, FontBrush = new AnnotationBrush(Color.Black), Fill = new AnnotationBrush(Color.White), Outline = new AnnotationPen(Color.Black, 1) };
                case AnnotationType.Line:
                    return new LineAnnotation { Outline = new AnnotationPen(Color.Red, 2) };
                case AnnotationType.Lines:
                    return new LinesAnnotation { Outline = new AnnotationPen(Color.Red, 2) };
                case AnnotationType.Ellipse:
                    return new EllipseAnnotation { Fill = new AnnotationBrush(Color.Transparent), Outline = new AnnotationPen(Color.Red, 2) };
                case AnnotationType.Rectangle:
                    return new RectangleAnnotation { Fill = new AnnotationBrush(Color.Transparent), Outline = new AnnotationPen(Color.Red, 2) };
                case AnnotationType.Freehand:
                    return new FreehandAnnotation { Outline = new AnnotationPen(Color.Red, 2) };
                case AnnotationType.RectangleHighlighter:
                    return new RectangleAnnotation { Fill = new AnnotationBrush(Color.Yellow), Translucent = true };
                case AnnotationType.FreehandHighlighter:
                    return new FreehandAnnotation { Outline = new AnnotationPen(Color.FromArgb(128, Color.Yellow), 20) };
                case AnnotationType.EmbeddedImage:
                    return new EmbeddedImageAnnotation();
                case AnnotationType.ReferencedImage:
                    return new ReferencedImageAnnotation();
                case AnnotationType.Polygon:
                    return new PolygonAnnotation { Fill = new AnnotationBrush(Color.Transparent), Outline = new AnnotationPen(Color.Red, 2) };
                case AnnotationType.Text:
                    return new TextAnnotation { Font = font, FontBrush = new AnnotationBrush(Color.Black) };
                case AnnotationType.StickyNote:
                    return new TextAnnotation { Font = font, FontBrush = new AnnotationBrush(Color.Black), Fill = new AnnotationBrush(Color.LightYellow), Outline = new AnnotationPen(Color.Black, 1) };
                case AnnotationType.Redaction:
                    return new RectangleAnnotation { Fill = new AnnotationBrush(Color.Black), Outline = new AnnotationPen(Color.Black, 1) };
                // Any type without its own case gets a red DRAFT rubber stamp.
                default:
                    return new RubberStampAnnotation { Text = "DRAFT", Font = new AnnotationFont("Arial", 24, true, false, false, false), FontBrush = new AnnotationBrush(Color.Red), Outline = new AnnotationPen(Color.Red, 3) };
            }
        }

        /// <summary>
        /// Copies the style properties that both annotations have. Pens and brushes are copied,
        /// not shared, as the style menu changes them in place.
        /// </summary>
        private static void CopyStyle(AnnotationUI from, AnnotationUI to)
        {
            foreach (string name in StyleProperties)
            {
                PropertyInfo source = from.GetType().GetProperty(name);
                PropertyInfo target = to.GetType().GetProperty(name);
                // A property missing on either class, or read-only on the target, is skipped
                // without error. A null source value passes through Copy and is set as null.
                if (source != null && target != null && target.CanWrite)
                    target.SetValue(to, Copy(source.GetValue(from, null)), null);
            }
        }

        private static object Copy(object value)
        {
            // The copy keeps the colour and width, and its brush keeps the fill type and hatch
            // colour; any other setting of the pen stays at the new pen's defaults.
            AnnotationPen pen = value as AnnotationPen;
            if (pen != null)
            {
                AnnotationPen copy = new AnnotationPen(pen.Color, pen.Width);
                copy.Brush.FillType = pen.Brush.FillType;
                copy.Brush.HatchForeColor = pen.Brush.HatchForeColor;
                return copy;
            }
            AnnotationBrush brush = value as AnnotationBrush;
            if (brush != null)
                return new AnnotationBrush(brush.Color) { FillType = brush.FillType, HatchForeColor = brush.HatchForeColor };
            // Values that are neither pen nor brush, such as a Font or the Translucent flag, are
            // set as they are, so a Font object ends up shared.
            return value;
        }
    }
}
