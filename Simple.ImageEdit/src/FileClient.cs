/*
 * Splits, merges, extracts, inserts, replaces, deletes, converts, repairs, prints and exports the
 * pages of image, TIFF and PDF files using the imaging library's decoders, encoders and document
 * classes. The constructor builds one decoder and one encoder per format and registers the
 * decoders with RegisteredDecoders. GetImageDecoder and GetImageEncoder then hand out these shared
 * instances by file type, and the compression handlers choose each page's compression from the
 * base class's BWCompression and ColorCompression. Most page edits write to a temporary path first
 * and then move it over the target with Files.Move. Failures go through HandleErr and come back as
 * false or null instead of exceptions. Page lists passed as int[] are 0-based, while a single page
 * number is 1-based.
 */
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Pdf;
using Atalasoft.Imaging.Codec.Tiff;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Document;
using Atalasoft.Imaging.ImageProcessing.Transforms;
using Atalasoft.Pdf.TextExtract;
using Atalasoft.PdfDoc;
using Simple.FileEditor;
using Simple.FileFunctions;
using Simple.PDFEdit;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace Simple.ImageEdit
{
    public partial class FileClient : FileBase
    {

        #region Public

        #region Member Variables
        /// <summary>
        /// The PDF decoder that rasterises PDF and PDFX pages. It is also an entry in
        /// RegisteredDecoders, and PdfPassword and SetPDFResolution change its settings.
        /// </summary>
        private AdvancedPdfDecoder _pdfd = null;
        /// <summary>
        /// One decoder and one encoder per format, created once in the constructor and handed out
        /// by GetImageDecoder and GetImageEncoder. Settings made on them, such as quality or TIFF
        /// compression, carry over to every later call that uses the same instance.
        /// </summary>
        private TiffDecoder _decTIFF = null;
        private JpegDecoder _decJPEG = null;
        private GifDecoder _decGIF = null;
        private PngDecoder _decPNG = null;
        private BmpDecoder _decBMP = null;
        private PdfEncoder _encPDF = null;
        private TiffEncoder _encTIFF = null;
        private JpegEncoder _encJPEG = null;
        private GifEncoder _encGIF = null;
        private PngEncoder _encPNG = null;
        private BmpEncoder _encBMP = null;
        /// <summary>
        /// An empty string means no password. The value is passed to PdfDocument when ExtractPages
        /// and DeletePages read and save PDFs.
        /// </summary>
        private string _PdfPassword = "";

        /// <summary>
        /// Read only by SplitFileInTwo, when it must find a new numbered name because the
        /// destination equals the source.
        /// </summary>
        private bool _NumberFirstFile;
        /// <summary>
        /// Digit count and separator given to Files.UniqueFile for numbered output names. The
        /// default of 4 stays unless FileNumberLength is set to a value from 1 to 24.
        /// </summary>
        private int _FileNumberLength = 4;
        private string _FileSeparator = "_";
        
        #endregion


        #region Constructors
        public FileClient()
            : base()
        {
            // RegisteredDecoders is a process-wide list. Each FileClient that is constructed
            // therefore adds another five decoders to it, besides keeping its own references in
            // the fields.
            _decTIFF = new TiffDecoder();
            _decJPEG = new JpegDecoder();
            _decGIF = new GifDecoder();
            _decPNG = new PngDecoder();
            _decBMP = new BmpDecoder();

            RegisteredDecoders.Decoders.Add(_decTIFF);
            RegisteredDecoders.Decoders.Add(_decJPEG);
            RegisteredDecoders.Decoders.Add(_decGIF);
            RegisteredDecoders.Decoders.Add(_decPNG);
            RegisteredDecoders.Decoders.Add(_decBMP);

            try
            {
                // An AdvancedPdfDecoder that is already registered is reused. If the lookup
                // throws or finds none, a new one is created at PDFXResolution and registered.
                _pdfd = (AdvancedPdfDecoder)RegisteredDecoders.GetDecoderFromType(typeof(AdvancedPdfDecoder));
                if (_pdfd == null)
                    throw new InvalidOperationException("No AdvancedPdfDecoder is registered.");
            }
            catch
            {
                _pdfd = new AdvancedPdfDecoder(PDFXResolution);
                RegisteredDecoders.Decoders.Add(_pdfd);
            }
        
            // The PDF and TIFF encoders ask SetEncoderCompressionPDF and SetEncoderCompressionTIFF
            // for each image's compression. The base class's JpegQuality seeds the quality of all
            // three JPEG-capable encoders until SetJpegQuality changes it.
            _encPDF = new PdfEncoder();
            _encTIFF = new TiffEncoder();
            _encJPEG = new JpegEncoder();
            _encGIF = new GifEncoder();
            _encPNG = new PngEncoder();
            _encBMP = new BmpEncoder();

            _encPDF.JpegQuality = JpegQuality;
            _encPDF.SetEncoderCompression += new EncoderCompressionEventHandler(this.SetEncoderCompressionPDF);
            _encTIFF.JpegQuality = JpegQuality;
            _encTIFF.SetEncoderCompression += new EncoderCompressionEventHandler(this.SetEncoderCompressionTIFF);
            _encJPEG.Quality = JpegQuality;
        }
        #endregion

        #region New
        public override void New()
        {
            base.New();
        }
        #endregion

        #region Event Handlers / Callbacks


        #region Encoder Compression
        /// <summary>
        /// PDF encoders raise this for each image. A 1-bit image gets CCITT Group 4 when
        /// BWCompression is Packbits and the default otherwise. A deeper image gets JPEG for
        /// CCITT_T6, Deflate for LZW and the default for any other setting. The depth comes from
        /// AtaFunctions.ActualColorDepth. On an error HandleErr is called and e.Compression is left
        /// as the encoder set it.
        /// </summary>
        public void SetEncoderCompressionPDF(object sender, EncoderCompressionEventArgs e)
        {
            try
            {
                int colordepth = AtaFunctions.ActualColorDepth(e.Image);

                if (colordepth == 1)
                {
                    if (BWCompression == CompressionType.Packbits)
                        e.Compression = new PdfCodecCompression(PdfCompressionType.CcittGroup4);
                    else
                        e.Compression = new PdfCodecCompression(PdfCompressionType.Default);
                }
                else
                {
                    if (ColorCompression == CompressionType.CCITT_T6)
                        e.Compression = new PdfCodecCompression(PdfCompressionType.Jpeg);
                    else if (ColorCompression == CompressionType.LZW)
                        e.Compression = new PdfCodecCompression(PdfCompressionType.Deflate);
                    else
                        e.Compression = new PdfCodecCompression(PdfCompressionType.Default);
                }
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
            }
        }

        /// <summary>
        /// Makes the same choice as the PDF handler but for TIFF output: PackBits or the default
        /// for 1-bit images, and JPEG, LZW or the default for deeper ones. Errors only set
        /// StatusMessage.
        /// </summary>
        public void SetEncoderCompressionTIFF(object sender, EncoderCompressionEventArgs e)
        {
            try
            {
                int colordepth = AtaFunctions.ActualColorDepth(e.Image);

                if (colordepth == 1)
                {
                    if (BWCompression == CompressionType.Packbits)
                        e.Compression = new TiffCodecCompression(TiffCompression.PackBits);
                    else
                        e.Compression = new TiffCodecCompression(TiffCompression.Default);
                }
                else
                {
                    if (ColorCompression == CompressionType.CCITT_T6)
                        e.Compression = new TiffCodecCompression(TiffCompression.JpegCompression);
                    else if (ColorCompression == CompressionType.LZW)
                        e.Compression = new TiffCodecCompression(TiffCompression.Lzw);
                    else
                        e.Compression = new TiffCodecCompression(TiffCompression.Default);
                }
            }
            catch (Exception ex)
            {
                StatusMessage = ex.Message;
            }
        }

        /// <summary>
        /// Sets compression on the shared TIFF encoder itself, so the setting holds for every later
        /// save through _encTIFF until it is changed. The 1bpp indexed format is checked first. Any
        /// other format whose ColorDepth is not above 1 falls to the last branch and gets Group 4
        /// fax encoding.
        /// </summary>
        public void SetEncoderCompression(AtalaImage ai)
        {
            if (ai.PixelFormat == PixelFormat.Pixel1bppIndexed)
            {
                
                if (BWCompression == CompressionType.Packbits)
                    _encTIFF.Compression = TiffCompression.PackBits;
                else
                    _encTIFF.Compression = TiffCompression.Default;
            }
            else if (ai.ColorDepth > 1)
            {
                if (ColorCompression == CompressionType.CCITT_T6)
                    _encTIFF.Compression = TiffCompression.JpegCompression;
                else if (ColorCompression == CompressionType.LZW)
                    _encTIFF.Compression = TiffCompression.Lzw;
                else
                    _encTIFF.Compression = TiffCompression.Default;
            }
            else // Color depth == 1 
            {
                _encTIFF.Compression = TiffCompression.Group4FaxEncoding;
            }
        }
        #endregion

        /// <summary>
        /// Returns the shared decoder for the path's type as reported by FileTypes.GetFileType. PDF
        /// and PDFX both get _pdfd. An unknown type returns null, and a lookup error also returns
        /// null after setting StatusMessage.
        /// </summary>
        public ImageDecoder GetImageDecoder(string FilePath)
        {
            try
            {
                FileTypes.DocFileTypes fType = FileTypes.GetFileType(FilePath);
                switch (fType)
                {
                    case FileTypes.DocFileTypes.JPEG:
                        return _decJPEG;
                    case FileTypes.DocFileTypes.TIFF:
                        return _decTIFF;
                    case FileTypes.DocFileTypes.PDF:
                    case FileTypes.DocFileTypes.PDFX:
                        return _pdfd;
                    case FileTypes.DocFileTypes.GIF:
                        return _decGIF;
                    case FileTypes.DocFileTypes.PNG:
                        return _decPNG;
                    case FileTypes.DocFileTypes.BMP:
                        return _decBMP;
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                StatusMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Encoder counterpart of GetImageDecoder. It returns the shared instances, so callers that
        /// change an encoder's settings affect later saves too. Unknown types and errors give null.
        /// </summary>
        public ImageEncoder GetImageEncoder(string FilePath)
        {
            try
            {
                FileTypes.DocFileTypes fType = FileTypes.GetFileType(FilePath);
                switch (fType)
                {
                    case FileTypes.DocFileTypes.JPEG:
                        return _encJPEG;
                    case FileTypes.DocFileTypes.TIFF:
                        return _encTIFF;
                    case FileTypes.DocFileTypes.PDF:
                    case FileTypes.DocFileTypes.PDFX:
                        return _encPDF;
                    case FileTypes.DocFileTypes.GIF:
                        return _encGIF;
                    case FileTypes.DocFileTypes.PNG:
                        return _encPNG;
                    case FileTypes.DocFileTypes.BMP:
                        return _encBMP;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                StatusMessage = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Checks the stream's content with a fresh decoder of the claimed type. PDF is checked
        /// with a plain PdfDecoder. Types with no case here, PDFX among them, pass as valid. A
        /// decoder exception returns false and puts its message in StatusMessage.
        /// </summary>
        public bool IsValidFile(FileStream fs, FileTypes.DocFileTypes fType)
        {
            try
            {
                switch (fType)
                {
                    case FileTypes.DocFileTypes.TIFF:
                        var tiffDecoder = new TiffDecoder();
                        return tiffDecoder.IsValidFormat(fs);
                    case FileTypes.DocFileTypes.PDF:
                        var pdfDecoder = new PdfDecoder();
                        return pdfDecoder.IsValidFormat(fs);
                    case FileTypes.DocFileTypes.JPEG:
                        var jpegDecoder = new JpegDecoder();
                        return jpegDecoder.IsValidFormat(fs);
                    case FileTypes.DocFileTypes.GIF:
                        var gifDecoder = new GifDecoder();
                        return gifDecoder.IsValidFormat(fs);
                    case FileTypes.DocFileTypes.BMP:
                        var bmpDecoder = new BmpDecoder();
                        return bmpDecoder.IsValidFormat(fs);
                    case FileTypes.DocFileTypes.PNG:
                        var pngDecoder = new PngDecoder();
                        return pngDecoder.IsValidFormat(fs);
                    default:
                        return true;
                }
            }
            catch (Exception ex)
            {
                StatusMessage = ex.Message;
                return false;
            }
        }
        #endregion
        #region Properties


        /// <summary>
        /// A non-empty value is also given to the PDF decoder. Setting an empty value clears only
        /// the field, so the decoder keeps any password it was given earlier.
        /// </summary>
        public string PdfPassword
        {
            get { return _PdfPassword; }
            set
            {
                _PdfPassword = value;
                if (!String.IsNullOrEmpty(_PdfPassword))
                    _pdfd.Password = _PdfPassword;
            }
        }
 
        public int FileNumberLength
        {
            get
            {
                return _FileNumberLength;
            }
            set
            {
                // Values outside 1 to 24 are ignored without an error, and the previous length
                // stays.
                if (value > 0 && value < 25)
                    _FileNumberLength = value;
            }
        }

        public bool NumberFirstFile
        {
            get { return _NumberFirstFile; }
            set { _NumberFirstFile = value; }
        }

        public string FileSeparator
        {
            get { return _FileSeparator; }
            set { _FileSeparator = value; }
        }

        #endregion

        #region public override

        /// <summary>
        /// After the base call, the new quality goes to the three shared encoders that produce JPEG
        /// data. BWCompType and ColorCompType reach only the base call.
        /// </summary>
        public override void SetJpegQuality(int NewValue, int BWCompType, int ColorCompType)
        {
            base.SetJpegQuality(NewValue, BWCompType, ColorCompType);

            _encJPEG.Quality = NewValue;
            _encPDF.JpegQuality = NewValue;
            _encTIFF.JpegQuality = NewValue;
        }

        /// <summary>
        /// Only xres is given to the PDF decoder, whose Resolution takes a single value. yres goes
        /// only to the base call.
        /// </summary>
        public override void SetPDFResolution(int xres, int yres)
        {
            base.SetPDFResolution(xres, yres);
            _pdfd.Resolution = xres;
        }

        public override void SetColorConvertOption(int ColorConvertSetting)
        {
            base.SetColorConvertOption(ColorConvertSetting);
        }
        #endregion


        #region PDF Functionality

        #region Printing/Fixing

        /// <summary>
        /// Hands the file to Process.Start with the Print or PrintTo verb, so the printing is done
        /// by whatever application the system associates with the file. A missing or non-PDF file
        /// is ignored without a message.
        /// </summary>
        public void PrintPDF(string fileName, bool showDialog = false)
        {
            if (File.Exists(fileName) && FileTypes.IsInType(fileName, "pdf"))
            {
                System.Diagnostics.Process printJob = new System.Diagnostics.Process();
                printJob.StartInfo.FileName = fileName;

                if (showDialog)
                    printJob.StartInfo.Verb = "PrintTo";
                else
                    printJob.StartInfo.Verb = "Print";

                printJob.StartInfo.CreateNoWindow = true;

                printJob.Start();
            }
        }


        /// <summary>
        /// Collects the problems reported during a repair. RepairOptions_ProblemEncountered appends
        /// to it and the FixPDF overloads return it, so an empty value means the repair reported
        /// nothing.
        /// </summary>
        private string _PDFProblems = string.Empty;


        /// <summary>
        /// Repairs fileName into fixedFileName. When both are the same path, the repair writes to a
        /// temp path and the result is moved over the original afterwards, so the source is never
        /// the output while it is being read. An exception comes back as its message, so a
        /// non-empty result can be either a problem list or an error.
        /// </summary>
        public string FixPDF(string fileName, string fixedFileName)
        {
            try
            {
                _PDFProblems = String.Empty;
                string tempFileName = fixedFileName;
                if (fileName == fixedFileName)
                    tempFileName = Files.TempFileExt(fileName, "Simple Software");

                // Problems reach _PDFProblems through the handler attached in GetPDFRepairOptions
                // while Repair runs.
                PdfDocument.Repair(fileName, tempFileName, GetPDFRepairOptions());

                if (tempFileName != fixedFileName)
                    Files.Move(tempFileName, fixedFileName, true, true, false);

                return _PDFProblems;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Rewinds the input so the repair reads from its start, then creates or truncates
        /// fixedFileName and repairs the stream into it.
        /// </summary>
        public string FixPDF(AtalaFileStream fs, string fixedFileName)
        {
            try
            {
                fs.Seek(0, SeekOrigin.Begin);
                using (var fsp = new FileStream(fixedFileName, FileMode.Create, FileAccess.Write))
                    PdfDocument.Repair(fs, fsp, GetPDFRepairOptions());

                return _PDFProblems;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Repairs the file in place and always returns true. A problem list or an error message
        /// shows up only in StatusMessage. AppendFiles uses this to repair files before it retries
        /// a failed PDF combine.
        /// </summary>
        public bool FixPDF(string fileName)
        {
            String msg = FixPDF(fileName, fileName);

            if (!string.IsNullOrEmpty(msg))
                StatusMessage = String.Format("PDF Error {0} found in {1}", msg, fileName);

            return true;
        }

        /// <summary>
        /// Each repair gets a fresh options object with the problem handler attached and
        /// MaximumAllowableSeverity set to Low.
        /// </summary>
        private Atalasoft.PdfDoc.Repair.RepairOptions GetPDFRepairOptions()
        {
            var options = new Atalasoft.PdfDoc.Repair.RepairOptions();

            options.ProblemEncountered += RepairOptions_ProblemEncountered;
            options.MaximumAllowableSeverity = Atalasoft.PdfDoc.Generating.Validation.Severity.Low;
            options.StructureOptions.RebuildCrossReferenceTable = true;// When true, a new xref table is created even if the original is good. When false, the xref checking policy determines whether a new xref table is created. The default setting is false, so a new xref table is created only if it is necessary.

            return options;
        }


        /// <summary>
        /// Each reported problem is added on a new line with its name, its description and the
        /// description of its consequences.
        /// </summary>
        private void RepairOptions_ProblemEncountered(object sender, Atalasoft.Shared.Validation.ProblemEventArgs e)
        {
            _PDFProblems +=  Environment.NewLine
                + string.Format("Problem Encountered: {0}; {1}; {2}",
                e.Problem.Name,
                e.Problem.Description,
                e.Problem.Consequences.Description);
        }
        #endregion

        #endregion

        #region Save

        /// <summary>
        /// Creates or truncates outputFile and writes every image the source yields into one PDF. A
        /// new encoder is used here instead of _encPDF, with the same per-image compression
        /// handler, so a quality set on _encPDF does not apply.
        /// </summary>
        public void SaveToPdf(ImageSource pdfpages, string outputFile)
        {
            using (var fs = new FileStream(outputFile, System.IO.FileMode.Create,System.IO.FileAccess.Write))
            {
                PdfEncoder pdfenc = new PdfEncoder();
                pdfenc.SetEncoderCompression += SetEncoderCompressionPDF;

                pdfenc.Save(fs, pdfpages, null);
            }
        }

        /// <summary>
        /// TIFF counterpart of SaveToPdf, with a fresh TiffEncoder and the TIFF compression
        /// handler.
        /// </summary>
        public void SaveToTiff(ImageSource tiffpages, string outputFile)
        {
            using (var fs = new FileStream(outputFile, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                TiffEncoder tiffenc = new TiffEncoder();
                tiffenc.SetEncoderCompression += SetEncoderCompressionTIFF;

                tiffenc.Save(fs, tiffpages, null);
            }
        }
        
        /// <summary>
        /// Writes each image from the source to its own file. The name is derived from outputFile
        /// by Files.UniqueFile with this client's digit count and separator, and the encoder is
        /// chosen by outputFile's extension. The array is sized from TotalImages. After a handled
        /// error, the slots not yet reached stay null, and null is returned if the failure comes
        /// before the array exists.
        /// </summary>
        public string[] SaveToSinglePages(ImageSource source, string outputFile, bool numberFirst = true)
        {
            string[] outFiles = null;
            try
            {
                int i = 0;
                int totalPages = source.TotalImages;
                outFiles = new string[totalPages];

                while (source.HasMoreImages())
                {
                    AtalaImage image = source.AcquireNext();

                    outFiles[i] = Files.UniqueFile(
                        outputFile, _FileNumberLength, _FileSeparator, numberFirst);

                    image.Save(outFiles[i], GetImageEncoder(outputFile), null);

                    // Releasing each image before acquiring the next lets the source free it, so
                    // only one page is held at a time.
                    source.Release(image);

                    i++;
                }
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
            }

            return outFiles;
        }

        #endregion

        #region Private

        #region Process Files

        /// <summary>
        /// Applies cmd to each image and releases it, adding one to CurrentProgress per image. The
        /// message returned by ProcessImage is discarded, so an image whose pixel format the
        /// command does not support is passed over without a report.
        /// </summary>
        public void ProcessImages(ImageSource source, ImageCommand cmd)
        {
            try
            {
                while (source.HasMoreImages())
                {
                    AtalaImage image = source.AcquireNext();
                    ProcessImage(source, image, cmd);

                    source.Release(image);

                    CurrentProgress++;
                }
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
            }
        }

        private string ProcessImage(ImageSource source, AtalaImage image, ImageCommand cmd)
        {
            try
            {
                // We must confirm that the image's pixel format is supported by the 
                // command to be applied prior to applying it.
                if (!(cmd.IsPixelFormatSupported(image.PixelFormat)))
                    return cmd.GetType().Name
                        + " can't be applied to an image of type " 
                        + Enum.GetName(typeof(PixelFormat), image.PixelFormat) + ".";

                cmd.Apply(image);

                return "";
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return ex.Message;
            }
        }
        #endregion

        #region Multiple File Functions


        #region split
        /// <summary>
        /// Splits the file using this client's separator and number length.
        /// </summary>
        public string[] SplitFile(
            string SourceFile,
            string DestFile,
            bool DeleteOriginal,
            int FileSize = 1)
        {
            // Passes the client's separator and number length to the override below, so that
            // override's own defaults are not used on this path.
            string[] splitFiles = SplitFile(SourceFile, DestFile, _FileSeparator,
                _FileNumberLength, FileSize);

            // The original is deleted only when every part was written.
            if (DeleteOriginal && splitFiles != null && splitFiles.All(File.Exists))
                Files.Delete(SourceFile);

            return splitFiles;
        }
        #endregion




        public bool SplitFileInTwo(string SourceFile, string DestFile, int PageNumber)
        {
            if (PageNumber == 1)  // You can't take all the pages from a 1 page file
                return false;

            try
            {
                // Extracting into the source path itself would overwrite the file, so a numbered
                // name is derived from it instead.
                if (SourceFile == DestFile)
                    DestFile = Files.UniqueFile(
                        DestFile, _FileNumberLength, _FileSeparator, _NumberFirstFile);

                // Moves pages 0 to PageNumber-2 out of the source. For example, PageNumber 4 gives
                // {0,1,2}, which ExtractPages copies to DestFile and, with RemoveOriginals true,
                // then deletes from the source, which then starts at its former fourth page.
                int[] pages = new int[(PageNumber - 1)];

                for (int pg = 0; pg < (PageNumber - 1); pg++)
                    pages[pg] = pg;

                return ExtractPages(SourceFile, DestFile, pages, true);
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }
     
        /// <summary>
        /// Copies the listed 0-based pages of SourceFile into DestFile. When RemoveOriginals is
        /// set, the pages are then deleted from the source through DeletePages. Image destinations
        /// get one numbered file per page, while PDF and TIFF destinations get one document. Errors
        /// return false through HandleErr.
        /// </summary>
        public bool ExtractPages(string SourceFile, string DestFile, int[] pages, bool RemoveOriginals)
        {
            try
            {
                // Only TIFF or PDF sources are handled in this branch; any other source writes
                // nothing and fails, as its temp document of selected pages is never written.
                if (FileTypes.IsInType(DestFile,"jpg,jpe,gif,png"))
                {
                    // The image sources yield every page, so the selected pages are copied to a
                    // temp document first and only that is written out as images.
                    string selectedPages = Files.TempFileExt(SourceFile, "Simple Software");
                    string[] saved = null;
                    // For a multi-page source, the method calls itself with a temp path that has
                    // the source's extension. That call takes the PDF/TIFF branch below, and
                    // RemoveOriginals is false so the source is not touched.
                    if (FileTypes.IsMultiPage(SourceFile))
                        ExtractPages(SourceFile, selectedPages, pages, false);
                    using (AtalaFileStream fs = new AtalaFileStream(selectedPages, FileMode.Open, FileAccess.Read))
                    {
                        //Depends on the filetype.
                        if (FileTypes.IsTIFF(SourceFile))
                        {
                            using (var dIS = new TiffDocumentImageSource(
                                new TiffDocument(fs), null, pages, 300, 300, null))
                            {
                                // DestFile serves as the name pattern: each page written gets its
                                // own numbered name derived from it, with the number first by
                                // SaveToSinglePages' default.
                                saved = this.SaveToSinglePages(dIS, DestFile);
                            }
                        }
                        else if (FileTypes.IsPDF(SourceFile)) 
                        {
                            using (var dIS = new PdfDocumentImageSource(
                                new PdfDocument(fs), null, pages, 300, 300, null))
                            {
                                saved = this.SaveToSinglePages(dIS, DestFile);
                            }
                        }
                    }
                    // The temp document is deleted before the results are checked, whether or not
                    // the pages were written.
                    Files.Delete(selectedPages);
                    // SaveToSinglePages reports its own error; when a page file was not written,
                    // the source is left as it was.
                    if (saved == null || !saved.All(File.Exists))
                        return false;
                }
                else if (FileTypes.IsPDF(SourceFile) || FileTypes.IsTIFF(SourceFile))
                {
                    using (AtalaFileStream infstr = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                    {
                        using (AtalaFileStream outfstr = new AtalaFileStream(DestFile, FileMode.Create, FileAccess.Write))
                        {
                            if (FileTypes.IsPDF(SourceFile))
                            {
                                // Pages are indexed 0-based. An index past the document's end
                                // throws, and the catch returns false after DestFile has already
                                // been created.
                                PdfDocument pdfIn = new PdfDocument(_PdfPassword, infstr);
                                PdfDocument pdfOut = new PdfDocument();

                                foreach (var page in pages)
                                    pdfOut.Pages.Add(pdfIn.Pages[page]);

                                pdfOut.Save(_PdfPassword, outfstr);
                            }
                            else if (FileTypes.IsTIFF(SourceFile))
                            {
                                TiffDocument tiffIn = new TiffDocument(infstr);
                                TiffDocument tiffOut = new TiffDocument();
                                foreach (var page in pages)
                                    tiffOut.Pages.Add(tiffIn.Pages[page]);

                                tiffOut.Save(outfstr);

                            }
                        }
                    }
                }

                // Pages are removed from the source only after DestFile was written, and the
                // result then depends on DeletePages.
                if (RemoveOriginals)
                    return DeletePages(SourceFile, pages);

                return true;
            }
            catch (Exception ex)
            {
                this.HandleErr(ex, false, "");
                return false;
            }


        }

        /// <summary>
        /// Rewrites SourceFile without the listed 0-based pages, through a temp path that is moved
        /// over it. The list is sorted in place, so the caller's array order changes. An empty
        /// array throws at pages[0], and the catch returns false.
        /// </summary>
        public bool DeletePages(string SourceFile, int[] pages)
        {
            try
            {
                string tempFile = Files.TempFileExt(SourceFile, "Simple Software");
                using (AtalaFileStream infstr = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                {
                    using (AtalaFileStream outfstr = new AtalaFileStream(tempFile, FileMode.Create, FileAccess.Write))
                    {
                        if (FileTypes.IsPDF(SourceFile))
                        {
                            PdfDocument pdfIn = new PdfDocument(_PdfPassword, infstr);
                            PdfDocument pdfOut = new PdfDocument();

                            Array.Sort(pages);
                            int p = 0;
                            // pageToCheck is the next index to drop. Earlier pages are copied, a
                            // match moves on to the next listed index, and after the last one it
                            // becomes Count+1 so every later page is copied. Example: a 5-page
                            // file with {3,1} sorts to {1,3}, and the result keeps pages 0, 2 and
                            // 4.
                            int pageToCheck = pages[0];
                            for (int page = 0; page < pdfIn.Pages.Count; page++)
                            {
                                if (page < pageToCheck)
                                {
                                    pdfOut.Pages.Add(pdfIn.Pages[page]);
                                }
                                else if (page == pageToCheck)
                                {
                                    p += 1;
                                    if (p <= pages.GetUpperBound(0))
                                        pageToCheck = pages[p];
                                    else
                                        pageToCheck = pdfIn.Pages.Count + 1;
                                }
                            }

                            pdfOut.Save(_PdfPassword, outfstr);
                        }
                        else if (FileTypes.IsTIFF(SourceFile))
                        {
                            TiffDocument tiffIn = new TiffDocument(infstr);
                            TiffDocument tiffOut = new TiffDocument();

                            // Sorted as in the PDF branch: the walk below expects ascending indexes.
                            Array.Sort(pages);
                            int p = 0;
                            int pageToCheck = pages[0];
                            for (int page = 0; page < tiffIn.Pages.Count; page++)
                            {
                                if (page < pageToCheck)
                                {
                                    tiffOut.Pages.Add(tiffIn.Pages[page]);
                                }
                                else if (page == pageToCheck)
                                {
                                    // Does the same walk as the PDF branch, with the bound check
                                    // made before the index advances.
                                    if (p < pages.GetUpperBound(0))
                                    {
                                        p++;
                                        pageToCheck = pages[p];
                                    }
                                    else
                                    {
                                        pageToCheck = tiffIn.Pages.Count + 1;
                                    }
                                }
                            }

                            tiffOut.Save(outfstr);
                        }
                    }
                }

                // The temp file replaces the source only after the using blocks have closed both
                // streams.
                Files.Move(tempFile, SourceFile, true, true, false);


                return true;

            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }

        /// <summary>
        /// Converts a whole document between TIFF and PDF, with 300 passed to the image source for
        /// both axes. When both paths have the same type the file is only moved, so SourceFile no
        /// longer exists afterwards. converted starts true only for that move case.
        /// </summary>
        public bool ConvertMultiPage(string SourceFile, string DestFile)
        {
            try
            {
                FileTypes.DocFileTypes sourceType = FileTypes.GetFileType(SourceFile);
                FileTypes.DocFileTypes destType = FileTypes.GetFileType(DestFile);
                bool converted = sourceType == destType;

                if (sourceType == destType)
                {
                    //No Conversion is needed.
                    Files.Move(SourceFile, DestFile, true, true, false);
                }
                else
                {
                    using (AtalaFileStream fs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                    {
                        //Depends on the sourcetype

                        if (sourceType == FileTypes.DocFileTypes.TIFF)
                        {
                            // Only TIFF to PDF and PDF to TIFF are converted. Other pairs write
                            // nothing and return false.
                            if (destType == FileTypes.DocFileTypes.PDF
                                || destType == FileTypes.DocFileTypes.PDFX)
                            {
                                using (var dIS = new TiffDocumentImageSource(
                                    new TiffDocument(fs), null, null, 300, 300, UpdatePageProgress))
                                {
                                    this.SaveToPdf(dIS, DestFile);
                                }
                                converted = true;
                            }
                        }

                        if (sourceType ==  FileTypes.DocFileTypes.PDF
                            || sourceType ==  FileTypes.DocFileTypes.PDFX)
                        {
                            if (destType ==  FileTypes.DocFileTypes.TIFF)
                            {
                                using (var dIS = new PdfDocumentImageSource(
                                    new PdfDocument(fs), null, null, 300, 300, UpdatePageProgress))
                                {
                                    this.SaveToTiff(dIS, DestFile);
                                }
                                converted = true;
                            }
                        }

                    }
                }
                return converted;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }


        #endregion

        #region File Actions
        #region Export

        #region File
        /// <summary>
        /// Appends SourceFile's pages after DestFile's and creates DestFile when it is missing.
        /// Files of the same type are combined directly. Otherwise the source is first turned into
        /// DestFile's type in a temp file. The combined result is built in newdest, a temp path
        /// with DestFile's extension, and then moved over DestFile.
        /// </summary>
        public override bool AppendFiles(string SourceFile, string DestFile)
        {
            if (!base.AppendFiles(SourceFile, DestFile))
                return false;
            try
            {
                FileTypes.DocFileTypes sourceType = FileTypes.GetFileType(SourceFile);
                FileTypes.DocFileTypes destType = FileTypes.GetFileType(DestFile);

                string[] filenames = null;

                string newdest = Files.TempFileExt(
                    FileTypes.GetFileExtension(DestFile), "Simple Software");

                if (sourceType == destType)
                {
                    // With no destination yet, a plain copy is enough, and the temp path is
                    // removed because it goes unused.
                    if (!File.Exists(DestFile))
                    {
                        // The DestFile Doesn't Exist,
                        File.Copy(SourceFile, DestFile);
                        Files.Delete(newdest);
                        return true;
                    }
                    // DestFile is listed first so its existing pages stay in front of the appended
                    // ones.
                    filenames = new string[] {
                            DestFile,
                            SourceFile
                        };

                    if (sourceType ==  FileTypes.DocFileTypes.TIFF)
                        TiffDocument.Combine(newdest, filenames);
                    else if (sourceType ==  FileTypes.DocFileTypes.PDF
                        || destType ==  FileTypes.DocFileTypes.PDFX)
                    {
                        try
                        {
                            PdfDocument.Combine(newdest, filenames);
                        }
                        catch
                        {
                            try
                            {
                                //Errors in Combining could come from 
                                //having PDF docs with corrupted xreftables
                                Files.Delete(newdest);
                                // FixPDF(string) repairs each file in place, so both DestFile and
                                // SourceFile are rewritten before the second attempt. If that
                                // attempt also fails, the exception reaches the outer catch and
                                // the method returns false.
                                foreach (string file in filenames)
                                    FixPDF(file);

                                PdfDocument.Combine(newdest, filenames);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }
                    }

                    Files.Move(newdest, DestFile, true, false);

                    return true;
                }
                else
                {
                    //No Direct Conversion Method Available

                    AtalaImage image = null;
                    string tempFile = Files.TempFileExt(
                        FileTypes.GetFileExtension(DestFile), "Simple Software");

                    // A multi-page source is converted whole into tempFile. That file is then
                    // combined after an existing DestFile, or moved to become DestFile.
                    if (FileTypes.IsMultiPage(sourceType))
                    {
                        ConvertMultiPage(SourceFile, tempFile);
                        if (File.Exists(DestFile))
                        {
                            filenames = new string[] {
                            DestFile,
                            tempFile
                        };
                            if (destType ==  FileTypes.DocFileTypes.TIFF)
                                TiffDocument.Combine(newdest, filenames);
                            else
                                PdfDocument.Combine(newdest, filenames);

                            Files.Move(newdest, DestFile, true, true, false);
                        }
                        else
                            Files.Move(tempFile, DestFile, true, true, false);
                    }
                    else
                    {
                        //Single Page Source File.

                        using (FileStream fs = File.OpenRead(SourceFile))
                        {
                            // The cast requires DestFile's type to have a multi-frame encoder;
                            // otherwise it throws and the catch returns false. The decoded image
                            // is resampled to PDFXResolution by PDFYResolution with the
                            // ColorConvert setting before it is saved.
                            MultiFramedImageEncoder multiEncoder = (MultiFramedImageEncoder)GetImageEncoder(DestFile);
                            ImageDecoder decoder = GetImageDecoder(SourceFile);
                            image = decoder.Read(fs, null);

                            image = ResampleImage(image, PDFXResolution, PDFYResolution, ColorConvert);
                            image.Save(tempFile, multiEncoder, null);

                            image.Dispose();

                            // When DestFile is missing, the combine runs over tempFile alone and
                            // produces the new document in newdest.
                            if (File.Exists(DestFile))
                                filenames = new string[] {
                            DestFile,
                            tempFile
                        };
                            else
                                filenames = new string[1] { tempFile };

                            if (destType ==  FileTypes.DocFileTypes.TIFF)
                                TiffDocument.Combine(newdest, filenames);
                            else
                                PdfDocument.Combine(newdest, filenames);
                        }
                        Files.Delete(tempFile);
                        Files.Move(newdest, DestFile, true, false);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }
        #endregion

        #region Selected Files
        /// <summary>
        /// For a multi-page DestFile, every source is appended in turn to a temp document. That
        /// document is then appended to an existing DestFile when Overwrite is false, or moved over
        /// DestFile otherwise. For other destinations, each source is written as numbered
        /// single-page files. PageCounts is filled for progress, and FileBeingProcessed is cleared
        /// however the method ends.
        /// </summary>
        public override bool ExportSelectedFiles(
            string[] SourceFiles, string DestFile, bool Overwrite, bool RemoveOriginals)
        {
            if (!base.ExportSelectedFiles(SourceFiles, DestFile, Overwrite, RemoveOriginals))
                return false;

            bool retVal = false;

            try
            {
                int pageCount = GetTotalPageCount(SourceFiles, out PageCounts);
                bool showProgress = StartProgress(pageCount, SourceFiles);

                string newDestFile = Files.TempFileExt(
                    FileTypes.GetFileExtension(DestFile), "Simple Software");

                if (FileTypes.IsMultiPage(DestFile))
                {
                    for (int i = 0; i < SourceFiles.Length; i++)
                    {
                        if (CancelCurrentOp) break;

                        if (showProgress)
                            UpdateFileProgress(i);

                        // The first call finds no temp file, so AppendFiles creates it. A failure
                        // rethrows the exception AppendFiles recorded, which stops the whole
                        // export. With RemoveOriginals set, a source is deleted once the temp
                        // document has content.
                        if (AppendFiles(SourceFiles[i], newDestFile))
                        {
                            if (RemoveOriginals && Files.GetFileSize(newDestFile) > 0)
                                Files.Delete(SourceFiles[i]);
                        }
                        else
                            throw this.LastException;
                    }

                    // After a cancel, DestFile is not touched and the partial temp document is
                    // left where it is.
                    if (!CancelCurrentOp)
                    {
                        if (File.Exists(DestFile) && !Overwrite)
                        {
                            AppendFiles(newDestFile, DestFile);
                            Files.Delete(newDestFile);
                        }
                        else
                        {
                            Files.Move(newDestFile, DestFile, true, true, false);
                        }
                    }
                }
                else
                {
                    string sourceFile;
                    for (int i = 0; i < SourceFiles.Length; i++)
                    {
                        if (CancelCurrentOp)
                            break;

                        sourceFile = SourceFiles[i];

                        if (showProgress)
                            UpdateFileProgress(i);

                        if (FileTypes.IsMultiPage(sourceFile))
                        {
                            // Each page of a multi-page source goes through SaveToSinglePages,
                            // which names every output file from DestFile. A single-page source is
                            // re-encoded once under a new numbered name.
                            using (FileSystemImageSource fss = new FileSystemImageSource(sourceFile, true))
                            {
                                SaveToSinglePages(fss, DestFile);
                            }
                        }
                        else
                            retVal = SaveImageAs(sourceFile, 
                                Files.UniqueFile(DestFile, _FileNumberLength,_FileSeparator, true), 1);
                    }
                }

                if (showProgress) EndProgress();
                retVal = true;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                retVal = false;
            }
            finally
            {
                this.FileBeingProcessed = string.Empty;
            }

            return retVal;
        }
        #endregion

        #region File (individual)
        /// <summary>
        /// Runs ExportSelectedFiles on a one-element list, so the same rules for multi-page and
        /// single-page destinations apply.
        /// </summary>
        public bool ExportFile(
            string SourceFile, string DestFile, bool Overwrite, bool RemoveOriginals)
        {

            return ExportSelectedFiles(
                Strings.StringArray(SourceFile), DestFile, Overwrite, RemoveOriginals);
        }
        #endregion

        #region Frames
        /// <summary>
        /// The page list comes from PageSelection over all the pairs, but only SourceFiles[0]'s
        /// file is read. Image destinations get numbered page files. Other destinations get the
        /// pages extracted to a temp file with the first file's extension, which is then appended
        /// to DestFile. The method returns true unless an exception reaches the catch, and an empty
        /// array throws at SourceFiles[0].
        /// </summary>
        public bool ExportSelectedFrames(FileFramePair[] SourceFiles, string DestFile, bool Overwrite, bool RemoveOriginals)
        {
            bool retVal = false;

            try
            {
                var firstFile = SourceFiles[0].FileName;

                StartProgress(SourceFiles.Length);

                PageSelection pages = new PageSelection(SourceFiles);

                if (FileTypes.IsInType(DestFile, "jpg,jpe,gif,png"))
                    this.ExtractPages(SourceFiles[0].FileName, DestFile, pages.Pages, RemoveOriginals);
                else
                {
                    string tempFile = Files.TempFileExt(firstFile, "Simple Software");
                    this.ExtractPages(SourceFiles[0].FileName, tempFile, pages.Pages, RemoveOriginals);
                    this.AppendFiles(tempFile, DestFile);
                }

                EndProgress();

                retVal = true;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                retVal = false;
            }

            return retVal;


        }
        #endregion
        #endregion
        #region Converting Functions
        /// <summary>
        /// Loads every frame into an ImageCollection and re-encodes them through the shared TIFF
        /// encoder. Its SetEncoderCompressionTIFF handler picks the compression for each frame.
        /// </summary>
        public override bool ConvertTiffFile(string SourceFile, string DestFile)
        {
            if (!base.ConvertTiffFile(SourceFile, DestFile)) return false;

            try
            {
                //Convert AtalaFormatRecognitionException errors when converting a TIFF, image may be corrupt
                //http://www.atalasoft.com/KB/article.aspx?id=10668

                ImageCollection imgcoll;
                using (AtalaFileStream inFS = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                {
                    imgcoll = new ImageCollection(inFS, null);
                    using (AtalaFileStream outFS = new AtalaFileStream(DestFile, FileMode.Create, FileAccess.Write))
                    {
                        _encTIFF.Save(outFS, imgcoll, null);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }

        /// <summary>
        /// Each file not already of FileType is converted to a path with FileType's extension made
        /// by FileTypes.SetType, and files already of that type are skipped. Progress is sized from
        /// the total page count of all the files.
        /// </summary>
        public override bool ConvertFiles(string[] SourceFiles, string FileType)
        {

            if (!base.ConvertFiles(SourceFiles, FileType)) return false;

            try
            {
                StartProgress(GetTotalPageCount(SourceFiles, out PageCounts), SourceFiles);

                for (int i = 0; i < SourceFiles.Length; i++)
                {
                    if (CancelCurrentOp) break;

                    string fileName = SourceFiles[i];
                    UpdateFileProgress(i);

                    if (!FileTypes.IsInType(fileName, FileType))
                    {
                        // The original is deleted only when the conversion succeeded;
                        // ConvertMultiPage converts TIFF and PDF only.
                        if (this.ConvertMultiPage(fileName,
                            FileTypes.SetType(fileName, FileType)))
                            Files.Delete(fileName);
                    }
                }

                EndProgress();

                return true;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }

        #endregion

        #region Delete / Merge / Split
        #region splitFile

        /// <summary>
        ///  Splits a PDF or TIFF file to individual pages
        /// </summary>
        /// <param name="SourceFile">The file to split</param>
        /// <param name="DestFile">The destination pdf or tiff file to split the file into</param>
        /// <returns></returns>
        public override string[] SplitFile(
            string SourceFile,
            string DestFile,
            string Separator = "_",
            int PageNumberLength = 4,
            int FileSize = 1)
        {
            // The base call checks the request. Splitting goes on only when the first slot of its
            // array is null; a non-null first entry makes this method return null.
            string[] splitFiles = base.SplitFile(SourceFile, DestFile, Separator, PageNumberLength, FileSize);
            if (splitFiles[0] != null)
                return null;

            int i = 0;
            try
            {
                string currentDest = string.Empty;

                // totalPageSize counts down the room left in the current part, which holds
                // FileSize pages.
                int totalPageSize = FileSize;
                int pagecount = this.GetPageCount(SourceFile);
                // A one-page file is copied rather than split. If DestFile already exists, the
                // copy gets a numbered name, which splitFiles[0] records.
                if (pagecount == 1)
                {
                    splitFiles[0] = DestFile;
                    if (!File.Exists(DestFile))
                        File.Copy(SourceFile, DestFile);
                    else
                        File.Copy(SourceFile, splitFiles[0] =
                            Files.UniqueFile(DestFile,
                            PageNumberLength, Separator, true));
                }
                else
                {
                    bool showProgress = StartProgress(pagecount);

                    using (AtalaFileStream afs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                    {
                        if (FileTypes.IsInType(SourceFile, "pdf"))
                        {
                            PdfDocument pdfToSplit = new PdfDocument(afs);
                            PdfDocument newPDF = new PdfDocument();

                            // The number of parts rounds up. For example, 10 pages with FileSize 3
                            // gives 10/3 = 3 plus 1 for the remainder, so 4 parts of 3, 3, 3 and 1
                            // pages. A FileSize of 0 throws here, and the catch returns the base
                            // call's array.
                            if (pdfToSplit.Pages.Count % FileSize > 0)
                                splitFiles = new string[(pdfToSplit.Pages.Count / FileSize) + 1];
                            else
                                splitFiles = new string[(pdfToSplit.Pages.Count / FileSize)];


                            foreach (PdfPage page in pdfToSplit.Pages)
                            {
                                // A cancel stops the loop, and the pages collected so far are
                                // still saved by the block after the loop.
                                if (CancelCurrentOp) break;

                                newPDF.Pages.Add(page);

                                totalPageSize--;

                                if (showProgress) CurrentProgress++;

                                if (totalPageSize == 0)
                                {
                                    // Each full part gets the next free numbered name from
                                    // DestFile, is saved and closed, and a new empty document
                                    // starts the next part.
                                    currentDest = Files.UniqueFile(
                                        DestFile, PageNumberLength, Separator, true);
                                    splitFiles[i] = currentDest;

                                    newPDF.Save(currentDest);
                                    newPDF.Close();
                                    newPDF = new PdfDocument();

                                    totalPageSize = FileSize;
                                    i++;
                                }

                            }

                            // Saves the last, shorter part. When the pages divide evenly, the new
                            // document is empty here, so nothing extra is written. Progress gains
                            // one extra step for this part on top of one step per page.
                            if ((totalPageSize > 0) && (newPDF.Pages.Count > 0))
                            {
                                if (showProgress) CurrentProgress++;

                                currentDest = Files.UniqueFile(DestFile, PageNumberLength, Separator, true);

                                splitFiles[i] = currentDest;
                                i++;
                                newPDF.Save(currentDest);
                                newPDF.Close();
                            }

                            pdfToSplit.Close();
                            newPDF = null;
                            pdfToSplit = null;
                        }
                        else if (FileTypes.IsInType(SourceFile, "tif"))
                        {
                            // TIFF parts are built the same way, except that progress is counted
                            // before each page is added.
                            TiffDocument tiffToSplit = new TiffDocument(afs);
                            TiffDocument newTiff = new TiffDocument();

                            if (tiffToSplit.Pages.Count % FileSize > 0)
                                splitFiles = new string[(tiffToSplit.Pages.Count / FileSize) + 1];
                            else
                                splitFiles = new string[(tiffToSplit.Pages.Count / FileSize)];

                            foreach (TiffPage page in tiffToSplit.Pages)
                            {
                                if (CancelCurrentOp) break;

                                if (showProgress) this.CurrentProgress++;

                                newTiff.Pages.Add(page);
                                totalPageSize--;

                                if (totalPageSize == 0)
                                {
                                    currentDest = Files.UniqueFile(
                                        DestFile, PageNumberLength, Separator, true);

                                    splitFiles[i] = currentDest;
                                    newTiff.Save(currentDest);

                                    newTiff = new TiffDocument();
                                    totalPageSize = FileSize;
                                    i++;
                                }
                            }
                            if ((totalPageSize > 0) && (newTiff.Pages.Count > 0))
                            {
                                if (showProgress) CurrentProgress++;

                                currentDest = Files.UniqueFile(
                                    DestFile, PageNumberLength, Separator, true);

                                splitFiles[i] = currentDest;

                                newTiff.Save(currentDest);
                                newTiff = null;
                                i++;
                            }
                            newTiff = null;
                            tiffToSplit = null;

                        }
                    }

                    if (showProgress) EndProgress();
                }
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
            }
            return splitFiles;
        }
        #endregion
        #region Merge Files
        /// <summary>
        /// Rebuilds DestFile from the sources. PDF and TIFF are combined in list order, text files
        /// are appended, and for any other type a single source is re-encoded by SaveImageAs. More
        /// than one source of another type writes nothing, so the sources are kept.
        /// </summary>
        public override bool MergeFile(string[] SourceFiles, string DestFile, bool RemoveSource = true)
        {
            try
            {
                if (base.MergeFile(SourceFiles, DestFile, RemoveSource))
                {
                    // Any existing DestFile is removed first, so the result holds only the pages
                    // of the listed sources.
                    if (File.Exists(DestFile))
                        Simple.FileFunctions.Files.Delete(DestFile, false);

                    if (FileTypes.IsInType(DestFile, "pdf"))
                        PdfDocument.Combine(DestFile, SourceFiles);
                    else if (FileTypes.IsInType(DestFile, "tif"))
                        TiffDocument.Combine(DestFile, SourceFiles);
                    else if (FileTypes.IsInType(DestFile, "txt"))
                        foreach (string file in SourceFiles)
                            TextFiles.AppendTextFiles(DestFile, file);
                    else if (SourceFiles.Length == 1)
                        SaveImageAs(SourceFiles[0], DestFile, 1);

                    // Sources are deleted only when DestFile was written.
                    if (RemoveSource && File.Exists(DestFile))
                        foreach (string file in SourceFiles)
                            Simple.FileFunctions.Files.Delete(file);

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }
        #endregion
        #region Move Pages
        #region Insert
        /// <summary>
        /// Plain insertion, with ReplacePage false.
        /// </summary>
        public override bool InsertPages(string SourceFile, string DestFile, int InsertBeforePage)
        {
            return InsertPages(SourceFile, DestFile, InsertBeforePage, false);
        }

        /// <summary>
        /// Inserts Pages Into a Specific File, 
        /// </summary>
        /// <param name="SourceFile"></param>
        /// <param name="DestFile"></param>
        /// <param name="InsertBeforePage"></param>
        /// <param name="ReplacePage"></param>
        /// <returns></returns>
        public bool InsertPages(string SourceFile, string DestFile, int InsertBeforePage, bool ReplacePage)
        {
            if (!base.InsertPages(SourceFile, DestFile, InsertBeforePage))
                return false;

            try
            {
                string newDest = Files.TempFileExt(
                    FileTypes.GetFileExtension(DestFile), "Simple Software");

                // newPage sets where the rest of DestFile resumes. With 5 pages and
                // InsertBeforePage 3, insertion gives dest 0 and 1, then all new pages, then dest
                // 2, 3 and 4. With ReplacePage set, the tail starts at index 3, so dest index 2 is
                // dropped.
                int newPage = 1;
                if (ReplacePage) newPage = 0;

                // Any destination that is not a TIFF is read as a PDF.
                if (FileTypes.IsInType(DestFile, "tif"))
                {
                    TiffDocument tiff = new TiffDocument();
                    using (var fs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                    {
                        using (var destFs = new AtalaFileStream(DestFile, FileMode.Open, FileAccess.Read))
                        {
                            TiffDocument destTiff = new TiffDocument(destFs);
                            TiffDocument newPages = new TiffDocument(fs);

                            for (int i = 0; i < InsertBeforePage - 1; i++)
                                tiff.Pages.Add(destTiff.Pages[i]);

                            for (int i = 0; i < newPages.Pages.Count; i++)
                                tiff.Pages.Add(newPages.Pages[i]);

                            for (int i = InsertBeforePage - newPage; i < destTiff.Pages.Count; i++)
                                tiff.Pages.Add(destTiff.Pages[i]);

                            tiff.Save(newDest);
                        }
                    }
                }
                else
                {
                    PdfDocument newPDF = new PdfDocument();

                    // The PDF documents are opened straight from their paths and closed only after
                    // the result has been saved to newDest.
                    PdfDocument pdf = new PdfDocument(DestFile);
                    PdfDocument newpages = new PdfDocument(SourceFile);

                    for (int i = 0; i < InsertBeforePage - 1; i++)
                        newPDF.Pages.Add(pdf.Pages[i]);

                    for (int i = 0; i < newpages.Pages.Count; i++)
                        newPDF.Pages.Add(newpages.Pages[i]);

                    for (int i = InsertBeforePage - newPage; i < pdf.Pages.Count; i++)
                        newPDF.Pages.Add(pdf.Pages[i]);

                    newPDF.Save(newDest);
                    pdf.Close();
                    newpages.Close();
                    newPDF.Close();
                }


                // newDest replaces DestFile only after the result is complete.
                Files.Move(newDest, DestFile, true, false);

                return true;

            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }
        #endregion
        #region Replace
        /// <summary>
        /// Replaces List of File into another file
        /// </summary>
        /// <param name="SourceFile">File with new pages</param>
        /// <param name="DestFile">File to place pages into</param>
        /// <param name="pages">Int array of Page Number located in the DestFile</param>
        /// <returns></returns>
        public bool ReplacePages(string SourceFile, string DestFile, int[] pages)
        {
            try
            {
                // Source and destination must be the same type. A missing destination is created
                // by appending the source instead.
                if (FileTypes.GetFileType(SourceFile) != FileTypes.GetFileType(DestFile))
                    return false;

                if (!File.Exists(DestFile))
                {
                    AppendFiles(SourceFile, DestFile);
                    return true;
                }

                // j advances through both the list and the source, so source page j replaces
                // destination page pages[j]. The indexes must be ascending and 0-based. For
                // example, {1,3} on a 5-page file gives dest 0, src 0, dest 2, src 1, dest 4. An
                // index that is out of order or past the end is never matched, and its source page
                // goes unused.
                int j = 0;

                string tempFile = Files.TempFileExt(SourceFile, "Simple Software");

                using (var srcFile = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                {
                    using (var destFile = new AtalaFileStream(DestFile, FileMode.Open, FileAccess.Read))
                    {
                        if (FileTypes.IsPDF(SourceFile))
                        {
                            PdfDocument srcPDF = new PdfDocument(srcFile);
                            PdfDocument destPDF = new PdfDocument(destFile);

                            PdfDocument newPDF = new PdfDocument();

                            for (int i = 0; i < destPDF.Pages.Count; i++)
                            {
                                if ((j < pages.Length) && (i == pages[j]))
                                {
                                    newPDF.Pages.Add(srcPDF.Pages[j]);
                                    j++;
                                }
                                else
                                {
                                    newPDF.Pages.Add(destPDF.Pages[i]);
                                }

                            }
                            newPDF.Save(tempFile);
                            srcPDF.Close();
                            destPDF.Close();
                            newPDF.Close();
                        }
                        else
                        {
                            // Any type other than PDF is handled as TIFF here.
                            TiffDocument srcTIFF = new TiffDocument(srcFile);
                            TiffDocument destTIFF = new TiffDocument(destFile);
                            TiffDocument newTIFF = new TiffDocument();

                            for (int i = 0; i < destTIFF.Pages.Count; i++)
                            {
                                if ((j < pages.Length) && (i == pages[j]))
                                {
                                    newTIFF.Pages.Add(srcTIFF.Pages[j]);
                                    j++;
                                }
                                else
                                {
                                    newTIFF.Pages.Add(destTIFF.Pages[i]);
                                }
                            }
                            newTIFF.Save(tempFile);

                        }
                    }
                }

                Files.Move(tempFile, DestFile, true, false);

                return true;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }

        /// <summary>
        /// Page numbers are 1-based: source page InPageNumber takes the place of destination page
        /// OutPageNumber, and the page count stays the same. A missing destination is created
        /// through AppendFiles. When the target is past the end and the source has one page, the
        /// source is appended instead.
        /// </summary>
        public override bool ReplacePDFPage(string SourceFile, string DestFile, int InPageNumber, int OutPageNumber)
        {
            try
            {
                if (!File.Exists(DestFile))
                {
                    AppendFiles(SourceFile, DestFile);
                    return true;
                }

                PdfDocument newpage = new PdfDocument(SourceFile);
                PdfDocument existingFile = new PdfDocument(DestFile);

                if ((existingFile.Pages.Count < OutPageNumber)
                    && (newpage.Pages.Count == 1))
                {
                    newpage.Close();
                    existingFile.Close();
                    AppendFiles(SourceFile, DestFile);
                    return true;
                }

                PdfDocument finaldoc = new PdfDocument();

                for (int i = 0; i < existingFile.Pages.Count; i++)
                {
                    if (i == (OutPageNumber - 1))
                        finaldoc.Pages.Add(newpage.Pages[(InPageNumber - 1)]);
                    else
                        finaldoc.Pages.Add(existingFile.Pages[i]);
                }

                // The result goes to a temp .pdf and is moved over DestFile only after
                // existingFile, which reads DestFile, has been closed.
                string tempFile = Files.TempFileExt("pdf", "Simple Software");
                finaldoc.Save(tempFile);
                finaldoc.Close();
                newpage.Close();
                existingFile.Close();


                Files.Move(tempFile, DestFile, true, false);

                return true;

            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
        
        #region single file functions
        /// <summary>
        /// Sums the counts from GetPageCount(string), which counts an unreadable file as 1. The
        /// individual counts come back through pageCounts in list order.
        /// </summary>
        public int GetTotalPageCount(string[] FileNames, out int[] pageCounts)
        {
            int totalPages = 0;
            int[] tempPageCounts = new int[FileNames.Length];

            for (int i = 0; i < FileNames.Length; i++)
            {
                tempPageCounts[i] = GetPageCount(FileNames[i]);
                totalPages += tempPageCounts[i];
            }
            pageCounts = tempPageCounts;
            return totalPages;
        }

        /// <summary>
        /// Falls back to 1 when RegisteredDecoders cannot read the file, while the stream overloads
        /// below fall back to 0.
        /// </summary>
        public override int GetPageCount(string SourceFile)
        {
            int retVal = 1;
            try
            {
                retVal = RegisteredDecoders.GetImageInfo(SourceFile).FrameCount;
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Restores the stream position in finally, so the caller can go on reading where it was
        /// whatever the outcome.
        /// </summary>
        public int GetPageCount(FileStream fs)
        {
            long oldPosition = fs.Position;
            int result = 0;
            try
            {
                result = RegisteredDecoders.GetImageInfo(fs).FrameCount;
            }
            catch { }
            finally
            {
                fs.Position = oldPosition;
            }
            return result;
        }

        public int GetPageCount(AtalaFileStream fs)
        {
            long oldPosition = fs.Position;
            int result = 0;
            try
            {
                result = RegisteredDecoders.GetImageInfo(fs).FrameCount;
            }
            catch { }
            finally
            {
                fs.Position = oldPosition;
            }
            return result;
        }


        

        /// <summary>
        /// True when the 1-based PDF page holds more than a single image, that is, when
        /// SingleImageOnly is false. Non-PDF files, a failed base check and any exception all give
        /// false.
        /// </summary>
        public override bool IsNativePDFPage(string fileName, int PageNum)
        {
            if (base.IsNativePDFPage(fileName, PageNum))
            {
                try
                {
                    bool retVal = false;
                    if (FileTypes.IsInType(fileName, "pdf"))
                    {
                        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            Atalasoft.Imaging.Codec.Pdf.Document pdfd = new Atalasoft.Imaging.Codec.Pdf.Document(fs);

                            retVal = pdfd.Pages[PageNum - 1].SingleImageOnly;
                            pdfd.Dispose();
                        }
                    }
                    else
                        retVal = true; //it's an image of some kind

                    return !retVal;
                }
                catch
                {
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Writes one 1-based page as TIFF through the shared encoder. Without ConvertPages,
        /// ResampleImage gets its defaults: no DPI change, and the enum's default conversion
        /// option. With ConvertPages, the page is resampled to NewDPIX by NewDPIY using the
        /// ColorConvert setting.
        /// </summary>
        public override bool SaveTiffPage(string SourceFile, string DestFile, int PageNumber,
            int NewDPIX = 0, int NewDPIY = 0, bool ConvertPages = false)
        {
            if (!base.SaveTiffPage(SourceFile, DestFile, PageNumber, NewDPIX, NewDPIY, ConvertPages)) return false;

            try
            {
                using (FileStream inputStream = new FileStream(SourceFile, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream outputStream = new FileStream(DestFile, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        using (AtalaImage image = new AtalaImage(inputStream, PageNumber - 1,null))
                        {
                            AtalaImage convImage;
                            if (!ConvertPages) convImage = ResampleImage(image);
                            else convImage = ResampleImage(image, NewDPIX, NewDPIY, ColorConvert);

                            _encTIFF.Save(outputStream, convImage, null);
                            convImage.Dispose();
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }

       
        /// <summary>
        /// Returns a possibly new image, and the input is not disposed here. Scaling happens only
        /// when both DPIs are positive and differ from the image's; for example, going from 200 to
        /// 400 dpi doubles a 1000-pixel width to 2000 and stamps the new resolution. TrueBW or an
        /// actual depth of 1 then binarizes the image, and a 32-bit image is reduced to 24bpp BGR.
        /// The ColorConvert parameter hides the base property of the same name.
        /// </summary>
        public AtalaImage ResampleImage(AtalaImage ai, int NewDPIX = 0, int NewDPIY = 0, ConvertOption ColorConvert = default(ConvertOption))
        {
            if (NewDPIX > 0 && NewDPIY > 0)
            {
                float factorX = (float)(NewDPIX / ai.Resolution.X);
                float factorY = (float)(NewDPIY / ai.Resolution.Y);
                if ((factorX != 1) || (factorY != 1))
                {
                    Size newSize = new Size((int)(ai.Width * factorX), (int)(ai.Height * factorY));
                    Dpi newRes = new Dpi(NewDPIX, NewDPIY, ai.Resolution.Units);
                    ResampleCommand rsc = new ResampleCommand(newSize);
                    ai = rsc.Apply(ai).Image;
                    ai.Resolution = newRes;
                }
            }

            int colordepth = AtaFunctions.ActualColorDepth(ai);
            if ((ColorConvert == ConvertOption.TrueBW) || (colordepth == 1))
            {
                BinarizeCommand bc = new BinarizeCommand(BinarizeMethod.IndexedArgb) { ApplyToAnyPixelFormat = true };
                ai = bc.Apply(ai).Image;
            }
            else if (ai.ColorDepth == 32)
            {
                ai = ai.GetChangedPixelFormat(PixelFormat.Pixel24bppBgr);
            }

            return ai;
        }

        /// <summary>
        /// Copies a single 1-based page into a new PDF at DestFile.
        /// </summary>
        public override bool SavePDFPage(string SourceFile, string DestFile, int PageNumber)
        {
            if (base.SavePDFPage(SourceFile, DestFile, PageNumber))
            {
                try
                {
                    PdfDocument oldDoc = new PdfDocument(SourceFile);
                    PdfDocument newDoc = new PdfDocument();

                    newDoc.Pages.Add(oldDoc.Pages[PageNumber - 1]);

                    newDoc.Save(DestFile);
                    oldDoc.Close();
                    newDoc.Close();

                    return true;
                }
                catch (Exception ex)
                {
                    HandleErr(ex, false, "");
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Picks the private overload by frame count: a single-frame file is decoded whole,
        /// otherwise frame PageNumber-1 is decoded. Errors are reported by those overloads through
        /// HandleErr, and this method returns true once the base check passes.
        /// </summary>
        public override bool SaveImageAs(string SourceFile, string DestFile, int PageNumber)
        {
            if (base.SaveImageAs(SourceFile, DestFile, PageNumber))
            {
                using (AtalaFileStream fs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                {
                    if (this.GetPageCount(fs) == 1)
                        SaveImageAs(fs, DestFile);
                    else
                        SaveImageAs(fs, DestFile, PageNumber);
                }
                return true;
            }
            return false;
        }

        private bool SaveImageAs(AtalaFileStream afs, string DestFile)
        {
            try
            {
                afs.Seek(0, SeekOrigin.Begin);
                using (AtalaImage image = new AtalaImage(afs, null))
                {
                    image.Save(DestFile, GetImageEncoder(DestFile), null);
                }
                return true;
            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }

        private bool SaveImageAs(AtalaFileStream afs, string DestFile, int PageNumber)
        {
            try
            {
                // Decoding starts at the start of the file; the frame is chosen by the index
                // passed to AtalaImage.
                afs.Seek(0, SeekOrigin.Begin);
                using (AtalaImage image = new AtalaImage(afs, PageNumber - 1, null))
                {
                    image.Save(DestFile, GetImageEncoder(DestFile), null);
                }
                return true;

            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
                return false;
            }
        }

        /// <summary>
        /// When source and destination are the same multi-page type, the 0-based pages are copied
        /// into one new TIFF or PDF at DestFile. Any other pairing writes each page as its own
        /// numbered file.
        /// </summary>
        public override bool SavePagesAs(string SourceFile, string DestFile, int[] PageNumbers)
        {
            bool retVal = false;
            if (base.SavePagesAs(SourceFile, DestFile, PageNumbers))
            {
                try
                {
                    FileTypes.DocFileTypes SourceType = FileTypes.GetFileType(SourceFile);
                    FileTypes.DocFileTypes DestType = FileTypes.GetFileType(DestFile);

                    if ((SourceType == DestType) && FileTypes.IsMultiPage(SourceType))
                    {
                        if (SourceType ==  FileTypes.DocFileTypes.TIFF)
                        {
                            using (AtalaFileStream afs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                            {
                                TiffDocument tiff = new TiffDocument(afs);
                                TiffDocument newtff = new TiffDocument();
                                foreach (int PageNum in PageNumbers)
                                {
                                    newtff.Pages.Add(tiff.Pages[PageNum]);
                                }
                                // The output stream is disposed in finally, even when Save throws.
                                AtalaFileStream newAFS = new AtalaFileStream(DestFile, FileMode.Create, FileAccess.Write);
                                try
                                {
                                    newtff.Save(newAFS);
                                }
                                finally
                                {
                                    if (newAFS != null) newAFS.Dispose();
                                }
                            }
                        }
                        else
                        {
                            using (AtalaFileStream afs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read))
                            {
                                PdfDocument pdf = new PdfDocument(afs);
                                PdfDocument newpdf = new PdfDocument();
                                foreach (int PageNum in PageNumbers)
                                {
                                    newpdf.Pages.Add(pdf.Pages[PageNum]);
                                }
                                AtalaFileStream newAFS = new AtalaFileStream(DestFile, FileMode.Create, FileAccess.Write);
                                try
                                {
                                    newpdf.Save(newAFS);
                                }
                                finally
                                {
                                    if (newAFS != null) newAFS.Dispose();
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (int pageNum in PageNumbers)
                        {
                            // PageNumbers are 0-based and SaveImageAs expects 1-based. Each page
                            // gets its own numbered file named after DestFile.
                            this.SaveImageAs(SourceFile, Files.UniqueFile(DestFile, _FileNumberLength, _FileSeparator, true), pageNum + 1);
                        }
                    }
                    retVal = true;
                }
                catch (Exception ex)
                {
                    HandleErr(ex, false, "");
                }
            }
            return retVal;
        }
        /// <summary>
        /// Public form that passes false for the extra flag of the private overload.
        /// </summary>
        public string GetPDFText(string SourceFile, string DestFile = "", bool UseUnicode = false)
        {
            return GetPDFText(SourceFile, DestFile, UseUnicode, false);
        }

        /// <summary>
        /// Opens the file with PdfPassword and joins the text of every page, each one preceded by
        /// two line breaks. The text is also written to DestFile when that is a full path.
        /// UseUnicode selects UTF-16; otherwise the ASCII encoder turns each non-ASCII character
        /// into '?'. After an error, the text read so far is returned.
        /// </summary>
        private string GetPDFText(string SourceFile, string DestFile = "", bool UseUnicode = false, bool KeepPDFDoc = false)
        {
            string content = string.Empty;

            try
            {
                PdfTextPage tPage = null;
                using (PdfTextDocument tDoc = new PdfTextDocument(SourceFile, PdfPassword))
                { 
                    for (int pageNumber = 0; pageNumber < tDoc.PageCount; pageNumber++)
                    {
                        tPage = tDoc.GetPage(pageNumber);

                        // Reading from index 0 for CharCount characters takes the whole page's
                        // text.
                        content += Environment.NewLine + Environment.NewLine + tPage.GetText(0, tPage.CharCount);
                    }

                    if (Files.IsFullPath(DestFile))
                    {
                        if (UseUnicode)
                            using (var sw = new StreamWriter(DestFile, false, Encoding.Unicode))
                                sw.Write(content);
                        else
                            using (StreamWriter sw = new StreamWriter(DestFile, false, Encoding.ASCII))
                                sw.Write(content);
                    }
                }

            }
            catch (Exception ex)
            {
                HandleErr(ex, false, "");
            }
            return content;
        }
        #endregion
        #endregion
        #endregion
    }
}
