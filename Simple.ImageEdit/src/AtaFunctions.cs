/*
 * Static helpers for an Atalasoft-based image editor. ApplyCommand first normalises colour through
 * CheckAndConvertColor, then either resamples to a target dpi (sized by GetResampledImageSize) or
 * runs the given command, and disposes any image it has replaced. The other helpers build a
 * quadrilateral from annotation bounds, turn PDF text boxes into padded pixel rectangles, estimate
 * colour depth, clamp a zoomed scroll offset, and map mouse clicks to image pixels.
 */
using Atalasoft.Annotate.UI;
using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Document;
using Atalasoft.Imaging.ImageProcessing.Transforms;
using Atalasoft.Imaging.Wpf;
using Atalasoft.Pdf;
using Atalasoft.Pdf.TextExtract;
using Atalasoft.Utils.Geometry;
using Simple.ImageEdit;
using System.Drawing;
using System.Windows;
using Size = System.Drawing.Size;
using Point = System.Windows.Point;

namespace Simple.ImageEdit {
    public static class AtaFunctions {
        /// <summary>
        /// Whenever the returned image differs from the one passed in, the passed image has been
        /// disposed, so callers should keep only the result. Exceptions from either command are
        /// swallowed, and the colour-checked image is then returned unchanged.
        /// </summary>
        public static AtalaImage ApplyCommand(ImageCommand command, AtalaImage image, bool CheckColor = true, int resX = 300, int resY = 300) {
            AtalaImage processedImage = image;
            AtalaImage original = image;
            if (CheckColor)
                processedImage = CheckAndConvertColor(image);
            ImageResults results = null;
            // The passed ResampleCommand only selects this branch. A new one is built from
            // resX/resY: for example, 1275x1650 at 150 dpi becomes 2550x3300 at 300 dpi.
            // Resampling is skipped when the size would not change.
            if (command is ResampleCommand) {
                try {
                    image = processedImage;
                    Size newSize = GetResampledImageSize(image, resX, resY);
                    if (newSize.Height != image.Height || newSize.Width != image.Width) {
                        Dpi res = new Dpi(resX, resY, image.Resolution.Units);
                        ResampleCommand resampleCommand = new ResampleCommand(newSize);
                        results = resampleCommand.Apply(processedImage);
                        // The dpi is stamped with the original units so that a later size
                        // calculation sees the new resolution and yields no further change.
                        results.Image.Resolution = res;
                        processedImage = results.Image;
                    }
                }
                catch { }
            }
            else if (command != null) {
                try {
                    // From here on, "image" means the colour-checked input (in the resample branch
                    // too), so the disposal below compares against that image rather than the
                    // caller's.
                    image = processedImage;
                    // Unsupported pixel formats leave the image as it is rather than throwing.
                    if (command.IsPixelFormatSupported(image.PixelFormat)) {
                        results = command.Apply(image);
                        processedImage = results.Image;
                    }
                }
                catch { }
            }

            // The command's input is released only when the command produced a distinct image.
            if (processedImage != image)
                image.Dispose();
            // The caller's image is disposed as well when colour checking already replaced it.
            if (original != image)
                original.Dispose();
            return processedImage;
        }

        public static Size GetResampledImageSize(AtalaImage image, int resX = 300, int resY = 300) {
            Size newSize;
            try {
                // Target dpi divided by current dpi, applied to each axis and truncated to whole
                // pixels. On any failure the current size is kept, which makes ApplyCommand skip
                // resampling.
                float xRatio = (float)(resX / image.Resolution.X);
                float yRatio = (float)(resY / image.Resolution.Y);
                newSize = new Size((int)(image.Width * xRatio), (int)(image.Height * yRatio));
            }
            catch { newSize = new Size(image.Width, image.Height); }
            return newSize;
        }

