// Stand-in for the Atalasoft barcode reader (Atalasoft.Barcoding.Reading): ReadOpts, BarCodeReader and the
// symbology/direction enums, written from the callers in Simple.BarcodeEdit. The reading is handed on to
// ZXing.Net. Symbologies ZXing has no reader for (Code 11, Code 32, Industrial 2 of 5, Micro QR, Patch, Planet,
// PostNet, the 4-state mail codes, RSS Limited, Telepen, the EAN add-ons on their own) are never found.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Atalasoft.Imaging;
using ZXing;
using ZXing.Common;
using ZXing.Multi;

namespace Atalasoft.Barcoding.Reading
{
    [Flags]
    public enum Symbologies : long
    {
        AustraliaPost4State = 1L << 0, Codabar = 1L << 1, Code11 = 1L << 2, Code128 = 1L << 3, Code32 = 1L << 4,
        Code39 = 1L << 5, Code93 = 1L << 6, DataMatrix = 1L << 7, EAN13 = 1L << 8, EAN8 = 1L << 9,
        Industrial2of5 = 1L << 10, IntelligentMail = 1L << 11, Interleaved2of5 = 1L << 12, MicroQRCode = 1L << 13,
        Patch = 1L << 14, PDF417 = 1L << 15, Planet = 1L << 16, EAN2Extension = 1L << 17, EAN5Extension = 1L << 18,
        PostNet = 1L << 19, QRCode = 1L << 20, RoyalMail4StateCustomer = 1L << 21, RSS14 = 1L << 22,
        RSSLimited = 1L << 23, Telepen = 1L << 24, UPCA = 1L << 25, UPCE = 1L << 26,
        All = (1L << 27) - 1
    }

    /// <summary>The direction a barcode's bars are read in: left to right is an upright code.</summary>
    [Flags]
    public enum Directions
    {
        LeftRight = 1, RightLeft = 2, TopDown = 4, BottomUp = 8, DiagonalLeftRight = 16, DiagonalRightLeft = 32
    }

    public enum ReadingQuality { Low, High }

    /// <summary>What to read. ScanBarsToRead 0 reads every code found.</summary>
    public class ReadOpts
    {
        public Symbologies Symbology { get; set; }
        public int ScanBarsToRead { get; set; }
        public ReadingQuality ReadingQuality { get; set; }
        /// <summary>Kept for callers; ZXing chooses its own row step.</summary>
        public int ScanInterval { get; set; }
        /// <summary>Upright and upside-down codes are found by LeftRight and RightLeft, codes turned a quarter by
        /// TopDown (clockwise) and BottomUp; the diagonal ones add nothing. 2D codes are read in any direction.</summary>
        public Directions Direction { get; set; } = Directions.LeftRight;
    }

    public class BarCode
    {
        internal BarCode(string data, Symbologies symbology, int checkCharPos, Rectangle bounds)
        {
            DataString = data;
            Symbology = symbology;
            CheckCharPos = checkCharPos;
            BoundingRect = bounds;
        }

        public string DataString { get; }
        public Symbologies Symbology { get; }
        /// <summary>Position of the check character, -1 when the check failed.</summary>
        public int CheckCharPos { get; }
        public Rectangle BoundingRect { get; }
    }

    /// <summary>Reads the barcodes of one image.</summary>
    public class BarCodeReader
    {
        static readonly Dictionary<Symbologies, BarcodeFormat> Formats = new Dictionary<Symbologies, BarcodeFormat>
        {
            { Symbologies.Codabar, BarcodeFormat.CODABAR }, { Symbologies.Code128, BarcodeFormat.CODE_128 },
            { Symbologies.Code39, BarcodeFormat.CODE_39 }, { Symbologies.Code93, BarcodeFormat.CODE_93 },
            { Symbologies.DataMatrix, BarcodeFormat.DATA_MATRIX }, { Symbologies.EAN13, BarcodeFormat.EAN_13 },
            { Symbologies.EAN8, BarcodeFormat.EAN_8 }, { Symbologies.IntelligentMail, BarcodeFormat.IMB },
            { Symbologies.Interleaved2of5, BarcodeFormat.ITF }, { Symbologies.PDF417, BarcodeFormat.PDF_417 },
            { Symbologies.QRCode, BarcodeFormat.QR_CODE }, { Symbologies.RSS14, BarcodeFormat.RSS_14 },
            { Symbologies.UPCA, BarcodeFormat.UPC_A }, { Symbologies.UPCE, BarcodeFormat.UPC_E },
        };
        static readonly BarcodeFormat[] TwoD = { BarcodeFormat.QR_CODE, BarcodeFormat.DATA_MATRIX, BarcodeFormat.PDF_417 };

