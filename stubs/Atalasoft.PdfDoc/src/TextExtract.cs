// Stand-in for the Atalasoft SDK's PDF text extraction (Atalasoft.Pdf.TextExtract), over PdfPig: page text with a box
// per character, search, text in a box, character at a point, and pixel <-> PDF unit conversion.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Atalasoft.Imaging;
using Atalasoft.Utils.Geometry;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace Atalasoft.Pdf.TextExtract
{
    /// <summary>The text of a PDF; the whole file is read when it is made, so the stream or file may go afterwards.</summary>
    public class PdfTextDocument : IDisposable
    {
        readonly PdfDocument _doc;

        public PdfTextDocument(Stream stream)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            _doc = PdfDocument.Open(ms.ToArray(), new ParsingOptions());
        }

        public PdfTextDocument(string fileName) : this(fileName, null) { }

        public PdfTextDocument(string fileName, string password)
        {
            _doc = PdfDocument.Open(File.ReadAllBytes(fileName), string.IsNullOrEmpty(password) ? new ParsingOptions() : new ParsingOptions { Password = password });
        }

        public int PageCount { get { return _doc.NumberOfPages; } }

        /// <summary>index is 0-based.</summary>
        public PdfTextPage GetPage(int index) { return new PdfTextPage(_doc.GetPage(index + 1)); }

        public void Dispose() { _doc.Dispose(); }
    }

    /// <summary>
    /// A page's words in reading order, separated by a space, or a line break where the baseline changes. Each
    /// character has its box in PDF units (origin bottom left); the separators have none.
    /// </summary>
    public class PdfTextPage
    {
        readonly string _text;
        readonly List<RectangleF> _boxes = new List<RectangleF>();
        readonly float _left, _top;

        internal PdfTextPage(Page page)
        {
            var sb = new StringBuilder();
            Word prev = null;
            foreach (var w in page.GetWords())
            {
                if (prev != null)
                    Add(sb, Math.Abs(w.Letters[0].StartBaseLine.Y - prev.Letters[0].StartBaseLine.Y) > prev.BoundingBox.Height / 2 ? "\r\n" : " ", RectangleF.Empty);
                foreach (var l in w.Letters)
                    Add(sb, l.Value, new RectangleF((float)l.BoundingBox.Left, (float)l.BoundingBox.Bottom, (float)l.BoundingBox.Width, (float)l.BoundingBox.Height));
                prev = w;
            }
            _text = sb.ToString();
            _left = (float)page.CropBox.Bounds.Left;
            _top = (float)page.CropBox.Bounds.Top;
        }

        void Add(StringBuilder sb, string s, RectangleF box)
        {
            sb.Append(s);
            foreach (char c in s)
                _boxes.Add(box);
        }

        public int CharCount { get { return _text.Length; } }

        public string GetText(int start, int count)
        {
            start = Math.Max(0, Math.Min(start, _text.Length));
            return _text.Substring(start, Math.Max(0, Math.Min(count, _text.Length - start)));
        }

        public PdfSearchResults Search(int startIndex, string text, bool matchCase, bool wholeWord)
        {
            return new PdfSearchResults(_text, startIndex, text, matchCase, wholeWord);
        }

        /// <summary>The box of the character at index (PDF units); empty for a separator.</summary>
        public RectangleF GetCharBounds(int index) { return _boxes[index]; }

        /// <summary>The text of the characters whose centre lies in box (PDF units; a negative width or height is allowed).</summary>
        public string GetTextInBox(RectangleF box)
        {
            var r = RectangleF.FromLTRB(Math.Min(box.Left, box.Right), Math.Min(box.Top, box.Bottom), Math.Max(box.Left, box.Right), Math.Max(box.Top, box.Bottom));
            var sb = new StringBuilder();
            int last = -1;
            for (int i = 0; i < _text.Length; i++)
            {
                var b = _boxes[i];
                if (b.IsEmpty || !r.Contains(b.X + b.Width / 2, b.Y + b.Height / 2))
                    continue;
                if (last >= 0 && i > last + 1)
                    sb.Append(_text.Substring(last + 1, i - last - 1).Trim().Length == 0 ? _text.Substring(last + 1, i - last - 1) : " ");
                sb.Append(_text[i]);
                last = i;
            }
            return sb.ToString();
        }

        /// <summary>The index of the character nearest point (PDF units) within tolerance, or -1.</summary>
        public int GetIndexFromPoint(PointF point, double tolerance)
        {
            int best = -1;
            double bestDistance = tolerance;
            for (int i = 0; i < _boxes.Count; i++)
            {
                var b = _boxes[i];
                if (b.IsEmpty)
                    continue;
                double dx = Math.Max(Math.Max(b.Left - point.X, point.X - b.Right), 0);
                double dy = Math.Max(Math.Max(b.Top - point.Y, point.Y - b.Bottom), 0);
                double d = Math.Sqrt(dx * dx + dy * dy);
                if (d < bestDistance || (best < 0 && d <= bestDistance))
                {
                    best = i;
                    bestDistance = d;
                }
            }
            return best;
        }

        /// <summary>Pixels at dpi (origin top left) to PDF units (origin bottom left).</summary>
        public PointF ConvertPixelsToPdfUnits(PointF pixel, Dpi dpi)
        {
            return new PointF(_left + pixel.X * 72f / dpi.X, _top - pixel.Y * 72f / dpi.Y);
        }

        public QuadrilateralF ConvertPdfUnitsToPixels(QuadrilateralF quad, Dpi dpi)
        {
            Func<PointF, PointF> px = p => new PointF((p.X - _left) * dpi.X / 72f, (_top - p.Y) * dpi.Y / 72f);
            return new QuadrilateralF(px(quad.BottomLeft), px(quad.BottomRight), px(quad.TopLeft), px(quad.TopRight));
        }
    }

    /// <summary>Matches of a text on a page from a start index on; FindNext moves to the next one.</summary>
    public class PdfSearchResults : IDisposable
    {
        readonly string _text, _find;
        readonly bool _matchCase, _wholeWord;
        int _next;

        internal PdfSearchResults(string text, int start, string find, bool matchCase, bool wholeWord)
        {
            _text = text;
            _find = find;
            _matchCase = matchCase;
            _wholeWord = wholeWord;
            _next = Math.Max(0, start);
            StartIndex = -1;
        }

        public bool HasResults { get { return StartIndex >= 0; } }
        public int StartIndex { get; private set; }
        public int CharCount { get { return HasResults ? _find.Length : 0; } }

        public void FindNext()
        {
            StartIndex = -1;
            while (!string.IsNullOrEmpty(_find) && _next <= _text.Length - _find.Length)
            {
                int i = _text.IndexOf(_find, _next, _matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (i < 0)
                    break;
                _next = i + 1;
                if (!_wholeWord || ((i == 0 || !char.IsLetterOrDigit(_text[i - 1])) && (i + _find.Length == _text.Length || !char.IsLetterOrDigit(_text[i + _find.Length]))))
                {
                    StartIndex = i;
                    return;
                }
            }
        }

        public void Dispose() { }
    }
}
