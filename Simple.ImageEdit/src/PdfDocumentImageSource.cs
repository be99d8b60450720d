/*
 * Serves the pages of an already open PdfDocument as images, decoding each page from that page's
 * own stream. It reuses the base class's progress callback, cancel flag, page selection, command
 * and resolution. The empty file name passed to the base constructor means no file stream is
 * opened. Counting, reset and disposal are overridden to work on the document's pages instead.
 * With a page selection, a cursor steps through the sorted list as matching pages are acquired, so
 * pages must be requested in ascending order for every selected page to be processed.
 */
using System;
using System.Linq;
using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.Codec;
using Atalasoft.PdfDoc;
using System.IO;

namespace Simple.ImageEdit
{
    public class PdfDocumentImageSource : ProcessImageSource
    {
        PdfDocument doc;
        public PdfDocumentImageSource(PdfDocument pdf, ImageCommand cmd = null, int[] SelectedPages = null, int xres = 300, int yres = 300, ProgressCallback ProgressFunction = null) :
            base(string.Empty, cmd, SelectedPages, xres, yres, ProgressFunction)
        {
            doc = pdf;
        }

        protected override ImageSourceNode LowLevelAcquire(int index)
        {
            // Called only to fire the progress callback, which may set CancelCurrentOp; the base
            // returns null, so its result is ignored.
            base.LowLevelAcquire(index);
            if (CancelCurrentOp)
                return null;
            if (index < doc.Pages.Count)
            {
                // Rewinds the page stream so decoding starts at the beginning even if the stream
                // was read before.
                doc.Pages[index].Stream.Position = 0;
                var node = new ImageSourceNode(new AtalaImage(doc.Pages[index].Stream, index, null), null);
                //if there's  no set of pages to process, then process away!
                if (PagesToProcess == null)
                    node.Image = AtaFunctions.ApplyCommand(command, node.Image, ConvertToBW, _xres, _yres);
                else
                {
                    // Example: with selection {2,5}, acquiring 0 and 1 leaves the cursor on 2, and
                    // acquiring 2 processes that page and moves the cursor to 5. If 5 were
                    // requested before 2, it would not match the cursor and would come back
                    // unprocessed.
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


        protected override ImageSourceNode LowLevelAcquireNextImage()
        {
            // The index is post-incremented, so sequential reads start at page 0.
            return LowLevelAcquire(currentindex++);
        }

        protected override void LowLevelDispose()
        {
            // Disposes the first page's stream before closing the document.
            doc.Pages[0].Stream.Dispose();
            doc.Close();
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
            // Rewinds the selection cursor as well, otherwise a second pass would never match the
            // earlier selected pages.
            currentindex = 0;
            _nextPageToProcess = 0;
        }

        protected override void LowLevelSkipNextImage()
        {
            currentindex++;
        }

        protected override int LowLevelTotalImages()
        {
            // Counts from the document rather than the base class's stream lookup, which has no
            // stream here.
            return doc.Pages.Count;
        }
    }
}
