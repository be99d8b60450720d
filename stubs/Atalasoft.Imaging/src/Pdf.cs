// Stand-in for the Atalasoft imaging SDK's PDF raster codec (Atalasoft.Imaging.Codec.Pdf): pages are read and rendered
// by Debian's poppler-utils (pdfinfo, pdfimages, pdftotext, pdftoppm) run as processes; the image-to-PDF encoder writes
// image XObjects (CCITT G4, JPEG, Flate) with PDFsharp.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Atalasoft.Imaging.Codec.Tiff;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Filters;
using LT = BitMiracle.LibTiff.Classic;

namespace Atalasoft.Imaging.Codec.Pdf
{
    public enum PdfCompressionType { Default, CcittGroup4, Deflate, Jpeg }

    public enum AnnotationRenderSettings { RenderNone, RenderViewOnlyAnnotations, RenderAll }

    public class PdfCodecCompression : CodecCompression
    {
        public PdfCodecCompression(PdfCompressionType compression) { Compression = compression; }
        public PdfCompressionType Compression { get; }
    }

    public class RenderSettings
    {
        public AnnotationRenderSettings AnnotationSettings { get; set; } = AnnotationRenderSettings.RenderAll;
    }

    public class ExtractedImageInfo
    {
        internal ExtractedImageInfo(AtalaImage image) { Image = image; }
        public AtalaImage Image { get; }
    }

    /// <summary>Runs the poppler tools on a PDF written to a temporary file.</summary>
    internal sealed class Poppler : IDisposable
    {
        internal readonly string File;
        readonly string _pw;

        internal Poppler(Stream s, string password)
        {
            long pos = s.Position;
            File = Path.GetTempFileName();
            using (var fs = System.IO.File.Create(File))
                s.CopyTo(fs);
            s.Position = pos;
            _pw = password;
        }

        internal string Run(string tool, string args)
        {
            string pw = string.IsNullOrEmpty(_pw) ? "" : "-opw \"" + _pw.Replace("\"", "\\\"") + "\" -upw \"" + _pw.Replace("\"", "\\\"") + "\" ";
            return Pixels.Run(tool, pw + args.Replace("{f}", "\"" + File + "\""), err => new ImageLoadException(tool + " failed: " + err));
        }

        /// <summary>Page sizes in points, as displayed (rotation applied).</summary>
        internal List<SizeF> Pages()
        {
            var info = Run("pdfinfo", "-f 1 -l 100000 {f}");
            var sizes = new List<SizeF>();
            foreach (Match m in Regex.Matches(info, @"^Page\s+\d+ size:\s+([\d.]+) x ([\d.]+).*\n^Page\s+\d+ rot:\s+(\d+)", RegexOptions.Multiline))
            {
                float w = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), h = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                sizes.Add(m.Groups[3].Value == "90" || m.Groups[3].Value == "270" ? new SizeF(h, w) : new SizeF(w, h));
            }
            return sizes;
        }

