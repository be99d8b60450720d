using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Simple.PDFEdit
{
    /// <summary>
    /// Page-level PDF edits that keep the page content as it is, without rasterising.
    /// </summary>
    public class PDFEditor
    {
        /// <summary>
        /// Turns pages by Angle degrees (a multiple of 90) through their rotation entry, so annotations and links turn
        /// with the page. Pages holds 0-based indexes, PageNumber one 1-based page; with -1 and null every page turns.
        /// DestFile may be SourceFile.
        /// </summary>
        public void RotatePages(string SourceFile, string DestFile, int Angle, int PageNumber = -1, int[] Pages = null)
        {
            PdfDocument pdf = PdfReader.Open(new MemoryStream(File.ReadAllBytes(SourceFile)), PdfDocumentOpenMode.Modify);
            for (int i = 0; i < pdf.PageCount; i++)
            {
                if (Pages != null ? Array.IndexOf(Pages, i) >= 0 : (PageNumber < 1 || PageNumber == i + 1))
                    pdf.Pages[i].Rotate = ((pdf.Pages[i].Rotate + Angle) % 360 + 360) % 360;
            }
            pdf.Save(DestFile);
        }
    }
}