        public static QuadrilateralF BoundingQuad(AnnotationUI anno) {
            PointF quadRotationOrigin = new PointF(anno.Bounds.X, anno.Bounds.Y);
            // Bottom corners lie at Y minus Height, so Bounds.Y is treated as the top edge in an
            // upward-growing y axis. The corners are passed as left-bottom, right-bottom,
            // left-top, right-top.
            PointF leftBottom = new PointF(anno.Bounds.X, anno.Bounds.Y - anno.Bounds.Height);
            PointF rightBottom = new PointF(anno.Bounds.X + anno.Bounds.Width, anno.Bounds.Y - anno.Bounds.Height);
            PointF rightTop = new PointF(anno.Bounds.X + anno.Bounds.Width, anno.Bounds.Y);
            return new QuadrilateralF(leftBottom, rightBottom, quadRotationOrigin, rightTop);
        }

        public static System.Windows.Rect GetPDFRect(PdfTextPage p, QuadrilateralF pdfBox, Dpi resolution, int padding) {
            // The quad's axis-aligned pixel bounds are grown by padding on every side. A 10x5 box
            // at (100,50) with padding 2 becomes 14x9 at (98,48).
            RectangleF rect = p.ConvertPdfUnitsToPixels(pdfBox, resolution).Bounds;
            return new System.Windows.Rect() {
                X = (rect.X - padding),
                Y = (rect.Y - padding),
                Width = (rect.Width + 2 * padding),
                Height = (rect.Height + 2 * padding)
            };
        }

        public static int ActualColorDepth(AtalaImage img) {
            try {
                ImageCommand clrcmd = new Atalasoft.Imaging.ImageProcessing.Document.ColorExtractionCommand() { ApplyToAnyPixelFormat = true };
                ColorExtractionResults clrres = clrcmd.Apply(img) as ColorExtractionResults;
                // Reports 1 for any image with no colour content, even if stored at a higher
                // depth. Otherwise, or if extraction fails, the stored depth is returned.
                if (!clrres.HasColor)
                    return 1;
            }
            catch { }
            return img.ColorDepth;
        }

        public static AtalaImage CheckAndConvertColor(AtalaImage img) {
            if (img.PixelFormat == PixelFormat.Pixel1bppIndexed)
                return img;
            ImageCommand clrcmd = new Atalasoft.Imaging.ImageProcessing.Document.ColorExtractionCommand() { ApplyToAnyPixelFormat = true };
            ColorExtractionResults clrres = clrcmd.Apply(img) as ColorExtractionResults;
            // Coloured 32-bit images become new 24bpp BGR copies, and other coloured images pass
            // through. Colourless images are binarised with the Erdos method into a new image,
            // which the caller then owns alongside the input.
            if (clrres.HasColor) {
                if (img.ColorDepth == 32)
                    return img.GetChangedPixelFormat(PixelFormat.Pixel24bppBgr);
            }
            else if (img.PixelFormat != PixelFormat.Pixel1bppIndexed) {
                ImageCommand bincmd = new Atalasoft.Imaging.ImageProcessing.Document.BinarizeCommand(BinarizeMethod.Erdos) { ApplyToAnyPixelFormat = true };
                return bincmd.Apply(img).Image;
            }
            return img;
        }

        public static int GetAdjustedScrollPos(double clientScrollPos, double min, double max, double clientSize, double zoomLevel) {
            int iMin, iMax;
            iMin = (int)(min * zoomLevel);
            iMax = (int)(max * zoomLevel);

            // Extents are scaled by zoom, and the offset is compared as a negative value. With min
            // 10 and zoom 2, iMin is 20, so a position of -30 resets to -20. Both out-of-range
            // cases reset to -iMin.
            if (iMin < -clientScrollPos) clientScrollPos = -iMin;
            else if (iMax > -clientScrollPos + clientSize * zoomLevel) clientScrollPos = -iMin;

            return (int)clientScrollPos;
        }

        public static Point GetImageCoordinates(System.Windows.Input.MouseButtonEventArgs e, AtalaImageViewer viewer) {
            Point p = e.GetPosition(viewer);
            // The viewer-relative point plus the scroll offset, divided by zoom and truncated: a
            // click at 100 with scroll 300 and zoom 2 gives 200.
            p.X = (int)((p.X + viewer.ScrollPosition.X) / viewer.Zoom);
            p.Y = (int)((p.Y + viewer.ScrollPosition.Y) / viewer.Zoom);
            return p;
        }
    }
}