        readonly AtalaImage _image;

        public BarCodeReader(AtalaImage image)
        {
            _image = image ?? throw new ArgumentNullException(nameof(image));
        }

        /// <summary>
        /// The codes of the asked symbologies and directions, top to bottom, then left to right. ZXing returns only
        /// codes that pass their checks, so each carries the last character as its check position.
        /// </summary>
        public BarCode[] ReadBars(ReadOpts options)
        {
            var formats = Formats.Where(f => (options.Symbology & f.Key) != 0).Select(f => f.Value).ToList();
            var found = new List<BarCode>();
            if (formats.Count == 0)
                return found.ToArray();
            var hints = new Dictionary<DecodeHintType, object> { { DecodeHintType.POSSIBLE_FORMATS, formats }, { DecodeHintType.TRY_HARDER, true } };
            using (Bitmap bmp = _image.ToBitmap())
            {
                LuminanceSource source = new BitmapLuminanceSource(bmp);
                if ((options.Direction & (Directions.LeftRight | Directions.RightLeft)) != 0)
                    Collect(source, hints, 0, bmp.Width, options, found);
                if ((options.Direction & (Directions.TopDown | Directions.BottomUp)) != 0)
                    Collect(source.rotateCounterClockwise(), hints, 270, bmp.Width, options, found);
            }
            found = found.OrderBy(b => b.BoundingRect.Y).ThenBy(b => b.BoundingRect.X).ToList();
            if (options.ScanBarsToRead > 0 && found.Count > options.ScanBarsToRead)
                found.RemoveRange(options.ScanBarsToRead, found.Count - options.ScanBarsToRead);
            return found.ToArray();
        }

        /// <summary>One pass over source, turned by turn degrees (counter-clockwise) from the image of width w.</summary>
        static void Collect(LuminanceSource source, IDictionary<DecodeHintType, object> hints, int turn, int w, ReadOpts options, List<BarCode> found)
        {
            var results = new GenericMultipleBarcodeReader(new MultiFormatReader()).decodeMultiple(new BinaryBitmap(new HybridBinarizer(source)), hints);
            foreach (var r in results ?? new Result[0])
            {
                object o;
                int angle = ((r.ResultMetadata != null && r.ResultMetadata.TryGetValue(ResultMetadataType.ORIENTATION, out o) ? (int)o : 0) + turn) % 360;
                Directions dir = angle == 0 ? Directions.LeftRight : angle == 180 ? Directions.RightLeft : angle == 270 ? Directions.TopDown : Directions.BottomUp;
                if ((options.Direction & dir) == 0 && !TwoD.Contains(r.BarcodeFormat))
                    continue;
                var sym = Formats.First(f => f.Value == r.BarcodeFormat && (options.Symbology & f.Key) != 0).Key;
                if (found.Any(b => b.DataString == r.Text && b.Symbology == sym))
                    continue;
                var pts = (r.ResultPoints ?? new ResultPoint[0]).Where(p => p != null)
                    .Select(p => turn == 0 ? new PointF(p.X, p.Y) : new PointF(w - 1 - p.Y, p.X)).ToList();
                var box = pts.Count == 0 ? Rectangle.Empty : Rectangle.FromLTRB((int)pts.Min(p => p.X), (int)pts.Min(p => p.Y), (int)pts.Max(p => p.X) + 1, (int)pts.Max(p => p.Y) + 1);
                found.Add(new BarCode(r.Text, sym, r.Text.Length - 1, box));
            }
        }
    }
}
