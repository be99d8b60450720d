/*
 * Wraps a file-system image source so each image it acquires is first passed through
 * AtaFunctions.ApplyCommand with the stored command, the true flag and 300 by 300 resolution.
 * Results deeper than 24 bits are then converted to 24-bit BGR.
 */
using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;

namespace Simple.ImageEdit
{
    public class OCRImageSource : FileSystemImageSource
    {
        public ImageCommand command;
        public OCRImageSource(string[] files, bool doAllFrames, ImageCommand cmd)
            : base(files, doAllFrames)
        {
            command = cmd;
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            var old = base.LowLevelAcquire(index);
            if (old!=null   && old.Image !=null)
            {
                var newimg = AtaFunctions.ApplyCommand(command, old.Image, true, 300, 300);
                // The intermediate image is disposed only when a 24-bit copy replaces it;
                // otherwise it becomes the node's image.
                if (newimg.ColorDepth > 24)
                {
                    old.Image = newimg.GetChangedPixelFormat(PixelFormat.Pixel24bppBgr);
                    newimg.Dispose();
                }
                else
                    old.Image = newimg;
            }
            return old;

            
        }
    }
}
