// Stand-in for the Atalasoft imaging SDK's TIFF support (Atalasoft.Imaging.Codec TiffDecoder/TiffEncoder,
// Atalasoft.Imaging.Codec.Tiff documents, files, directories and tags, Atalasoft.Imaging.Metadata.XmpParser),
// handed on to BitMiracle.LibTiff.NET. Pages are copied between files without decoding them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Tiff;
using LT = BitMiracle.LibTiff.Classic;
using SD = System.Drawing.Imaging;

namespace Atalasoft.Imaging.Codec
{
    public enum TiffCompression { Default, NoCompression, Group3FaxEncoding, Group4FaxEncoding, PackBits, Lzw, JpegCompression, Jpeg = JpegCompression, Deflate }

    public enum TiffTagId { Compression = 259 }

    public class TiffCodecCompression : CodecCompression
    {
        public TiffCodecCompression(TiffCompression compression) { Compression = compression; }
        public TiffCompression Compression { get; }
    }

    public class TiffDecoder : MultiFramedImageDecoder
    {
        public override bool IsValidFormat(Stream stream)
        {
            var h = Head(stream, 4);
            return h.Length == 4 && (h[0] == 'I' && h[1] == 'I' && h[2] == 42 && h[3] == 0 || h[0] == 'M' && h[1] == 'M' && h[2] == 0 && h[3] == 42);
        }

        public override ImageInfo GetImageInfo(Stream stream) { return GetImageInfo(stream, 0); }
        public override AtalaImage Read(Stream stream, ProgressEventHandler progress) { return Read(stream, 0, progress); }

        public override int GetFrameCount(Stream stream)
        {
            using (var t = TiffIO.Open(stream))
                return t.NumberOfDirectories();
        }

        public override ImageInfo GetImageInfo(Stream stream, int frameIndex)
        {
            using (var t = TiffIO.Open(stream, frameIndex))
            {
                return new ImageInfo(new Size(t.GetField(LT.TiffTag.IMAGEWIDTH)[0].ToInt(), t.GetField(LT.TiffTag.IMAGELENGTH)[0].ToInt()), TiffIO.Resolution(t), t.NumberOfDirectories());
            }
        }

        public override AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress)
        {
            // The progress handler passed to Read is ignored in this stub, while the Atalasoft
            // TiffDecoder reports decoding progress through it.
            using (var t = TiffIO.Open(stream, frameIndex))
                return TiffIO.ReadImage(t);
        }

        public static TiffTag GetTiffTag(int tagId, Stream stream, int frameIndex)
        {
            using (var t = TiffIO.Open(stream, frameIndex))
                return TiffIO.ReadTag(t, tagId);
        }