        public void Dispose() { System.IO.File.Delete(File); }
    }

    public class PdfDecoder : MultiFramedImageDecoder
    {
        public int Resolution { get; set; } = 96;
        public string Password { get; set; }
        public RenderSettings RenderSettings { get; set; } = new RenderSettings();

        public override bool IsValidFormat(Stream stream)
        {
            return Encoding.ASCII.GetString(Head(stream, 1024)).Contains("%PDF-");
        }

        public override ImageInfo GetImageInfo(Stream stream) { return GetImageInfo(stream, 0); }
        public override AtalaImage Read(Stream stream, ProgressEventHandler progress) { return Read(stream, 0, progress); }

        public override int GetFrameCount(Stream stream)
        {
            using (var p = new Poppler(stream, Password))
                return p.Pages().Count;
        }

        public override ImageInfo GetImageInfo(Stream stream, int frameIndex)
        {
            using (var p = new Poppler(stream, Password))
            {
                var pages = p.Pages();
                var s = pages[frameIndex];
                return new ImageInfo(new Size((int)Math.Ceiling(s.Width * Resolution / 72), (int)Math.Ceiling(s.Height * Resolution / 72)), new Dpi(Resolution, Resolution, ResolutionUnit.DotsPerInch), pages.Count);
            }
        }

        /// <summary>Renders the page at Resolution as a 24-bit image.</summary>
        public override AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress)
        {
            // The progress handler is never called in this stub, unlike the Atalasoft PdfDecoder,
            // which reports rendering progress through it.
            using (var p = new Poppler(stream, Password))
            {
                string png = p.File + "-page";
                p.Run("pdftoppm", string.Format("-f {0} -l {0} -r {1} -png -singlefile {2}{{f}} \"{3}\"", frameIndex + 1, Resolution,
                    RenderSettings?.AnnotationSettings == AnnotationRenderSettings.RenderNone ? "-hide-annotations " : "", png));
                try
                {
                    using (var b = new Bitmap(png + ".png"))
                    {
                        var img = new AtalaImage(Pixels.Draw(b, b.Width, b.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb));
                        img.Resolution = new Dpi(Resolution, Resolution, ResolutionUnit.DotsPerInch);
                        return img;
                    }
                }
                finally { File.Delete(png + ".png"); }
            }
        }
    }

    /// <summary>A PDF opened for its page sizes and embedded images; the source stream stays open.</summary>
    public class Document : IDisposable
    {
        readonly Poppler _pdf;

        public Document(Stream stream) : this(stream, null) { }
        public Document(Stream stream, string password)
        {
            _pdf = new Poppler(stream, password);
            int i = 0;
            foreach (var s in _pdf.Pages())
                Pages.Add(new Page(_pdf, i++, s));
        }

        public PageCollection Pages { get; } = new PageCollection();

        public void Dispose() { _pdf.Dispose(); }
    }

    public class PageCollection : Collection<Page> { }

    public class Page
    {
        readonly Poppler _pdf;
        readonly int _index;

        internal Page(Poppler pdf, int index, SizeF size) { _pdf = pdf; _index = index; Width = size.Width; Height = size.Height; }

        /// <summary>Width in points.</summary>
        public double Width { get; }
        /// <summary>Height in points.</summary>
        public double Height { get; }

        /// <summary>Rows of `pdfimages -list` for this page: width, height, x-ppi, y-ppi.</summary>
        List<double[]> ImageList()
        {
            var rows = new List<double[]>();
            foreach (var line in _pdf.Run("pdfimages", string.Format("-list -f {0} -l {0} {{f}}", _index + 1)).Split('\n').Skip(2))
            {
                var c = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (c.Length >= 14 && c[2] == "image")
                    rows.Add(new[] { double.Parse(c[3]), double.Parse(c[4]), double.Parse(c[12], CultureInfo.InvariantCulture), double.Parse(c[13], CultureInfo.InvariantCulture) });
            }
            return rows;
        }

        /// <summary>True when the page shows one image and no text.</summary>
        public bool SingleImageOnly
        {
            get
            {
                return ImageList().Count == 1 && _pdf.Run("pdftotext", string.Format("-f {0} -l {0} {{f}} -", _index + 1)).Trim('\f', ' ', '\r', '\n', '\t').Length == 0;
            }
        }

        /// <summary>The page's images, each with the resolution at which the page shows it.</summary>
        public ExtractedImageInfo[] ExtractImages()
        {
            var list = ImageList();
            string prefix = _pdf.File + "-img";
            _pdf.Run("pdfimages", string.Format("-j -png -f {0} -l {0} {{f}} \"{1}\"", _index + 1, prefix));
            var files = Directory.GetFiles(Path.GetDirectoryName(prefix), Path.GetFileName(prefix) + "-*").OrderBy(f => f).ToList();
            try
            {
                return files.Select((f, i) =>
                {
                    using (var b = new Bitmap(f))
                    {
                        var img = new AtalaImage(Pixels.Draw(b, b.Width, b.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb));
                        if (i < list.Count)
                            img.Resolution = new Dpi(list[i][2], list[i][3], ResolutionUnit.DotsPerInch);
                        return new ExtractedImageInfo(img);
                    }
                }).ToArray();
            }
            finally { files.ForEach(File.Delete); }
        }
    }

    /// <summary>Writes each image as one PDF page of the image's size at its resolution.</summary>
    public class PdfEncoder : MultiFramedImageEncoder
    {
        public int JpegQuality { get; set; } = 80;
        public PdfCompressionType Compression { get; set; }

        protected override void SaveFrames(Stream stream, IEnumerable<AtalaImage> images, ProgressEventHandler progress)
        {
            var doc = new PdfDocument();
            foreach (var img in images)
            {
                var c = (CompressionFor(img) as PdfCodecCompression)?.Compression ?? Compression;
                AddPage(doc, img, c);
            }
            doc.Save(stream, false);
        }

        void AddPage(PdfDocument doc, AtalaImage img, PdfCompressionType c)
        {
            var f = img.PixelFormat;
            if (c == PdfCompressionType.Default)
                c = f == PixelFormat.Pixel1bppIndexed ? PdfCompressionType.CcittGroup4 : f == PixelFormat.Pixel8bppGrayscale ? PdfCompressionType.Deflate : PdfCompressionType.Jpeg;
            AtalaImage bw = null;
            if (c == PdfCompressionType.CcittGroup4 && f != PixelFormat.Pixel1bppIndexed)
                img = bw = new Atalasoft.Imaging.ImageProcessing.Document.BinarizeCommand().Apply(img).Image;
            try
            {
                int w = img.Width, h = img.Height;
                bool gray = img.PixelFormat == PixelFormat.Pixel1bppIndexed || img.PixelFormat == PixelFormat.Pixel8bppGrayscale;
                var x = new PdfDictionary(doc);
                x.Elements.SetName("/Type", "/XObject");
                x.Elements.SetName("/Subtype", "/Image");
                x.Elements.SetInteger("/Width", w);
                x.Elements.SetInteger("/Height", h);
                x.Elements.SetName("/ColorSpace", gray ? "/DeviceGray" : "/DeviceRGB");
                x.Elements.SetInteger("/BitsPerComponent", img.PixelFormat == PixelFormat.Pixel1bppIndexed ? 1 : 8);
                byte[] data;
                if (img.PixelFormat == PixelFormat.Pixel1bppIndexed)
                {
                    // One CCITT G4 strip made by LibTiff.NET.
                    var ms = new MemoryStream();
                    using (var t = TiffIO.Client(ms, "w"))
                    {
                        TiffIO.WriteImage(t, img, TiffCompression.Group4FaxEncoding, 0);
                        t.WriteDirectory();
                    }
                    ms.Position = 0;
                    using (var t = TiffIO.OpenBytes(ms, 0))
                    {
                        data = new byte[t.RawStripSize(0)];
                        t.ReadRawStrip(0, data, 0, data.Length);
                    }
                    x.Elements.SetName("/Filter", "/CCITTFaxDecode");
                    var parms = new PdfDictionary(doc);
                    parms.Elements.SetInteger("/K", -1);
                    parms.Elements.SetInteger("/Columns", w);
                    parms.Elements.SetInteger("/Rows", h);
                    x.Elements["/DecodeParms"] = parms;
                }
                else if (c == PdfCompressionType.Jpeg)
                {
                    var ms = new MemoryStream();
                    Pixels.SaveJpeg(img.Bitmap, ms, JpegQuality);
                    data = ms.ToArray();
                    x.Elements.SetName("/ColorSpace", "/DeviceRGB");
                    x.Elements.SetName("/Filter", "/DCTDecode");
                }
                else
                {
                    var px = Pixels.Argb(img.Bitmap);
                    data = gray ? px.Select(Pixels.Luma).ToArray() : px.SelectMany(p => new[] { (byte)(p >> 16), (byte)(p >> 8), (byte)p }).ToArray();
                    data = Filtering.FlateDecode.Encode(data, PdfFlateEncodeMode.Default);
                    x.Elements.SetName("/Filter", "/FlateDecode");
                }
                x.CreateStream(data);
                doc.Internals.AddObject(x);

                var page = doc.Pages.Add();
                double pw = w * 72.0 / (img.Resolution.X > 0 ? img.Resolution.X : 96), ph = h * 72.0 / (img.Resolution.Y > 0 ? img.Resolution.Y : 96);
                page.Width = PdfSharp.Drawing.XUnit.FromPoint(pw);
                page.Height = PdfSharp.Drawing.XUnit.FromPoint(ph);
                var xo = new PdfDictionary(doc);
                xo.Elements.SetReference("/Im0", x);
                page.Resources.Elements["/XObject"] = xo;
                page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "q {0:0.###} 0 0 {1:0.###} 0 0 cm /Im0 Do Q", pw, ph)));
            }
            finally { bw?.Dispose(); }
        }
    }
}
