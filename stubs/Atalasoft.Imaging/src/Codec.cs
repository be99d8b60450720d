// Stand-in for the Atalasoft imaging SDK (Atalasoft.Imaging.Codec): decoder/encoder bases, the process-wide decoder
// registry, image info, per-image compression events, and the JPEG/PNG/BMP/GIF codecs over System.Drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Atalasoft.Imaging.Codec
{
    public class ImageInfo
    {
        public ImageInfo(Size size, Dpi resolution, int frameCount)
        {
            Size = size; Resolution = resolution; FrameCount = frameCount;
        }
        public Size Size { get; }
        public Dpi Resolution { get; }
        public int FrameCount { get; }
    }

    public abstract class ImageDecoder
    {
        public abstract bool IsValidFormat(Stream stream);
        public abstract ImageInfo GetImageInfo(Stream stream);
        public abstract AtalaImage Read(Stream stream, ProgressEventHandler progress);

        /// <summary>The first bytes at the stream's position; the position is kept.</summary>
        internal static byte[] Head(Stream s, int n)
        {
            long pos = s.Position;
            var b = new byte[n];
            int got = 0, r;
            while (got < n && (r = s.Read(b, got, n - got)) > 0)
                got += r;
            s.Position = pos;
            return got == n ? b : b.Take(got).ToArray();
        }

        internal static bool Starts(Stream s, params byte[] magic)
        {
            var h = Head(s, magic.Length);
            return h.Length == magic.Length && h.SequenceEqual(magic);
        }

        /// <summary>The rest of the stream from its position, as a memory stream.</summary>
        internal static MemoryStream Rest(Stream s)
        {
            var ms = new MemoryStream();
            s.CopyTo(ms);
            ms.Position = 0;
            return ms;
        }
    }

    public abstract class MultiFramedImageDecoder : ImageDecoder
    {
        public abstract int GetFrameCount(Stream stream);
        public abstract ImageInfo GetImageInfo(Stream stream, int frameIndex);
        public abstract AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress);
    }

    public abstract class ImageEncoder
    {
        public abstract void Save(Stream stream, AtalaImage image, ProgressEventHandler progress);
    }

    public abstract class CodecCompression { }

    public class EncoderCompressionEventArgs : EventArgs
    {
        public EncoderCompressionEventArgs(AtalaImage image) { Image = image; }
        public AtalaImage Image { get; }
        public CodecCompression Compression { get; set; }
    }

    public delegate void EncoderCompressionEventHandler(object sender, EncoderCompressionEventArgs e);

    public abstract class MultiFramedImageEncoder : ImageEncoder
    {
        /// <summary>Raised once for each image before it is written, so the handler can choose its compression.</summary>
        public event EncoderCompressionEventHandler SetEncoderCompression;

        internal CodecCompression CompressionFor(AtalaImage image)
        {
            if (SetEncoderCompression == null)
                return null;
            var e = new EncoderCompressionEventArgs(image);
            SetEncoderCompression(this, e);
            return e.Compression;
        }

        public override void Save(Stream stream, AtalaImage image, ProgressEventHandler progress) { SaveFrames(stream, new[] { image }, progress); }
        public void Save(Stream stream, ImageCollection images, ProgressEventHandler progress) { SaveFrames(stream, images.Cast<AtalaImage>(), progress); }
        public void Save(Stream stream, ImageSource images, ProgressEventHandler progress) { SaveFrames(stream, Frames(images), progress); }

        static IEnumerable<AtalaImage> Frames(ImageSource source)
        {
            while (source.HasMoreImages())
            {
                var img = source.AcquireNext();
                if (img == null)
                    continue;
                try { yield return img; }
                finally { source.Release(img); }
            }
        }

        protected abstract void SaveFrames(Stream stream, IEnumerable<AtalaImage> images, ProgressEventHandler progress);
    }

    /// <summary>Adds wait while a lookup holds the list (lookups lock it), as clients register decoders from any thread.</summary>
    public class DecoderCollection : Collection<ImageDecoder>
    {
        protected override void InsertItem(int index, ImageDecoder item) { lock (this) base.InsertItem(index, item); }
    }

    /// <summary>The process-wide list of decoders. TIFF, JPEG, PNG, BMP and GIF are registered from the start.</summary>
    public static class RegisteredDecoders
    {
        public static DecoderCollection Decoders { get; } = new DecoderCollection { new TiffDecoder(), new JpegDecoder(), new PngDecoder(), new BmpDecoder(), new GifDecoder() };

        public static ImageDecoder GetDecoder(Stream stream)
        {
            lock (Decoders)
                return Decoders.LastOrDefault(d => d.IsValidFormat(stream));
        }

        public static ImageDecoder GetDecoderFromType(Type type)
        {
            lock (Decoders)
            {
                var d = Decoders.FirstOrDefault(x => x.GetType() == type);
                if (d == null)
                    throw new ArgumentException("No decoder of type " + type + " is registered.");
                return d;
            }
        }

        public static ImageInfo GetImageInfo(Stream stream) { return GetImageInfo(stream, 0); }
        public static ImageInfo GetImageInfo(Stream stream, int frameIndex)
        {
            long pos = stream.Position;
            var dec = GetDecoder(stream);
            if (dec == null)
                throw new ImageLoadException("No registered decoder can read this image.");
            try
            {
                var md = dec as MultiFramedImageDecoder;
                return md == null ? dec.GetImageInfo(stream) : md.GetImageInfo(stream, frameIndex);
            }
            finally { stream.Position = pos; }
        }
        public static ImageInfo GetImageInfo(string fileName) { return GetImageInfo(fileName, 0); }
        public static ImageInfo GetImageInfo(string fileName, int frameIndex)
        {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return GetImageInfo(fs, frameIndex);
        }
    }

    /// <summary>Single-frame formats read through System.Drawing.</summary>
    public abstract class GdiDecoder : ImageDecoder
    {
        public override ImageInfo GetImageInfo(Stream stream)
        {
            long pos = stream.Position;
            using (var img = Read(stream, null))
            {
                stream.Position = pos;
                return new ImageInfo(img.Size, img.Resolution, 1);
            }
        }

        public override AtalaImage Read(Stream stream, ProgressEventHandler progress)
        {
            // The memory stream stays with the bitmap, which may read from it later.
            return new AtalaImage((Bitmap)Image.FromStream(Rest(stream)));
        }
    }

    public class JpegDecoder : GdiDecoder
    {
        public override bool IsValidFormat(Stream stream) { return Starts(stream, 0xFF, 0xD8, 0xFF); }
    }

    public class PngDecoder : GdiDecoder
    {
        public override bool IsValidFormat(Stream stream) { return Starts(stream, 0x89, (byte)'P', (byte)'N', (byte)'G'); }
    }

    public class BmpDecoder : GdiDecoder
    {
        public override bool IsValidFormat(Stream stream) { return Starts(stream, (byte)'B', (byte)'M'); }
    }

    public class GifDecoder : MultiFramedImageDecoder
    {
        public override bool IsValidFormat(Stream stream) { return Starts(stream, (byte)'G', (byte)'I', (byte)'F', (byte)'8'); }
        public override ImageInfo GetImageInfo(Stream stream) { return GetImageInfo(stream, 0); }
        public override AtalaImage Read(Stream stream, ProgressEventHandler progress) { return Read(stream, 0, progress); }

        public override int GetFrameCount(Stream stream)
        {
            long pos = stream.Position;
            using (var img = Image.FromStream(Rest(stream)))
            {
                stream.Position = pos;
                return img.FrameDimensionsList.Contains(FrameDimension.Time.Guid) ? img.GetFrameCount(FrameDimension.Time) : 1;
            }
        }

        public override ImageInfo GetImageInfo(Stream stream, int frameIndex)
        {
            long pos = stream.Position;
            using (var img = Read(stream, frameIndex, null))
            {
                stream.Position = pos;
                return new ImageInfo(img.Size, img.Resolution, GetFrameCount(stream));
            }
        }

        public override AtalaImage Read(Stream stream, int frameIndex, ProgressEventHandler progress)
        {
            using (var img = Image.FromStream(Rest(stream)))
            {
                if (frameIndex > 0)
                    img.SelectActiveFrame(FrameDimension.Time, frameIndex);
                return new AtalaImage(new Bitmap(img));
            }
        }
    }

    /// <summary>Single-frame formats written through System.Drawing.</summary>
    public abstract class GdiEncoder : ImageEncoder
    {
        internal abstract ImageFormat Format { get; }

        /// <summary>
        /// The progress handler is ignored here and in every Read of this stub, unlike Atalasoft,
        /// which reports progress through it.
        /// </summary>
        public override void Save(Stream stream, AtalaImage image, ProgressEventHandler progress)
        {
            image.Bitmap.Save(stream, Format);
        }
    }

    public class JpegEncoder : GdiEncoder
    {
        public int Quality { get; set; } = 80;
        internal override ImageFormat Format { get { return ImageFormat.Jpeg; } }

        public override void Save(Stream stream, AtalaImage image, ProgressEventHandler progress)
        {
            Pixels.SaveJpeg(image.Bitmap, stream, Quality);
        }
    }

    public class PngEncoder : GdiEncoder
    {
        internal override ImageFormat Format { get { return ImageFormat.Png; } }
    }

    public class BmpEncoder : GdiEncoder
    {
        internal override ImageFormat Format { get { return ImageFormat.Bmp; } }
    }

    public class GifEncoder : GdiEncoder
    {
        internal override ImageFormat Format { get { return ImageFormat.Gif; } }
    }
}