        public static TiffTag GetTiffTag(TiffTagId tagId, string fileName, int frameIndex)
        {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return GetTiffTag((int)tagId, fs, frameIndex);
        }
    }

    public class TiffEncoder : MultiFramedImageEncoder
    {
        public TiffEncoder() { }
        public TiffEncoder(TiffCompression compression, bool append) { Compression = compression; Append = append; }

        /// <summary>Adds the images as new pages after those already in the stream.</summary>
        public bool Append { get; set; }
        public TiffCompression Compression { get; set; }
        public int JpegQuality { get; set; } = 80;

        internal TiffCompression CompressionOf(AtalaImage image)
        {
            var c = CompressionFor(image) as TiffCodecCompression;
            return c != null ? c.Compression : Compression;
        }

        protected override void SaveFrames(Stream stream, IEnumerable<AtalaImage> images, ProgressEventHandler progress)
        {
            // The progress handler is never called while frames are written here, unlike the
            // Atalasoft TiffEncoder, which reports saving progress through it.
            long start = stream.Position;
            bool append = Append && stream.Length > start;
            var ms = new MemoryStream();
            if (append)
            {
                stream.CopyTo(ms);
                ms.Position = 0;
            }
            using (var t = TiffIO.Client(ms, append ? "a" : "w"))
                foreach (var img in images)
                {
                    TiffIO.WriteImage(t, img, CompressionOf(img), JpegQuality);
                    t.WriteDirectory();
                }
            stream.Position = start;
            stream.Write(ms.GetBuffer(), 0, (int)ms.Length);
            stream.SetLength(stream.Position);
        }
    }

    /// <summary>Reading and writing of TIFF directories through LibTiff.NET.</summary>
    internal static class TiffIO
    {
        static TiffIO()
        {
            LT.Tiff.SetErrorHandler(new Quiet());
        }

        /// <summary>A LibTiff client over a memory stream that stays open when LibTiff closes.</summary>
        internal static LT.Tiff Client(MemoryStream ms, string mode) { return LT.Tiff.ClientOpen("mem", mode, ms, new Keep()); }

        class Keep : LT.TiffStream
        {
            public override void Close(object clientData) { }
        }

        class Quiet : LT.TiffErrorHandler
        {
            public override void WarningHandler(LT.Tiff tif, string method, string format, params object[] args) { }
            public override void WarningHandlerExt(LT.Tiff tif, object clientData, string method, string format, params object[] args) { }
        }

        /// <summary>Opens the TIFF that starts at the stream's position (the position is kept), at a frame.</summary>
        internal static LT.Tiff Open(Stream s, int frame = 0)
        {
            long pos = s.Position;
            var ms = ImageDecoder.Rest(s);
            s.Position = pos;
            return OpenBytes(ms, frame);
        }

        internal static LT.Tiff OpenBytes(Stream ms, int frame)
        {
            var t = LT.Tiff.ClientOpen("in", "r", ms, new LT.TiffStream());
            if (t == null)
                throw new ImageLoadException("Not a readable TIFF.");
            if (frame != 0 && !t.SetDirectory((short)frame))
            {
                t.Dispose();
                throw new ArgumentOutOfRangeException(nameof(frame));
            }
            return t;
        }

        internal static Dpi Resolution(LT.Tiff t)
        {
            var x = t.GetField(LT.TiffTag.XRESOLUTION);
            var y = t.GetField(LT.TiffTag.YRESOLUTION);
            var u = t.GetFieldDefaulted(LT.TiffTag.RESOLUTIONUNIT)[0].ToInt();
            if (x == null)
                return new Dpi(96, 96, ResolutionUnit.DotsPerInch);
            return new Dpi(x[0].ToFloat(), y != null ? y[0].ToFloat() : x[0].ToFloat(), u == 3 ? ResolutionUnit.DotsPerCentimeter : u == 2 ? ResolutionUnit.DotsPerInch : ResolutionUnit.Undefined);
        }

        internal static AtalaImage ReadImage(LT.Tiff t)
        {
            int w = t.GetField(LT.TiffTag.IMAGEWIDTH)[0].ToInt(), h = t.GetField(LT.TiffTag.IMAGELENGTH)[0].ToInt();
            int bps = t.GetFieldDefaulted(LT.TiffTag.BITSPERSAMPLE)[0].ToInt(), spp = t.GetFieldDefaulted(LT.TiffTag.SAMPLESPERPIXEL)[0].ToInt();
            var ph = t.GetField(LT.TiffTag.PHOTOMETRIC);
            int photo = ph == null ? 1 : ph[0].ToInt();
            var res = Resolution(t);
            Bitmap b;
            if (spp == 1 && (bps == 1 || bps == 8) && photo <= 1 && !t.IsTiled())
            {
                b = new Bitmap(w, h, bps == 1 ? SD.PixelFormat.Format1bppIndexed : SD.PixelFormat.Format8bppIndexed);
                var pal = b.Palette;
                for (int i = 0; i < pal.Entries.Length; i++)
                    pal.Entries[i] = bps == 1 ? (i == 0 ? Color.Black : Color.White) : Color.FromArgb(i, i, i);
                b.Palette = pal;
                var d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, b.PixelFormat);
                var row = new byte[Math.Max(t.ScanlineSize(), d.Stride)];
                for (int y = 0; y < h; y++)
                {
                    t.ReadScanline(row, y);
                    if (photo == 0)
                        for (int i = 0; i < row.Length; i++)
                            row[i] = (byte)~row[i];
                    Marshal.Copy(row, 0, d.Scan0 + y * d.Stride, d.Stride);
                }
                b.UnlockBits(d);
            }
            else
            {
                var raster = new int[w * h];
                if (!t.ReadRGBAImageOriented(w, h, raster, LT.Orientation.TOPLEFT))
                    throw new ImageLoadException("The TIFF frame could not be decoded.");
                // LibTiff packs ABGR; System.Drawing wants ARGB.
                for (int i = 0; i < raster.Length; i++)
                {
                    int c = raster[i];
                    raster[i] = (int)((uint)c & 0xFF00FF00u) | ((c & 0xFF) << 16) | ((c >> 16) & 0xFF);
                }
                using (var argb = Pixels.FromArgb(raster, w, h, null))
                    b = Pixels.Draw(argb, w, h, spp == 4 || spp == 2 ? SD.PixelFormat.Format32bppArgb : SD.PixelFormat.Format24bppRgb);
                if (bps == 1 && spp == 1)
                {
                    var bw = Pixels.Convert(b, PixelFormat.Pixel1bppIndexed);
                    b.Dispose();
                    b = bw;
                }
            }
            return new AtalaImage(b, res);
        }

        /// <summary>Sets the fields and writes the pixels of one page; the caller writes the directory.</summary>
        internal static void WriteImage(LT.Tiff t, AtalaImage img, TiffCompression c, int quality, IEnumerable<TiffTag> tags = null)
        {
            var f = img.PixelFormat;
            if (f != PixelFormat.Pixel1bppIndexed && (c == TiffCompression.Group3FaxEncoding || c == TiffCompression.Group4FaxEncoding))
            {
                // Fax compression asked for a deeper image: it is binarized first.
                using (var b = new Atalasoft.Imaging.ImageProcessing.Document.BinarizeCommand().Apply(img).Image)
                    WriteImage(t, b, c, quality, tags);
                return;
            }
            var src = img.Bitmap;
            int w = src.Width, h = src.Height;
            bool bw = f == PixelFormat.Pixel1bppIndexed, gray = f == PixelFormat.Pixel8bppGrayscale;
            if (c == TiffCompression.Default)
                c = bw ? TiffCompression.Group4FaxEncoding : TiffCompression.Lzw;
            if (bw && c == TiffCompression.JpegCompression)
                c = TiffCompression.Group4FaxEncoding;
            t.SetField(LT.TiffTag.IMAGEWIDTH, w);
            t.SetField(LT.TiffTag.IMAGELENGTH, h);
            t.SetField(LT.TiffTag.BITSPERSAMPLE, bw ? 1 : 8);
            t.SetField(LT.TiffTag.SAMPLESPERPIXEL, bw || gray ? 1 : 3);
            t.SetField(LT.TiffTag.PHOTOMETRIC, bw ? LT.Photometric.MINISWHITE : gray ? LT.Photometric.MINISBLACK : LT.Photometric.RGB);
            t.SetField(LT.TiffTag.PLANARCONFIG, LT.PlanarConfig.CONTIG);
            t.SetField(LT.TiffTag.SUBFILETYPE, LT.FileType.PAGE);
            t.SetField(LT.TiffTag.COMPRESSION, c == TiffCompression.NoCompression ? LT.Compression.NONE : c == TiffCompression.Group3FaxEncoding ? LT.Compression.CCITTFAX3
                : c == TiffCompression.Group4FaxEncoding ? LT.Compression.CCITTFAX4 : c == TiffCompression.PackBits ? LT.Compression.PACKBITS
                : c == TiffCompression.JpegCompression ? LT.Compression.JPEG : c == TiffCompression.Deflate ? LT.Compression.ADOBE_DEFLATE : LT.Compression.LZW);
            if (c == TiffCompression.JpegCompression)
                t.SetField(LT.TiffTag.JPEGQUALITY, quality);
            t.SetField(LT.TiffTag.ROWSPERSTRIP, bw ? h : t.DefaultStripSize(0));
            t.SetField(LT.TiffTag.XRESOLUTION, img.Resolution.X);
            t.SetField(LT.TiffTag.YRESOLUTION, img.Resolution.Y);
            t.SetField(LT.TiffTag.RESOLUTIONUNIT, img.Resolution.Units == ResolutionUnit.DotsPerCentimeter ? LT.ResUnit.CENTIMETER : LT.ResUnit.INCH);
            foreach (var tag in tags ?? Enumerable.Empty<TiffTag>())
                WriteTag(t, tag);
            if (bw || gray)
            {
                var d = src.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, src.PixelFormat);
                var row = new byte[d.Stride];
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(d.Scan0 + y * d.Stride, row, 0, row.Length);
                    if (bw)
                        for (int i = 0; i < row.Length; i++)
                            row[i] = (byte)~row[i];
                    t.WriteScanline(row, y);
                }
                src.UnlockBits(d);
            }
            else
            {
                var px = Pixels.Argb(src);
                var row = new byte[w * 3];
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        int p = px[y * w + x];
                        row[x * 3] = (byte)(p >> 16);
                        row[x * 3 + 1] = (byte)(p >> 8);
                        row[x * 3 + 2] = (byte)p;
                    }
                    t.WriteScanline(row, y);
                }
            }
        }

        static readonly LT.TiffTag[] CoreTags =
        {
            LT.TiffTag.SUBFILETYPE, LT.TiffTag.IMAGEWIDTH, LT.TiffTag.IMAGELENGTH, LT.TiffTag.BITSPERSAMPLE, LT.TiffTag.COMPRESSION, LT.TiffTag.PHOTOMETRIC,
            LT.TiffTag.FILLORDER, LT.TiffTag.ORIENTATION, LT.TiffTag.SAMPLESPERPIXEL, LT.TiffTag.ROWSPERSTRIP, LT.TiffTag.XRESOLUTION, LT.TiffTag.YRESOLUTION,
            LT.TiffTag.PLANARCONFIG, LT.TiffTag.RESOLUTIONUNIT, LT.TiffTag.PREDICTOR, LT.TiffTag.COLORMAP, LT.TiffTag.TILEWIDTH, LT.TiffTag.TILELENGTH,
            LT.TiffTag.EXTRASAMPLES, LT.TiffTag.SAMPLEFORMAT, LT.TiffTag.T4OPTIONS, LT.TiffTag.T6OPTIONS, LT.TiffTag.JPEGTABLES, LT.TiffTag.YCBCRSUBSAMPLING,
            LT.TiffTag.YCBCRPOSITIONING, LT.TiffTag.REFERENCEBLACKWHITE, LT.TiffTag.THRESHHOLDING, LT.TiffTag.PAGENUMBER,
        };

        /// <summary>Copies the current directory of src (fields and compressed strips) into t, with the given extra tags (null: those of src).</summary>
        internal static void CopyDirectory(LT.Tiff src, LT.Tiff t, IEnumerable<TiffTag> tags)
        {
            foreach (var tag in CoreTags)
            {
                var v = src.GetField(tag);
                if (v != null)
                    t.SetField(tag, v.Select(x => x.Value).ToArray());
            }
            foreach (var tag in tags ?? ReadTags(src))
                WriteTag(t, tag);
            bool tiled = src.IsTiled();
            int n = tiled ? src.NumberOfTiles() : src.NumberOfStrips();
            for (int i = 0; i < n; i++)
            {
                var buf = new byte[tiled ? src.RawTileSize(i) : src.RawStripSize(i)];
                int got = tiled ? src.ReadRawTile(i, buf, 0, buf.Length) : src.ReadRawStrip(i, buf, 0, buf.Length);
                if (tiled)
                    t.WriteRawTile(i, buf, got);
                else
                    t.WriteRawStrip(i, buf, got);
            }
        }

        /// <summary>The directory's tags beyond the image structure (descriptions, XMP, private tags).</summary>
        internal static List<TiffTag> ReadTags(LT.Tiff t)
        {
            var list = new List<TiffTag>();
            for (int i = 0; i < t.GetTagListCount(); i++)
            {
                var tag = ReadTag(t, t.GetTagListEntry(i));
                if (tag != null)
                    list.Add(tag);
            }
            return list;
        }

        internal static TiffTag ReadTag(LT.Tiff t, int id)
        {
            var fi = t.FindFieldInfo((LT.TiffTag)id, LT.TiffType.ANY);
            var v = fi == null ? null : t.GetField((LT.TiffTag)id);
            if (v == null)
                return null;
            object data = v.Length == 2 && fi.PassCount ? v[1].Value : v.Length == 1 ? v[0].Value : v.Select(x => x.Value).ToArray();
            return new TiffTag(id, data, (TiffTagDataType)(int)fi.Type);
        }

        internal static void WriteTag(LT.Tiff t, TiffTag tag)
        {
            var id = (LT.TiffTag)tag.Id;
            var arr = tag.Data as Array;
            if (t.FindFieldInfo(id, LT.TiffType.ANY) == null)
                t.MergeFieldInfo(new[] { new LT.TiffFieldInfo(id, -1, -1, (LT.TiffType)(int)tag.DataType, LT.FieldBit.Custom, true, true, "Tag" + tag.Id) }, 1);
            var fi = t.FindFieldInfo(id, LT.TiffType.ANY);
            if (fi.PassCount && arr != null)
                t.SetField(id, arr.Length, arr);
            else if (tag.Data is string || (arr != null && !(arr is object[])))
                t.SetField(id, tag.Data);
            else
                t.SetField(id, arr != null ? arr.Cast<object>().ToArray() : new[] { tag.Data });
        }
    }
}

