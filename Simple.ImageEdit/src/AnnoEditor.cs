using System;
using System.Linq;
using System.Windows.Media;
using Atalasoft.Annotate;
using Atalasoft.Annotate.Exporters;
using Atalasoft.Annotate.Formatters;
using Atalasoft.Annotate.Importers;
using Atalasoft.Annotate.Wpf;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec.Tiff;
using Simple.FileFunctions;
using Simple.FileEditor;
using Simple.ControlLibrary;
using Atalasoft.Annotate.Pdf;
using Atalasoft.Imaging.Codec;
using Atalasoft.PdfDoc;
using Atalasoft.Pdf.TextExtract;
using Atalasoft.Utils.Geometry;
using System.IO;
using Atalasoft.Annotate.UndoEngine;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Pdf;
using Atalasoft.Imaging.WinControls;
using Atalasoft.Imaging.ImageProcessing.Document;
using Atalasoft.Imaging.ImageProcessing.Transforms;
using Simple.ImageEdit;
using Atalasoft.Annotate.UndoEngineUI;
using Atalasoft.Annotate.UI;
using Simple.ControlLibrary.Pdf;
using Simple.PDFEdit;

namespace Simple.ImageEdit
{
	/// <summary>
	/// 	Holds generic routines for working with files and pages that are displayed in image
	/// 	viewers and thumbnail controls.  It also holds some basic functions for searching
	/// 	pdf documents
	/// </summary>
	public class AnnoEditor : FileClient
	{
		public AtalaAnnotationViewer ataAnno;
		public ThumbnailView ataThumbPage;
		public ThumbnailView ataThumbFolder;
		private AtalaAnnotationViewer _ataTemp;
		public int PageResolutionX;
		public int PageResolutionY;
		public int ColorBitsPerPixel;
		private PdfDocumentSearch _pdfSearch;

		private AtalaAnnotationViewer ataTemp
		{
			get {
				if (_ataTemp == null) _ataTemp = new AtalaAnnotationViewer();
				return _ataTemp;
			}
		}
		
		#region Initialization Functions

		/// <summary>
		/// 	Sets the main attributes needed to control viewing and annotating the file
		/// </summary>
		/// <param name="ataAnnoUI">
		/// 	Single image viewer
		/// </param>
		/// <param name="ataThumbPageUI">
		/// 	The 1 Line x 1 or more thumb viewer to show the pages within a multi-page file
		/// </param>
		/// <param name="ataThumbFolderUI">
		/// 	The multi-page x multi-line thumbviewer to display all the pages in a file folder
		/// </param>
		public AnnoEditor (AtalaAnnotationViewer ataAnnoUI = null, ThumbnailView ataThumbPageUI = null, ThumbnailView ataThumbFolderUI = null, ErrorHandler ExceptionHandler = null)
		{			
			ataAnno = ataAnnoUI;
			ataThumbPage = ataThumbPageUI;
			ataThumbFolder = ataThumbFolderUI;
			if (ExceptionHandler != null) this.HandleErr += ExceptionHandler;
		}

		#endregion
		#region Annotation Functions

		private void SavePdfAnnotations(string fileName, int page, AtalaAnnotationViewer av = null)
		{
			try {
				if (av == null) av = ataAnno;
				using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					PdfAnnotationDataExporter exporter = new PdfAnnotationDataExporter();
					// Existing annotations are replaced rather than merged. The page size is taken
					// in pixels and passed with the image resolution, so the exporter can map
					// pixels to inches.
					exporter.AlwaysEmbedAnnotationData = false;
					System.Drawing.Size pageSize = av.ImageViewer.Image.Size;
					System.Drawing.SizeF size = new System.Drawing.SizeF(pageSize.Width, pageSize.Height);
					Atalasoft.Imaging.Dpi res = av.ImageViewer.Image.Resolution;
					LayerData layer = null;
					if (av.Annotations.CurrentLayer != null) {
						layer = (LayerData)((WpfAnnotationUI)av.Annotations.CurrentLayer).CreateDataSnapshot();
					} else {
						layer = new LayerData();
					}
					exporter.OverwriteExistingAnnotations = true;
					exporter.ExportOver(fs, size, AnnotationUnit.Pixel, res, layer, page);
				}
			} catch (InvalidOperationException e1) {
				if (e1.Message.Length > 0) e1 = null;
				// dotImg cannot find annotations -- no need to report this!
			} catch (Exception e2) {
				HandleErr(e2, true, "Save PDF Annotations");
			}
		}

