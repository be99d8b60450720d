/*
 * Matches OCR text against masks, regexes and a dictionary of terms that map recognized text to a
 * standard value. A mask uses '#' for a digit, 'A' for a letter, 'X' for a letter or digit, '?'
 * and '*' for any character, a space for whitespace, '/' for either slash and '\' to make the next
 * character literal. Named tokens such as %SSN% are expanded first, and a "^^^" prefix switches
 * the template to regex matching. SearchTemplate finds a matching substring using MatchTemplate
 * and can strip the literal characters around it. SearchDict runs each dictionary line loaded by
 * LoadDict, LoadDictFile or LoadDictDB through SearchDictEntry and SearchSingleDictEntry.
 */
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System;
using System.Collections.Generic;
using Simple.FileFunctions;
using System.Text.RegularExpressions;
using System.IO;



namespace Simple.OCREdit
{
   public class OCRMatch
   {

      /// <summary>
      /// One dictionary entry per element, in the form SearchDictEntry reads; SearchDict needs it
      /// set by a Load method first, and a load that finds nothing or fails leaves it empty.
      /// </summary>
      public string[] OCRDict;

      //A template can map content to a certain format (Like an SSN or DATE)
      //This routine simply replaces an internal representation that I use with the pattern that actually matches
      private string ReplaceDefaultTemplates(string sTemplate)
      {
         // Tokens become '|' alternatives in the mask syntax, or regexes that start with "^^^".
         // The regex prefix is only seen at the very start of a template, so a regex token works
         // only as the whole template.
         try
         {
            sTemplate = Strings.Replace(sTemplate, "%DATE4%", "##/##/####|##/#/####|#/##/####|#/#/####|##-##-####|##-#-####|#-##-####|#-#-####|##.##.####|##.#.####|#.##.####|#.#.####", true);
            sTemplate = Strings.Replace(sTemplate, "%DATE2%", "##/##/##|##/#/##|#/##/##|#/#/##|##-##-##|##-#-##|#-##-##|#-#-##|##.##.##|##.#.##|#.##.##|#.#.##", true);
            sTemplate = Strings.Replace(sTemplate, "%DATE%", @"^^^(((J(anuary|uly|une))|February|(M(arch|ay))|(A(pril|ugust))|((Sept|Nov|Dec)ember)|October)|(jan|feb|mar|apr|may|jun|jul|aug|sep|oct|nov|dec))[.,]{0,1}[\s]{0,1}[0-9]{1,2}[.,]{0,1}[\s]{0,1}(19|20|)\d\d|(0[1-9]|[12][0-9]|3[01]|[1-9])(th|rd|st|nd){0,1}[\s]{0,1}(day\s){0,1}(of\s){0,1}(((J(anuary|uly|une))|February|(M(arch|ay))|(A(pril|ugust))|((Sept|Nov|Dec)ember)|October)|(jan|feb|mar|apr|may|jun|jul|aug|sep|oct|nov|dec))[.,]{0,2}[\s]{0,1}(19|20|)\d\d|(0[1-9]|1[012]|[1-9])[- /.](0[1-9]|[12][0-9]|3[01]|[1-9])[- /.](19|20|)\d\d|(0[1-9]|[12][0-9]|3[01]|[1-9])[- /.](0[1-9]|1[012]|[1-9])[- /.](19|20|)\d\d|(19|20|)\d\d[- /.](0[1-9]|1[012]|[1-9])[- /.](0[1-9]|[12][0-9]|3[01]|[1-9])|(0?[1-9]|[12][0-9]|3[01])[- /.](jan|feb|mar|apr|may|jun|jul|aug|sep|oct|nov|dec)[- / .](19|20)?\d\d", true);
            sTemplate = Strings.Replace(sTemplate, "%SSN%", "###-##-####", true);
            sTemplate = Strings.Replace(sTemplate, "%PHONEUS%", "###-###-####|(###)###-####|###.###.####|### ### ####|(###) ###-####|### ###-####", true);
            sTemplate = Strings.Replace(sTemplate, "%MONEY%", @"^^^\s[-+$]?[0-9]{1,3}(?:[0-9]*(?:[.,][0-9]{2}){1}|(?:,[0-9]{3})*(?:\.[0-9]{2}){1}|(?:\.[0-9]{3})*(?:,[0-9]{2}){1})\b", true);
            // In this list "\A" stands for a literal A, because a bare 'A' in a mask would match
            // any letter.
            sTemplate = Strings.Replace(sTemplate, "%USZIP%", @"\AH#####|\AN#####|\AS#####|CO#####|D\A#####|DC#####|DO#####|EE#####|EY#####|HO#####|I\A#####|II#####|IN#####|IO#####|IS#####|K\A#####|KY#####|M\A#####|N\A#####|ND#####|NE#####|NG#####|NT#####|ON#####|PI#####|RE#####|RI#####|RK#####|T\A#####|TS#####|UT#####|W\A#####|\AL#####|\AK#####|\AZ#####|\AR#####|C\A#####|CO#####|CT#####|DE#####|FL#####|G\A#####|HI#####|ID#####|IL#####|KS#####|L\A#####|ME#####|MD#####|MI#####|MN#####|MS#####|MO#####|MT#####|NE#####|NV#####|NH#####|NJ#####|NM#####|NY#####|NC#####|ND#####|OH#####|OK#####|OR#####|P\A#####|RI#####|SC#####|SD#####|TN#####|TX#####|VT#####|V\A#####|WV#####|WI#####|WY#####|DC#####", true);
            sTemplate = Strings.Replace(sTemplate, "%EMAIL%", @"^^^(?i)\b[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}\b", true);
         }
         catch { }

         return sTemplate;
      }

