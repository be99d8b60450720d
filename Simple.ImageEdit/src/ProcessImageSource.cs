/*
 * Decodes frames from the file stream opened by the base class and applies the stored command to a
 * frame when no page selection is set, or when the frame is the next selected page. It returns
 * null when there is no stream, when the progress callback requested cancel, or when the index is
 * at or past the frame count.
 */
using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.Codec;
using System.IO;


namespace Simple.ImageEdit
{
    public class ProcessImageSource : ProcessImageSourceBase
    {
        public ProcessImageSource(string SourceFile, ImageCommand cmd = null, int[] SelectedPages = null, int xres = 300, int yres = 300, ProgressCallback ProgressFunction = null) :
            base(SourceFile, cmd, SelectedPages, xres, yres, ProgressFunction)
        {
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            // Fires the progress callback first so a cancel request takes effect for this page.
            base.LowLevelAcquire(index);
            if (fs != null && !CancelCurrentOp)
            {
                if (index < LowLevelTotalImages())
                {
                    // Rewinds the shared stream, because the frame count lookup and earlier
                    // decodes may have moved it.
                    fs.Seek(0, SeekOrigin.Begin);
                    var node = new ImageSourceNode(new AtalaImage(fs, index, null), null);
                    //if there's  no set of pages to process, then process away!
                    if (PagesToProcess == null)
                        node.Image = AtaFunctions.ApplyCommand(command, node.Image, ConvertToBW, _xres, _yres);
                    else
                    {
                        // The cursor only moves forward, so unselected pages, and selected pages
                        // asked for out of order, are returned decoded but unprocessed.
                        if (_nextPageToProcess < PagesToProcess.Length)
                        {
                            if (index == PagesToProcess[_nextPageToProcess])
                            {
                                node.Image = AtaFunctions.ApplyCommand(command, node.Image, ConvertToBW, _xres, _yres);
                                _nextPageToProcess++;
                            }
                        }
                    }

                    return node;
                }
                else
                    return null;

            }
            else
                return null;
        }
    }
}
