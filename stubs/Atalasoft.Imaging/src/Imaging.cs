// Stand-in for the Atalasoft imaging SDK (Atalasoft.Imaging): the image object over System.Drawing (libgdiplus under
// Mono), resolution, file streams, image collections and image sources. Only the members the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Atalasoft.Imaging.Codec;
using SD = System.Drawing.Imaging;

namespace Atalasoft.Imaging
{
    public enum PixelFormat { Pixel1bppIndexed, Pixel4bppIndexed, Pixel8bppIndexed, Pixel8bppGrayscale, Pixel24bppBgr, Pixel32bppBgr, Pixel32bppBgra }

    public enum ResolutionUnit { Undefined, DotsPerInch, DotsPerCentimeter }

    public struct Dpi
    {
        public Dpi(double x, double y, ResolutionUnit units) { X = (float)x; Y = (float)y; Units = units; }
        public float X { get; }
        public float Y { get; }
        public ResolutionUnit Units { get; }
        public override string ToString() { return X + "x" + Y + " " + Units; }
    }

    public class ProgressEventArgs : EventArgs { }

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    /// <summary>The SDK's licence exception.</summary>
    public class AtalasoftLicenseException : System.ComponentModel.LicenseException
    {
        public AtalasoftLicenseException(string message) : base(typeof(AtalaImage), null, message) { }
    }

    public class AtalaFileStream : FileStream
    {
        public AtalaFileStream(string path, FileMode mode, FileAccess access) : base(path, mode, access, access == FileAccess.Read ? FileShare.ReadWrite : FileShare.Read) { }
    }

    /// <summary>An image: a System.Drawing bitmap with a resolution.</summary>
    public class AtalaImage : IDisposable
    {
        internal Bitmap Bitmap;
        Dpi _res;

        internal AtalaImage(Bitmap bmp, Dpi res) { Bitmap = bmp; Resolution = res; }
        internal AtalaImage(Bitmap bmp) : this(bmp, bmp.HorizontalResolution > 0 ? new Dpi(bmp.HorizontalResolution, bmp.VerticalResolution, ResolutionUnit.DotsPerInch) : new Dpi(96, 96, ResolutionUnit.DotsPerInch)) { }
        public AtalaImage(string fileName) : this(fileName, 0) { }
        public AtalaImage(string fileName, int frame)
        {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                Take(Decode(fs, frame, null, null));
        }
        public AtalaImage(Stream stream, ProgressEventHandler progress) : this(stream, 0, progress) { }
        public AtalaImage(Stream stream, int frame, ProgressEventHandler progress) { Take(Decode(stream, frame, null, progress)); }
        public AtalaImage(Stream stream, int frame, ImageDecoder decoder, ProgressEventHandler progress) { Take(Decode(stream, frame, decoder, progress)); }

        static AtalaImage Decode(Stream s, int frame, ImageDecoder decoder, ProgressEventHandler progress)
        {
            long pos = s.Position;
            decoder = decoder ?? RegisteredDecoders.GetDecoder(s);
            if (decoder == null)
                throw new ImageLoadException("No registered decoder can read this image.");
            s.Position = pos;
            var md = decoder as MultiFramedImageDecoder;
            if (md != null)
                return md.Read(s, frame, progress);
            if (frame != 0)
                throw new ArgumentOutOfRangeException(nameof(frame));
            return decoder.Read(s, progress);
        }

        void Take(AtalaImage other)
        {
            Bitmap = other.Bitmap;
            _res = other._res;
            other.Bitmap = null;
        }

        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }
        public Size Size { get { return Bitmap.Size; } }

        public Dpi Resolution
        {
            get { return _res; }
            set
            {
                _res = value;
                float f = value.Units == ResolutionUnit.DotsPerCentimeter ? 2.54f : 1f;
                if (value.X > 0 && value.Y > 0)
                    Bitmap.SetResolution(value.X * f, value.Y * f);
            }
        }

        public PixelFormat PixelFormat
        {
            get
            {
                switch (Bitmap.PixelFormat)
                {
                    case SD.PixelFormat.Format1bppIndexed: return PixelFormat.Pixel1bppIndexed;
                    case SD.PixelFormat.Format4bppIndexed: return PixelFormat.Pixel4bppIndexed;
                    case SD.PixelFormat.Format8bppIndexed: return Pixels.IsGrayPalette(Bitmap) ? PixelFormat.Pixel8bppGrayscale : PixelFormat.Pixel8bppIndexed;
                    case SD.PixelFormat.Format24bppRgb: return PixelFormat.Pixel24bppBgr;
                    case SD.PixelFormat.Format32bppRgb: return PixelFormat.Pixel32bppBgr;
                    // Only a few System.Drawing formats are matched, and every other one,
                    // including 16-bit and 48- or 64-bit formats, is reported as 32bppBgra; the
                    // SDK has pixel formats of its own for these.
                    default: return PixelFormat.Pixel32bppBgra;
                }
            }
        }

