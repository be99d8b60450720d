/*
 * Restricts a file-system image source to a window of its images. Each requested index is shifted
 * by Start, and reading stops after Finish minus Start plus one acquisitions. Setting Start or
 * Finish resets the source. The constructor also turns on ImmediateUnload.
 */
using Atalasoft.Imaging;

namespace Simple.ImageEdit
{
    public class RangedFileSystemImageSource : FileSystemImageSource
    {
        int start;
        int finish;
        int count;

        public int Start
        {
            get { return start; }
            set { start = value; 
                this.Reset();
            }
        }

        public int Finish
        {
            get { return finish; }
            set 
            { 
                finish = value;
                this.Reset();
            }
        }

        public RangedFileSystemImageSource(string[] FileNames, bool doAllFrames, int Start, int Finish)
            : base(FileNames, doAllFrames)
        {
            count = 0;
            start = Start;
            finish = Finish;
            // Enables ImmediateUnload on this source.
            ImmediateUnload = true;
        }

        protected override void LowLevelReset()
        {
            count = 0;
            // Clears the counter and flushes before the base reset, so a changed window starts
            // from its first image.
            Flush();
            base.LowLevelReset();
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            count++;
            // Example: with Start 3 and Finish 5, indexes 0, 1 and 2 read images 3, 4 and 5.
            return base.LowLevelAcquire(index + start);
        }

        protected override bool LowLevelHasMoreImages()
        {
            // Continuing the example: after three acquisitions the count is 3, which exceeds 5
            // minus 3, so reading stops here.
            if (count > (finish - start))
                return false;       //this results in an out of bounds error, so just stop here.
            return base.LowLevelHasMoreImages();
        }
    }
}
