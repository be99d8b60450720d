/*
 * Runs FileClient's document jobs on TIFF, PDF and image files built in a temporary folder. Each
 * page carries a width taken from its index, so Widths gives back page order after splits, merges,
 * inserts and deletes. AssertColor checks the colour at the centre of a page, and Walk reads the
 * corner colours an image source yields. The PDF resolution is shared across the process, so the
 * constructor and Dispose both put it back to 200 dpi. Indices are zero-based in some calls and
 * page numbers one-based in others; the worked numbers in the tests show which is which.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.ImageProcessing.Channels;
using Atalasoft.Imaging.ImageProcessing.Transforms;
using Simple.FileEditor;
using Simple.FileFunctions;
using Simple.ImageEdit;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;
using Pig = UglyToad.PdfPig.PdfDocument;

namespace Simple.Tests.ImageEdit
{
    /// <summary>
    /// The document jobs of FileClient, on files made here: TIFF pages are solid colours of distinct widths,
    /// PDF pages carry "Page N" text on distinct widths, so page order can be read back.
    /// </summary>
    public class FileClientTests : IDisposable
    {
        /// <summary>
        /// Code page 28591 is Latin-1, which maps each byte to one char, so PDF bytes survive being
        /// read, cut and written back as text.
        /// </summary>
        static readonly System.Text.Encoding Latin1 = System.Text.Encoding.GetEncoding(28591);
        /// <summary>
        /// Page i takes Colors[i], so a TIFF may reach at most index 4.
        /// </summary>
        static readonly Color[] Colors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta };
        readonly string _dir = Path.Combine(Path.GetTempPath(), "imageedit_" + Guid.NewGuid().ToString("N"));
        readonly FileClient _fc = new FileClient();

        public FileClientTests()
        {
            Directory.CreateDirectory(_dir);
            // The PDF decoder is shared by every FileClient in the process: each test starts and ends at 200 dpi.
            _fc.SetPDFResolution(200, 200);
        }

        public void Dispose()
        {
            _fc.SetPDFResolution(200, 200);
            Directory.Delete(_dir, true);
        }

        string F(string name) { return Path.Combine(_dir, name); }

        /// <summary>A TIFF of n pages; page i is 100+10i px wide, filled with Colors[i], at 100 dpi.</summary>
        string Tiff(string name, int n, int first = 0)
        {
            var images = new ImageCollection();
            for (int i = first; i < first + n; i++)
                images.Add(Picture(100 + 10 * i, Colors[i]));
            // All the frames of the collection go into one multi-page TIFF.
            using (var fs = File.Create(F(name)))
                new TiffEncoder().Save(fs, images, null);
            return F(name);
        }

        static AtalaImage Picture(int width, Color c)
        {
            using (var bmp = new Bitmap(width, 80))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.Clear(c);
                var img = AtalaImage.FromBitmap(bmp);
                // At 100 dpi a 100-pixel page is one inch, which the PDF conversion below turns
                // into 72 points.
                img.Resolution = new Dpi(100, 100, ResolutionUnit.DotsPerInch);
                return img;
            }
        }

        string Image(string name, Color c)
        {
            using (var img = Picture(120, c))
                img.Save(F(name), _fc.GetImageEncoder(name));
            return F(name);
        }

        /// <summary>A PDF of n text pages; page i is 200+10i points wide and reads "Page i+1".</summary>
        string Pdf(string name, int n, int first = 0)
        {
            var b = new PdfDocumentBuilder();
            var font = b.AddStandard14Font(Standard14Font.Helvetica);
            for (int i = first; i < first + n; i++)
                b.AddPage(200 + 10 * i, 300).AddText("Page " + (i + 1), 12, new PdfPoint(20, 250), font);
            File.WriteAllBytes(F(name), b.Build());
            return F(name);
        }

        /// <summary>A 2-page PDF with a wrong cross-reference offset: PDFsharp cannot read it, poppler and PdfPig can.</summary>
        string Broken(string name)
        {
            string pdf = File.ReadAllText(Pdf(name, 2), Latin1);
            // Everything up to and including "startxref" (9 characters) is kept, and 12 is written
            // as the offset.
            File.WriteAllText(F(name), pdf.Substring(0, pdf.LastIndexOf("startxref") + 9) + "\n12\n%%EOF\n", Latin1);
            return F(name);
        }

        /// <summary>Page widths of a PDF (points) or TIFF (pixels), in order.</summary>
        static int[] Widths(string file)
        {
            if (FileTypes.IsPDF(file))
                using (var pdf = Pig.Open(file))
                    return pdf.GetPages().Select(p => (int)Math.Round(p.Width)).ToArray();
            int n = RegisteredDecoders.GetImageInfo(file).FrameCount;
            return Enumerable.Range(0, n).Select(i => { using (var img = new AtalaImage(file, i)) return img.Width; }).ToArray();
        }

        /// <summary>Checks the colour in the middle of a page, allowing for rendering and JPEG rounding.</summary>
        static void AssertColor(Color expected, string file, int frame = 0)
        {
            using (var img = new AtalaImage(file, frame))
            using (var bmp = img.ToBitmap())
            {
                var c = bmp.GetPixel(bmp.Width / 2, bmp.Height / 2);
                // The summed RGB difference must be under 30, which allows for rendering and JPEG
                // rounding.
                Assert.True(Math.Abs(c.R - expected.R) + Math.Abs(c.G - expected.G) + Math.Abs(c.B - expected.B) < 30, expected + " expected, " + c + " found");
            }
        }

        [Fact]
        public void PageCountOfTiffPdfAndImages()
        {
            Assert.Equal(3, _fc.GetPageCount(Tiff("a.tif", 3)));
            Assert.Equal(2, _fc.GetPageCount(Pdf("a.pdf", 2)));
            Assert.Equal(1, _fc.GetPageCount(Image("a.png", Color.Red)));
            // The total is 3 + 2 + 1 = 6, and the counts come back per file, in the same order.
            Assert.Equal(6, _fc.GetTotalPageCount(new[] { F("a.tif"), F("a.pdf"), F("a.png") }, out int[] counts));
            Assert.Equal(new[] { 3, 2, 1 }, counts);
            using (var fs = File.OpenRead(F("a.tif")))
                Assert.Equal(3, _fc.GetPageCount(fs));
        }

        [Fact]
        public void SplitIntoChunksAndInTwo()
        {
            // Five pages in chunks of 2 give three parts numbered with "-" and two digits, and
            // part 02 holds page indices 2 and 3.
            string[] parts = _fc.SplitFile(Pdf("a.pdf", 5), F("part.pdf"), "-", 2, 2);
            Assert.Equal(new[] { F("part-01.pdf"), F("part-02.pdf"), F("part-03.pdf") }, parts);
            Assert.Equal(new[] { 220, 230 }, Widths(parts[1]));
            Assert.Equal(new[] { 240 }, Widths(parts[2]));

            _fc.FileSeparator = "#";
            _fc.FileNumberLength = 3;
            Assert.Equal(3, _fc.FileNumberLength);
            // The overload takes its separator and number length from the properties, and passing
            // true deletes the source after the split.
            parts = _fc.SplitFile(Tiff("a.tif", 3), F("a.tif"), true);
            Assert.Equal(new[] { F("a#001.tif"), F("a#002.tif"), F("a#003.tif") }, parts);
            Assert.False(File.Exists(F("a.tif")));
            // The third part is page index 2, which is blue.
            AssertColor(Colors[2], parts[2]);

            _fc.NumberFirstFile = true;
            // With NumberFirstFile set, pages 1–2 go to the numbered file and the second part,
            // starting at page 3, keeps the name b.pdf.
            Assert.True(_fc.SplitFileInTwo(Pdf("b.pdf", 4), F("b.pdf"), 3));
            Assert.Equal(new[] { 200, 210 }, Widths(F("b#001.pdf")));
            Assert.Equal(new[] { 220, 230 }, Widths(F("b.pdf")));
        }

        [Fact]
        public void SplitKeepsTheSourceUnlessItWasSplit()
        {
            // A PDF that cannot be split gives a null first entry, and the source stays.
            Assert.Null(_fc.SplitFile(Broken("a.pdf"), F("a.pdf"), true)[0]);
            Assert.True(File.Exists(F("a.pdf")));

            // A one-page file is still written as one part, and the source is deleted.
            string[] parts = _fc.SplitFile(Pdf("one.pdf", 1), F("one.pdf"), true);
            Assert.Equal(new[] { 200 }, Widths(parts[0]));
            Assert.False(File.Exists(F("one.pdf")));

            // When the destination folder is missing, the source is kept.
            _fc.SplitFile(Pdf("lone.pdf", 1), F("missing/lone.pdf"), true);
            Assert.True(File.Exists(F("lone.pdf")));
        }

        [Fact]
        public void MergeAndAppendWithConversion()
        {
            // Pages follow file order (200, then 210 and 220), and the merged sources are deleted.
            Assert.True(_fc.MergeFile(new[] { Pdf("a.pdf", 1), Pdf("b.pdf", 2, 1) }, F("m.pdf")));
            Assert.Equal(new[] { 200, 210, 220 }, Widths(F("m.pdf")));
            Assert.False(File.Exists(F("a.pdf")));
            Assert.True(_fc.MergeFile(new[] { Image("ma.jpg", Color.Red), Image("mb.jpg", Color.Blue) }, F("mout.jpg")));
            // Two JPEGs merged into a JPEG return true, but nothing is written and both sources
            // stay.
            Assert.True(File.Exists(F("ma.jpg")) && File.Exists(F("mb.jpg")) && !File.Exists(F("mout.jpg")));
            // A single source merged into a JPEG is moved to the destination.
            Assert.True(_fc.MergeFile(new[] { F("mb.jpg") }, F("mout.jpg")));
            AssertColor(Color.Blue, F("mout.jpg"));
            Assert.False(File.Exists(F("mb.jpg")));

            // The first append creates new.pdf from the PNG; the JPEG and the three PDF pages
            // follow in call order.
            Assert.True(_fc.AppendFiles(Image("p.png", Color.Blue), F("new.pdf")));
            Assert.True(_fc.AppendFiles(Image("j.jpg", Color.Red), F("new.pdf")));
            Assert.True(_fc.AppendFiles(F("m.pdf"), F("new.pdf")));
            Assert.Equal(5, Widths(F("new.pdf")).Length);
            Assert.Equal(new[] { 200, 210, 220 }, Widths(F("new.pdf")).Skip(2));

            Assert.True(_fc.AppendFiles(Tiff("t.tif", 2), F("new.pdf")));
            Assert.Equal(7, _fc.GetPageCount(F("new.pdf")));
            // A PNG appended to a TIFF becomes its third page, blue.
            Assert.True(_fc.AppendFiles(F("p.png"), F("t.tif")));
            Assert.Equal(3, _fc.GetPageCount(F("t.tif")));
            AssertColor(Color.Blue, F("t.tif"), 2);
        }

        [Fact]
        public void InsertAndRescanReplace()
        {
            // The page of width 240 becomes page 2, giving 200, 240, 210, 220.
            Assert.True(_fc.InsertPages(Pdf("new.pdf", 1, 4), Pdf("a.pdf", 3), 2));
            Assert.Equal(new[] { 200, 240, 210, 220 }, Widths(F("a.pdf")));
            // Passing true replaces page 2 instead of inserting, so 110 gives way to 140.
            Assert.True(_fc.InsertPages(Tiff("new.tif", 1, 4), Tiff("a.tif", 3), 2, true));
            Assert.Equal(new[] { 100, 140, 120 }, Widths(F("a.tif")));
        }

        [Fact]
        public void ExtractDeleteAndReplacePages()
        {
            // Indices 3 and 1 come out in the given order, and passing true removes them from the
            // source.
            Assert.True(_fc.ExtractPages(Pdf("a.pdf", 4), F("x.pdf"), new[] { 3, 1 }, true));
            Assert.Equal(new[] { 230, 210 }, Widths(F("x.pdf")));
            Assert.Equal(new[] { 200, 220 }, Widths(F("a.pdf")));
            Assert.True(_fc.ExtractPages(Tiff("a.tif", 4), F("x.png"), new[] { 2 }, false));
            // An extract to PNG writes one numbered file per page, and index 2 is blue.
            Assert.Equal(new[] { F("x_0001.png") }, Directory.GetFiles(_dir, "x*.png"));
            AssertColor(Colors[2], F("x_0001.png"));
            // A one-image JPEG source is refused.
            Assert.False(_fc.ExtractPages(Image("i.jpg", Colors[0]), F("y.png"), new[] { 0 }, false));
            // When the destination folder is missing, the call fails and the source keeps all
            // three pages.
            Assert.False(_fc.ExtractPages(Tiff("c.tif", 3), F("missing/x.png"), new[] { 1 }, true));
            Assert.Equal(3, _fc.GetPageCount(F("c.tif")));

            // Of widths 100–130, indices 3 and 0 go, whatever order they are listed in.
            Assert.True(_fc.DeletePages(F("a.tif"), new[] { 3, 0 }));
            Assert.Equal(new[] { 110, 120 }, Widths(F("a.tif")));
            Assert.True(_fc.DeletePages(Pdf("b.pdf", 4), new[] { 2, 0 }));
            Assert.Equal(new[] { 210, 230 }, Widths(F("b.pdf")));

            // Pages 130 and 140 of r.tif take the places of indices 0 and 1.
            Assert.True(_fc.ReplacePages(Tiff("r.tif", 2, 3), F("a.tif"), new[] { 0, 1 }));
            Assert.Equal(new[] { 130, 140 }, Widths(F("a.tif")));
            // Source page 2 (240) replaces destination page 1 (210), so these page numbers are
            // one-based.
            Assert.True(_fc.ReplacePDFPage(Pdf("r.pdf", 2, 3), F("b.pdf"), 2, 1));
            Assert.Equal(new[] { 240, 230 }, Widths(F("b.pdf")));
            // Destination page 5 lies beyond the two pages, so the page is appended.
            Assert.True(_fc.ReplacePDFPage(Pdf("one.pdf", 1), F("b.pdf"), 1, 5));
            Assert.Equal(new[] { 240, 230, 200 }, Widths(F("b.pdf")));
        }

        [Fact]
        public void ConvertTiffAndPdf()
        {
            Pdf("c.pdf", 1);
            // 100 and 110 pixels at 100 dpi give 72 and 79.2 points, so Widths reads 72 and 79.
            Assert.True(_fc.ConvertFiles(new[] { Tiff("a.tif", 2), Pdf("b.pdf", 2), Image("c.jpg", Color.Red) }, "pdf"));
            Assert.Equal(new[] { 72, 79 }, Widths(F("a.pdf")));
            Assert.False(File.Exists(F("a.tif")));
            AssertColor(Colors[1], F("a.pdf"), 1);
            // The JPEG stays even though the call returns true; c.pdf already existed beforehand.
            Assert.True(File.Exists(F("c.jpg")));

            Assert.True(_fc.ConvertMultiPage(F("b.pdf"), F("b.tif")));
            // At 200 dpi, 200 points become 555.6 pixels (556) and 210 points become 583.3 (584),
            // so sizes are rounded up.
            Assert.Equal(new[] { 556, 584 }, Widths(F("b.tif")));
            Assert.True(_fc.ConvertTiffFile(F("b.tif"), F("c.tif")));
            Assert.Equal(new[] { 556, 584 }, Widths(F("c.tif")));
        }

        [Fact]
        public void ExportFilesAndFrames()
        {
            // The one page of out.pdf is followed by two TIFF pages and the PNG, giving 4, and
            // with these flags the sources are deleted.
            Assert.True(_fc.ExportSelectedFiles(new[] { Tiff("a.tif", 2), Image("b.png", Color.Blue) }, Pdf("out.pdf", 1), false, true));
            Assert.Equal(4, _fc.GetPageCount(F("out.pdf")));
            Assert.False(File.Exists(F("a.tif")));
            // Exporting a two-page TIFF to PNG writes one numbered image per page.
            Assert.True(_fc.ExportFile(Tiff("c.tif", 2), F("img.png"), true, false));
            Assert.Equal(2, Directory.GetFiles(_dir, "img_*.png").Length);
            // The JPEG's name may carry a number, so it is found by pattern.
            Assert.True(_fc.ExportSelectedFiles(new[] { Image("one.png", Color.Red) }, F("exp.jpg"), true, false));
            AssertColor(Color.Red, Directory.GetFiles(_dir, "exp*.jpg").Single());

            // The output follows frame order, not list order, so index 0 (200) comes before index
            // 2 (220).
            var frames = new[] { new FileFramePair(Pdf("d.pdf", 3), 2), new FileFramePair(F("d.pdf"), 0) };
            Assert.True(_fc.ExportSelectedFrames(frames, F("frames.pdf"), true, false));
            Assert.Equal(new[] { 200, 220 }, Widths(F("frames.pdf")));
        }

        [Fact]
        public void SavePagesAsTiffPdfAndImages()
        {
            // Page 2 is index 1, 110×80 at 100 dpi, which resampled to 200 dpi gives 220×160.
            Assert.True(_fc.SaveTiffPage(Tiff("a.tif", 3), F("p.tif"), 2, 200, 200, true));
            using (var img = new AtalaImage(F("p.tif")))
                Assert.Equal(new Size(220, 160), img.Size);
            Assert.True(_fc.SavePDFPage(Pdf("a.pdf", 3), F("p.pdf"), 3));
            Assert.Equal(new[] { 220 }, Widths(F("p.pdf")));
            // SaveImageAs also counts from 1, so page 3 is index 2, blue.
            Assert.True(_fc.SaveImageAs(F("a.tif"), F("p.png"), 3));
            AssertColor(Colors[2], F("p.png"));

            // SavePagesAs takes zero-based indices in the given order, so 2 then 0 gives 220, 200.
            Assert.True(_fc.SavePagesAs(F("a.pdf"), F("two.pdf"), new[] { 2, 0 }));
            Assert.Equal(new[] { 220, 200 }, Widths(F("two.pdf")));
            Assert.True(_fc.SavePagesAs(F("a.tif"), F("pages.bmp"), new[] { 0, 1 }));
            Assert.Equal(2, Directory.GetFiles(_dir, "pages*.bmp").Length);
        }

        [Fact]
        public void PdfTextNativePageTestAndFix()
        {
            Pdf("a.pdf", 2);
            string text = _fc.GetPDFText(F("a.pdf"), F("a.txt"));
            // Each page's text follows two newlines, and the same string is written to a.txt.
            Assert.Equal(Environment.NewLine + Environment.NewLine + "Page 1" + Environment.NewLine + Environment.NewLine + "Page 2", text);
            Assert.Equal(text, File.ReadAllText(F("a.txt")));

            Assert.True(_fc.IsNativePDFPage(F("a.pdf"), 2));
            Assert.True(_fc.ConvertFiles(new[] { Tiff("scan.tif", 1) }, "pdf"));
            // A page made from a scanned image does not count as native.
            Assert.False(_fc.IsNativePDFPage(F("scan.pdf"), 1));

            Broken("broken.pdf");
            Broken("broken2.pdf");
            // FixPDF reports a problem, yet it still writes both pages.
            Assert.Contains("Problem Encountered", _fc.FixPDF(F("broken.pdf"), F("fixed.pdf")));
            Assert.Equal(new[] { 200, 210 }, Widths(F("fixed.pdf")));
            // The broken file can also be appended as it stands.
            Assert.True(_fc.AppendFiles(F("broken2.pdf"), F("fixed.pdf")));
            Assert.Equal(new[] { 200, 210, 200, 210 }, Widths(F("fixed.pdf")));
        }

        [Fact]
        public void CodecSettingsAndPassword()
        {
            // With these settings the colour TIFF page is written to the PDF as JPEG (DCT) and the
            // black page as CCITT fax.
            _fc.SetJpegQuality(60, (int)FileBase.CompressionType.Packbits, (int)FileBase.CompressionType.CCITT_T6);
            Tiff("c.tif", 1);
            Assert.True(_fc.AppendFiles(Image("bw.png", Color.Black), F("c.tif")));
            Assert.True(_fc.ConvertFiles(new[] { F("c.tif") }, "pdf"));
            string pdf = File.ReadAllText(F("c.pdf"), Latin1);
            Assert.Contains("/DCTDecode", pdf);
            Assert.Contains("/CCITTFaxDecode", pdf);

            _fc.SetPDFResolution(300, 300);
            _fc.SetColorConvertOption((int)FileBase.ConvertOption.TrueBW);
            // At TrueBW, a red picture appended to a new TIFF comes out as 1 bit per pixel.
            Assert.True(_fc.AppendFiles(Image("red.png", Color.Red), F("d.tif")));
            using (var img = new AtalaImage(F("d.tif")))
                Assert.Equal(PixelFormat.Pixel1bppIndexed, img.PixelFormat);
            Assert.True(_fc.ConvertFiles(new[] { Pdf("e.pdf", 1) }, "tif"));
            // 200 points at 300 dpi are 833.3 pixels, rounded up to 834.
            Assert.Equal(new[] { 834 }, Widths(F("e.tif")));

            using (var fs = File.Create(F("locked.pdf")))
                new Atalasoft.PdfDoc.PdfDocument(Pdf("open.pdf", 3)).Save("secret", fs);
            using (var fs = File.OpenRead(F("locked.pdf")))
            using (var pages = new AdvancedPdfDecoder(100) { Password = "secret" }.LoadAllIntoMemory(fs))
                Assert.Equal(3, pages.Count);
            _fc.PdfPassword = "secret";
            // With PdfPassword set, text extraction and page deletion open the locked file.
            Assert.Contains("Page 3", _fc.GetPDFText(F("locked.pdf")));
            Assert.True(_fc.DeletePages(F("locked.pdf"), new[] { 0 }));
            Assert.Equal(2, _fc.GetPageCount(F("locked.pdf")));
            // The rewritten file is still locked, so PdfPig cannot open it without the password.
            Assert.ThrowsAny<Exception>(() => Pig.Open(F("locked.pdf")));
        }

        [Fact]
        public void ProcessPagesWithImageCommands()
        {
            // Rotating frame 1 of a PDF sets only that page's rotation, leaving page 0 at 0.
            _fc.ProcessPages(new RotateCommand(90), new[] { new FileFramePair(Pdf("a.pdf", 2), 1) }, 200, 200);
            using (var pdf = Pig.Open(F("a.pdf")))
                Assert.Equal(new[] { 0, 90 }, pdf.GetPages().Select(p => p.Rotation.Value).ToArray());

            _fc.ProcessMultipleFiles(new InvertCommand(), new[] { Tiff("a.tif", 2) }, 200, 200);
            // Inverting turns red into cyan and lime into magenta.
            AssertColor(Color.Cyan, F("a.tif"));
            AssertColor(Color.Magenta, F("a.tif"), 1);
            var turnAndInvert = new CompositeCommand();
            turnAndInvert.Commands.Add(new RotateCommand(90));
            turnAndInvert.Commands.Add(new InvertCommand());
            // With no pages given, every page is turned and inverted, so page 1 goes back to lime.
            _fc.ProcessFile(turnAndInvert, F("a.tif"), null, 200, 200);
            _fc.ProcessFile(new ResampleCommand(), F("a.tif"), null, 200, 200);
            using (var img = new AtalaImage(F("a.tif"), 1))
                Assert.Equal(new Size(160, 220), img.Size);
            AssertColor(Colors[1], F("a.tif"), 1);

            // One page of five is taken out, processed and put back; four of five are processed in place.
            _fc.ProcessFile(new InvertCommand(), Tiff("b.tif", 5), new[] { 3 }, 200, 200);
            // Together both calls invert every page once: yellow becomes blue and magenta becomes
            // lime, and the widths keep their order.
            _fc.ProcessFile(new InvertCommand(), F("b.tif"), new[] { 4, 0, 1, 2 }, 200, 200);
            Assert.Equal(new[] { 100, 110, 120, 130, 140 }, Widths(F("b.tif")));
            AssertColor(Color.Cyan, F("b.tif"));
            AssertColor(Color.Blue, F("b.tif"), 3);
            AssertColor(Color.Lime, F("b.tif"), 4);

            _fc.ProcessFile(new InvertCommand(), F("a.pdf"), null, 100, 100);
            // Processing a PDF at 100 dpi turns its text pages into image pages.
            Assert.False(_fc.IsNativePDFPage(F("a.pdf"), 1));
        }

        /// <summary>The corner colour of each image a source yields, after a reset.</summary>
        static int[] Walk(ImageSource source)
        {
            // Reset starts the walk over, so the same source can be walked again.
            source.Reset();
            var colors = new System.Collections.Generic.List<int>();
            while (source.HasMoreImages())
            {
                AtalaImage img = source.AcquireNext();
                using (var bmp = img.ToBitmap())
                    colors.Add(bmp.GetPixel(5, 5).ToArgb());
                // Each image is handed back to the source after it has been read.
                source.Release(img);
            }
            return colors.ToArray();
        }

        [Fact]
        public void ImageSourcesApplyTheCommandToSelectedPagesOnEveryWalk()
        {
            // Only index 1 is inverted, lime to magenta; red and blue stay as they are.
            int[] tiff = { Color.Red.ToArgb(), Color.Magenta.ToArgb(), Color.Blue.ToArgb() };
            // The PDF corners are white, and the inverted page 1 reads black.
            int[] pdf = { Color.White.ToArgb(), Color.Black.ToArgb() };
            using (var file = new ProcessImageSource(Tiff("a.tif", 3), new InvertCommand(), new[] { 1 }))
            using (var tiffDoc = new TiffDocumentImageSource(new Atalasoft.Imaging.Codec.Tiff.TiffDocument(F("a.tif")), new InvertCommand(), new[] { 1 }))
            using (var pdfDoc = new PdfDocumentImageSource(new Atalasoft.PdfDoc.PdfDocument(Pdf("a.pdf", 2)), new InvertCommand(), new[] { 1 }, 50, 50))
                for (int pass = 0; pass < 2; pass++)
                {
                    Assert.Equal(tiff, Walk(file));
                    Assert.Equal(tiff, Walk(tiffDoc));
                    Assert.Equal(pdf, Walk(pdfDoc));
                }

            // Colour checking replaces the caller's 32-bit image, which is then disposed too.
            var red = Picture(100, Color.Red);
            // A Bitmap made without a format is 32-bit ARGB, so Picture returns the kind of image
            // that ApplyCommand replaces.
            AtaFunctions.ApplyCommand(new InvertCommand(), red).Dispose();
            Assert.ThrowsAny<Exception>(() => red.Width);
        }
    }
}
