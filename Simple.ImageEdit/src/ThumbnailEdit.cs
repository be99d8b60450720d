/*
 * Static helpers for a ThumbnailView of document pages: loading one thumbnail per page of a file,
 * selecting and removing thumbnails, reading back the selection, and rewriting the file in
 * thumbnail order. Each page thumbnail carries a FileFramePair tag that names its source file and
 * frame. SaveImageOrder, RemoveThumbnails, GetSelectedPages and SelectedPagesToCollection read
 * that tag, while RenumberThumbnails rewrites it to match each item's current position. The view
 * passed in is the only state these methods share.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

using Atalasoft.Imaging;
using Atalasoft.Imaging.WinControls;
using Atalasoft.Imaging.ImageProcessing.Layout;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Tiff;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Document;
using Atalasoft.Imaging.ImageProcessing.Color;
using Atalasoft.Imaging.ImageProcessing.Channels;
using Atalasoft.Imaging.ImageProcessing.Transforms;

using Simple.FileFunctions;
using Simple.FileEditor;
using Simple.FileEdit;
using Atalasoft.Imaging.Codec.Pdf;
using Atalasoft.Imaging.Metadata;

namespace Simple.ImageEdit
{
    public static class ThumbnailEdit
    {
        /// <summary>
        /// Checks the stream with the decoder for the expected type. Types with no case here pass
        /// unchecked, and any decoder exception counts as invalid.
        /// </summary>
        private static bool IsValidFile(FileStream fs, FileTypes.DocFileTypes fType)
        {
            bool valid;
            try
            {
                switch (fType)
                {
                    case FileTypes.DocFileTypes.Tif:
                        {
                            TiffDecoder td = new TiffDecoder();
                            valid = td.IsValidFormat(fs);
                            break;
                        }
                    case FileTypes.DocFileTypes.Pdf:
                        {
                            PdfDecoder pd = new PdfDecoder();
                            valid = pd.IsValidFormat(fs);
                            break;
                        }
                    case FileTypes.DocFileTypes.JPG:
                        {
                            JpegDecoder jd = new Atalasoft.Imaging.Codec.JpegDecoder();
                            valid = jd.IsValidFormat(fs);
                            break;
                        }
                    case FileTypes.DocFileTypes.GIF:
                        {
                            GifDecoder gd = new Atalasoft.Imaging.Codec.GifDecoder();
                            valid = gd.IsValidFormat(fs);
                            break;
                        }
                    case FileTypes.DocFileTypes.BMP:
                        {
                            BmpDecoder bd = new Atalasoft.Imaging.Codec.BmpDecoder();
                            valid = bd.IsValidFormat(fs);
                            break;
                        }
                    case FileTypes.DocFileTypes.PNG:
                        {
                            PngDecoder pngd = new Atalasoft.Imaging.Codec.PngDecoder();
                            valid = pngd.IsValidFormat(fs);
                            break;
                        }
                    default:
                        valid = true;
                        break;
                }
            }
            catch
            {
                valid = false;
            }
            return valid;
        }
        /// <summary>
        /// Reads the frame count from TIFF or PDF image info and returns the stream to its entry
        /// position so the caller can keep reading from it; every other type reports one page.
        /// </summary>
        public static int GetPageCount(FileStream fs, FileTypes.DocFileTypes doctype)
        {
            int PageCount = 1;
            long fsPos = fs.Position;
            ImageInfo frameInfo = null;

            if (doctype == FileTypes.DocFileTypes.Tif)
            {
                TiffDecoder td = new TiffDecoder();
                frameInfo = td.GetImageInfo(fs);
            }
            else if (doctype == FileTypes.DocFileTypes.Pdf)
            {
                PdfDecoder pd = new PdfDecoder();
                frameInfo = pd.GetImageInfo(fs);
            }
            if (frameInfo != null) PageCount = frameInfo.FrameCount;
            fs.Position = fsPos;
            return PageCount;
        }

        /// <summary>
        /// Adds one thumbnail per page, labelled from 1 but tagged with the zero-based frame. A
        /// PageCount above zero skips the count lookup, and an invalid file adds nothing.
        /// </summary>
        public static void PopulatePageThumbnails(ThumbnailView thumbView, string FilePath, int PageCount = 0)
        {
            using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
            {
                if (fs == null) return;

                FileTypes.DocFileTypes doctype = FileTypes.GetFileType(FilePath);
                if (!ThumbnailEdit.IsValidFile(fs, doctype))
                {
                    return;
                }

                if (PageCount <= 0)
                {
                    PageCount = GetPageCount(fs, doctype);
                }
                // Large documents switch the view to its automatic load method, e.g. 150 pages
                // qualify and 100 do not.
                if (PageCount > 100) thumbView.LoadMethod = Atalasoft.Imaging.WinControls.ThumbLoadMethod.Automatic;

                fs.Seek(0, SeekOrigin.Begin);
                for (int page = 0; page < PageCount; page++)
                {
                    thumbView.Items.Add(FilePath, page, "Page " + (page + 1).ToString());
                    // Tags are set by position, so this expects the view to start empty; otherwise
                    // the tags would land on earlier items.
                    thumbView.Items[page].Tag = new FileFramePair(FilePath, page);
                }
            }
        }
        /// <summary>
        /// Builds a new document from the source frames in the order the thumbnails now show,
        /// taking each frame from its thumbnail's FileFramePair. It saves that to a temp file and
        /// moves it over the original. Errors are returned, not thrown, and null means success.
        /// Because the frames come from the tags, this must run before RenumberThumbnails rewrites
        /// them.
        /// </summary>
        public static Exception SaveImageOrder(string fileName, ThumbnailView ataThumbPage)
        {
            try
            {
                FileTypes.DocFileTypes doctype = FileTypes.GetFileType(fileName);
                string saveTemp = Files.TempFileExt(FileTypes.GetFileExtension(fileName), "Fabrikam Labs");
                if (doctype == FileTypes.DocFileTypes.Tif)
                {
                    TiffDocument docTemp = new TiffDocument(fileName);
                    TiffDocument docSave = new TiffDocument();
                    try
                    {
                        foreach (Thumbnail Thumb in ataThumbPage.Items)
                        {
                            FileFramePair FFPair = Thumb.Tag as FileFramePair;
                            docSave.Pages.Add(docTemp.Pages[FFPair.Frame]);
                        }
                        using (FileStream fs = new FileStream(saveTemp, FileMode.Create))
                        {
                            docSave.Save(fs);
                        }
                    }
                    finally
                    {
                        // Closes the stream behind the source pages before the move below replaces
                        // the file.
                        docTemp.Pages[0].Stream.Close();
                    }
                }
                else if ((doctype == FileTypes.DocFileTypes.Pdf) || (doctype == FileTypes.DocFileTypes.Pdf1))
                {
                    Atalasoft.PdfDoc.PdfDocument docTemp = new Atalasoft.PdfDoc.PdfDocument(fileName);
                    Atalasoft.PdfDoc.PdfDocument docSave = new Atalasoft.PdfDoc.PdfDocument();
                    try
                    {
                        foreach (Thumbnail Thumb in ataThumbPage.Items)
                        {
                            FileFramePair FFPair = Thumb.Tag as FileFramePair;
                            docSave.Pages.Add(docTemp.Pages[FFPair.Frame]);
                        }
                        docSave.Save(saveTemp);
                    }
                    finally
                    {
                        docTemp.Pages[0].Stream.Close();
                    }
                }
                Files.Move(saveTemp, fileName, true, false);
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Sets the selection of every increment-th thumbnail starting at start, e.g. start 1 and
        /// increment 2 set items 1, 3, 5 and so on. The increment must be positive for the loop to
        /// advance.
        /// </summary>
        public static void SelectThumbnails(bool selected, int start, int increment, ThumbnailView ataThumbs)
        {
            for (int i = start; i < ataThumbs.Items.Count; i = i + increment)
            {
                ataThumbs.Items[i].Selected = selected;
            }
        }
        public static void SelectInvert(ThumbnailView ataThumbs)
        {
            if (ataThumbs != null && ataThumbs.Items.Count > 0)
            {
                for (int i = 0; i < ataThumbs.Items.Count; i++)
                {
                    ataThumbs.Items[i].Selected = !ataThumbs.Items[i].Selected;
                }
            }
        }
        /// <summary>
        /// Replaces the selection with the given indices. A null array, or one longer than the item
        /// count, leaves the selection as it was.
        /// </summary>
        public static void SelectThumbnails(int[] indices, ThumbnailView ataThumbs)
        {
            if (indices != null && ataThumbs.Items.Count >= indices.Length)
            {
                ataThumbs.ClearSelection();
                foreach (int i in indices)
                {
                    ataThumbs.Items[i].Selected = true;
                }
            }
        }

        /// <summary>
        /// Relabels each item by position and points its tag at frame i of FilePath, which matches
        /// the file once it has been rewritten in the new order.
        /// </summary>
        public static void RenumberThumbnails(ThumbnailView ataThumbPage, string FilePath)
        {
            for (int i = 0; i < ataThumbPage.Items.Count; i++)
            {
                ataThumbPage.Items[i].Text = string.Format("Page {0}", (i + 1));
                ataThumbPage.Items[i].Tag = new FileFramePair(FilePath, i);
            }
        }

        /// <summary>
        /// Each removal shifts later items down by one, so the index is the frame minus the number
        /// already removed; with frames 2 and 5, items 2 and then 4 are removed. This works only if
        /// frames come in ascending order. An index past the end is skipped but still counted.
        /// </summary>
        public static void RemoveThumbnails(ThumbnailView ataThumbs, PageSelection SelPages)
        {
            int numRemoved = 0, pageNo = 0;
            foreach (FileFramePair fp in SelPages.Items)
            {
                pageNo = fp.Frame - numRemoved;
                if (ataThumbs.Items.Count > pageNo)
                {
                    ataThumbs.Items.RemoveAt(pageNo);
                }
                numRemoved += 1;
            }
        }
        public static void RemoveDuplicateThumbnails(ThumbnailView ataThumbs)
        {
            try
            {
                string PrevText = string.Empty;
                // Loops over a copy so items can be removed from the view during the loop. Only
                // neighbouring items with equal text count as duplicates, e.g. labels A, A, B, A
                // become A, B, A. Any exception ends the pass silently.
                foreach (Thumbnail itemThumb in ataThumbs.Items.Cast<Thumbnail>().ToList())
                {
                    if (itemThumb.Text == PrevText)
                    {
                        ataThumbs.Items.Remove(itemThumb);
                    }
                    else
                    {
                        PrevText = itemThumb.Text;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the paths of the selected items. If reading one throws, that entry and all later
        /// ones stay null.
        /// </summary>
        public static string[] GetSelectedFiles(ThumbnailView ataThumbFolder)
        {
            string[] files = new string[ataThumbFolder.SelectedItems.Count];
            try
            {
                for (int i = 0; i < files.Length; i++)
                {
                    files[i] = ataThumbFolder.SelectedItems[i].FilePath;
                }
            }
            catch { }
            return files;
        }

        /// <summary>
        /// Returns the selected items' FileFramePair tags, or null when nothing is selected. An
        /// entry stays null when its tag is null or is not a FileFramePair, because the failed cast
        /// is swallowed.
        /// </summary>
        public static FileFramePair[] GetSelectedPages(ThumbnailView ataThumbPage)
        {
            if (ataThumbPage.SelectedItems.Count > 0)
            {
                FileFramePair[] files = new FileFramePair[ataThumbPage.SelectedItems.Count];
                for (int i = 0; i < ataThumbPage.SelectedItems.Count; i++)
                {
                    try
                    {
                        if (ataThumbPage.SelectedItems[i].Tag != null)
                        {
                            files[i] = (FileFramePair)ataThumbPage.SelectedItems[i].Tag;
                        }
                    }
                    catch { }
                }
                return files;
            }
            return null;
        }

        /// <summary>
        /// Any value whose decimal form ends in 99 is raised by one, e.g. 199 becomes 200; all
        /// other values pass through unchanged.
        /// </summary>
        public static int ConvertRes(int res)
        {
            // convert resolution of 299 to 300 for Black & White Fax files
            if (res.ToString().EndsWith("99"))
                return (res + 1);
            else
                return res;
        }
        /// <summary>
        /// With ProcessFiles set, loads every frame of each selected file; otherwise loads one
        /// image per selected page from its file and frame. Either way the caller gets a new
        /// collection.
        /// </summary>
        public static ImageCollection SelectedPagesToCollection(ThumbnailView ataThumbs, bool ProcessFiles = false)
        {
            ImageCollection ic = null;
            if (ProcessFiles)
            {
                ic = new ImageCollection();
                string[] files = ThumbnailEdit.GetSelectedFiles(ataThumbs);
                foreach (string fname in files)
                {
                    ImageCollection tempImages = new ImageCollection(fname);
                    foreach (AtalaImage image in tempImages)
                    {
                        ic.Add(image);
                    }
                }
            }
            else
            {
                ic = new ImageCollection();
                FileFramePair[] pages = ThumbnailEdit.GetSelectedPages(ataThumbs);
                // GetSelectedPages returns null when nothing is selected; the collection then stays empty.
                foreach (FileFramePair fp in pages ?? new FileFramePair[0])
                {
                    ic.Add(new AtalaImage(fp.FileName, fp.Frame));
                }
            }
            return ic;
        }

        /// <summary>
        /// Copies the selected indices only when more than one item is selected; with one or none,
        /// or after an exception, the result is null.
        /// </summary>
        public static int[] GetSelectedIndices(ThumbnailView ataThumbs)
        {
            int[] SelIndices = null;
            try
            {
                if (ataThumbs.SelectedItems.Count > 1)
                {
                    SelIndices = new int[ataThumbs.SelectedIndices.Length];
                    ataThumbs.SelectedIndices.CopyTo(SelIndices, 0);
                }
                else { SelIndices = null; }
            }
            catch { }
            return SelIndices;
        }
    }
}