		private void SaveAsAnnotations()
		{
			try {
				string FileName = Simple.ControlLibrary.Dialogs.SaveDialog("XMP Data (*.xml)|*.xml|WANG Data (*.wng)|*.wng", "PDF files|*.pdf|TIFF files|*.tif|JPEG files|*.jpg", ".pdf");
				if (!string.IsNullOrEmpty(FileName)) {
					if (FileName.EndsWith("xml", StringComparison.CurrentCultureIgnoreCase)) {
						ataAnno.Annotations.Save(FileName, new XmpFormatter());
					} else {
						ataAnno.Annotations.Save(FileName, new WangFormatter());
					}
				}
			} catch (Exception e) {
				HandleErr(e, true, "Save Annotations");
			}
		}

		private void LoadAnnotations()
		{
			try {
				string FileName = Simple.ControlLibrary.Dialogs.OpenDialog(string.Empty, "XMP Data (*.xml)|*.xml|WANG Data (*.wng)|*.wng", ".xml");
				if (!string.IsNullOrEmpty(FileName)) {
					if (FileName.EndsWith("xml", StringComparison.CurrentCultureIgnoreCase)) {
						ataAnno.Annotations.Load(FileName, new XmpFormatter());
					} else {
						ataAnno.Annotations.Load(FileName, new WangFormatter());
					}
				}
			} catch (Exception e) {
				HandleErr(e, true);
			}
		}

		public bool[] PagesWithAnnotations(string FileName)
		{
			bool[] HasMarkUps = null;
			try {
				if (FileTypes.IsInType(FileName, "pdf", "tif", "jpg,jpe")) {
					using (AtalaFileStream fs = new AtalaFileStream(FileName, FileMode.Open, FileAccess.Read)) {
						AnnotationDataCollection pageMarkups;
						if (FileTypes.IsInType(FileName, "pdf")) {
							PdfAnnotationDataImporter importer = new PdfAnnotationDataImporter(fs);
							pageMarkups = importer.Import();
						} else {
							XmpAnnotationDataImporter importer = new XmpAnnotationDataImporter(fs);
							pageMarkups = importer.Import();
						}
						// Each entry is one page's layer, and a page counts as marked up when its
						// layer size is not empty. The method returns null for other file types or
						// on any failure.
						HasMarkUps = new bool[pageMarkups.Count];
						for (int i = 0; i < HasMarkUps.Length; i++) {
							if (pageMarkups[i].Size.IsEmpty) {
								HasMarkUps[i] = false;
							} else {
								HasMarkUps[i] = true;
							}
						}
					}
				}
			} catch {
				// Will occur if there are no pdf annotations in the file
			}
			return HasMarkUps;
		}

		#endregion
		#region Page Properties

		public bool[] PagesThatAreBlank(string FileName)
		{
			bool[] BlankPages = null;
			try {
				if (FileTypes.IsInType(FileName, "pdf", "tif", "jpg,jpe")) {
					using (AtalaFileStream afs = new AtalaFileStream(FileName, FileMode.Open, FileAccess.Read)) {
						int MaxPage = GetPageCount(afs);
						BlankPages = new bool[MaxPage];
						for (int i = 0; i < MaxPage; i++) {
							// The stream is rewound before each frame is decoded, because the
							// previous decode leaves the position elsewhere. A failure on any page
							// returns null, not a partial array.
							afs.Seek(0, SeekOrigin.Begin);
							using (AtalaImage ai = new AtalaImage(afs, i, null)) {
								BlankPages[i] = this.PageIsBlank(ai);
							}
						}
					}
				}
			} catch {
			}
			return BlankPages;
		}

		#endregion
		#region Annotation DataBase Commands

		public void DeleteAnnotations(string FileName)
		{
			try {
				Files.WaitForFileInUse(FileName, 1000, 100);
				// Dropping the cached viewer gives a fresh one, so layers from an earlier file are
				// not carried into this pass.
				_ataTemp = null;
				if (FileTypes.IsInType(FileName, "pdf", "tif", "jpg,jpe")) {
					string TempFile = Files.TempFileExt(FileTypes.GetFileExtension(FileName), "Contoso Apps");
					// The file is split into single-page temp files, and markups are cleared per
					// page. The pages are merged into a new temp file, which replaces the original
					// only when the merge succeeded.
					string[] SplitFiles = SplitFile(FileName, TempFile, "_", 4, 1);
					foreach (string tempFile in SplitFiles) {
						ataTemp.Open(tempFile);
						if (ataTemp.Annotations.Layers.Count > 0) {
							ataTemp.Annotations.Layers.Clear();
							SavePdfAnnotations(tempFile, 0, ataTemp);
						}
					}
					string MergedFile = Files.TempFileExt(FileTypes.GetFileExtension(FileName), "Contoso Apps");
					if (MergeFile(SplitFiles, MergedFile, true)) Files.Move(MergedFile, FileName, true, false, false);
				}
			} catch (Exception e) {
				HandleErr(e, false);
			}
		}

