/*
 * Runs image commands over whole files or selected pages, and starts work on separate threads or
 * tasks. ProcessMultipleFiles and ProcessPages set up progress and call ProcessFile for each file.
 * ProcessFile chooses one of three paths: rotating a PDF through PDFEditor, reprocessing the whole
 * document, or extracting the selected pages, processing them and writing them back with
 * ReplacePages. ProcessCommandOnPages does the rendering through an image source that matches the
 * file type, and saves to a temp file that replaces the original. CreateImageWorker and
 * ExecuteWithTimeLimit run work off the calling thread.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Pdf;
using Atalasoft.Imaging.Codec.Tiff;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Effects;
using Atalasoft.Imaging.ImageProcessing.Transforms;
using Atalasoft.PdfDoc;
using Simple.FileEditor;
using Simple.FileFunctions;
using Simple.PDFEdit;
using Atalasoft.Pdf.TextExtract;

namespace Simple.ImageEdit
{
    public partial class FileClient
    {
        #region Internals / Utility

        /// <summary>
        /// Same signature as ProcessImage, so that method can be run by CreateImageWorker.
        /// </summary>
        public delegate string ProcessImageProc(ImageSource source, AtalaImage image, ImageCommand cmd);

        /// <summary>
        /// ReAcquire is called on the calling thread before the worker starts, so the source still
        /// holds the image while the worker uses it. The thread is started without being joined,
        /// and the string the delegate returns is discarded.
        /// </summary>
        public void CreateImageWorker(ImageSource source, AtalaImage image, ImageCommand cmd, ProcessImageProc proc)
        {
            source.ReAcquire(image);
            var thread = CreateImageWorkerThread(source, image, cmd, proc);
            thread.Start();
        }

        private Thread CreateImageWorkerThread(ImageSource source,
            AtalaImage image,
            ImageCommand cmd,
            ProcessImageProc proc)
        {
            return new Thread(() => { proc(source, image, cmd); });
        }

        #endregion

        #region Process File(s)

        /// <summary>
        /// Runs FileFunction on each file in order. A false result sets CancelCurrentOp, which
        /// stops the loop at the next check and stays set afterwards. Exceptions go to HandleErr
        /// with true as its second argument.
        /// </summary>
        public void ProcessMultipleFiles(Func<string, bool> FileFunction, string[] filenames)
        {
            try
            {
                int totalPages = GetTotalPageCount(filenames, out PageCounts);
                StartProgress(totalPages, filenames);

                for (int i = 0; i < filenames.Length; i++)
                {
                    if (CancelCurrentOp) break;

                    UpdateFileProgress(i);

                    if (!FileFunction(filenames[i]))
                        CancelCurrentOp = true;
                }

                EndProgress();
            }
            catch (Exception ex)
            {
                HandleErr(ex, true, "Process Files");
            }
        }

        /// <summary>
        /// Processes each file whole at resX by resY, and checks CancelCurrentOp before each file.
        /// </summary>
        public void ProcessMultipleFiles(ImageCommand command, string[] filenames, int resX, int resY)
        {
            try
            {

                int totalPages = GetTotalPageCount(filenames, out PageCounts);
                StartProgress(totalPages, filenames);

                for (int i = 0; i < filenames.Length; i++)
                {
                    if (CancelCurrentOp) break;

                    UpdateFileProgress(i);
             
                    ProcessFile(command, filenames[i], null, resX, resY);
                }

                EndProgress();

            }
            catch (Exception ex)
            {
                HandleErr(ex, true, "Process Files");
            }
        }

        /// <summary>
        /// PageSelection reduces all the pairs to one source file and its page list, and progress
        /// is sized by the number of pairs.
        /// </summary>
        public void ProcessPages(ImageCommand command, FileFramePair[] framelist, int resX, int resY)
        {
            try
            {
                StartProgress(framelist.Length, null);
                var pages = new PageSelection(framelist);
                FileBeingProcessed = pages.SourceFile;
                StatusMessage = string.Format("Processing {0} pages in {1}", TotalPages, FileBeingProcessed);

                ProcessFile(command, pages.SourceFile, pages.Pages, resX, resY);

                EndProgress();
            }
            catch (Exception ex)
            {
                HandleErr(ex, true, "Process Pages");
            }
        }

        public void ProcessFile(ImageCommand command, string SourceFile, int[] pages, int resX, int resY)
        {
            try
            {
                string tempFile = Files.TempFileExt(SourceFile, "Simple Software");
                int totalPagesInFile = this.GetPageCount(SourceFile);

                // A rotation of a PDF goes through PDFEditor.RotatePages, which writes tempFile.
                // The angle is truncated to an int, and pages may be null for the whole file.
                if (command is RotateCommand && FileTypes.IsPDF(SourceFile))
                {
                    var pdfe = new PDFEditor();
                    pdfe.RotatePages(
                        SourceFile, tempFile, (int)((RotateCommand)command).Angle, -1, pages);

                    Files.Move(tempFile, SourceFile, true, true, false);
                    if (pages == null) CurrentProgress += totalPagesInFile;
                }
                else if (pages == null || pages.Length > totalPagesInFile * .75)
                {
                    //Process entire file
                    ProcessCommandOnPages(command, SourceFile, tempFile, pages, resX, resY);

                    Files.Move(tempFile, SourceFile, true, true, false);
                }
                else
                {
                    // Reached when pages are selected and no more than 75% of the file is
                    // selected. For example, with 10 pages, 7 selected take this path while 8
                    // reprocess the whole file, because 8 > 7.5. The selection is extracted to a
                    // temp document, processed as a whole, and written back at its old positions
                    // by ReplacePages, which matches the indexes only in ascending order.
                    string extractedPages = Files.TempFileExt(SourceFile, "Simple Software");
                    if (ExtractPages(SourceFile, extractedPages, pages, false))
                    {
                        ProcessCommandOnPages(command, extractedPages, tempFile, null, resX, resY);

                        // If processing produced no output, the source is not changed.
                        if (File.Exists(tempFile))
                        {
                            this.ReplacePages(tempFile, SourceFile, pages);
                        }

                        Files.Delete(extractedPages, false);
                        Files.Delete(tempFile);
                    }
                }

                // Selected pages add their count here. With pages null, the rotation branch above
                // is the only place in this method that adds to CurrentProgress.
                if (pages != null) CurrentProgress += pages.Length;

            }
            catch (Exception ex)
            {
                // After a cancel the exception is dropped; otherwise it is rethrown to the caller,
                // whose catch passes it to HandleErr.
                if (!CancelCurrentOp)
                    throw ex;
            }
        }

        #region Command Processing
        private void ProcessCommandOnPages(
            ImageCommand command,
            string SourceFile,
            string DestFile,
            int[] pages,
            int resX,
            int resY)
        {
            // TIFF and PDF files are rendered through document image sources and saved back as one
            // document. Other types go through ProcessImageSource and come out as numbered
            // single-page files named from DestFile, with the number last.
            using (var fs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read) as Stream)
            {
                if (FileTypes.IsTIFF(SourceFile))
                {
                    using (var tIS = new TiffDocumentImageSource(
                        new TiffDocument(fs),
                        command,
                        pages,
                        resX,
                        resY,
                        UpdatePageProgress))
                    {
                        SaveToTiff(tIS, DestFile);
                    }
                }
                else if (FileTypes.IsPDF(SourceFile))
                {
                    using (var pIS = new PdfDocumentImageSource(
                        new PdfDocument(fs),
                        command,
                        pages,
                        resX,
                        resY,
                        UpdatePageProgress))
                    {
                        SaveToPdf(pIS, DestFile);
                    }
                }
                else
                {
                    using (var pIS = new ProcessImageSource(
                        SourceFile,
                        command,
                        pages,
                        resX,
                        resY,
                        UpdatePageProgress))
                    {
                        SaveToSinglePages(pIS, DestFile, false);
                    }
                }
            }
        }

        #region Execute Time Limit
        /// <summary>
        /// Waits up to timeSpan and reports whether the task finished. A task that times out is not
        /// cancelled and keeps running. If it fails within the wait, the first inner exception is
        /// rethrown, and a failure after the timeout is not seen here.
        /// </summary>
        public bool ExecuteWithTimeLimit(TimeSpan timeSpan, Action codeBlock)
        {
            try
            {
                Task task = Task.Factory.StartNew(() => codeBlock());
                task.Wait(timeSpan);
                return task.IsCompleted;
            }
            catch (AggregateException ae)
            {
                throw ae.InnerExceptions[0];
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
