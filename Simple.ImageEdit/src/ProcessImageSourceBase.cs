/*
 * Holds the state shared by the processing image sources: an optional file stream, a progress
 * callback, a sorted page selection with a forward-only cursor, the image command, a
 * black-and-white flag and the target resolution. Sequential reads go through
 * LowLevelAcquireNextImage, which hands the post-incremented currentindex to LowLevelAcquire.
 * Subclasses call the base LowLevelAcquire first just to fire the callback and pick up its cancel
 * flag. The frame count is read once from the stream's image info and cached. Reset rewinds both
 * the index and the selection cursor, and disposal releases the stream.
 */
using System;
using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.Codec;
using System.IO;


namespace Simple.ImageEdit
{
    public class ProcessImageSourceBase : RandomAccessImageSource
    {
        /// <summary>
        /// The callback reports cancellation through its out parameter, which is written straight
        /// into CancelCurrentOp.
        /// </summary>
        public delegate void ProgressCallback(out bool cancel);

        public ProgressCallback PageEvent;
        public int currentindex;
        public int[] PagesToProcess;
        public bool CancelCurrentOp;
        public ImageCommand command;
        /// <summary>
        /// Position in the sorted PagesToProcess of the next selected page; subclasses advance it
        /// only when that page is acquired.
        /// </summary>
        public int _nextPageToProcess;
        public bool ConvertToBW;
        /// <summary>
        /// Cached frame count; zero means it has not been read yet.
        /// </summary>
        public int SourcePages;
        public string FileToProcess=string.Empty;
        public AtalaFileStream fs;
        public int _xres = 300;
        public int _yres = 300;

        public ProcessImageSourceBase(string SourceFile, ImageCommand cmd = null, 
            int[] SelectedPages = null, int xres = 300, int yres = 300, ProgressCallback ProgressFunction = null)
        {
            // A null or empty name opens no stream; the document-backed subclasses pass an empty
            // string for this reason.
            if (!String.IsNullOrEmpty(SourceFile))
                fs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read);
            FileToProcess = SourceFile;
            InitSource(cmd, SelectedPages, xres, yres, ProgressFunction);
        }

        /// <summary>
        /// The given stream is kept and later disposed by this source in LowLevelDispose.
        /// </summary>
        public ProcessImageSourceBase(AtalaFileStream SourceFS, ImageCommand cmd = null, int[] SelectedPages = null, int xres = 300, int yres = 300, ProgressCallback ProgressFunction = null)
        {
            fs = SourceFS;
            InitSource(cmd, SelectedPages, xres, yres, ProgressFunction);
        }

        void InitSource(ImageCommand cmd = null, int[] SelectedPages = null, int xres = 300, int yres = 300, ProgressCallback ProgressFunction = null)
        {
            PagesToProcess = SelectedPages;
            if (PagesToProcess != null)
                Array.Sort(PagesToProcess);
            PageEvent = ProgressFunction;
            currentindex = 0;
            command = cmd;
            this._xres = xres;
            this._yres = yres;
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            if (PageEvent != null)
                PageEvent(out CancelCurrentOp);
            return null;
        }

        protected override ImageSourceNode LowLevelAcquireNextImage()
        {
            return LowLevelAcquire(currentindex++);
        }

        protected override void LowLevelDispose()
        {
            command = null;
            if (fs != null)
                fs.Dispose();
        }

        protected override bool LowLevelFlushOnReset()
        {
            return true;
        }

        protected override bool LowLevelHasMoreImages()
        {
            return (currentindex < LowLevelTotalImages());
        }

        protected override void LowLevelReset()
        {
            currentindex = 0;
            _nextPageToProcess = 0;
        }

        protected override void LowLevelSkipNextImage()
        {
            currentindex++;
        }

        protected override int LowLevelTotalImages()
        {
            //only get this once!
            
            
            try
            {
                // Once cached, the count is returned without touching the stream.
                if (SourcePages > 0)
                    return SourcePages;
                if (fs != null)
                {
                    SourcePages = RegisteredDecoders.GetImageInfo(fs).FrameCount;
                    fs.Seek(0, SeekOrigin.Begin);////we can't hang onto this lock because we need to be able to change it in the codec layer
                }
                else
                {
                    // Nothing is cached on this path, so it runs on every call.
                    return base.TotalImages;
                }
            }
            catch
            {
                // Any failure reading the image info counts the source as one frame, and that
                // value is cached, so the read is not retried.
                SourcePages=1;
            }

            return SourcePages;
        }
    }


}