namespace Atalasoft.Imaging.Codec.Tiff
{
    public enum TiffTagDataType { Byte = 1, Ascii = 2, Short = 3, Long = 4, Rational = 5, SByte = 6, Undefined = 7, SShort = 8, SLong = 9, SRational = 10, Float = 11, Double = 12 }

    public enum TiffTagID { Xmp = 700 }

    /// <summary>One TIFF tag; tags are equal when their ids are.</summary>
    public class TiffTag
    {
        public TiffTag(TiffTagID id, object data, TiffTagDataType type) : this((int)id, data, type) { }
        public TiffTag(int id, object data, TiffTagDataType type) { Id = id; Data = data; DataType = type; }
        public int Id { get; }
        public object Data { get; set; }
        public TiffTagDataType DataType { get; }
        public override bool Equals(object obj) { return (obj as TiffTag)?.Id == Id; }
        public override int GetHashCode() { return Id; }
    }

    public class TiffTagCollection : Collection<TiffTag> { }

    /// <summary>One page of a TiffFile: a directory read from a file, or an image to be written.</summary>
    public class TiffDirectory
    {
        internal readonly AtalaImage Image;
        internal readonly TiffEncoder Encoder;
        internal readonly byte[] Source;
        internal readonly int Index;

        public TiffDirectory(AtalaImage image) : this(image, null) { }
        public TiffDirectory(AtalaImage image, ImageEncoder encoder)
        {
            Image = image;
            Encoder = encoder as TiffEncoder ?? new TiffEncoder();
        }
        internal TiffDirectory(byte[] source, int index, IEnumerable<TiffTag> tags)
        {
            Source = source;
            Index = index;
            Copy = tags == null;
            foreach (var tag in tags ?? Enumerable.Empty<TiffTag>())
                Tags.Add(tag);
        }