      /// <summary>
      /// Two strings match when equal, or when char1's ord is in 65–90 or 97–122 and char2's ord
      /// differs from it by exactly 32, which makes single ASCII letters match regardless of case.
      /// </summary>
      public bool MatchChar(string char1, string char2)
      {
         bool bRet = false;
         if (char1 == char2) bRet = true;
         else if (char1.Length == 0 || char2.Length == 0) return bRet;
         // We are a bit lax on case when there are letters - we don't care about case diffs
         else if (Strings.ord(char1) > 64 & Strings.ord(char1) < 91)
         {
            if (Strings.ord(char2) == (Strings.ord(char1) + 32)) bRet = true;
         }
         else if (Strings.ord(char1) > 96 & Strings.ord(char1) < 123)
         {
            if (Strings.ord(char2) == (Strings.ord(char1) - 32)) bRet = true;
         }
         return bRet;
      }

      /// <summary>
      /// Tests text against one mask alternative position by position; '|' alternatives are split
      /// by SearchTemplate, not here. A regex template matches if any part of text matches. Any
      /// exception gives false.
      /// </summary>
      private bool MatchTemplate(string text, string template, bool bUseRegex)
      {
         bool bRegex = default(bool);
         string curtext, curtmpl;
         int nVal, i, skip;
         bool bMatch = false;

         try
         {
            // map proprietary templates into regex templates
            template = ReplaceDefaultTemplates(template);

            bRegex = bUseRegex;
            if (template.StartsWith("^^^", StringComparison.Ordinal))
            {
               bRegex = true;
               template = template.Substring(3);
            }
            if (bRegex == true)
               bMatch = (Strings.MatchRegEx(template, text, false)).Length > 0;
            else
            {
               bMatch = true;
               // Text must be at least as long as the template once the '?' count and the '\'
               // count are taken off. For example, "##/##" needs 5 characters.
               if (text.Length >= (template.Length) - (Strings.CountChar(template, "?") + Strings.CountChar(template, @"\")))
               {
                  skip = 0;
                  // The loop runs over text, not the template, so extra template characters past
                  // the end of text are not checked. skip moves the template index past each '\'
                  // consumed.
                  for (i = 1; i <= text.Length; ++i)
                  {
                     // Template position is i + skip - 1; for example, with template "\A#" and
                     // text "A5", i=1 sees '\', skip becomes 1 and 'A' is compared literally, and
                     // i=2 reads '#' at index 2.
                     curtmpl = template.Substring(i + skip - 1, 1);
                     curtext = text.Substring(i - 1, 1);
                     nVal = Strings.ord(curtmpl);
                     nVal = Strings.ord(curtext);
                     if (curtmpl == @"\")
                     {
                        skip += 1;
                        curtmpl = template.Substring(i + skip - 1, 1);
                        if (!MatchChar(curtext, curtmpl)) bMatch = false;
                     }
                     else if (curtmpl == " ")
                     {
                        // A space in the template matches a space, LF, CR or tab.
                        if (!(nVal == 32 | nVal == 10 | nVal == 13 | nVal == 9)) bMatch = false;
                     }
                     else if (curtmpl == "#")
                     {
                        if (!(nVal >= 48 & nVal <= 57)) bMatch = false;
                     }
                     else if (curtmpl == "*" || curtmpl == "?")
                     {
                     }
                     else if (curtmpl == "A")
                     {
                        if (!((nVal >= 65 & nVal <= 90) | (nVal >= 97 & nVal <= 122))) bMatch = false;
                     }
                     else if (curtmpl == "X")
                     {
                        if (!((nVal >= 65 & nVal <= 90) | (nVal >= 97 & nVal <= 122) | (nVal >= 48 & nVal <= 57))) bMatch = false;
                     }
                     else if (curtmpl == "/")
                     {
                        // Dir sep chars are a special case
                        if (curtext != "/" & curtext != @"\") bMatch = false;
                     }
                     else
                     {
                        if (!MatchChar(curtext, curtmpl)) bMatch = false;
                     }
                  }
               }
               else
               {
                  bMatch = false;
               }
            }
         }
         catch
         {
            bMatch = false;
         }

         return bMatch;
      }

      /// <summary>
      /// Returns the part of text that matches template, or "" when none does; the strip flags then
      /// trim the literal text before and after the wildcards. For example, "ID:####" against
      /// "ID:1234" with bStripCharsBeforeVars gives "1234". A "---" prefix, placed after any "^^^",
      /// makes the scan run from the right.
      /// </summary>
      public string SearchTemplate(string text, string template, bool bStripCharsBeforeVars = false, bool bStripCharsAfterVars = false, bool bUseRegex = false)
      {
         int nVal;
         bool bRegex;
         bool bPart = false;
         string alternative = template;
         var escapes = 0;
         string ch;
         int i;
         var matchdata = string.Empty;

         try
         {
            matchdata = "";
            // map proprietary templates into regex templates
            template = ReplaceDefaultTemplates(template);

            bRegex = bUseRegex;
            if (template.StartsWith("^^^", StringComparison.Ordinal))
            {
               bRegex = true;
               template = template.Substring(3);
            }

            // This allows the scanning of partial text strings (for example if a word is broken up with a bad char in the middle)
            bPart = false;
            if (template.StartsWith("---", StringComparison.Ordinal))
            {
               bPart = true;
               template = template.Substring(3);
            }

            // A regex result is returned as matched, apart from the stripping below when bUseRegex
            // is set.
            if (bRegex == true)
            {
               // We can't trim any characters here because the expressions are too complex
               matchdata = Strings.MatchRegEx(template, text, false);
            }
            else
            {
               // Split any or cases
               string[] split;
               // Each alternative is tried in order and the first match wins. The one that matched
               // stays in alternative, and the stripping code below uses it.
               split = template.Split('|');
               for (i = 0; i <= split.GetUpperBound(0) && matchdata.Length == 0; ++i)
               {
                  alternative = split[i];
                  // The number of escape characters, which take up no width in the text.
                  escapes = Strings.CountChar(alternative, @"\");
                  // An exact equal string matches at once, even when the alternative holds
                  // wildcard characters.
                  if (text == alternative)
                  {
                     matchdata = text;
                     break;
                  }

                  // Text no longer than the alternative is tested whole; longer text is scanned
                  // with windows as wide as the alternative less its escapes.
                  if (text.Length <= alternative.Length)
                  {
                     if (MatchTemplate(text, alternative, bUseRegex))
                     {
                        matchdata = text;
                        break;
                     }
                     else matchdata = "";
                  }
                  else if (bPart)
                  {
                     // Scan from the right if we are on a partial match (This comes up in the case of texts that are
                     // a combination of actual target characters and garbage characters. End matches are where the Acutal chars are
                     for (var j = text.Length - (alternative.Length - escapes) + 1; j >= 1; --j)
                     {
                        var s = text.Substring((j - 1), alternative.Length - escapes);
                        if (MatchTemplate(s, alternative, bUseRegex))
                        {
                           matchdata = s;
                           break;
                        }
                     }
                  }
                  else
                  {
                     // Left-to-right scan that returns the first window that matches. For example,
                     // "No 123-45-6789" with %SSN% ("###-##-####", width 11) first matches at j=4
                     // and gives "123-45-6789".
                     for (var j = 1; j <= (text.Length - (alternative.Length - Strings.CountChar(alternative, @"\")) + 1); ++j)
                     {
                        var s = text.Substring((j - 1), alternative.Length - Strings.CountChar(alternative, @"\"));
                        if (MatchTemplate(s, alternative, bUseRegex))
                        {
                           matchdata = s;
                           break;
                        }
                     }
                  }
               }
            }

            if (!(matchdata.Length == 0))
            {
               // Strip preceeding or trailing chars if there are any template chars that match
               if (alternative.IndexOf("#") >= 0 | alternative.IndexOf("A") >= 0 | alternative.IndexOf("?") >= 0 | alternative.IndexOf("X") >= 0 | alternative.IndexOf("*") >= 0)
               {
                  if (bStripCharsBeforeVars)
                  {
                     ch = alternative.Substring(0, 1);
                     // The branch follows the bUseRegex argument, not a "^^^" prefix.
                     if (bUseRegex)
                     {
                        // Literal leading characters are dropped from both matchdata and alternative
                        // until a wildcard or a regex metacharacter is reached. An escape uses up
                        // two template characters but only one text character.
                        while (!(ch == @"[" || ch == "^" || ch == "$" || ch == "." || ch == "*" || ch == "+" || ch == "("))
                        {
                           if (matchdata.Length > 0) { }
                           else break;
                           if (ch == @"\")
                           {
                              matchdata = matchdata.Substring(1);
                              alternative = alternative.Substring(2);
                           }
                           else
                           {
                              matchdata = matchdata.Substring(1);
                              alternative = alternative.Substring(1);
                           }

                           ch = alternative.Substring(0, 1);
                        }
                     }
                     else
                     {
                        while (!(ch == "#" || ch == "X" || ch == "A" || ch == "?" || ch == "*"))
                        {
                           if (matchdata.Length > 0) { }
                           else break;
                           if (ch == @"\")
                           {
                              matchdata = matchdata.Substring(1);
                              alternative = alternative.Substring(2);
                           }
                           else
                           {
                              matchdata = matchdata.Substring(1);
                              alternative = alternative.Substring(1);
                           }

                           ch = alternative.Substring(0, 1);
                        }
                     }
                  }

                  // ch is the last template character, or "\" when the one before it is an escape,
                  // so a trailing "\A" is stripped as one text character. For example, "####kg"
                  // against "1234kg" gives "1234".
                  if (bStripCharsAfterVars)
                  {
                     // An alternative shorter than two characters throws here; the catch below
                     // then returns matchdata as it stood at that point.
                     ch = alternative.Substring(alternative.Length - 2);
                     if (ch.Substring(0, 1) == @"\")
                     {
                        ch = @"\";
                     }
                     else
                     {
                        ch = ch.Substring(ch.Length - 1);
                     }

                     if (bUseRegex)
                     {
                        // Strip tailing crap
                        while (!(ch == "]" || ch == "^" || ch == "$" || ch == "." || ch == "*" || ch == "+" || ch == ")"))
                        {
                           if (matchdata.Length > 0) { }
                           else break;
                           if (ch == @"\")
                           {
                              matchdata = matchdata.Substring(0, matchdata.Length - 1);
                              alternative = alternative.Substring(0, alternative.Length - 2);
                           }
                           else
                           {
                              matchdata = matchdata.Substring(0, matchdata.Length - 1);
                              alternative = alternative.Substring(0, alternative.Length - 1);
                           }

                           ch = alternative.Substring(alternative.Length - 2);
                           if (ch.Substring(0, 1) == @"\")
                           {
                              ch = @"\";
                           }
                           else
                           {
                              ch = ch.Substring(ch.Length - 1);
                           }
                        }
                     }
                     else
                     {
                        while (!(ch == "#" || ch == "X" || ch == "A" || ch == "?" || ch == "*"))
                        {
                           if (matchdata.Length > 0) { }
                           else break;
                           if (ch == @"\")
                           {
                              matchdata = matchdata.Substring(0, matchdata.Length - 1);
                              alternative = alternative.Substring(0, alternative.Length - 2);
                           }
                           else
                           {
                              matchdata = matchdata.Substring(0, matchdata.Length - 1);
                              alternative = alternative.Substring(0, alternative.Length - 1);
                           }

                           ch = alternative.Substring(alternative.Length - 2);
                           if (ch.Substring(0, 1) == @"\")
                           {
                              ch = @"\";
                           }
                           else
                           {
                              ch = ch.Substring(ch.Length - 1);
                           }
                        }
                     }
                  }

                  // For each trailing '?' in the alternative, the matched text is cut at that
                  // position unless the character there has an ord in the digit range 48–57.
                  while (alternative.Substring((alternative.Length) - 1) == "?")
                  {
                     if (matchdata.Length >= alternative.Length)
                     {
                        var chr = matchdata.Substring((alternative.Length) - 1);
                        nVal = Strings.ord(chr);
                        if (nVal < 48 | nVal > 57 | ((nVal >= 65 & nVal <= 90) | (nVal >= 97 & nVal <= 122))) matchdata = matchdata.Substring(0, (alternative.Length) - 1);
                     }

                     alternative = alternative.Substring(0, (alternative.Length) - 1);
                  }
               }
            }
         }
         catch { }

         return matchdata;
      }

      public string GetTextRegion(string text, string strCurrentFile, string strCurTempFolder, string strCurInputFolder, int X, int Y, int w, int h)
      {
         string[] tl;
         string retText = text;

         try
         {
            // Add Current file (stripping Temp path if necc.)
            text = Strings.Replace(strCurrentFile, strCurTempFolder, strCurInputFolder, true) + Environment.NewLine + text;
            if (X == 0 & Y == 0 & w == 0 & h == 0)
               retText = text;
            // Split by CRLF marks
            else
            {
               tl = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
               retText = "";
               // For each line return the appropriate section of text
               if (h == 0)
                  h = (tl.GetUpperBound(0) - Y) + 1;
               for (var i = Y; i <= Y + h - 1; ++i)
               {
                  if (i > tl.GetUpperBound(0)) break;
                  // The separator is added before the column check, so a line too short for X
                  // still adds an empty line after the first one.
                  if (retText.Length > 0) retText += Environment.NewLine;
                  if (X == 0 & w == 0)
                  {
                     retText += tl[i];
                  }
                  else if (X < tl[i].Length)
                  {
                     if (X == 0)
                     {
                        // A w longer than the line takes the line up to its end.
                        retText += tl[i].Substring(0, Math.Min(w, tl[i].Length));
                     }
                     else if (w == 0)
                     {
                        retText += tl[i].Substring(X - 1);
                     }
                     else
                     {
                        retText += tl[i].Substring(X - 1, Math.Min(w, tl[i].Length - X + 1));
                     }
                  }
               }
            }
         }
         catch { }

         return retText;
      }

      /// <summary>
      /// Returns MatchValue when text matches MatchTerm and "" otherwise, whatever Negative is;
      /// SearchDictEntry is what turns a negative match into a cleared result. A trimmed match
      /// counts only for the entry's last field (FirstEntry), and Exact compares text with the
      /// whole field FullTerm.
      /// </summary>
      public string SearchSingleDictEntry(string text, string MatchTerm, string FullTerm, string MatchValue, bool Exact, bool Negative, bool FirstEntry, double MaxErrors = 0)
      {
         string retval = string.Empty;
         try
         {
            if (text == MatchTerm)
            {
               // Test for no movement of text location
               if (Negative)
                  retval = MatchValue;
               else
                  retval = MatchValue;
            }
            else if (text == MatchTerm.Trim() && FirstEntry != false)
            {
               // Test for no movement of text location with Trimmed String
               if (Negative)
                  retval = MatchValue;
               else
                  retval = MatchValue;
            }
            else if (Exact && !Negative)
            {
               if (text == FullTerm)
                  retval = MatchValue;
               else
                  retval = "";
            }
            else
            {
               // Text is larger than the Cap Term (scan for sub-term)
               if (text.Length <= MatchTerm.Length)
               {
                  // Shift the right until we find something interesting (assume end of string)
                  // If  the sub term is larger
                  if (Strings.MatchString(text, MatchTerm, MaxErrors) <= MatchTerm.Length * MaxErrors)
                  {
                     if (Negative)
                        retval = MatchValue;
                     else
                        retval = MatchValue;
                  }
                  else
                     retval = "";
               }
               else
               {
                  // Longer text is scanned with term-sized windows; any window that passes gives
                  // MatchValue.
                  for (var j = 1; j <= text.Length - MatchTerm.Length + 1; ++j)
                  {
                     var tmpText = text.Substring((j - 1), MatchTerm.Length);
                     if (Strings.MatchString(tmpText, MatchTerm, MaxErrors) <= MatchTerm.Length * MaxErrors)
                     {
                        if (Negative)
                           retval = MatchValue;
                        else
                           retval = MatchValue;
                     }
                  }
               }
            }
         }
         catch
         {
            retval = "";
         }

         return retval;
      }

      /// <summary>
      /// An entry looks like "Value|term1|term2&amp;&amp;term3|^term4". Field 0 is the value
      /// returned, and the fields after it are tried from last to first. "&amp;&amp;" joins
      /// sub-terms that must all match, and '^' marks a negative term. A matched negative term
      /// clears the result. Because the loop runs downward, the lowest field that matches has the
      /// final say; a field that does not match leaves the result as it was.
      /// </summary>
      public string SearchDictEntry(string text, string DictEntry, bool Exact = false, double MaxErrors = 0)
      {
         bool bNeg, bAllMatch;
         string sRet = string.Empty;
         string[] tl;
         int i1;
         string[] comps = { "&&" };
         string tmp, ret = string.Empty;
         int j, start;
         tmp = string.Empty;

         try
         {
            tl = DictEntry.Split('|');

            // A single-field entry uses field 0 both as the value and as the only term.
            if (tl.Length > 1)
               start = 1;
            else
               start = 0;

            for (j = tl.GetUpperBound(0); j >= start; --j)
            {
               tmp = tl[j];
               // An empty field throws here, and the catch makes the whole entry return "".
               if (tmp.Substring(0, 1) == "^")
               {
                  bNeg = true;
                  tmp = tmp.Substring(1);
               }
               else
               {
                  bNeg = false;
               }

               string[] cap;
               cap = tmp.Split(comps, StringSplitOptions.RemoveEmptyEntries);
               bAllMatch = true;
               // Sub-terms joined by "&&" are checked last to first, and the first one that fails
               // ends the field as not matched.
               for (i1 = cap.GetUpperBound(0); i1 >= 0 && bAllMatch != false; --i1)
               {
                  sRet = SearchSingleDictEntry(text, cap[i1], tl[j], tl[0], Exact, bNeg, (tl.GetUpperBound(0) == j), MaxErrors);
                  if (sRet.Length == 0)
                  {
                     bAllMatch = false;
                     break;
                  }
               }

               if (sRet.Length > 0)
               {
                  if (bNeg)
                     ret = "";
                  else
                     ret = sRet;
               }
            }
         }
         catch
         {
            ret = "";
         }

         return ret;
      }

      public void LoadDict(string theField = "", string Connection1 = "", string Connection2 = "", string Table1 = "", string Table2 = "", string theUser = "", string thePW = "", string ConfigFile = "")
      {
         // A value that is a full path after special folders are expanded is read as a file.
         // Otherwise it names the column: the dictionary is read from Connection1, with
         // Connection2 tried when that gives no entries.
         var theConn = Folders.ReplaceDefaultSpecialFolders(theField, ConfigFile);
         OCRDict = new string[0];
         if (Files.IsFullPath(theConn))
         {
            LoadDictFile(theConn);
         }
         else
         {
            if (Connection1.Length > 0)
            {
               theConn = Strings.GetConnectionString(Connection1, theUser, thePW, ConfigFile);
               LoadDictDB(theConn, theField, Table1);
            }

            if (OCRDict.Length == 0)
            {
               theConn = Strings.GetConnectionString(Connection2, theUser, thePW, ConfigFile);
               LoadDictDB(theConn, theField, Table1);
            }
         }
      }

      /// <summary>
      /// A relative name is resolved against Folders.App(). Blank lines are dropped, and CRLF, LF
      /// and CR line ends are all accepted.
      /// </summary>
      public void LoadDictFile(string theFile)
      {
         string theText;
         string fPath;
         OCRDict = new string[0];
         if (!Files.IsFullPath(theFile))
         {
            fPath = System.IO.Path.Combine(Folders.App(), theFile);
         }
         else
         {
            fPath = theFile;
         }

         if (File.Exists(fPath))
         {
            theText = File.OpenText(fPath).ReadToEnd();
            OCRDict = theText.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
         }
         else
         {
            // The exception carries the name as given, not the resolved path.
            throw new FileNotFoundException("List file not found.", theFile);
         }
      }

      /// <summary>
      /// theField may be "Table|Field", in which case the table part replaces theTable. Each row's
      /// value in that column becomes one entry. A rejected name or any database error leaves the
      /// dictionary empty without throwing.
      /// </summary>
      public void LoadDictDB(string theConn, string theField, string theTable = "")
      {
         try
         {
            OCRDict = new string[0];
            var theFld = theField;
            List<string> iList = new List<string>();
            var sep = theField.IndexOf('|');
            if (sep > 0)
            {
               theTable = theField.Substring(0, sep);
               theFld = theField.Substring(sep + 1);
            }

            // Names are put into the SQL text directly, so both must pass the character check
            // first.
            if (!IsSafeSqlName(theFld) || !IsSafeSqlName(theTable))
               return;

            OleDbConnection MyConnection = new OleDbConnection(theConn);
            OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter();
            OleDbCommand MySelectQuery = new OleDbCommand("Select " + theFld + " from " + theTable, MyConnection);
            MyDataAdapter.SelectCommand = MySelectQuery;
            DataSet MyData = new DataSet();
            MyDataAdapter.Fill(MyData);
            MyConnection.Close();
            foreach (DataRow dr in MyData.Tables[0].Rows)
            {
               iList.Add(dr[theFld].ToString());
            }

            OCRDict = iList.ToArray();
         }
         catch { }
      }

      // Table and field names can't be passed as parameters, so only plain names are let through
      private static bool IsSafeSqlName(string name)
      {
         return Regex.IsMatch(name ?? "", @"^[\w\s\.\[\]\$#]*$");
      }

      /// <summary>
      /// Each piece of result is tried at each length in strOCRFieldLength ("|"-separated, and 0 or
      /// a non-number means the whole piece) against the dictionary lines in order. Within one
      /// attempt the first entry that matches wins, but a later piece or length that matches
      /// replaces ret, so the last attempt that matches decides the result.
      /// </summary>
      public string SearchDict(string result, string strOCRDictSep = "|", double sngMaxOCRDictErr = 0, string strOCRFieldLength = "0", bool bExact = false, bool SplitResult = false)
      {
         string ret = "";
         string match = "";
         string entry;
         string[] tl;
         string[] fieldLengths;
         string OCRDictTerm;
         int fieldLength = 0;

         if (OCRDict.Length == 0)
         {
            return "";
         }

         int i, j, ie;
         if (!SplitResult)
         {
            tl = new string[] { result };
         }
         else
         {
            tl = result.Split(new string[] { strOCRDictSep }, StringSplitOptions.RemoveEmptyEntries);
         }

         fieldLengths = strOCRFieldLength.Split('|');

         for (i = 0; i <= tl.GetUpperBound(0); ++i)
         {
            for (ie = 0; ie <= fieldLengths.GetUpperBound(0); ++ie)
            {
               int.TryParse(fieldLengths[ie], out fieldLength);
               if (fieldLength > 0)
               {
                  if (fieldLength <= tl[i].Length)
                  {
                     // This keeps the first fieldLength characters. For example, fieldLength=5 on "ABCDEFG"
                     // gives "ABCDE".
                     match = tl[i].Substring(0, fieldLength);
                  }
                  else
                  {
                     match = tl[i];
                  }
               }
               else
               {
                  match = tl[i];
               }

               for (j = 0; j <= OCRDict.GetUpperBound(0); ++j)
               {
                  OCRDictTerm = OCRDict[j];
                  entry = SearchDictEntry(match, OCRDictTerm, bExact, sngMaxOCRDictErr);
                  if (entry.Length > 0)
                  {
                     ret = entry;
                     break;
                  }
               }
            }
         }

         return ret;
      }

   }

}
