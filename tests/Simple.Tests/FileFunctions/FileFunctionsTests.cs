/*
 * Unit tests for the helpers in Simple.FileFunctions: fuzzy and regex string matching, literal
 * replacing, file types decided by extension, unique and temporary file names, path splitting,
 * page selections, and FileBase's guard and progress bookkeeping. Only FilesTests touches the
 * disk, using a GUID-named temporary folder that Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using Simple.FileEditor;
using Simple.FileFunctions;
using Xunit;

namespace Simple.Tests.FileFunctions
{
    public class StringsTests
    {
        [Fact]
        public void MatchRegExGivesEmptyForNoMatchAndNeverThrows()
        {
            Assert.Equal("", Strings.MatchRegEx(@"\d+", "abc"));
            // An invalid pattern such as "(" gives an empty string, just as no match does.
            Assert.Equal("", Strings.MatchRegEx(@"(", "abc"));
        }

        [Fact]
        public void ReplaceIsLiteralAndTakesTextFindReplacement()
        {
            // Backslashes and "$1" are taken as literal text, and passing true makes "c:\temp\"
            // match "C:\Temp\".
            Assert.Equal(@"in\a$1.tif", Strings.Replace(@"C:\Temp\a$1.tif", @"c:\temp\", @"in\", true));
            // Passing false makes the search case-sensitive, so the text is returned unchanged.
            Assert.Equal(@"C:\Temp\a.tif", Strings.Replace(@"C:\Temp\a.tif", @"c:\temp\", "x", false));
        }

        [Fact]
        public void MatchStringIsEditDistance()
        {
            // Case is ignored, so "Invoice" against "invoice" scores 0. One changed letter scores
            // 1, and an unrelated seven-letter word scores above 7 × 0.2 = 1.4.
            Assert.Equal(0, Strings.MatchString("Invoice", "invoice", 0.2));
            Assert.Equal(1, Strings.MatchString("Invoise", "invoice", 0.2));
            Assert.True(Strings.MatchString("xxxxxxx", "invoice", 0.2) > 7 * 0.2);
        }
    }

    public class FileTypesTests
    {
        [Fact]
        public void TypesAreDecidedByExtensionWithAliases()
        {
            // A full path works, extensions match in any case, and "TIFF" is taken as TIFF.
            Assert.Equal(FileTypes.DocFileTypes.TIFF, FileTypes.GetFileType(@"C:\in\a.TIFF"));
            // A bare extension without a dot is accepted too.
            Assert.Equal(FileTypes.DocFileTypes.Pdf, FileTypes.GetFileType("pdf"));
            Assert.Equal(FileTypes.DocFileTypes.UNKNOWN, FileTypes.GetFileType("a.txt"));
            Assert.NotEqual(FileTypes.DocFileTypes.PDF, FileTypes.DocFileTypes.PDFX);
            // The types are a params list, and "tiff" matches "tif".
            Assert.True(FileTypes.IsInType(@"x\a.tiff", "pdf", "tif"));
            // A semicolon list with "*." masks also works, with "jpg" counted as "jpeg".
            Assert.True(FileTypes.IsInType("a.JPG", "*.png;*.jpeg"));
            Assert.False(FileTypes.IsInType("a.gif", "jpg,jpe"));
            // SearchExclude is true when the file is outside the list, and an empty list excludes
            // nothing.
            Assert.True(FileTypes.SearchExclude("a.bmp", "*.png;*.tif"));
            Assert.False(FileTypes.SearchExclude("a.bmp", ""));
        }

        [Fact]
        public void SetTypeChangesOrAppendsTheExtension()
        {
            // Only the file's own extension changes; the dot in the folder name "a.b" stays.
            Assert.Equal(@"C:\a.b\doc.pdf", FileTypes.SetType(@"C:\a.b\doc.tif", "pdf"));
            // A name without an extension gets one appended, and the leading dot of ".tif" is not
            // doubled.
            Assert.Equal("12345.tif", FileTypes.SetType("12345", ".tif"));
        }
    }

    public class FilesTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ff" + Guid.NewGuid().ToString("N"));

        public FilesTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void UniqueFileNumbersWithSeparatorAndLength()
        {
            string dest = Path.Combine(_dir, "Dest.pdf");
            // A free name comes back as it is; once the file exists, "_0001" is added by default.
            Assert.Equal(dest, Files.UniqueFile(dest));
            File.WriteAllText(dest, "");
            Assert.Equal(Path.Combine(_dir, "Dest_0001.pdf"), Files.UniqueFile(dest));
            File.WriteAllText(Path.Combine(_dir, "Dest-01.pdf"), "");
            // With length 2 and "-", Dest-01 is taken, so the next free number is 02.
            Assert.Equal(Path.Combine(_dir, "Dest-02.pdf"), Files.UniqueFile(dest, 2, "-", false));
            // Passing true numbers the name even though New.tif does not exist.
            Assert.Equal(Path.Combine(_dir, "New_001.tif"), Files.UniqueFile(Path.Combine(_dir, "New.tif"), 3, "_", true));
        }

        [Fact]
        public void TempFileExtGivesDistinctNewNames()
        {
            // Either a path or a bare extension may be given, and the extension comes back in
            // lower case.
            string a = Files.TempFileExt(@"C:\in\scan.TIF", "Simple Tests");
            string b = Files.TempFileExt("tif", "Simple Tests");
            Assert.NotEqual(a, b);
            Assert.EndsWith(".tif", a);
            // The name is new and no file is created, but its folder already exists.
            Assert.False(File.Exists(a));
            Assert.True(Directory.Exists(Path.GetDirectoryName(a)));
        }

        [Fact]
        public void PathPartsSplitOnBothSeparators()
        {
            // Both "\" and "/" count as separators.
            Assert.Equal("y.pdf", Files.GetFileName(@"C:\x/y.pdf"));
            Assert.Equal(@"C:\x", Files.GetFileFolder(@"C:\x\y.pdf"));
            // Drive, UNC and rooted "/" paths are full; a bare file name is not.
            Assert.True(Files.IsFullPath(@"C:\x") && Files.IsFullPath(@"\\srv\x") && Files.IsFullPath("/tmp"));
            Assert.False(Files.IsFullPath("dict.txt"));
            // Each "?" and "*" becomes "_", while the drive colon and the separators stay.
            Assert.Equal(@"C:\out\a_b_.pdf", Files.ReplaceInvalidFileChars(@"C:\out\a?b*.pdf", "_"));
        }
    }

    public class PageSelectionTests
    {
        [Fact]
        public void PagesAreInFrameOrderFromOneFile()
        {
            // Null entries are dropped, pages are sorted by frame, and SourceFile is set because
            // every pair names a.tif.
            var sel = new PageSelection(new[] { new FileFramePair("a.tif", 3), null, new FileFramePair("a.tif", 1) });
            Assert.Equal(new[] { 1, 3 }, sel.Pages);
            Assert.Equal("a.tif", sel.SourceFile);
            // Pairs from two files leave SourceFile null, and a null list leaves Items null.
            Assert.Null(new PageSelection(new[] { new FileFramePair("a.tif", 0), new FileFramePair("b.tif", 1) }).SourceFile);
            Assert.Null(new PageSelection(null).Items);
        }
    }

    public class FileBaseTests
    {
        /// <summary>
        /// Module overrides nothing, so the tests run FileBase's own guards.
        /// </summary>
        private class Module : FileBase
        {
        }

        [Fact]
        public void SplitGuardReturnsNullEntryWhenAllowedAndErrorTextWhenRefused()
        {
            var m = new Module();
            string src = Path.GetTempFileName();
            try
            {
                // An existing source passes the guard, which returns a single null entry.
                string[] ok = m.SplitFile(src, "out.pdf");
                Assert.Single(ok);
                Assert.Null(ok[0]);
                string[] refused = m.SplitFile(src + ".missing", "out.pdf");
                Assert.NotNull(refused[0]);
                // A missing source returns the error text as the entry, the same string instance
                // as LastException.Message.
                Assert.Same(m.LastException.Message, refused[0]);
            }
            finally
            {
                File.Delete(src);
            }
        }

        [Fact]
        public void RefusedGuardReportsThroughHandleErr()
        {
            var m = new Module();
            Exception seen = null;
            // A HandleErr subscriber receives the exception of each refused guard.
            m.HandleErr += (ex, warn, title) => seen = ex;
            Assert.False(m.ConvertFiles(null, "pdf"));
            Assert.False(m.InsertPages("a", "b", 0));
            Assert.NotNull(seen);
            Assert.Same(seen, m.LastException);
            // The status message repeats the text of the last exception.
            Assert.Equal(seen.Message, m.StatusMessage);
        }

        [Fact]
        public void NestedStartProgressIsRefused()
        {
            var m = new Module();
            Assert.True(m.StartProgress(5, new[] { "a", "b" }));
            // A second StartProgress before EndProgress returns false and leaves ProgressMax at 5.
            Assert.False(m.StartProgress(9));
            Assert.Equal(5, m.ProgressMax);
            // The file index counts from zero, so 1 selects "b".
            m.UpdateFileProgress(1);
            Assert.Equal("b", m.FileBeingProcessed);
            // EndProgress marks the process complete and clears the file name, after which a new
            // StartProgress succeeds.
            m.EndProgress();
            Assert.True(m.ProcessComplete);
            Assert.Equal("", m.FileBeingProcessed);
            Assert.True(m.StartProgress(9));
        }
    }
}