        /// <summary>True for a page copied whole from its source, tags included.</summary>
        readonly bool Copy;

        public TiffTagCollection Tags { get; } = new TiffTagCollection();

        internal void Write(LT.Tiff t, Dictionary<byte[], LT.Tiff> open)
        {
            if (Image != null)
                TiffIO.WriteImage(t, Image, Encoder.CompressionOf(Image), Encoder.JpegQuality, Tags);
            else
            {
                LT.Tiff src;
                if (!open.TryGetValue(Source, out src))
                    open[Source] = src = TiffIO.OpenBytes(new MemoryStream(Source), 0);
                src.SetDirectory((short)Index);
                TiffIO.CopyDirectory(src, t, Copy ? null : Tags);
            }
            t.WriteDirectory();
        }

        internal static void Save(IEnumerable<TiffDirectory> dirs, Stream s)
        {
            var open = new Dictionary<byte[], LT.Tiff>();
            var ms = new MemoryStream();
            try
            {
                using (var t = TiffIO.Client(ms, "w"))
                    foreach (var d in dirs)
                        d.Write(t, open);
            }
            finally
            {
                foreach (var t in open.Values)
                    t.Dispose();
            }
            s.Write(ms.GetBuffer(), 0, (int)ms.Length);
            if (s.CanSeek)
                s.SetLength(s.Position);
        }
    }

