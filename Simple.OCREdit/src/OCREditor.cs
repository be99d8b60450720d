/*
 * Runs OCR on image files into either a searchable PDF (text under the original image) or plain
 * text, and looks up single words on a recognized page. The Tesseract engine is built lazily by
 * the OCREngine property, and that property also attaches the PDF translator and the progress
 * handler. OCRImages does one run; OCRBatch calls it once per file with _batchMode set, so that
 * progress is started and ended only once for the whole batch. The inherited progress and cancel
 * members (StartProgress, CurrentProgress, CancelCurrentOp, EndProgress) are shared between the
 * runs and DocumentProgress. GetWordAtPoint keeps its own engine and caches the last recognized
 * page and image.
 */
using Atalasoft.Imaging;
using Simple.ImageEdit;
using System;
using System.IO;
using Atalasoft.Ocr;
using Atalasoft.Ocr.Tesseract;
using Simple.FileFunctions;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.ImageProcessing;

namespace Simple.OCREdit
{
   public class OCREditor : FileClient, IDisposable
   {

      /// <summary>
      /// Backing field for OCREngine; it is set back to null after a recycle so that the next
      /// access builds a fresh engine.
      /// </summary>
      private Tesseract3Engine _OCREngine;
      private Tesseract3Engine OCREngine
      {
         get
         {
            if (_OCREngine == null)
            {
               _OCREngine = new Tesseract3Engine();
               _OCREngine.DocumentProgress += new OcrDocumentProgressEventHandler(DocumentProgress);
               // The PDF translator is added only when exactly one translator is registered, so a
               // new engine gets it once.
               if (_OCREngine.Translators.Count == 1)
                  _OCREngine.Translators.Add(_pdfTrans);
               _OCREngine.Initialize();
               _pdfTrans.OutputType = PdfTranslatorOutputType.TextUnderImageOriginal;
               _pdfTrans.CompressionSelector = new PdfCompressionSelector(SetCompression);
            }
            return _OCREngine;
         }
      }
      /// <summary>
      /// One translator instance serves every engine this editor creates, including engines rebuilt
      /// after a recycle.
      /// </summary>
      private PdfTranslator _pdfTrans = new PdfTranslator();
      private OCRImageSource iSource;
      private FileStream fsOut;
      /// <summary>
      /// Cached recognition result and the image it came from; GetWordAtPoint reuses them while the
      /// same image reference is passed.
      /// </summary>
      private OcrPage _LastOCRPage;
      private AtalaImage _LastOCRImage;
      /// <summary>
      /// While true, OCRImages neither starts nor ends progress, and DocumentProgress reports batch
      /// progress instead of per-file percent.
      /// </summary>
      private bool _batchMode;
      /// <summary>
      /// Counts files translated since the engine was last built; OCRImages recycles the engine
      /// once this passes 100.
      /// </summary>
      private int _FileCount;



      public OCREditor()
      {
      }

      /// <summary>
      /// These use new rather than override, so a call made through a base-typed reference reaches
      /// the base members, not these.
      /// </summary>
      public new void Dispose()
      {
         OCREngine.ShutDown();
         OCREngine.Dispose();
         Close();
      }

      /// <summary>
      /// Releases the output stream and image source left from the last run, and clears the
      /// progress and error state for the next run.
      /// </summary>
      public new void Close()
      {
         if (!(fsOut == null))
            fsOut.Dispose();
         if (!(iSource == null))
            iSource.Dispose();
         CurrentProgress = 0;
         this.LastException = null;
      }


      public void OCRImage(string InFile, string OutFile)
      {
         OCRImages(new string[] { InFile }, OutFile);
      }

      /// <summary>
      /// Every file in FileList goes into one output document, because a single OCRImageSource is
      /// built over the whole list.
      /// </summary>
      public void OCRImages(string[] FileList, string OutFile)
      {
         var TempFile = string.Empty;
         try
         {
            if (!_batchMode)
            {
               // ProgressMax is 100 here, so DocumentProgress shows CurrentProgress as a percent
               // directly.
               StartProgress(100, null, "");
            }

            // Output is first written to a temp file, and it is moved to OutFile only if the run
            // was not cancelled. This way a cancelled run never replaces OutFile. A cancelled or
            // failed run deletes the temp file.
            TempFile = Files.TempFileExt(FileTypes.GetFileExtension(OutFile), "Contoso Imaging");

            using (iSource = new OCRImageSource(FileList, true, null))
            {
               using (fsOut = new FileStream(TempFile, FileMode.Create, FileAccess.ReadWrite))
               {
                  // The output format follows OutFile's extension: pdf gives a PDF, and any other
                  // extension gives plain text.
                  if (FileTypes.IsInType(OutFile, new string[] { "pdf" }))
                  {
                     OCREngine.Translate(iSource, @"application/pdf", fsOut);
                  }
                  else
                  {
                     OCREngine.Translate(iSource, @"text/plain", fsOut);
                  }
               }
            }

            // CancelCurrentOp is also what DocumentProgress checks to stop the engine mid-run, so
            // a cancelled run ends here and its partial output is discarded.
            if (!CancelCurrentOp)
            {
               Files.Move(TempFile, OutFile, true, true, false);
            }
            else
            {
               Files.Delete(TempFile);
            }

            // After about 100 files shut the engine down to deallocate memory
            _FileCount += FileList.Length;
            // The count goes up by whole file lists, so a single call with many files can pass 100
            // at once and recycle after that call.
            if (_FileCount > 100)
            {
               _FileCount = 0;
               OCREngine.ShutDown();
               OCREngine.Dispose();
               _OCREngine = null;
            }

            if (!_batchMode)
            {
               EndProgress();
            }
         }
         catch (Exception ex)
         {
            // Any failure removes the partial temp output, records the exception for callers, and
            // then rethrows it.
            Files.Delete(TempFile);
            LastException = ex;
            throw ex;
         }
      }

