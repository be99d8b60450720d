// Stand-in for the Atalasoft SDK's PDF document API (Atalasoft.PdfDoc, .Repair, .Generating.Validation): open with or
// without a password, copy pages between documents, combine, save with a password, repair. Pages are copied with
// PDFsharp 6.2.4; repair rewrites with PDFsharp, and through PdfPig's lenient reader when PDFsharp cannot read the file.
using System;
using System.Collections.ObjectModel;
using System.IO;
using Atalasoft.PdfDoc.Generating.Validation;
using Atalasoft.PdfDoc.Repair;
using Atalasoft.Shared.Validation;
using PdfSharp.Pdf.IO;
using Sharp = PdfSharp.Pdf;

namespace Atalasoft.PdfDoc
{
    /// <summary>A page of an opened document; Stream is the document's source stream, shared by all its pages.</summary>
    public class PdfPage
    {
        internal PdfPage(PdfDocument owner, Sharp.PdfPage page) { Owner = owner; Page = page; }
        internal PdfDocument Owner { get; }
        internal Sharp.PdfPage Page { get; }
        public Stream Stream { get { return Owner.Source; } }
    }

    public class PdfPageCollection : Collection<PdfPage> { }

    /// <summary>A list of pages: those of the opened file, or pages of other documents added to it.</summary>
    public class PdfDocument
    {
        public PdfDocument() { }
        public PdfDocument(string fileName) : this(null, new MemoryStream(File.ReadAllBytes(fileName))) { }
        public PdfDocument(Stream stream) : this(null, stream) { }
        public PdfDocument(string password, Stream stream)
        {
            Source = stream;
            if (stream.CanSeek)
                stream.Position = 0;
            var doc = string.IsNullOrEmpty(password) ? PdfReader.Open(stream, PdfDocumentOpenMode.Import) : PdfReader.Open(stream, password, PdfDocumentOpenMode.Import);
            if (stream.CanSeek)
                stream.Position = 0;
            foreach (Sharp.PdfPage p in doc.Pages)
                Pages.Add(new PdfPage(this, p));
        }

        internal Stream Source { get; }
        public PdfPageCollection Pages { get; } = new PdfPageCollection();

        public void Save(string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Save(null, fs);
        }

        public void Save(Stream stream) { Save(null, stream); }

        /// <summary>Writes the pages as a new file; a non-empty password becomes its user and owner password.</summary>
        public void Save(string password, Stream stream)
        {
            var output = new Sharp.PdfDocument();
            foreach (var p in Pages)
                output.AddPage(p.Page);
            if (!string.IsNullOrEmpty(password))
                output.SecuritySettings.UserPassword = output.SecuritySettings.OwnerPassword = password;
            output.Save(stream, false);
        }

        /// <summary>The file was read whole when opened, so nothing is held; pages added to other documents stay usable.</summary>
        public void Close() { }

        /// <summary>Writes the pages of files, in order, to one new file.</summary>
        public static void Combine(string outputFile, string[] files)
        {
            var output = new PdfDocument();
            foreach (var f in files)
                foreach (var p in new PdfDocument(f).Pages)
                    output.Pages.Add(p);
            output.Save(outputFile);
        }

        public static void Repair(string inputFile, string outputFile, RepairOptions options)
        {
            byte[] fixedPdf = Repair(File.ReadAllBytes(inputFile), options);
            File.WriteAllBytes(outputFile, fixedPdf);
        }

        public static void Repair(Stream input, Stream output, RepairOptions options)
        {
            var ms = new MemoryStream();
            input.CopyTo(ms);
            byte[] fixedPdf = Repair(ms.ToArray(), options);
            output.Write(fixedPdf, 0, fixedPdf.Length);
        }

        /// <summary>
        /// Rewrites the file with a new cross-reference table. A file PDFsharp cannot read is reported as a problem and
        /// rebuilt from the pages PdfPig's lenient reader finds, then rewritten.
        /// </summary>
        static byte[] Repair(byte[] pdf, RepairOptions options)
        {
            try
            {
                return Rewrite(pdf);
            }
            catch (Exception ex)
            {
                options.Report(new Problem("DocumentStructure", ex.Message, new Consequences("The document was rebuilt from the objects that could be read.")));
            }
            var builder = new UglyToad.PdfPig.Writer.PdfDocumentBuilder();
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(pdf, new UglyToad.PdfPig.ParsingOptions { UseLenientParsing = true }))
                for (int i = 1; i <= doc.NumberOfPages; i++)
                    builder.AddPage(doc, i);
            return Rewrite(builder.Build());
        }

        static byte[] Rewrite(byte[] pdf)
        {
            var ms = new MemoryStream();
            new PdfDocument(new MemoryStream(pdf)).Save(ms);
            return ms.ToArray();
        }
    }
}

namespace Atalasoft.PdfDoc.Generating.Validation
{
    public enum Severity { Low }
}

namespace Atalasoft.PdfDoc.Repair
{
    public class StructureRepairOptions
    {
        public bool RebuildCrossReferenceTable { get; set; }
    }

    /// <summary>Repair settings; each problem found is raised through ProblemEncountered.</summary>
    public class RepairOptions
    {
        public Severity MaximumAllowableSeverity { get; set; }
        public StructureRepairOptions StructureOptions { get; } = new StructureRepairOptions();
        public event EventHandler<ProblemEventArgs> ProblemEncountered;

        internal void Report(Problem problem)
        {
            ProblemEncountered?.Invoke(this, new ProblemEventArgs(problem));
        }
    }
}
