/*
 * Steps through a PDF's text one hit at a time, wrapping from the last page back to the first
 * until it reaches the page where the search began. The current page, the offset just past the
 * last hit and the hit counters are kept between FindNext calls, so each call resumes where the
 * previous one stopped. ResetSearch rewinds the page and offset but leaves the counters. Every hit
 * is reported through a FindTextHandler callback, and NextRegexMatch lets a regular expression
 * choose the literal text that FindNext then searches for.
 */
using System;
using System.Text.RegularExpressions;

using Atalasoft.Imaging;
using Atalasoft.Pdf.TextExtract;

namespace Simple.ImageEdit
{
    public class PdfDocumentSearch
    {
        public int currentFindPage = -1;            //Page last in/left opened at when search started.
        public int pageAnnoCount = 0;               //Annotation count on Current search page.
        public int totalAnnoCount = 0;              //Counter of Annotations found in search.
        public int ProcessedFiles = 0;              //Counter of file(s) processed in a search.
        /// <summary>
        /// Offset into the current page's text where the next search starts; it is moved past each
        /// hit and set back to 0 on every page change.
        /// </summary>
        private int _currentFindPos = 0;             //Current position in current page.
        private string _currentFile = string.Empty; //Current file name.
        public int totalFindPages = 0;              //Pages found to have annotations.

        public string currentFile
        {
            get { return _currentFile; }
            set { _currentFile = value; }
        }

        public PdfDocumentSearch(int startPage)
        {
            currentFindPage = startPage;
        }
        public void ResetSearch(int startPage)
        {
            _currentFindPos = 0;
            currentFindPage = startPage;
        }

        /// <summary>
        /// Returns the text of the first regex match in the page from StartPos on, or an empty
        /// string when there is no match. A new Regex is built on every call.
        /// </summary>
        public string NextRegexMatch(PdfTextPage cPage, string SearchString, int StartPos = 0)
        {
            string pageText = cPage.GetText(0, cPage.CharCount).Substring(StartPos);
            Regex r = new Regex(SearchString);
            return r.Match(pageText).ToString();
        }

        public string FindNext(AtalaFileStream stream, string findText, bool matchCase, bool wholeWord,
            FindTextHandler onFindText, bool StopOnLastPage = false, bool UseRegEx = false)
        {
            bool foundPage = false;         //switch of page(s) with annotations found.
            bool foundAnnotation = false;   //switch for annotation found.
            bool finalPage = false;         //switch if on final page of document.
            string strSrch = findText;
            string retVal = string.Empty;   //string to return to user.
            int curPage;       //Counter of pages to check for annotations.
            // Rewinds the stream so PdfTextDocument reads the PDF from its start, even when an
            // earlier call already read the same stream.
            stream.Seek(0, System.IO.SeekOrigin.Begin);

            curPage = currentFindPage;

            using (PdfTextDocument doc = new PdfTextDocument(stream))
            {
                while (!foundPage)
                {
                    PdfTextPage page = doc.GetPage(curPage); //Next page forward
                    if (page.CharCount > 0)
                    {
                        if (UseRegEx)
                        {
                            // In regex mode the pattern becomes, page by page, the literal text it
                            // matched, and page.Search below looks for that text; an empty result
                            // means this page has no further match.
                            strSrch = NextRegexMatch(page, findText, _currentFindPos);
                        }
                        if (string.IsNullOrEmpty(strSrch))
                        {
                            if (finalPage) break;

                            totalAnnoCount += pageAnnoCount;
                            pageAnnoCount = 0;
                            // The modulo wraps past the last page, e.g. with 5 pages page 4 goes
                            // to 0. Coming back to the starting page marks the final pass, and the
                            // next miss ends the loop.
                            curPage = (curPage + 1) % doc.PageCount;     // Advance forward to next page
                            _currentFindPos = 0;
                            if (curPage == currentFindPage) finalPage = true;
                        }
                        else
                        {
                            // Searches from just past the previous hit, so repeated calls walk
                            // through a page one hit at a time.
                            using (PdfSearchResults results = page.Search(_currentFindPos, strSrch, matchCase, wholeWord))
                            {
                                results.FindNext();
                                if (results.HasResults)
                                {
                                    foundAnnotation = true;
                                    retVal = strSrch;  //Left for reference when using Regex.
                                    onFindText.Invoke(page, curPage, results.StartIndex, results.CharCount, stream);
                                    if (StopOnLastPage)  //Single page searches.  When search on sigle page is finished prior to all results.
                                    {
                                        // Treats the hit as a wrap-around if it lies on an earlier
                                        // page than the last hit, or on the same page at or before
                                        // the old offset, e.g. old offset 40 and a new hit at 10.
                                        // The search then ends with an empty result, although
                                        // onFindText has already been called for this hit.
                                        if (currentFindPage > curPage || (currentFindPage == curPage && _currentFindPos >= (results.StartIndex + 1)))
                                        {
                                            totalAnnoCount += pageAnnoCount;
                                            foundPage = false;
                                            finalPage = true;
                                            break;
                                        }
                                    }
                                    foundPage = true;
                                    // A hit on a new page adds the previous page's count to the
                                    // total and starts this page's count at 1; a further hit on
                                    // the same page only increments pageAnnoCount.
                                    if (currentFindPage != curPage)
                                    {
                                        totalFindPages += 1;              //Count of pages with annotations.
                                        totalAnnoCount += pageAnnoCount;  //Total annotations found on pages prior (above) to current.
                                        pageAnnoCount = 1;
                                    }
                                    else
                                    {
                                        pageAnnoCount += 1;               //Counter of annotations on current page.
                                        if (totalFindPages == 0) totalFindPages += 1;
                                    }
                                    // Records the end of this hit and its page, so the next call
                                    // starts right after it.
                                    _currentFindPos = (results.StartIndex + strSrch.Length);
                                    currentFindPage = curPage;              //Reset at next found in file.
                                }
                                else
                                {
                                    if (finalPage) break;

                                    totalAnnoCount += pageAnnoCount;
                                    pageAnnoCount = 0;
                                    curPage = (curPage + 1) % doc.PageCount;
                                    _currentFindPos = 0;
                                    if (curPage == currentFindPage)
                                    {
                                        finalPage = true;
                                        foundPage = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A page with no text ends a single-page or final-pass search; otherwise
                        // it is skipped like a page with no match.
                        if (StopOnLastPage || finalPage)
                        {
                            break;
                        }
                        else
                        {
                            curPage = (curPage + 1) % doc.PageCount;
                            _currentFindPos = 0;
                            if (curPage == currentFindPage) finalPage = true;
                        }
                    }
                }
                // When a stop-on-last-page search ends after at least one hit, the handler is
                // called once more with a null page and page number -2.
                if (finalPage && StopOnLastPage)
                {
                    if (foundAnnotation) onFindText.Invoke(null, -2, 0, 0, stream);
                }
                // Returns the matched text only for a hit found before wrapping. A hit on the
                // starting page after a full wrap has still reached the callback, but it yields an
                // empty string, as does no hit at all.
                return (foundPage && !finalPage) ? retVal : string.Empty;
            }
        }

        /// <summary>
        /// Callback for each hit: the page, its zero-based number, the start index and length of
        /// the hit, and the stream being searched.
        /// </summary>
        public delegate void FindTextHandler(PdfTextPage pdfPage, int pageNum, int charIndex, int len, AtalaFileStream fileStream);
    }
}