    public class TiffDirectoryCollection : Collection<TiffDirectory> { }

    /// <summary>A TIFF file as a list of directories that can be reordered, replaced, removed and written again.</summary>
    public class TiffFile
    {
        public TiffDirectoryCollection Images { get; } = new TiffDirectoryCollection();

        public void Read(Stream stream)
        {
            var bytes = ImageDecoder.Rest(stream).ToArray();
            Images.Clear();
            using (var t = TiffIO.OpenBytes(new MemoryStream(bytes), 0))
            {
                int i = 0;
                do
                    Images.Add(new TiffDirectory(bytes, i++, TiffIO.ReadTags(t)));
                while (t.ReadDirectory());
            }
        }

        public void Save(string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Save(fs);
        }

        public void Save(Stream stream) { TiffDirectory.Save(Images, stream); }
    }

    /// <summary>One page of a TiffDocument: a frame of the document's source stream.</summary>
    public class TiffPage
    {
        internal TiffPage(Stream stream, long start, int frame) { Stream = stream; Start = start; Frame = frame; }
        /// <summary>The whole document's source stream, shared by its pages.</summary>
        public Stream Stream { get; }
        internal readonly long Start;
        internal readonly int Frame;
    }

    public class TiffPageCollection : Collection<TiffPage> { }

