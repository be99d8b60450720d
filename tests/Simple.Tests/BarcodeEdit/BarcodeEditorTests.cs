/*
 * Builds a white 1200×1600 page with three barcodes drawn by ZXing and a blank page of the same
 * size, then checks what BarcodeEditor reads from them. The page holds an upright Code 128, a QR
 * code below it and a Code 39 turned a quarter turn. Enhanced analysis is expected to read all
 * three in page order, while fast analysis reads only the upright code among the chosen types.
 * Each test works in its own temporary folder, which Dispose deletes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Drarivan.BarcodeXpressSdk;
using Simple.BarcodeEdit;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Simple.Tests.BarcodeEdit
{
    public class BarcodeEditorTests : IDisposable
    {
        /// <summary>
        /// The folder name carries a new GUID, so the files of one test cannot collide with those
        /// of another.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "bc" + Guid.NewGuid().ToString("N"));
        private readonly string _page, _blank;

        /// <summary>A page with a Code 128 on top, a QR code below it and a Code 39 turned a quarter clockwise.</summary>
        public BarcodeEditorTests()
        {
            Directory.CreateDirectory(_dir);
            _page = Path.Combine(_dir, "page.png");
            _blank = Path.Combine(_dir, "blank.png");
            using (var bmp = new Bitmap(1200, 1600, PixelFormat.Format24bppRgb))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.DrawImage(Code(BarcodeFormat.CODE_128, "INV-2024-0042", 700, 160), 100, 100);
                g.DrawImage(Code(BarcodeFormat.QR_CODE, "BOX 17", 300, 300), 100, 500);
                // After the origin moves to (1000,1000) and turns 90° clockwise, the 500×160 code
                // covers x 840–1000 and y 1000–1500 on the page.
                g.TranslateTransform(1000, 1000);
                g.RotateTransform(90);
                g.DrawImage(Code(BarcodeFormat.CODE_39, "A12345", 500, 160), 0, 0);
                bmp.Save(_page, ImageFormat.Png);
                g.ResetTransform();
                // The blank page is the same bitmap cleared after the page was saved, so both
                // files share size and pixel format.
                g.Clear(Color.White);
                bmp.Save(_blank, ImageFormat.Png);
            }
        }

        private static Bitmap Code(BarcodeFormat format, string text, int w, int h)
        {
            // The 10-pixel margin leaves a white quiet zone around each code inside its given
            // width and height.
            return new BarcodeWriter { Format = format, Options = new EncodingOptions { Width = w, Height = h, Margin = 10 } }.Write(text);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void RecognizeBarcodesReadsEveryCodeOfThePageAndTheFirstOfAFile()
        {
            var ed = new BarcodeEditor(_page);
            // Before RecognizeBarcodes runs, the result string is empty rather than null.
            Assert.Equal("", ed.GetResultString());
            // Types are chosen by display names joined with "|", while results report them as
            // Code128, QRCode and Code39.
            ed.BarcodeTypes = "Code 128|QR Code|Code 39";
            ed.EnhancedAnalysis = true;
            ed.RecognizeBarcodes();
            // Values are joined with "|" in top-to-bottom order, so the turned Code 39 comes last.
            Assert.Equal("INV-2024-0042|BOX 17|A12345", ed.GetResultString());
            Assert.Equal(new[] { "Code128", "QRCode", "Code39" }, Array.ConvertAll(ed.BarcodeResults, b => b.BarcodeType));
            Assert.All(ed.BarcodeResults, b => Assert.True(b.Engine == "Atalasoft" && b.CheckSumOK && b.Confidence == 99 && b.w > 0));
            Assert.Equal("INV-2024-0042", ed.GetFirstBarcode(_page));

            // After the image changes, a new recognition run clears the earlier results instead of
            // keeping them.
            ed.Image = _blank;
            ed.RecognizeBarcodes();
            Assert.Empty(ed.BarcodeResults);
            Assert.Equal("", ed.GetResultString());
            Assert.Equal("", ed.GetFirstBarcode(_blank));
        }

        [Fact]
        public void FastAnalysisReadsOnlyUprightCodesOfTheChosenTypes()
        {
            var ed = new BarcodeEditor(_page) { BarcodeTypes = "Code 39|Code 128" };
            ed.RecognizeBarcodes();
            // Without enhanced analysis the turned Code 39 is missed even though its type is
            // chosen, and the QR code is not a chosen type.
            Assert.Equal("INV-2024-0042", ed.GetResultString());
        }

        [Fact]
        public void BarcodeXpressRefusesItsKeysAndGetFirstBarcodeThenGivesItsEmptyResult()
        {
            var ed = new BarcodeEditor();
            Assert.Equal("INV-2024-0042", ed.GetFirstBarcode(_page));
            // EnableBarX throws a LicensingException, and GetFirstBarcode still answers afterwards
            // with an empty string for the blank page.
            Assert.Throws<LicensingException>(() => ed.EnableBarX = true);
            Assert.Equal("", ed.GetFirstBarcode(_blank));
        }
    }
}
