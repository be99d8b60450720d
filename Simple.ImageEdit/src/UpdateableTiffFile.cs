/*
 * Builds a multi-page TIFF in a temp cache file that grows as files and images are added and can
 * then be copied out with Save. Source files that are already TIFF are merged directory by
 * directory, and other formats are re-encoded frame by frame. Replacing a frame or a tag rewrites
 * the cache through a second temp file. PageCount counts the pages added so far, and Dispose
 * deletes the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Atalasoft.Imaging;
using Atalasoft.Imaging.Metadata;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Tiff;

namespace Simple.ImageEdit
{
    public class UpdateableTiffFile : IDisposable
    {
        /// <summary>
        /// Path of the cache file; the first add creates it, not the constructor.
        /// </summary>
        private string _fileCache;
        private int _numPages;
        private TiffFile _tiffFile;

        public UpdateableTiffFile()
        {
            _tiffFile = new TiffFile();
            _fileCache = GetTempFilename();
        }
        public UpdateableTiffFile(string filename)
        {
            _tiffFile = new TiffFile();
            _fileCache = GetTempFilename();
            AddFromFile(filename);
        }

        private string GetTempFilename()
        {
            // A new GUID gives each cache and scratch file its own name in the temp folder.
            return System.IO.Path.GetTempPath() + @"\" + Guid.NewGuid().ToString();
        }

        public int PageCount { get { return _numPages; } }
        public string CacheFilename { get { return _fileCache; } }

        public void AddFromFile(string filename)
        {
            using (Stream s = File.OpenRead(filename))
            {
                // The decoder is chosen from the content. For multi-frame formats the frame count
                // is read next, and the stream is rewound after each probe so the following read
                // starts at byte 0.
                ImageDecoder decoder = RegisteredDecoders.GetDecoder(s);
                s.Seek(0, SeekOrigin.Begin);

                int pages = 1;
                MultiFramedImageDecoder md = decoder as MultiFramedImageDecoder;
                if (md != null)
                {
                    pages = md.GetFrameCount(s);
                    s.Seek(0, SeekOrigin.Begin);
                }

                TiffDecoder t = decoder as TiffDecoder;
                if (t != null)
                {
                    // An empty cache takes the TIFF by plain copy. Otherwise both files'
                    // directories are combined and saved to a scratch file that then overwrites
                    // the cache, because the cache is still open for reading while the combined
                    // file is saved.
                    if (_numPages == 0)
                    {
                        File.Copy(filename, _fileCache);
                    }
                    else
                    {
                        TiffFile sourceTiff = new TiffFile();
                        sourceTiff.Read(s);
                        TiffFile baseTiff = new TiffFile();
                        string fn;
                        using (Stream s1 = File.OpenRead(_fileCache))
                        {
                            baseTiff.Read(s1);
                            foreach (TiffDirectory td in sourceTiff.Images)
                            {
                                baseTiff.Images.Add(td);
                            }
                            fn = GetTempFilename();
                            baseTiff.Save(fn);
                        }
                        File.Copy(fn, _fileCache, true);
                        File.Delete(fn);
                    }
                }
                else
                {
                    TiffEncoder enc = new TiffEncoder();
                    for (int p = 0; p < pages; p++)
                    {
                        // Only the first frame written into an empty cache overwrites it; every
                        // later frame is appended, so pages keep their order across calls.
                        if (p == 0 && _numPages == 0)
                        {
                            enc.Append = false;
                        }
                        else
                        {
                            enc.Append = true;
                        }

                        AtalaImage image = new AtalaImage(s, p, null);
                        try
                        {
                            image.Save(_fileCache, enc, null);
                            s.Seek(0, SeekOrigin.Begin);
                        }
                        finally
                        {
                            if (image != null)
                            {
                                image.Dispose();
                            }                        
                        }
                    }
                }
                _numPages += pages;
            }
        }
        public void AddFromImage(AtalaImage image)
        {
            TiffEncoder enc = new TiffEncoder();
            if (_numPages > 0)
                enc.Append = true;

            using (Stream s = new FileStream(_fileCache, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                enc.Save(s, image, null);
                _numPages++;
            }
        }

        public void Save(string filename)
        {
            File.Copy(_fileCache, filename, true);
        }

        /// <summary>
        /// Rebuilds the cache with the directory at frameIndex replaced by one made from image,
        /// going through a scratch file as AddFromFile does; PageCount does not change.
        /// </summary>
        public void ReplaceFrame(int frameIndex, AtalaImage image)
        {
            string tempFile = GetTempFilename();
            _tiffFile = new TiffFile();
            using (Stream s = File.OpenRead(_fileCache))
            {
                _tiffFile.Read(s);
                _tiffFile.Images.RemoveAt(frameIndex);

                TiffDirectory newDir = new TiffDirectory(image);

                _tiffFile.Images.Insert(frameIndex, newDir);
                _tiffFile.Save(tempFile);
            }

            File.Copy(tempFile, _fileCache, true);
            File.Delete(tempFile);
        }
        public void ReplaceTiffTag(int frameIndex, TiffTag tag)
        {
            string tempFile = GetTempFilename();
            _tiffFile = new TiffFile();
            using (Stream s = File.OpenRead(_fileCache))
            {
                _tiffFile.Read(s);
                TiffTagCollection tags = _tiffFile.Images[frameIndex].Tags;
                // Removing a matching tag before adding gives the frame a single copy of that tag.
                if(tags.Contains(tag))
                        tags.Remove(tag);

                tags.Add(tag);

                _tiffFile.Save(tempFile);
            }

            File.Copy(tempFile, _fileCache, true);
            File.Delete(tempFile);
        }

        public void Dispose()
        {
            // This deletes the cache, so Save has to be called before Dispose.
            File.Delete(_fileCache);
        }
    }
}
