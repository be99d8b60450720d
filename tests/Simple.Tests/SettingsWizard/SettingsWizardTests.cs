/*
 * Sets up job configurations the way the wizard pages do, saves them through
 * UserSettings.SaveConfigFile, and reads them into a new UserSettings with LoadConfigFile,
 * checking that each section, the route and the field list come back and are linked to the loaded
 * settings. A second test checks that the PDF password is stored encrypted and read back. A third
 * checks that choosing a file type group replaces the Advanced list and raises a change notice
 * under the name the file input page uses.
 */
using System.Collections.Generic;
using System.IO;
using Simple.Settings.Wizard;
using Simple.Settings.Wizard.SettingsGroup;
using Xunit;

namespace Simple.Tests.SettingsWizard
{
    /// <summary>
    /// Job configurations saved and read back through UserSettings, as the wizard's save dialog
    /// and SettingsWizard(fileName) do.
    /// </summary>
    public class ConfigFileTests
    {
        private static string TempFile(string name)
        {
            // The name is fixed rather than random, so every run uses the same path for each case,
            // and the file is not deleted.
            return Path.Combine(Path.GetTempPath(), "simple_wizard_" + name + ".xml");
        }

        [Theory]
        [InlineData(WizardType.Scanner)]
        [InlineData(WizardType.Folder)]
        public void JobOfEachRouteIsSavedAndLoadedBack(WizardType route)
        {
            // Each route writes its own file, so the two theory cases never share one.
            string file = TempFile(route.ToString());
            var settings = new UserSettings();
            // What the first page sets for the chosen route (WizardPage1VM.OptionChanged).
            settings.WizType = route;
            // ScanInput is true for every route except Folder.
            settings.ConfigFile.Job.Batch.ScanInput = route != WizardType.Folder;
            settings.ConfigFile.Job.ConfigType = (int)route;
            SimpleIndexJob job = settings.ConfigFile.Job;
            job.Name = "Invoices";
            job.Batch.Input = @"%DEFAULTINPUT%\invoices";
            job.Batch.OutputType = "PDF";
            job.Scan.EnableIsis = true;
            job.Scan.ScanWindows = 5;
            // The line break inside the value must survive the XML round trip.
            job.Isis.IsisScanSettings = "DPI=300\nDUPLEX=1";
            // The comma-separated list comes back split as SelectedFileTypes, { "pdf", "tif" }.
            job.Advanced.FileTypes = "pdf,tif";
            job.Barcode.BarcodeType = "Code 128,QR Code";
            job.Autofill.MatchTable = "Customers";
            job.Log.BatchLogTable = "Batches";
            // Only Template is set, yet the loaded field is expected to report UsePattern as true.
            job.Index.FieldList.Add(new IndexField { Name = "Customer", Type = "Barcode", Folder = true, Template = "###-##" });
            // The call returns true when the save succeeds.
            Assert.True(settings.SaveConfigFile(file, false));

            // A fresh instance ensures that every value checked below can only have come from the
            // file.
            var loaded = new UserSettings();
            loaded.LoadConfigFile(file);
            job = loaded.ConfigFile.Job;
            Assert.True(loaded.IsConfigFileLoaded);
            // The path that was loaded is recorded in ConfigFilePath.
            Assert.Equal(file, loaded.ConfigFilePath);
            Assert.Equal(route, loaded.WizType);
            Assert.Equal((int)route, job.ConfigType);
            Assert.Equal(route != WizardType.Folder, job.Batch.ScanInput);
            Assert.Equal("Invoices", job.Name);
            Assert.Equal(@"%DEFAULTINPUT%\invoices", job.Batch.Input);
            Assert.Equal("PDF", job.Batch.OutputType);
            Assert.True(job.Scan.EnableIsis);
            Assert.Equal(5, job.Scan.ScanWindows);
            Assert.Equal("DPI=300\nDUPLEX=1", job.Isis.IsisScanSettings);
            Assert.Equal(new[] { "pdf", "tif" }, job.Advanced.SelectedFileTypes);
            Assert.Equal("Code 128,QR Code", job.Barcode.BarcodeType);
            Assert.Equal("Customers", job.Autofill.MatchTable);
            Assert.Equal("Batches", job.Log.BatchLogTable);
            IndexField field = Assert.Single(job.Index.FieldList);
            Assert.Equal("Customer", field.Name);
            Assert.True(field.Folder);
            Assert.True(field.UsePattern);
            // The loaded job is joined to its settings down to the fields.
            Assert.Same(loaded, field.SettingsRoot);
            Assert.Same(loaded, job.Batch.SettingsRoot);
        }

        [Fact]
        public void PdfPasswordIsSavedEncryptedAndReadBack()
        {
            string file = TempFile("password");
            var settings = new UserSettings();
            settings.ConfigFile.Job.Search.PdfPassword = "first";
            // A new password replaces the one held.
            settings.ConfigFile.Job.Search.PdfPassword = "s3cret";
            Assert.Equal("s3cret", settings.ConfigFile.Job.Search.PdfPassword);
            Assert.True(settings.SaveConfigFile(file, false));
            // The file holds the encrypted form, never the password itself.
            Assert.DoesNotContain("s3cret", File.ReadAllText(file));

            var loaded = new UserSettings();
            loaded.LoadConfigFile(file);
            Assert.Equal("s3cret", loaded.ConfigFile.Job.Search.PdfPassword);
            // Once loaded, the saved password is reported by this fixed status text.
            Assert.Equal("PDF Password is Saved", loaded.ConfigFile.Job.Search.PdfPasswordSaved);
        }

        [Fact]
        public void ChosenFileTypeGroupReplacesTheListShown()
        {
            var settings = new UserSettings();
            Advanced advanced = settings.ConfigFile.Job.Advanced;
            var changed = new List<string>();
            // Every property name raised is recorded, so the check below does not depend on the
            // order of notices.
            advanced.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // The group is set on UserSettings, but the notice is expected from the Advanced
            // object.
            settings.FileTypeGroup = "PDF Files";
            // The file input page lists SelectedFileTypes, so the new list is announced under that name.
            Assert.Contains("SelectedFileTypes", changed);
            // The "PDF Files" group leaves just the single type "pdf".
            Assert.Equal(new[] { "pdf" }, advanced.SelectedFileTypes);
        }
    }
}
