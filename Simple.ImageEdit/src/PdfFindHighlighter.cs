using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Atalasoft.Annotate;
using Atalasoft.Annotate.Pdf;
using Atalasoft.Annotate.Wpf;
using Atalasoft.Annotate.Wpf.Pdf;
using Atalasoft.Imaging;
using Atalasoft.Pdf.TextExtract;
using Atalasoft.Utils.Geometry;
using Simple.FileFunctions;
using Simple.ImageEdit;

namespace Simple.ControlLibrary.Pdf
{
	/// <summary>
	/// 	Marks the text that PdfDocumentSearch finds. Its two handlers match PdfDocumentSearch.FindTextHandler:
	/// 	HighlightAllFoundText marks every hit on a page in its own viewer and, at the end-of-page signal
	/// 	(page null, page number -2), saves the marked page to a new file listed in SavedFiles;
	/// 	HighlightFoundText shows one hit in the editor's viewer and moves the editor's SearchPageNumber to it.
	/// 	Hits are marked with a PDF markup of the chosen type, or with an opaque black box when redacting.
	/// </summary>
	public class PdfFindHighlighter
	{
		public System.Drawing.Color HighlightColor = System.Drawing.Color.Yellow;
		public PdfMarkupType markup = PdfMarkupType.Highlight;
		public string[] SavedFiles;

		private readonly AnnoEditor _editor;
		private readonly AtalaAnnotationViewer _av;
		private readonly int _resolution;
		private readonly string _file;
		private readonly bool _redact;
		private readonly HashSet<long> _marked = new HashSet<long>();
		private int _openPage = -1;

		/// <summary>
		/// 	Automatic marking of the pages of file, shown in av (a viewer of its own).
		/// </summary>
		public PdfFindHighlighter(AnnoEditor editor, AtalaAnnotationViewer av, int resolution, string file, bool redact)
		{
			_editor = editor;
			_av = av;
			_resolution = resolution;
			_file = file;
			_redact = redact;
		}

		/// <summary>
		/// 	Interactive search: hits are shown in the editor's own viewer.
		/// </summary>
		public PdfFindHighlighter(AnnoEditor editor, int resolution, string file, bool redact) : this(editor, editor.ataAnno, resolution, file, redact)
		{
		}

		public void HighlightAllFoundText(PdfTextPage pdfPage, int pageNum, int charIndex, int len, AtalaFileStream fileStream)
		{
			if (pdfPage == null) {
				if (pageNum == -2 && _openPage >= 0) SaveMarkedPage();
				return;
			}
			// The search comes back round to the page's first hit before it signals the end, so a
			// hit is marked once only.
			if (!_marked.Add(((long)pageNum << 32) | (uint)charIndex)) return;
			if (_openPage != pageNum) OpenPage(fileStream, pageNum);
			Mark(pdfPage, pageNum, charIndex, len, fileStream);
		}

		public void HighlightFoundText(PdfTextPage pdfPage, int pageNum, int charIndex, int len, AtalaFileStream fileStream)
		{
			if (pdfPage == null) return;
			// The viewer shows the page at SearchPageNumber; another page is opened first.
			if (_av.ImageViewer.Image == null || _editor.SearchPageNumber != pageNum + 1) OpenPage(fileStream, pageNum);
			System.Windows.Rect shown = Mark(pdfPage, pageNum, charIndex, len, fileStream);
			if (!shown.IsEmpty) _av.ImageViewer.CenterInViewer(shown, false);
			_editor.SearchPageNumber = pageNum + 1;
		}

		private void OpenPage(AtalaFileStream fileStream, int pageNum)
		{
			fileStream.Seek(0, SeekOrigin.Begin);
			_av.Open(fileStream, pageNum);
			_openPage = pageNum;
		}

