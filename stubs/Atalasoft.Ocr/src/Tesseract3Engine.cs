// Stand-in for the Atalasoft Tesseract engine (Atalasoft.Ocr.Tesseract.Tesseract3Engine): runs Debian's `tesseract`
// command (5.x, English) on page images written to a temp folder and reads back its TSV, text or PDF output.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Ocr.Tesseract
{
    public class Tesseract3Engine : OcrEngine
    {
        const string Language = "eng";

        /// <summary>Checks that the tesseract command and its English data are there.</summary>
        public override void Initialize()
        {
            string langs;
            try
            {
                langs = Run("--list-langs", null);
            }
            catch (Exception ex)
            {
                throw new OcrException("The tesseract command could not be run: " + ex.Message);
            }
            if (!langs.Split('\n').Any(l => l.Trim() == Language))
                throw new OcrException("Tesseract has no '" + Language + "' language data.");
            base.Initialize();
        }

        /// <summary>Words with their boxes from tesseract's TSV: blocks are regions.</summary>
        public override OcrPage Recognize(AtalaImage image)
        {
            CheckInitialized();
            string dir = TempDir();
            try
            {
                string file = SavePage(image, "png", dir, 0);
                Run(Args(file, Path.Combine(dir, "out"), "tsv"), null);
                var page = new OcrPage();
                foreach (string row in File.ReadAllLines(Path.Combine(dir, "out.tsv")).Skip(1))
                {
                    // level page block par line word left top width height conf text
                    string[] f = row.Split('\t');
                    if (f.Length < 12)
                        continue;
                    var box = new Rectangle(int.Parse(f[6]), int.Parse(f[7]), int.Parse(f[8]), int.Parse(f[9]));
                    if (f[0] == "2")
                        page.Regions.Add(new OcrTextRegion());
                    else if (f[0] == "4" && page.Regions.Count > 0)
                        page.Regions.Last().Lines.Add(new OcrLine());
                    else if (f[0] == "5" && f[11].Trim().Length > 0 && page.Regions.Count > 0 && page.Regions.Last().Lines.Count > 0)
                        page.Regions.Last().Lines.Last().Words.Add(new OcrWord(f[11], box));
                }
                return page;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// All pages go to one tesseract run through a list file; progress is raised as each page starts. A cancel
        /// stops the run and writes nothing.
        /// </summary>
        public override void Translate(ImageSource source, string mimeType, Stream output)
        {
            CheckInitialized();
            OcrTranslator translator = Translators.FirstOrDefault(t => t.MimeType == mimeType);
            if (translator == null)
                throw new OcrException("No translator for " + mimeType + ".");
            string config = translator is PdfTranslator ? "pdf" : "txt";
            string dir = TempDir();
            try
            {
                var pages = new List<string>();
                source.Reset();
                while (source.HasMoreImages())
                {
                    AtalaImage img = source.AcquireNext();
                    try
                    {
                        pages.Add(SavePage(img, translator.PageType(img), dir, pages.Count));
                    }
                    finally
                    {
                        source.Release(img);
                    }
                }
                if (pages.Count == 0)
                    throw new OcrException("The image source has no images.");
                string list = Path.Combine(dir, "pages.txt");
                File.WriteAllLines(list, pages);
                bool cancelled = OnDocumentProgress(0);
                if (!cancelled)
                    Run(Args(list, Path.Combine(dir, "out"), config), line =>
                    {
                        // "Page N : file", N from 0, as each page starts
                        int n;
                        string[] w = line.Split(' ');
                        return w.Length > 1 && w[0] == "Page" && int.TryParse(w[1], out n) && n > 0 && (cancelled = OnDocumentProgress(n * 100 / pages.Count));
                    });
                if (cancelled || OnDocumentProgress(100))
                    return;
                using (var fs = File.OpenRead(Path.Combine(dir, "out." + config)))
                    fs.CopyTo(output);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ocr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string SavePage(AtalaImage image, string type, string dir, int index)
        {
            string file = Path.Combine(dir, "page" + index + "." + type);
            if (type == "tif")
                image.Save(file, new TiffEncoder(TiffCompression.Group4FaxEncoding, false));
            else
                using (Bitmap bmp = image.ToBitmap())
                    bmp.Save(file, type == "jpg" ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        static string Args(string input, string outBase, string config)
        {
            return "\"" + input + "\" \"" + outBase + "\" -l " + Language + " " + config;
        }

        /// <summary>
        /// Runs tesseract and returns what it printed. Each line of its error stream goes to stop, which ends the run
        /// (killing it) by returning true. A failed run throws.
        /// </summary>
        static string Run(string args, Func<string, bool> stop)
        {
            var psi = new ProcessStartInfo("tesseract", args)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // one thread: the same result on every run
            psi.EnvironmentVariables["OMP_THREAD_LIMIT"] = "1";
            using (var p = Process.Start(psi))
            {
                var outText = new StringBuilder();
                p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (outText) outText.AppendLine(e.Data); };
                p.BeginOutputReadLine();
                var err = new StringBuilder();
                string line;
                while ((line = p.StandardError.ReadLine()) != null)
                {
                    err.AppendLine(line);
                    if (stop != null && stop(line))
                    {
                        try { p.Kill(); } catch (InvalidOperationException) { }   // it may have just ended
                        p.WaitForExit();
                        return "";
                    }
                }
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new OcrException("tesseract failed (" + p.ExitCode + "): " + err.ToString().Trim());
                lock (outText)
                    return outText.ToString();
            }
        }
    }
}