        public int ColorDepth { get { return Image.GetPixelFormatSize(Bitmap.PixelFormat); } }

        public void Save(string fileName, ImageEncoder encoder) { Save(fileName, encoder, null); }
        public void Save(string fileName, ImageEncoder encoder, ProgressEventHandler progress)
        {
            var te = encoder as TiffEncoder;
            bool append = te != null && te.Append && File.Exists(fileName);
            using (var fs = new FileStream(fileName, append ? FileMode.Open : FileMode.Create, FileAccess.ReadWrite))
                encoder.Save(fs, this, progress);
        }

        public Bitmap ToBitmap() { return (Bitmap)Bitmap.Clone(); }

        public static AtalaImage FromBitmap(Image image)
        {
            var bmp = (Bitmap)image.Clone();
            return new AtalaImage(bmp);
        }

        /// <summary>No clipboard here: a stand-in that does nothing.</summary>
        public void CopyToClipboard(IntPtr handle) { }

        public AtalaImage GetChangedPixelFormat(PixelFormat format)
        {
            return new AtalaImage(Pixels.Convert(Bitmap, format), _res);
        }

        public void Dispose()
        {
            if (Bitmap != null)
                Bitmap.Dispose();
            Bitmap = null;
        }
    }

    public class ImageLoadException : Exception
    {
        public ImageLoadException(string message) : base(message) { }
    }

    public class ImageCollection : IDisposable, IEnumerable
    {
        readonly List<AtalaImage> _list = new List<AtalaImage>();

        public ImageCollection() { }
        public ImageCollection(string fileName) : this(fileName, null) { }
        public ImageCollection(string fileName, ProgressEventHandler progress)
        {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                Load(fs, progress);
        }
        public ImageCollection(Stream stream, ProgressEventHandler progress) { Load(stream, progress); }

        void Load(Stream s, ProgressEventHandler progress)
        {
            long pos = s.Position;
            int n = RegisteredDecoders.GetImageInfo(s).FrameCount;
            for (int i = 0; i < n; i++)
            {
                s.Position = pos;
                _list.Add(new AtalaImage(s, i, progress));
            }
        }

        public int Count { get { return _list.Count; } }
        public void Add(AtalaImage image) { _list.Add(image); }
        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
        public void Dispose()
        {
            foreach (var i in _list)
                i?.Dispose();
            _list.Clear();
        }
    }

    public class ImageSourceNode
    {
        /// <summary>
        /// The reloader argument is ignored and not stored, so an image in this stub cannot be
        /// reloaded after it is freed; in the SDK, the node keeps the reloader for that purpose.
        /// </summary>
        public ImageSourceNode(AtalaImage image, object reloader) { Image = image; }
        public AtalaImage Image { get; set; }
    }

    /// <summary>A sequence of images handed out one at a time; each acquired image is held until released.</summary>
    public abstract class ImageSource : IDisposable
    {
        readonly Dictionary<AtalaImage, int> _held = new Dictionary<AtalaImage, int>();

        public AtalaImage AcquireNext()
        {
            var node = LowLevelAcquireNextImage();
            if (node == null || node.Image == null)
                return null;
            lock (_held)
                _held[node.Image] = 1;
            return node.Image;
        }

        public bool HasMoreImages() { return LowLevelHasMoreImages(); }

        public void ReAcquire(AtalaImage image)
        {
            lock (_held)
            {
                int n;
                _held.TryGetValue(image, out n);
                _held[image] = n + 1;
            }
        }

        public void Release(AtalaImage image)
        {
            if (image == null)
                return;
            lock (_held)
            {
                int n;
                if (_held.TryGetValue(image, out n) && n > 1)
                {
                    _held[image] = n - 1;
                    return;
                }
                _held.Remove(image);
            }
            image.Dispose();
        }

        public int TotalImages { get { return LowLevelTotalImages(); } }

        public void Reset()
        {
            LowLevelFlushOnReset();
            LowLevelReset();
        }

        public void Dispose()
        {
            LowLevelDispose();
        }

        protected abstract ImageSourceNode LowLevelAcquireNextImage();
        protected abstract bool LowLevelHasMoreImages();
        protected abstract void LowLevelReset();
        protected abstract void LowLevelSkipNextImage();
        protected abstract int LowLevelTotalImages();
        protected abstract bool LowLevelFlushOnReset();
        protected abstract void LowLevelDispose();
    }

    public abstract class RandomAccessImageSource : ImageSource
    {
        protected abstract ImageSourceNode LowLevelAcquire(int index);
    }

    /// <summary>The frames of a list of files (all frames of each, or the first only), in order.</summary>
    public class FileSystemImageSource : RandomAccessImageSource
    {
        readonly string[] _files;
        readonly bool _allFrames;
        int[] _counts;
        int _index;

        public FileSystemImageSource(string fileName, bool allFrames) : this(new[] { fileName }, allFrames) { }
        public FileSystemImageSource(string[] fileNames, bool allFrames)
        {
            _files = fileNames;
            _allFrames = allFrames;
        }

        /// <summary>
        /// ImmediateUnload is stored but never read here, so setting it changes nothing; in the
        /// SDK, it makes the source drop an image's memory as soon as it is released.
        /// </summary>
        public bool ImmediateUnload { get; set; }

        /// <summary>Nothing is cached: images are read on each acquire.</summary>
        public void Flush() { }

        int[] Counts
        {
            get
            {
                if (_counts == null)
                {
                    _counts = new int[_files.Length];
                    for (int i = 0; i < _files.Length; i++)
                        _counts[i] = _allFrames ? RegisteredDecoders.GetImageInfo(_files[i]).FrameCount : 1;
                }
                return _counts;
            }
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            for (int i = 0; i < _files.Length; i++)
            {
                if (index < Counts[i])
                    return new ImageSourceNode(new AtalaImage(_files[i], index), null);
                index -= Counts[i];
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        protected override ImageSourceNode LowLevelAcquireNextImage() { return LowLevelAcquire(_index++); }
        protected override bool LowLevelHasMoreImages() { return _index < LowLevelTotalImages(); }
        protected override void LowLevelReset() { _index = 0; }
        protected override void LowLevelSkipNextImage() { _index++; }
        protected override int LowLevelTotalImages()
        {
            int n = 0;
            foreach (int c in Counts)
                n += c;
            return n;
        }
        protected override bool LowLevelFlushOnReset() { return true; }
        protected override void LowLevelDispose() { }
    }
}

namespace Atalasoft.Imaging.ColorManagement { internal class Placeholder { } }
namespace Atalasoft.Imaging.AdvancedDrawing { internal class Placeholder { } }

namespace Atalasoft.Licensing
{
    /// <summary>No key is accepted here: every call throws the SDK's licence exception.</summary>
    public static class AtalaLicense
    {
        public static void SetAssemblyLicense(string license)
        {
            throw new Atalasoft.Imaging.AtalasoftLicenseException("The Atalasoft licence was not accepted: this stand-in holds no licence.");
        }
    }
}

namespace Atalasoft.Utils.Geometry
{
    public class QuadrilateralF
    {
        public QuadrilateralF(PointF bottomLeft, PointF bottomRight, PointF topLeft, PointF topRight)
        {
            BottomLeft = bottomLeft; BottomRight = bottomRight; TopLeft = topLeft; TopRight = topRight;
        }
        public PointF BottomLeft { get; }
        public PointF BottomRight { get; }
        public PointF TopLeft { get; }
        public PointF TopRight { get; }
        public RectangleF Bounds
        {
            get
            {
                float x0 = Math.Min(Math.Min(BottomLeft.X, BottomRight.X), Math.Min(TopLeft.X, TopRight.X));
                float y0 = Math.Min(Math.Min(BottomLeft.Y, BottomRight.Y), Math.Min(TopLeft.Y, TopRight.Y));
                float x1 = Math.Max(Math.Max(BottomLeft.X, BottomRight.X), Math.Max(TopLeft.X, TopRight.X));
                float y1 = Math.Max(Math.Max(BottomLeft.Y, BottomRight.Y), Math.Max(TopLeft.Y, TopRight.Y));
                return RectangleF.FromLTRB(x0, y0, x1, y1);
            }
        }
    }
}

namespace Atalasoft.Shared.Validation
{
    public class Consequences
    {
        public Consequences(string description) { Description = description; }
        public string Description { get; }
    }

    public class Problem
    {
        public Problem(string name, string description, Consequences consequences) { Name = name; Description = description; Consequences = consequences; }
        public string Name { get; }
        public string Description { get; }
        public Consequences Consequences { get; }
    }

    public class ProblemEventArgs : EventArgs
    {
        public ProblemEventArgs(Problem problem) { Problem = problem; }
        public Problem Problem { get; }
    }
}
