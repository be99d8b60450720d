/*
 * Wraps a PdfDecoder as a multi-frame decoder that renders one PDF page per frame. Each page read
 * opens the document with Password, estimates a resolution from the page's first embedded image,
 * and raises PreRaster so handlers can change it before decoding. The inner decoder's Resolution
 * is shared state: a value set in PreRaster stays for later pages. Failed decodes retry through
 * the AtalaImage constructor, then once more at 96.
 */
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Pdf;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Simple.ImageEdit
{
    public class AdvancedPdfDecoder : MultiFramedImageDecoder
    {
        private PdfDecoder decoder;
        public event EventHandler<PreRasterEventArgs> PreRaster;
        public int Resolution { get { return decoder.Resolution; } set { decoder.Resolution = value; } }
        public string Password { get { return decoder.Password; } set { decoder.Password = value; } }

        /// <summary>
        /// Builds a fresh PdfDecoder that renders view-only annotations, then sets its resolution
        /// through the Resolution property.
        /// </summary>
        private void SetDecoder(int PDFRes = 300)
        {
            decoder = new PdfDecoder();
            RenderSettings rs = new RenderSettings();
            rs.AnnotationSettings = AnnotationRenderSettings.RenderViewOnlyAnnotations;
            decoder.RenderSettings = rs;
            Resolution = PDFRes;
        }
        public AdvancedPdfDecoder()
        {
            SetDecoder();
        }
        public AdvancedPdfDecoder(int PDFRes = 300)
        {
            SetDecoder(PDFRes);
        }

        public override ImageInfo GetImageInfo(Stream stream)
        {
            return decoder.GetImageInfo(stream);
        }

        public override bool IsValidFormat(Stream stream)
        {
           return  decoder.IsValidFormat(stream);
        }

        public override AtalaImage Read(Stream stream, ProgressEventHandler progress)
        {
            return OpenFrame(stream, 0);
        }

        public override AtalaImage Read(Stream stream, int index, ProgressEventHandler progress)
        {
            return OpenFrame(stream, index);
        }

        /// <summary>
        /// Opens the document once to enumerate pages, then decodes each page from the same stream
        /// by its position. Frames are added in page order, so collection index equals page index.
        /// </summary>
        public ImageCollection LoadAllIntoMemory(Stream s)
        {
            ImageCollection ic = new ImageCollection();
            // Opened with Password, as in the single-frame path.
            using (Document doc = new Document(s, this.Password))
            {
                int frame = 0;
                foreach (Page page in doc.Pages)
                {
                    AtalaImage img = OpenFrame(s, page, frame);
                    ic.Add(img);
                    frame++;
                }
            }
            return ic;
        }

        [DebuggerHidden]
        private AtalaImage OpenFrame(Stream s, int frame)
        {
            // Opens the document on every call. A bad index throws inside the try and yields null;
            // for example, frame 5 of a 3-page file returns null.
            using (Document doc = new Document(s, this.Password))
            {
                if (doc.Pages.Count > 0)
                {
                    try
                    {
                        return OpenFrame(s, doc.Pages[frame], frame);
                    }
                    catch
                    {
                        return null;
                    }

                }
                else
                {
                    return null;
                }
            }
        }
        [DebuggerHidden]
        private AtalaImage OpenFrame(Stream stream, Page page, int frame)
        {
            // Starts from the current Resolution, which a previous page's PreRaster handler may
            // already have changed.
            int FoundRes = Resolution;
            try
            {
                //determine resolution.
                ExtractedImageInfo[] eii = page.ExtractImages();
                if (eii.Length > 0)
                {
                    // The cast truncates, so 199.9 becomes 199. A value of exactly 96 is not
                    // trusted and falls back to Resolution; for example, a 200 dpi image gives
                    // 200, while 96 gives the configured 300.
                    FoundRes = (int)eii[0].Image.Resolution.Y;
                    if (FoundRes == 96)
                    {
                        FoundRes = Resolution;
                    }
                }
                // The extracted images are only needed for their resolution, so each one is
                // disposed straight away.
                foreach (ExtractedImageInfo ei in eii)
                    ei.Image.Dispose();
                PreRasterEventArgs pr = new PreRasterEventArgs(FoundRes, page.Height, page.Width, (eii.Length != 0));
                PreRaster(this, pr);
                // Whatever the handler left in pr.Resolution becomes the decoder's resolution for
                // this page and every later one.
                decoder.Resolution = pr.Resolution;
                return decoder.Read(stream, frame, null);
            }
            catch
            {
                // Any failure above, including one inside a PreRaster handler, ends up here and
                // retries at the current resolution.
                AtalaImage img = null;
                try
                {
                    img = new AtalaImage(stream, frame, decoder, null);
                }
                catch
                {
                    // Last retry at 96; Resolution is given back for later pages.
                    int res = Resolution;
                    Resolution = 96;
                    // An exception from this last attempt propagates to the caller.
                    try { img = new AtalaImage(stream, frame, decoder, null); }
                    finally { Resolution = res; }
                }
                return img;
            }
        }

        public override int GetFrameCount(Stream stream)
        {
            return decoder.GetFrameCount(stream);
        }

        public override ImageInfo GetImageInfo(Stream stream, int frameIndex)
        {
            return decoder.GetImageInfo(stream, frameIndex);
        }
    }

    /// <summary>
    /// Of these fields, OpenFrame reads back only Resolution after the event; the others only
    /// inform handlers.
    /// </summary>
    public class PreRasterEventArgs : EventArgs
    {
        public int Resolution;
        public double PdfHeight;
        public double PdfWidth;
        public bool ResolutionDetected;
        /// <summary>
        /// PreRaster parameter from decode event.
        /// </summary>
        public PreRasterEventArgs(int resolution, double height, double width, bool resolutionDetected)
        {
            Resolution = resolution;
            PdfHeight = height;
            PdfWidth = width;
            // resolutionDetected is true only when the page had at least one embedded image.
            ResolutionDetected = resolutionDetected;
        }
    }
}
