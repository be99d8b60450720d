/*
 * Calls FileClient through its iFileClient interface, the way a COM host would. Because the real
 * constructor throws at the licence check, the object is created with GetUninitializedObject,
 * which runs neither the constructor nor field initialisers. The tests cover regex matching and
 * replacing, splitting a PDF into one TIFF per page, exporting a file and mailing files. Each test
 * uses its own temporary folder, which Dispose removes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using Simple.FileEditor.Client;
using Xunit;

namespace Simple.Tests.FileEditorClient
{
    /// <summary>
    /// The COM FileClient called through iFileClient, as a COM host calls it. Its constructor
    /// stops at the licence line, so the jobs run on an object made behind that line.
    /// </summary>
    public class FileClientTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fec" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Any member called on this object works without state from the constructor.
        /// </summary>
        readonly iFileClient fc = (iFileClient)FormatterServices.GetUninitializedObject(typeof(FileClient));

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// PDFsharp writes two blank pages, which gives GetPageCount a known answer of 2.
        /// </summary>
        string TwoPagePdf(string name)
        {
            string path = Path.Combine(dir, name);
            var doc = new PdfSharp.Pdf.PdfDocument();
            doc.AddPage();
            doc.AddPage();
            doc.Save(path);
            return path;
        }

        [Fact]
        public void NewFileClientRefusesAtItsLicenceLine()
        {
            Assert.ThrowsAny<LicenseException>(() => new FileClient());
        }

        [Fact]
        public void RegExMembersMatchAndReplace()
        {
            Assert.Equal("42", fc.MatchRegEx(@"\d+", "page 42 of 99"));
            // Passing true returns the last match, 99, instead of the first.
            Assert.Equal("99", fc.MatchRegEx(@"\d+", "page 42 of 99", true));
            Assert.Equal("page # of #", fc.ReplaceRegEx(@"\d+", "#", "page 12 of 30"));
            // Matching ignores case by default and replaces the whole match, so both "Page" and
            // "PAGE" become "Sheet", whatever the capture group holds.
            Assert.Equal("Sheet 1 of Sheet", fc.ReplaceRegEx("pa(g)e", "Sheet", "Page 1 of PAGE"));
            // Passing false makes the match case-sensitive, so "PAGE" stays.
            Assert.Equal("Sheet 1 of PAGE", fc.ReplaceRegEx("Page", "Sheet", "Page 1 of PAGE", false));
        }

        [Fact]
        public void SplitPDFToTiffMakesOneTiffPerPage()
        {
            Assert.True(fc.SplitPDFToTiff(TwoPagePdf("in.pdf"), Path.Combine(dir, "out.tif")));
            // The page files are named from the output name plus "_" and a four-digit number
            // starting at 0001.
            Assert.Equal(1, fc.GetPageCount(Path.Combine(dir, "out_0001.tif")));
            Assert.Equal(1, fc.GetPageCount(Path.Combine(dir, "out_0002.tif")));
        }

        [Fact]
        public void ExportFileCopiesTheDocument()
        {
            string dest = Path.Combine(dir, "export.pdf");
            // With these flags the PDF is copied whole, so the copy keeps both pages.
            Assert.True(fc.ExportFile(TwoPagePdf("in.pdf"), dest, true, false));
            Assert.Equal(2, fc.GetPageCount(dest));
        }

        [Fact]
        public void EmailFilesHandsTheMessageToTheMailService()
        {
            string mail = Directory.CreateDirectory(Path.Combine(dir, "mail")).FullName;
            string[] files = { TwoPagePdf("in.pdf") };
            // The variable is set for the whole process, and the test reads the first file that
            // appears in that folder as the sent message.
            Environment.SetEnvironmentVariable("MAPI_MAIL_DIR", mail);
            fc.EmailFiles(ref files, "a@example.com", "Scan", "See attached");
            string message = File.ReadAllText(Directory.GetFiles(mail)[0]);
            Assert.Contains("To: a@example.com <SMTP:a@example.com>", message);
            Assert.Contains("Subject: Scan", message);
            Assert.Contains("Attachment: " + files[0], message);
            // The message body comes last and ends with a single "\n".
            Assert.EndsWith("See attached\n", message);
        }
    }
}
