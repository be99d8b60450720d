/*
 * Checks OCRMatch against fixed strings: templates in percent signs, masks, regex and scan
 * prefixes, and the options that strip the literal parts of a match; dictionary entries read from
 * a CRLF file, with fuzzy and length options and "&&" and "^" alternatives; and cutting a region
 * of lines and columns out of OCR text.
 */
using System;
using System.IO;
using Simple.OCREdit;
using Xunit;

namespace Simple.Tests.OCREdit
{
    public class OCRMatchTests
    {
        private readonly OCRMatch _m = new OCRMatch();

        [Fact]
        public void SearchTemplateFindsTheFirstAlternativeOfEachBuiltInTemplate()
        {
            Assert.Equal("03/14/2024", _m.SearchTemplate("Date 03/14/2024", "%DATE4%"));
            Assert.Equal("123-45-6789", _m.SearchTemplate("SSN 123-45-6789.", "%SSN%"));
            Assert.Equal("(555)123-4567", _m.SearchTemplate("call (555)123-4567 now", "%PHONEUS%"));
            Assert.Equal("AZ85001", _m.SearchTemplate("Ship to AZ85001 USA", "%USZIP%"));
            // The last character Q is not a digit, so there is no match, and no match gives an
            // empty string.
            Assert.Equal("", _m.SearchTemplate("AZ8500Q", "%USZIP%"));
            Assert.Equal("jane.doe@example.com", _m.SearchTemplate("mail jane.doe@example.com now", "%EMAIL%"));
        }

        [Fact]
        public void SearchTemplateMasksRegexPartialScanAndStripping()
        {
            // A template that starts with ^^^ is used as a regular expression, and its first match
            // is returned.
            Assert.Equal("ab-991", _m.SearchTemplate("Order ab-991 x", @"^^^[a-z]{2}-\d+"));
            // With the --- prefix the later five-digit run, 22222, is returned, where the plain
            // ##### mask returns the first, 11111.
            Assert.Equal("22222", _m.SearchTemplate("11111 22222", "---#####"));
            // The backslash makes AZ literal letters ahead of the five digits.
            Assert.Equal("AZ85001", _m.SearchTemplate("xx AZ85001", @"---\AZ#####"));
            Assert.Equal("11111", _m.SearchTemplate("11111 22222", "#####"));
            // With the third argument true, the leading literal "No: " is stripped from the
            // result, and with the fourth true, the trailing " EUR" is.
            Assert.Equal("4711", _m.SearchTemplate("Invoice No: 4711", "No: ####", true));
            Assert.Equal("4711", _m.SearchTemplate("4711 EUR", "#### EUR", false, true));
            // The x where the mask needs a digit makes the whole template fail.
            Assert.Equal("", _m.SearchTemplate("No: 47x1", "No: ####"));
        }

        [Fact]
        public void DictionaryFromCrLfFileCorrectsTextAndFindsNothingElse()
        {
            string file = Path.Combine(Path.GetTempPath(), "dict" + Guid.NewGuid().ToString("N") + ".txt");
            // The blank CRLF line checks that empty lines are dropped on load.
            File.WriteAllText(file, "Acme|ACME CORP|Acme Inc\r\nGlobex|GLOBEX\r\n\r\nTax|FORM&&1040\r\n");
            try
            {
                _m.LoadDict(file);
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Equal(new[] { "Acme|ACME CORP|Acme Inc", "Globex|GLOBEX", "Tax|FORM&&1040" }, _m.OCRDict);
            // Each entry is a name followed by "|"-separated alternatives, and a hit returns the
            // name.
            Assert.Equal("Globex", _m.SearchDict("xx GLOBEX yy"));
            // "acme inc" finds "Acme Inc", so the match ignores case.
            Assert.Equal("Acme", _m.SearchDict("the acme inc office"));
            // GL0BEX differs from GLOBEX in one character of six, about 0.17, which a threshold of
            // 0.2 accepts.
            Assert.Equal("Globex", _m.SearchDict("GL0BEX", "|", 0.2));
            Assert.Equal("Globex", _m.SearchDict("GLOBEXX", "|", 0, "6"));
            // FORM&&1040 matches when both parts are present, so "FORM 1040" matches and "FORM
            // 1099" does not.
            Assert.Equal("Tax", _m.SearchDict("FORM 1040"));
            Assert.Equal("", _m.SearchDict("FORM 1099"));
            Assert.Equal("", _m.SearchDict("nothing here"));
            // The "^" alternative excludes the entry when it matches, even though the plain ACME
            // alternative also matches.
            Assert.Equal("", _m.SearchDictEntry("ACME BANK", "Acme|^ACME BANK|ACME"));
            Assert.Equal("Acme", _m.SearchDictEntry("ACME CORP", "Acme|^ACME BANK|ACME"));
        }

        [Fact]
        public void GetTextRegionCutsLinesAndColumnsBelowTheFileName()
        {
            string nl = Environment.NewLine, text = "line one" + nl + "line two" + nl + "line three";
            // With all-zero bounds the whole text is returned under the file name, whose C:\tmp
            // folder is replaced by D:\in.
            Assert.Equal(@"D:\in\a.tif" + nl + text, _m.GetTextRegion(text, @"C:\tmp\a.tif", @"C:\tmp", @"D:\in", 0, 0, 0, 0));
            // Columns count from 1: column 6 starts at the "o" of "line one", 3 characters wide
            // and 2 lines down.
            Assert.Equal("one" + nl + "two", _m.GetTextRegion(text, "a.tif", "", "", 6, 1, 3, 2));
            // A width and height of 0 run to the end of each line and to the last line.
            Assert.Equal("two" + nl + "three", _m.GetTextRegion(text, "a.tif", "", "", 6, 2, 0, 0));
            // Column 0 starts at the first character, the same as column 1.
            Assert.Equal("line one" + nl + "line two" + nl + "line thre", _m.GetTextRegion(text, "a.tif", "", "", 0, 1, 9, 3));
            Assert.Equal("one" + nl + "two" + nl + "three", _m.GetTextRegion(text, "a.tif", "", "", 6, 1, 5, 0));
        }
    }
}