      /// <summary>
      /// Each file is translated to a file of the same name with FileType's extension; the progress
      /// maximum is the total page count of all files.
      /// </summary>
      public void OCRBatch(string[] FileList, string FileType, bool RemoveOriginal)
      {
         try
         {
            _batchMode = true;
            StartProgress(GetTotalPageCount(FileList, out PageCounts), FileList, "");
            for (var i = 0; i < FileList.Length; i++)
            {
               {
                  UpdateFileProgress(i);
                  OCRImages(new string[] { FileList[i] }, FileTypes.SetType(FileList[i], FileType));
                  // An original is deleted only when its extension does not contain FileType, so
                  // OCRing a.pdf into a.pdf never deletes the result just written.
                  if (RemoveOriginal & !CancelCurrentOp)
                  {
                     if (!(FileTypes.GetFileExtension(FileList[i]).ToLower().Contains(FileType.ToLower())))
                        Files.Delete(FileList[i], true, false, 2000);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // An error ends the batch, so the remaining files are skipped; it goes to HandleErr
            // instead of being rethrown.
            HandleErr(ex, false, "");
         }
         finally
         {
            EndProgress();
            _batchMode = false;
         }
      }

      /// <summary>
      /// Engine progress callback. Setting e.Cancel is the way a user cancel reaches the running
      /// Translate call.
      /// </summary>
      private void DocumentProgress(object sender, OcrDocumentProgressEventArgs e)
      {
         try
         {
            if (!_batchMode)
            {
               CurrentProgress = e.Progress;
               StatusMessage = string.Format("OCR: {0} ({1}% Complete)", Files.GetFileName(FileBeingProcessed), CurrentProgress * 100 / (ProgressMax));
            }
            else
            {
               // In batch mode CurrentProgress is moved by UpdateFileProgress, so the engine's own
               // progress is shown only as the file's percent.
               StatusMessage = string.Format("OCR: {0}  File: {1}%  Batch: {2}/{3}", Files.GetFileName(FileBeingProcessed), e.Progress, CurrentProgress, ProgressMax);
            }
            if (CancelCurrentOp)
               e.Cancel = true;
         }
         catch (Exception ex)
         {
            HandleErr(ex, false, "");
         }
      }

      /// <summary>
      /// Chooses PDF image compression per page: 1bpp bitonal images get CCITT Group 4, and all
      /// other pixel formats get JPEG.
      /// </summary>
      private PdfImageCompressionType SetCompression(PixelFormat pixelformat)
      {
         if (pixelformat == PixelFormat.Pixel1bppIndexed)
         {
            return PdfImageCompressionType.CcittGroup4;
         }
         return PdfImageCompressionType.Jpeg;
      }

      /// <summary>
      /// Passing a page also makes it the cached page. Where word bounds overlap, the last word in
      /// region, line and word order that contains the point wins.
      /// </summary>
      private string GetWordAtPoint(int x, int y, OcrPage p = null)
      {
         if (p is null)
         {
            p = _LastOCRPage;
         }
         else if (p != _LastOCRPage)
         {
            _LastOCRPage = p;
         }
         if (p is null)
         {
            return string.Empty;
         }

         string ret = "";

         foreach (OcrTextRegion rgn in p.Regions)
         {
            foreach (OcrLine line in rgn.Lines)
            {
               foreach (OcrWord wd in line.Words)
               {
                  if (wd.Bounds.Contains(new System.Drawing.Point(x, y)))
                  {
                     ret = wd.Text;
                  }
               }
            }
         }

         // Apostrophes in the word come back as "~~".
         return ret.Replace("'", "~~");
      }

      /// <summary>
      /// Recognizes img only when it differs by reference from the cached image or no page is
      /// cached, so repeated clicks on one image reuse the page.
      /// </summary>
      public string GetWordAtPoint(int x, int y, AtalaImage img)
      {
         try
         {
            if (_LastOCRImage != img || _LastOCRPage is null)
            {
               OcrEngine eng = new Tesseract3Engine();
               eng.PreprocessingOptions.Deskew = false;
               eng.Initialize();
               // Images deeper than 24 bits are recognized from a 24bpp BGR copy, which is
               // disposed once recognition is done.
               if (img.ColorDepth > 24)
                  _LastOCRImage = img.GetChangedPixelFormat(PixelFormat.Pixel24bppBgr);
               else
                  _LastOCRImage = img;
               _LastOCRPage = eng.Recognize(_LastOCRImage);
               eng.ShutDown();
               eng.Dispose();
               if (_LastOCRImage != img)
                  _LastOCRImage.Dispose();
            }

            // The caller's image, not the converted copy, is cached, so the reference check above
            // still matches on the next call.
            _LastOCRImage = img;
            return GetWordAtPoint(x, y, _LastOCRPage);
         }
         catch
         {
            return string.Empty;
         }
      }
   }

}
