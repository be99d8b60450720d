// Stand-in for the Atalasoft OCR SDK (Atalasoft.Ocr): the engine base, the page/region/line/word model, the text and
// searchable-PDF translators and the document progress event, written from the callers in Simple.OCREdit. The engine
// itself (Atalasoft.Ocr.Tesseract) hands the work on to Debian's `tesseract` command (packages tesseract-ocr,
// tesseract-ocr-eng).
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using Atalasoft.Imaging;

namespace Atalasoft.Ocr
{
    public class OcrException : Exception
    {
        public OcrException(string message) : base(message) { }
    }

    public class OcrDocumentProgressEventArgs : EventArgs
    {
        public OcrDocumentProgressEventArgs(int progress) { Progress = progress; }
        /// <summary>Percent of the document done.</summary>
        public int Progress { get; }
        /// <summary>Set to stop the document: nothing is written to the output.</summary>
        public bool Cancel { get; set; }
    }

    public delegate void OcrDocumentProgressEventHandler(object sender, OcrDocumentProgressEventArgs e);

    public class PreprocessingOptions
    {
        /// <summary>Straighten the page first; the engine here always corrects small skew itself.</summary>
        public bool Deskew { get; set; } = true;
    }

    /// <summary>Writes recognized documents in one format (MIME type).</summary>
    public abstract class OcrTranslator
    {
        public abstract string MimeType { get; }

        /// <summary>The file type a page image is handed to the engine in: png, jpg or tif (CCITT G4).</summary>
        internal virtual string PageType(AtalaImage page)
        {
            return "png";
        }
    }

    /// <summary>Plain text, pages separated by a form feed.</summary>
    public class TextTranslator : OcrTranslator
    {
        public override string MimeType { get { return "text/plain"; } }
    }

    public enum PdfTranslatorOutputType { TextUnderImageOriginal }

    public enum PdfImageCompressionType { CcittGroup4, Jpeg }

    public delegate PdfImageCompressionType PdfCompressionSelector(PixelFormat pixelFormat);

    /// <summary>A searchable PDF: each page image with the recognized text under it.</summary>
    public class PdfTranslator : OcrTranslator
    {
        public override string MimeType { get { return "application/pdf"; } }
        public PdfTranslatorOutputType OutputType { get; set; }
        /// <summary>Picks each page image's compression by its pixel format (CCITT G4 needs a bilevel page; other
        /// pages then go in losslessly).</summary>
        public PdfCompressionSelector CompressionSelector { get; set; }

        internal override string PageType(AtalaImage page)
        {
            var c = CompressionSelector == null ? PdfImageCompressionType.Jpeg : CompressionSelector(page.PixelFormat);
            if (c == PdfImageCompressionType.Jpeg)
                return "jpg";
            return page.PixelFormat == PixelFormat.Pixel1bppIndexed ? "tif" : "png";
        }
    }

    public class TranslatorCollection : Collection<OcrTranslator> { }

    public class OcrWord
    {
        public OcrWord(string text, Rectangle bounds) { Text = text; Bounds = bounds; }
        public string Text { get; }
        /// <summary>In image pixels.</summary>
        public Rectangle Bounds { get; }
    }

    public class OcrLine
    {
        public Collection<OcrWord> Words { get; } = new Collection<OcrWord>();
    }

    public class OcrTextRegion
    {
        public Collection<OcrLine> Lines { get; } = new Collection<OcrLine>();
    }

    public class OcrPage
    {
        public Collection<OcrTextRegion> Regions { get; } = new Collection<OcrTextRegion>();
    }

    /// <summary>
    /// An OCR engine. Initialize before use, ShutDown (or Dispose) after. A new engine holds the text translator.
    /// </summary>
    public abstract class OcrEngine : IDisposable
    {
        protected OcrEngine()
        {
            Translators.Add(new TextTranslator());
        }

        public PreprocessingOptions PreprocessingOptions { get; } = new PreprocessingOptions();
        public TranslatorCollection Translators { get; } = new TranslatorCollection();
        public event OcrDocumentProgressEventHandler DocumentProgress;
        protected bool Initialized { get; private set; }

        public virtual void Initialize() { Initialized = true; }
        public virtual void ShutDown() { Initialized = false; }
        public void Dispose() { ShutDown(); }

        /// <summary>Recognizes one page.</summary>
        public abstract OcrPage Recognize(AtalaImage image);

        /// <summary>Recognizes every image of source and writes the document to output in the translator's
        /// format.</summary>
        public abstract void Translate(ImageSource source, string mimeType, Stream output);

        /// <summary>Raises DocumentProgress; true when a handler cancels.</summary>
        protected bool OnDocumentProgress(int percent)
        {
            var e = new OcrDocumentProgressEventArgs(percent);
            DocumentProgress?.Invoke(this, e);
            return e.Cancel;
        }

        protected void CheckInitialized()
        {
            if (!Initialized)
                throw new OcrException("The OCR engine is not initialized.");
        }
    }
}