    /// <summary>A multi-page TIFF whose pages can be taken from other documents and saved without decoding.</summary>
    public class TiffDocument
    {
        public TiffDocument() { }
        public TiffDocument(string fileName) : this(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) { }
        public TiffDocument(Stream stream)
        {
            long start = stream.Position;
            int n = new TiffDecoder().GetFrameCount(stream);
            stream.Position = start;
            for (int i = 0; i < n; i++)
                Pages.Add(new TiffPage(stream, start, i));
        }

        public TiffPageCollection Pages { get; } = new TiffPageCollection();

        public void Save(string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Save(fs);
        }

        public void Save(Stream stream)
        {
            var bytes = new Dictionary<Stream, byte[]>();
            var dirs = Pages.Select(p =>
            {
                byte[] b;
                if (!bytes.TryGetValue(p.Stream, out b))
                {
                    long pos = p.Stream.Position;
                    p.Stream.Position = p.Start;
                    bytes[p.Stream] = b = ImageDecoder.Rest(p.Stream).ToArray();
                    p.Stream.Position = pos;
                }
                return new TiffDirectory(b, p.Frame, null);
            }).ToList();
            TiffDirectory.Save(dirs, stream);
        }

        /// <summary>Writes all pages of the source files, in order, to one TIFF.</summary>
        public static void Combine(string outputFile, string[] sourceFiles)
        {
            var streams = sourceFiles.Select(f => (Stream)File.OpenRead(f)).ToList();
            try
            {
                var doc = new TiffDocument();
                foreach (var s in streams)
                    foreach (var p in new TiffDocument(s).Pages)
                        doc.Pages.Add(p);
                doc.Save(outputFile);
            }
            finally
            {
                streams.ForEach(s => s.Dispose());
            }
        }
    }
}

namespace Atalasoft.Imaging.Metadata
{
    public class XmpParser
    {
        /// <summary>The XMP packet (tag 700) of a TIFF frame, or null.</summary>
        public byte[] BytesFromImage(Stream stream, int frameIndex)
        {
            if (!new TiffDecoder().IsValidFormat(stream))
                return null;
            return TiffDecoder.GetTiffTag((int)TiffTagID.Xmp, stream, frameIndex)?.Data as byte[];
        }
    }
}
