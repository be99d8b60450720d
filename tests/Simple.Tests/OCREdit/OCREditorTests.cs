/*
 * Renders lines of text into PNG pages in a temporary folder and checks what OCREditor makes of
 * them: text and searchable PDF output, several images joined into one output, batch runs with
 * their progress and status, the word under a point, and a failing input. xUnit makes a new
 * instance for each test, so every test gets its own folder, created in the constructor and
 * removed in Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Atalasoft.Imaging;
using Simple.OCREdit;
using Xunit;

namespace Simple.Tests.OCREdit
{
    public class OCREditorTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so the folder name is unique for each
        /// instance.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ocr" + Guid.NewGuid().ToString("N"));

        public OCREditorTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes the pages and every output the test wrote.
            Directory.Delete(_dir, true);
        }

        /// <summary>A 300 dpi page with each line in 40 px DejaVu Sans, lines 100 px apart from (100, 100).</summary>
        private string Page(string name, params string[] lines)
        {
            string path = Path.Combine(_dir, name);
            // The height leaves 100 px above and below the text: two lines give 400 px, with the
            // lines drawn at y = 100 and y = 200.
            using (var bmp = new Bitmap(1700, 200 + 100 * lines.Length, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                bmp.SetResolution(300, 300);
                using (var g = Graphics.FromImage(bmp))
                using (var f = new Font("DejaVu Sans", 40, GraphicsUnit.Pixel))
                {
                    // The text is drawn black on a cleared white background.
                    g.Clear(Color.White);
                    for (int i = 0; i < lines.Length; i++)
                        g.DrawString(lines[i], f, Brushes.Black, 100, 100 + 100 * i);
                }
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void OCRImageWritesTextFileOrSearchablePdf()
        {
            var ocr = new OCREditor();
            string png = Page("scan.png", "Invoice 4711", "Total due 250");
            ocr.OCRImage(png, Path.Combine(_dir, "scan.txt"));
            // The "\n+" in the pattern accepts one or more line breaks between the two OCR lines.
            Assert.Matches("Invoice 4711\n+Total due 250", File.ReadAllText(Path.Combine(_dir, "scan.txt")));
            // The same call, given a .pdf target, writes a one-page PDF whose text GetPDFText can
            // read back.
            ocr.OCRImage(png, Path.Combine(_dir, "scan.pdf"));
            Assert.Equal(1, ocr.GetPageCount(Path.Combine(_dir, "scan.pdf")));
            Assert.Contains("Invoice 4711", ocr.GetPDFText(Path.Combine(_dir, "scan.pdf")));
            Assert.True(ocr.ProcessComplete);
        }

        [Fact]
        public void OCRImagesJoinsAllFilesInOneOutput()
        {
            var ocr = new OCREditor();
            ocr.OCRImages(new[] { Page("a.png", "First page"), Page("b.png", "Second page") }, Path.Combine(_dir, "all.txt"));
            string text = File.ReadAllText(Path.Combine(_dir, "all.txt"));
            // Requiring the second index to be greater than the first checks page order, and the
            // text is shown if the check fails.
            Assert.True(text.IndexOf("First page") >= 0 && text.IndexOf("Second page") > text.IndexOf("First page"), text);
        }

        [Fact]
        public void OCRBatchMakesASiblingOfEachFileAndReportsBatchProgress()
        {
            var ocr = new OCREditor();
            string[] files = { Page("a.png", "Alpha"), Page("b.png", "Bravo") };
            // The targets are named from each source with a .pdf extension, and with true the
            // sources are expected to be gone afterwards.
            ocr.OCRBatch(files, "pdf", true);
            Assert.Null(ocr.LastException);
            Assert.Contains("Bravo", ocr.GetPDFText(Path.Combine(_dir, "b.pdf")));
            Assert.False(File.Exists(files[0]) || File.Exists(files[1]));
            Assert.Equal(2, ocr.ProgressMax);
            // The last message names the last file and shows the batch as 1/2, while ProgressMax
            // is 2.
            Assert.Equal("OCR: b.png  File: 100%  Batch: 1/2", ocr.StatusMessage);
        }

        [Fact]
        public void GetWordAtPointGivesTheWordUnderThePoint()
        {
            var ocr = new OCREditor();
            using (var img = new AtalaImage(Page("w.png", "Hello World")))
            {
                // The word starts at x = 100 and y = 100 in a 40 px font, so (130, 125) falls
                // inside "Hello", and y = 250 lies below the only line.
                Assert.Equal("Hello", ocr.GetWordAtPoint(130, 125, img));
                Assert.Equal("", ocr.GetWordAtPoint(130, 250, img));
            }
        }

        [Fact]
        public void OCRImageOfAMissingFileThrowsAndKeepsTheError()
        {
            var ocr = new OCREditor();
            // ThrowsAny accepts any exception type, and the same instance must be stored in
            // LastException, with no output file left behind.
            var ex = Assert.ThrowsAny<Exception>(() => ocr.OCRImage(Path.Combine(_dir, "none.png"), Path.Combine(_dir, "none.txt")));
            Assert.Same(ex, ocr.LastException);
            Assert.False(File.Exists(Path.Combine(_dir, "none.txt")));
        }
    }
}