		public bool BurnAnnotations(string FileName)
		{
			bool noErr = true;
			try {
				Files.WaitForFileInUse(FileName, 1000, 100);
				_ataTemp = null;
				if (FileTypes.IsInType(FileName, "pdf", "tif", "jpg,jpe")) {
					string TempFile = Files.TempFileExt(FileTypes.GetFileExtension(FileName), "Contoso Apps");
					string[] SplitFiles = SplitFile(FileName, TempFile, "_", 4, 1);
					using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.ReadWrite)) {
						int NumPages = this.GetPageCount(fs);
						for (int i = 0; i < NumPages; i++) {
							if (base.CancelCurrentOp) break;
							// The shared stream is rewound before each page is opened, since Open
							// reads from the current position. Only pages that had annotations
							// have their split file overwritten. The others keep the copy made by
							// SplitFile.
							fs.Position = 0;
							ataTemp.Open(fs, i);

							if (ataTemp.Annotations.CountAnnotations() > 0) {
								ataTemp.Burn();
								// The items are removed after Burn so the saved page does not also
								// carry editable copies of the burned markups.
								while (ataTemp.Annotations.CurrentLayer.Items.Count > 0) {
									ataTemp.Annotations.CurrentLayer.Items.RemoveAt(0);
								}
								ataTemp.Save(SplitFiles[i], GetImageEncoder(SplitFiles[i]));
							}
						}
					}
					// As in DeleteAnnotations, the merged file replaces the original only when
					// the merge succeeded; a failed merge or any error returns false.
					string MergedFile = Files.TempFileExt(FileTypes.GetFileExtension(FileName), "Contoso Apps");
					noErr = MergeFile(SplitFiles, MergedFile, true);
					if (noErr) Files.Move(MergedFile, FileName, true, false, false);
				}
			} catch (Exception e) {
				noErr = false;
				HandleErr(e, false);
			}
			return noErr;
		}

		#endregion

		public bool PageHasAnnotation(FileFramePair index)
		{
			bool Annotated = false;
			try {
				if (FileTypes.IsInType(index.FileName, new string[] { "tif", "jpg,jpe", "pdf" })) {
					ataTemp.Open(index.FileName, index.Frame);
					if (ataTemp.Annotations.CountAnnotations() > 0) Annotated = true;
					// The opened image is disposed so the cached viewer does not keep the file's
					// pixels alive between checks.
					ataTemp.ImageViewer.Image.Dispose();
				}
			} catch {
			}
			return Annotated;
		}

		private LayerCollection ConvertToLayerCollection(AnnotationDataCollection data)
		{
			LayerCollection layers = new LayerCollection();
			foreach (LayerData ld in data) {
				LayerAnnotation layer = new LayerAnnotation(ld);
				layer.CreateAnnotationUIObjects(new AnnotationUIFactoryCollection());
				layers.Add(layer);
			}
			return layers;
		}

		public void SaveImage(string SourceFile, int PageNumber, AtalaAnnotationViewer av = null, AtalaFileStream fs = null, string DestFile = "", bool ForceReplace = false)
		{
			// A non-null stream means the caller already holds the source file open. That stream
			// is then read instead of opening the file again, and it is not closed here.
			bool MultiPage = fs != null;
			try {
				if (av == null) av = ataAnno;
				ImageEncoder encoder = GetImageEncoder(SourceFile);
				if (encoder != null) {
					FileTypes.DocFileTypes type = FileTypes.GetFileType(SourceFile);
					string TempFileName = DestFile;
					if (string.IsNullOrEmpty(DestFile)) TempFileName = Files.TempFileExt(FileTypes.GetFileExtension(SourceFile), "Contoso Apps");
					switch (type) {
						case FileTypes.DocFileTypes.tiff:
							// Create a temporary tiff file that only contains the one page that was changed -- then
							// have dotImage Replace the page that was changed with the modified one
							TiffFile TiffSrc = new TiffFile();
							TiffFile TiffTemp = new TiffFile();
							string TempTiffName = Files.TempFileExt("tif", "Contoso Apps");
							// The temp page file must differ from the output file, or the
							// single-page save would overwrite the output before it is built.
							if (TempFileName == TempTiffName) {
								TempTiffName = Files.UniqueFile(TempTiffName, 4);
							}
							av.Save(TempTiffName, encoder);
							using (FileStream fs2 = new FileStream(TempTiffName, FileMode.Open, FileAccess.Read)) {
								TiffTemp.Read(fs2);
								Files.WaitForFileInUse(SourceFile, 1000, 100);
								if (!MultiPage) fs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.ReadWrite);
								TiffSrc.Read(fs);
								// PageNumber is 1-based here, while the TIFF image list is
								// 0-based.
								TiffSrc.Images[PageNumber - 1] = TiffTemp.Images[0];
								Files.WaitForFileInUse(TempFileName, 250, 50);
								TiffSrc.Save(TempFileName);
								if (!MultiPage) fs.Close();
							}
							File.Delete(TempTiffName);
							break;
						case FileTypes.DocFileTypes.pdf:
							// Place the page inside a temporary single-page PDF file and then put that modified
							// page back in the PDF document.
							string TempPdfName = Files.TempFileExt("pdf", "Contoso Apps");
							if (TempFileName == TempPdfName) {
								TempPdfName = Files.UniqueFile(TempPdfName, 4);
							}
							if (MultiPage) {
								PdfDocument mainDoc = new PdfDocument(fs);
								PdfDocument frameDoc = new PdfDocument();
								frameDoc.Pages.Add(mainDoc.Pages[PageNumber - 1]);
								// For an open multi-page stream, the page is copied as-is from the
								// source PDF instead of being re-rendered from the viewer.
								frameDoc.Save(TempPdfName);
								frameDoc.Close();
							} else if (IsNativePDFPage(SourceFile, PageNumber) && !ForceReplace) {
								// PDF Page is probably Native text so save it as is and then add the 
								// annotations to the document
								SavePDFPage(SourceFile, TempPdfName, PageNumber);
							} else {
								av.Save(TempPdfName, encoder);
							}
							// Annotations are written onto page 0 of the one-page temp PDF before
							// it is spliced in.
							SavePdfAnnotations(TempPdfName, 0, av);
							PdfDocument SourcePDF = null;
							PdfDocument TempPDF = new PdfDocument();
							if (MultiPage) {
								SourcePDF = new PdfDocument(fs);
							} else {
								SourcePDF = new PdfDocument(SourceFile);
							}
							PdfDocument AnnotPDF = new PdfDocument(TempPdfName);
							// The document is rebuilt page by page, with only the target page
							// taken from the annotated temp file.
							for (int i = 0; i < SourcePDF.Pages.Count; i++) {
								if (i == (PageNumber - 1)) {
									TempPDF.Pages.Add(AnnotPDF.Pages[0]);
								} else {
									TempPDF.Pages.Add(SourcePDF.Pages[i]);
								}
							}
							Files.WaitForFileInUse(TempFileName, 250, 50);
							TempPDF.Save(TempFileName);
							TempPDF.Close();
							AnnotPDF.Close();
							Files.WaitForFileInUse(TempPdfName, 250, 50);
							File.Delete(TempPdfName);
							if (!MultiPage) SourcePDF.Close();
							break;
						default:
							av.ImageViewer.Save(TempFileName, encoder);
							break;
					}
					// When no DestFile was given, the output goes to a temp file that then
					// replaces the source. When DestFile is given, the result is left there.
					if (string.IsNullOrEmpty(DestFile)) Files.Move(TempFileName, SourceFile, true, false, false);
				}
			} catch (Exception e) {
				HandleErr(e, false);
			}
		}

		private static QuadrilateralF BoundingQuad(AnnotationUI anno)
		{
			System.Drawing.RectangleF bb = anno.Bounds;

			// pt1 and pt2 form the top edge at Bounds.Y, and pt3 and pt4 sit Height below it in
			// Y-up page terms. The quad is built bottom edge first (pt3, pt4) and then top edge
			// (pt1, pt2), and that order is the one the caller receives.
			System.Drawing.PointF pt1 = new System.Drawing.PointF(bb.X, anno.Bounds.Y);
			System.Drawing.PointF pt2 = new System.Drawing.PointF(bb.X + anno.Bounds.Width, anno.Bounds.Y);
			System.Drawing.PointF pt3 = new System.Drawing.PointF(bb.X, anno.Bounds.Y - anno.Bounds.Height);
			System.Drawing.PointF pt4 = new System.Drawing.PointF(bb.X + anno.Bounds.Width, anno.Bounds.Y - anno.Bounds.Height);
			return new QuadrilateralF(pt3, pt4, pt1, pt2);
		}

		public bool PageIsBlank(FileFramePair index)
		{
			using (Atalasoft.Imaging.AtalaImage ai = new AtalaImage(index.FileName,index.Frame)) {
				return PageIsBlank(ai);
			}
		}

		public bool PageIsBlank(Atalasoft.Imaging.AtalaImage ai)
		{
			bool Results = false;
			try {
				BlankPageDetectionCommand Command = new BlankPageDetectionCommand();
				// The border is removed before detection, so edge scanner shadows do not make a
				// page count as non-blank. Errors report the page as not blank.
				Command.ApplyToAnyPixelFormat = true;
				Command.RemoveBorder = true;
				Command.SpeedFactor = RunSpeed.High;
				BlankPageDetectionResults DetectResults = (BlankPageDetectionResults)Command.Apply(ai);

				Results = DetectResults.IsImageBlank;

			} catch {
			}
			return Results;
		}

		public string ProcessFilePage(ImageCommand command, AtalaAnnotationViewer av, string SourceFile, int PageNumber, string DestFile, ImageEncoder enc, int resX = 200, int resY = 200)
		{
			// Save the selected page within the multi-page file first to the temp drive then apply the processing command
			// This is easier than applying changes to only one page within a file.
			string Results = string.Empty;
			string tempFile = Files.TempFileExt(FileTypes.GetFileExtension(SourceFile), "Contoso Apps");
			// Native-text pages, and every rotate on a PDF, are handled on the PDF page itself.
			// Other commands skip such pages and only set a status message.
			if (IsNativePDFPage(SourceFile, PageNumber) || (command is RotateCommand && FileTypes.IsInType(SourceFile, new string[] { "pdf" }))) {
				// PDF Document Page is Native Text, so this is easy since this also 
				// rotates the annotations and links with the page
				try {
					PDFEditor PE = new PDFEditor();
					SavePDFPage(SourceFile, tempFile, PageNumber);
					// Unfortunately, PDF Rotate is the only quick thing here possible
					if (command is RotateCommand) {
						RotateCommand rc = (RotateCommand)command;
						PE.RotatePages(tempFile, tempFile, (int)rc.Angle);
						ReplacePDFPage(tempFile, DestFile, 1, PageNumber);
					} else {
						base.StatusMessage = "Page " + PageNumber + " is not a scanned image -- skipping.";
					}
				} catch  {
				}
			} else {
				Files.WaitForFileInUse(SourceFile, 1000, 100);
				av.Open(SourceFile, PageNumber - 1);
				av.ImageViewer.Image = AtaFunctions.ApplyCommand(command, av.ImageViewer.Image, true, resX, resY);
				// Saving in place uses SaveImage to splice the page back into the source.
				// Otherwise the processed page goes to tempFile for assembly into DestFile.
				if (SourceFile == DestFile) {
					SaveImage(SourceFile, PageNumber, av);
				} else {
					av.Save(tempFile, enc);
				}
			}

			if (SourceFile != DestFile) {
				try {
					// Page 1 creates or replaces DestFile, and later pages are appended to it.
					// Pages must therefore be processed in order, starting at 1, for the output to
					// be complete.
					if (PageNumber == 1) {
						if (File.Exists(tempFile)) Files.Move(tempFile,DestFile,true,false,false);
					} else {
						if (AppendFiles(tempFile, DestFile)) {
							Results = "Success";
						} else {
							Results = "Failed to save file: " + DestFile;
						}
						File.Delete(tempFile);
					}
				} catch(Exception e) {
					HandleErr(e,true,"Creating Processing Output File");
					return e.Message;
				}
			}
			return Results;
		}
		
		#region Resolution and Color Functions

		private int ConvertRes(int res)
		{
			//Necessary for certain res that are x.99m
			if (res.ToString().EndsWith("99")) {
				return res + 1;
			} else {
				return res;
			}
		}

		public bool ThumbResolutionCompare(FileFramePair index)
		{
			//Gets a hidden source image and compares it's opening resolution to the global value
			try {
				bool same = false;
				using (AtalaImage ai = new AtalaImage(index.FileName, index.Frame)) {
					// Both axes must match after rounding. Any failure to open the frame makes the
					// compare return false, so the thumbnail is treated as a mismatch.
					same = ConvertRes((int)ai.Resolution.X) == this.PageResolutionX && ConvertRes((int)ai.Resolution.Y) == this.PageResolutionY;
				}
				return same;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// 	Opens a preview of the file input and tests its color depth against the what is saved in the class
		/// </summary>
		public bool ThumbColorCompare(FileFramePair index)
		{
			try {
				bool same = false;
				using (AtalaImage ai = new AtalaImage(index.FileName, index.Frame)) {
					same = ai.ColorDepth == this.ColorBitsPerPixel;
				}
				return same;
			} catch {
				return false;
			}
		}

		#endregion

		# region Search Commands

		private Color _FillColor = Colors.LightYellow;
		private PdfMarkupType _PdfMarkup;
		private bool _SearchRegEx;
		private string _SearchTerm = string.Empty;
		public bool NewSearch = true;
		public int SearchPageNumber = 1;

		/// <summary>
		/// 	Call this before calling SearchNextText if you want to have a custom
		/// 	highlight color and markup-type -- if you don't the defaults are
		/// 	Highlighter and Light Yellow.  Also used for cover-page highlight automation
		/// </summary>
		/// <param name="FillColor">
		/// 	The chosen color for the Annotated Highlight
		/// </param>
		/// <param name="MarkupType">
		/// 	The type of highlight to apply when marking found text
		/// </param>
		public void StartSearch(string SearchTerm, int StartPage, bool SearchRegEx, PdfMarkupType MarkupType, System.Windows.Media.Color FillColor)
		{
			_SearchTerm = SearchTerm;
			SearchPageNumber = StartPage;
			_PdfMarkup = MarkupType;
			_FillColor = FillColor;
			_SearchRegEx = SearchRegEx;
		}

		public void SearchSelectedFiles(string[] selFiles, bool Redact)
		{
			// The search does nothing until StartSearch has set a term.
			if (string.IsNullOrEmpty(_SearchTerm) || selFiles == null) return;
			base.StartProgress(selFiles.Length, selFiles, "");
			for (int i = 0; i < selFiles.Length; i++) {
				if (base.CancelCurrentOp) break;
				base.UpdateFileProgress(i);
				if (FileTypes.IsPDF(selFiles[i])) SearchNextText(true, selFiles[i], Redact);
			}
			base.EndProgress();
		}

		public string SearchNextText(bool AutoHighlight = false, string fileName = "", bool Redact = false)
		{
			string Results = string.Empty;
			try {
				bool FirstRun = true;
				if (string.IsNullOrEmpty(fileName)) return Results;
				if (NewSearch) {
					if (AutoHighlight) {
						// Automatic highlighting always scans from page 0. Interactive search
						// resumes from the 1-based SearchPageNumber.
						_pdfSearch = new PdfDocumentSearch(0);
					} else {
						try {
							_pdfSearch = new PdfDocumentSearch(SearchPageNumber - 1);
						} catch (IndexOutOfRangeException) {
							// well, this REALLY shouldn't ever occur....but if it does, then the total page count is equal
						    // to or less than the current search page number
							// which makes the PDF file very small -- or it has no text on any page...
							NewSearch = true;
							SearchPageNumber = 0;
							_pdfSearch = new PdfDocumentSearch(0);
						}

					}
					NewSearch = false;
				}
				_pdfSearch.currentFile = fileName;
				string tmpFile = string.Empty;

				if (AutoHighlight) {
					tmpFile = Files.TempFileExt("pdf", "Contoso Apps");
					string[] SplitFiles = SplitFile(fileName, tmpFile, "_", 4, 1);
					AtalaAnnotationViewer av2 = new AtalaAnnotationViewer();
					// Each single-page file is searched separately with its own highlighter, and
					// the search is reset to page 0 for it.
					for (int i = 0; i < SplitFiles.Length; i++) {
						if (base.CancelCurrentOp) break;
						tmpFile = SplitFiles[i];
						FirstRun = true;
						_pdfSearch.currentFile = tmpFile;
						_pdfSearch.ResetSearch(0);
						PdfFindHighlighter pdfHighlighter = new PdfFindHighlighter(this, av2, PDFXResolution, tmpFile, Redact);
						if (Redact) {
							pdfHighlighter.HighlightColor = System.Drawing.Color.Black;
						} else {
							pdfHighlighter.HighlightColor = Dialogs.DrawingColor(_FillColor);
						}
						pdfHighlighter.markup = _PdfMarkup;
						using (AtalaFileStream afs = new AtalaFileStream(tmpFile, FileMode.Open, FileAccess.Read)) {
							// FindNext is called repeatedly until it returns an empty result, so
							// every match on the page is highlighted. FirstRun guarantees at least
							// one call.
							while (!base.CancelCurrentOp && (!string.IsNullOrEmpty(Results) | FirstRun)) {
								FirstRun = false;
								Results = _pdfSearch.FindNext(afs, _SearchTerm, false, false, pdfHighlighter.HighlightAllFoundText, AutoHighlight, _SearchRegEx);
							}
						}
						if (pdfHighlighter.SavedFiles != null) {
							_pdfSearch.totalFindPages += pdfHighlighter.SavedFiles.Length;
							// The highlighter's first saved file replaces the split page, so the
							// merge below picks up the marked page.
							Files.Move(pdfHighlighter.SavedFiles[0], tmpFile, true, false, false);
						}
						_pdfSearch.ProcessedFiles++;
					}
					if (_pdfSearch.totalFindPages > 1) _pdfSearch.totalFindPages--; // Fix error for next page being #1, which does not occur
					tmpFile = Files.TempFileExt("pdf", "Contoso Apps");
					MergeFile(SplitFiles, tmpFile, true);
					Files.Move(tmpFile, fileName, true, false, false);
				} else {
					PdfFindHighlighter ph = new PdfFindHighlighter(this, this.PageResolutionX, "", false);
					ph.markup = PdfMarkupType.Highlight;
					ph.HighlightColor = Dialogs.DrawingColor(_FillColor);
					using (AtalaFileStream afs = new AtalaFileStream(fileName, FileMode.Open, FileAccess.Read)) {
						Results = _pdfSearch.FindNext(afs, _SearchTerm, false, false, ph.HighlightFoundText, AutoHighlight, _SearchRegEx);
					}
				}
				// Auto runs and exhausted searches reset state, so the next call starts a new
				// PdfDocumentSearch.
				if (AutoHighlight || string.IsNullOrEmpty(Results)) NewSearch = true; // Need to reset the search object
			} catch (Exception) {
				NewSearch = true;
			}
			return Results;
		}

		#endregion

		#region Retrieve Pdf Text and Forwarding Commands

		private PdfTextDocument _lastPDFDoc;
		private PdfTextPage _lastPDFTextPage;
		private int _lastPDFFrame;
		private string _lastPDFFile = string.Empty;
		public string CurrentPageText = string.Empty;

		public PdfTextPage GetPDFPageText(string SourceFile, int frame, AtalaFileStream afs = null)
		{
			// The non-short-circuit | evaluates every test. The cached page is reused only when
			// the file and frame are the same and both the document and page objects are still
			// held.
			if (_lastPDFFile != SourceFile | _lastPDFFrame != frame | _lastPDFDoc == null | _lastPDFTextPage == null) {
				if (afs == null) {
					// The stream opened here is disposed when the block ends. The PdfTextDocument
					// built from it stays cached in _lastPDFDoc.
					using (afs = new AtalaFileStream(SourceFile, FileMode.Open, FileAccess.Read)) {
						this.GetPDFTextDoc(SourceFile, afs);
						this.OpenPdfTextPage(frame, afs);
					}
				} else {
					this.GetPDFTextDoc(SourceFile, afs);
					this.OpenPdfTextPage(frame, afs);
				}
			}
			// This reloads CurrentPageText on every call, including cache hits, so it always
			// reflects the page returned.
			CurrentPageText = _lastPDFTextPage.GetText(0, _lastPDFTextPage.CharCount);
			return _lastPDFTextPage;
		}

		private void GetPDFTextDoc(string SourceFile, AtalaFileStream afs = null)
		{
			// The document is replaced only when the file changes. Resetting _lastPDFFrame to 0
			// makes a later request for frame 0 of the new file count as already cached.
			if (SourceFile != _lastPDFFile | _lastPDFDoc == null) {
				if (_lastPDFDoc != null) _lastPDFDoc.Dispose();
				if (afs == null) {
					_lastPDFDoc = new PdfTextDocument(SourceFile);
				} else {
					_lastPDFDoc = new PdfTextDocument(afs);
				}
				_lastPDFFile = SourceFile;
				_lastPDFFrame = 0;
			}
		}

		public void OpenPdfTextPage(int frame, AtalaFileStream afs)
		{
			// Asking for a different frame rebuilds the text document from afs, so afs must still
			// be open and positioned on a readable PDF.
			if (_lastPDFDoc == null | _lastPDFFrame != frame) {
				_lastPDFDoc = new PdfTextDocument(afs);
			}
			CurrentPageText = string.Empty;
			_lastPDFTextPage = _lastPDFDoc.GetPage(frame);
			CurrentPageText = _lastPDFTextPage.GetText(0, _lastPDFTextPage.CharCount);
			_lastPDFFrame = frame;
		}

		public string GetPDFTextPoint(string SourceFile, int frame, int x, int y, Dpi PDFdpi)
		{
			PdfTextPage page = this.GetPDFPageText(SourceFile, frame);
			var pt = new System.Drawing.PointF(x, y);
			var pdfPoint = page.ConvertPixelsToPdfUnits(pt, PDFdpi);
			// The point is converted twice and the X and Y values are taken from separate calls.
			// Both calls use the same arguments, so the result matches a single conversion.
			var hitPoint = new System.Drawing.PointF(pdfPoint.X, page.ConvertPixelsToPdfUnits(pt, PDFdpi).Y);
			// The value 10 is the tolerance passed to the hit test. A negative index means no
			// character lies near the point, and the method then returns an empty string.
			int index = page.GetIndexFromPoint(hitPoint, 10);

			if (index >= 0) {
				int n = index;
				int m = 0;
				if (index < 25) {
					n = 25;
				} else {
					n = index;
				}
				int len = page.CharCount - n + 25;
				// The text is read in a window that starts 25 characters before the hit, or at the
				// page start when the hit is within the first 25 characters. For example, a hit at
				// index 40 reads from 15 and sits at offset 25 in textPortion, while a hit at
				// index 10 reads from 0 and sits at offset 10.
				string textPortion = page.GetText(n - 25, len);
				// After this, n and m both hold the hit's offset inside textPortion, so the two
				// loops below can walk outward from it to the nearest whitespace on each side.
				if (index < 25) {
					n = index;
					m = index;
				} else {
					n = 25;
					m = 25;
				}

				// This walks left until a whitespace character is found or the start is reached.
				// It then steps back over the space, so the word starts on its first letter.
				do {
					n -= 1;
				} while (n > 0 && !(char.IsWhiteSpace(textPortion[n])));
				if (n > 0) n += 1;
				// n can only go below zero when the hit offset was 0, because the do-loop always
				// steps once before it tests.
				if (n < 0) n = 0;
				// This walks right until whitespace or the end of the window, so m ends just past
				// the last character of the word. For example, the text "foo bar" with a hit on
				// 'a' (offset 5) gives n=4, m=7 and returns "bar".
				do {
					m += 1;
				} while (m < textPortion.Length && !char.IsWhiteSpace(textPortion[m]));
				return textPortion.Substring(n, m - n);
			} else {
				return string.Empty;
			}
		}

		public string GetPDFTextRect(string SourceFile, int frame, System.Windows.Rect rect, Dpi PDFdpi)
		{
			try {
				PdfTextPage page = this.GetPDFPageText(SourceFile, frame);
				var startPt = new System.Drawing.PointF((float)rect.Left, (float)rect.Top);
				var stopPt = new System.Drawing.PointF((float)rect.Right, (float)rect.Bottom);
				var pdfPoint = page.ConvertPixelsToPdfUnits(startPt, PDFdpi);
				// The corners are converted one at a time. If the PDF Y axis is flipped relative
				// to pixels, the height computed below can come out negative, and GetTextInBox
				// receives the rectangle as built.
				var pt1 = new System.Drawing.PointF(pdfPoint.X, page.ConvertPixelsToPdfUnits(startPt, PDFdpi).Y);
				var pdfPoint2 = page.ConvertPixelsToPdfUnits(stopPt, PDFdpi);
				var pt2 = new System.Drawing.PointF(pdfPoint2.X, page.ConvertPixelsToPdfUnits(stopPt, PDFdpi).Y);
				System.Drawing.RectangleF pdfRect = new System.Drawing.RectangleF(pt1.X, pt1.Y, pt2.X - pt1.X, pt2.Y - pt1.Y);
				return page.GetTextInBox(pdfRect);
			} catch {
				return string.Empty;
			}
		}

		public void ClosePDF()
		{
			// Clearing _lastPDFDoc forces the next GetPDFPageText call to reopen the document.
			if (_lastPDFDoc != null) _lastPDFDoc.Dispose();
			_lastPDFDoc = null;
			CurrentPageText = string.Empty;
		}

		#endregion

		/// <summary>
		/// 	Function for use with DIPS that need a little more code and add a
		/// 	progressbar -- instead of just changing all pages that pass the PageTest function
		/// 	select the thumbnails only if the PageTest returns what you specify in the SelectValue parameter
		/// </summary>
		public FileFramePair[] SelectThumbnailsFunc(ThumbnailView ataThumbs, Func<FileFramePair, bool> ThumbCompare, bool CompareValue, bool FileMode, bool SelectValue, Func<string, bool[]> MultiPageCompare = null)
		{
			FileFramePair[] ret = null;
			try {
				if ((!FileMode) && MultiPageCompare != null) {
					base.StartProgress(ataThumbs.Items.Count);
					// Multi-page mode evaluates only the first thumbnail's file and assumes ok has
					// one entry per thumbnail, in page order.
					base.FileBeingProcessed = ataThumbs.Items[0].FilePath;
					bool[] ok = MultiPageCompare(base.FileBeingProcessed);
					for (int i = 0; i < ataThumbs.Items.Count; i++) {
						if (base.CancelCurrentOp) break;
						if (ok[i]) ataThumbs.Items[i].Selected = SelectValue;
						base.CurrentProgress += 1;
					}
					ret = ThumbnailEdit.GetSelectedPages(ataThumbs);
				} else {
					base.StartProgress(ataThumbs.Items.Count);
					for (var j = 0; j < base.ProgressMax; j++) {
						if (base.CancelCurrentOp) break;
						base.CurrentProgress += 1;
						// In file mode frame 0 of each item's file is tested, in page mode the item's
						// own page, and items already at SelectValue are skipped without calling
						// ThumbCompare.
						if ((ataThumbs.Items[j].Selected != SelectValue) && (ThumbCompare(FileMode ? new FileFramePair(ataThumbs.Items[j].FilePath, 0) : (FileFramePair)ataThumbs.Items[j].Tag) == CompareValue)) {
							ataThumbs.Items[j].Selected = SelectValue;
						}
					}
					ret = ThumbnailEdit.GetSelectedPages(ataThumbs);
				}
				base.EndProgress();
				if (ret != null) {
					base.StatusMessage = string.Format("{0} pages selected", ret.Length);
				}
			} catch (Exception e) {
				HandleErr(e, false);
			}
			return ret;
		}
	}
}