		/// <summary>
		/// 	Adds the marks for the characters charIndex..charIndex+len-1 of page pageNum to the current layer,
		/// 	one per word piece, and returns the area they cover in image pixels.
		/// </summary>
		private System.Windows.Rect Mark(PdfTextPage pdfPage, int pageNum, int charIndex, int len, AtalaFileStream fileStream)
		{
			// The viewer's page image fixes the pixel scale; the given resolution is used only without one.
			Dpi dpi = _av.ImageViewer.Image != null ? _av.ImageViewer.Image.Resolution : new Dpi(_resolution, _resolution, ResolutionUnit.DotsPerInch);
			System.Windows.Rect all = System.Windows.Rect.Empty;
			foreach (QuadrilateralF quad in TextBoxes(pdfPage, charIndex, len)) {
				System.Windows.Rect r = AtaFunctions.GetPDFRect(pdfPage, quad, dpi, 1);
				QuadrilateralF pixels = new QuadrilateralF(new System.Drawing.PointF((float)r.Left, (float)r.Bottom), new System.Drawing.PointF((float)r.Right, (float)r.Bottom),
					new System.Drawing.PointF((float)r.Left, (float)r.Top), new System.Drawing.PointF((float)r.Right, (float)r.Top));
				if (_redact) {
					_av.Annotations.CreateAnnotation(new WpfRectangleAnnotation(r, new AnnotationBrush(System.Drawing.Color.Black), new AnnotationPen(System.Drawing.Color.Black)));
				} else if (markup == PdfMarkupType.Highlight) {
					_av.Annotations.CreateAnnotation(new WpfPdfMarkupAnnotation(new[] { pixels }, markup, new AnnotationBrush(System.Drawing.Color.FromArgb(120, HighlightColor)), null, "", Environment.UserName, DateTime.Now));
				} else {
					_av.Annotations.CreateAnnotation(new WpfPdfMarkupAnnotation(new[] { pixels }, markup, null, new AnnotationPen(HighlightColor, 1), "", Environment.UserName, DateTime.Now));
				}
				all.Union(r);
			}
			return all;
		}

		/// <summary>
		/// 	Saves the marked page into a copy of the file. Redaction burns the boxes into the page image and
		/// 	replaces the page with that image, so the covered text is gone.
		/// </summary>
		private void SaveMarkedPage()
		{
			if (_redact) {
				_av.Burn();
				while (_av.Annotations.CurrentLayer.Items.Count > 0) {
					_av.Annotations.CurrentLayer.Items.RemoveAt(0);
				}
			}
			string saved = Files.TempFileExt("pdf", "Contoso Apps");
			_editor.SaveImage(_file, _openPage + 1, _av, null, saved, _redact);
			if (File.Exists(saved)) SavedFiles = (SavedFiles ?? new string[0]).Concat(new[] { saved }).ToArray();
		}

		/// <summary>
		/// 	The boxes (PDF units) of the characters charIndex..charIndex+len-1, one per word piece: white space
		/// 	between words starts a new piece.
		/// </summary>
		private static List<QuadrilateralF> TextBoxes(PdfTextPage pdfPage, int charIndex, int len)
		{
			string text = pdfPage.GetText(0, pdfPage.CharCount);
			List<QuadrilateralF> quads = new List<QuadrilateralF>();
			System.Drawing.RectangleF piece = System.Drawing.RectangleF.Empty;
			for (int i = charIndex; i < charIndex + len && i < text.Length; i++) {
				if (char.IsWhiteSpace(text[i])) {
					if (!piece.IsEmpty) quads.Add(Quad(piece));
					piece = System.Drawing.RectangleF.Empty;
					continue;
				}
				System.Drawing.RectangleF box = pdfPage.GetCharBounds(i);
				piece = piece.IsEmpty ? box : System.Drawing.RectangleF.Union(piece, box);
			}
			if (!piece.IsEmpty) quads.Add(Quad(piece));
			return quads;
		}

		/// <summary>
		/// 	A box in PDF units (origin bottom left, Y = bottom edge) as a quadrilateral.
		/// </summary>
		private static QuadrilateralF Quad(System.Drawing.RectangleF box)
		{
			return new QuadrilateralF(new System.Drawing.PointF(box.Left, box.Top), new System.Drawing.PointF(box.Right, box.Top),
				new System.Drawing.PointF(box.Left, box.Bottom), new System.Drawing.PointF(box.Right, box.Bottom));
		}
	}
}
