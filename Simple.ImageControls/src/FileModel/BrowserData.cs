/*
 * Holds the state and command handlers behind a window for browsing folders of images and
 * documents: the current folder, file and page, the two thumbnail panes, clipboard, undo, search,
 * scanning, OCR clicks, mouse modes, zoom, batch processing and annotation drawing. The host
 * supplies the viewer and thumbnail controls through public fields and SetImageEditor, then binds
 * to properties that raise PropertyChanged. Setting DisplayFolder lists files; setting DisplayFile
 * opens one through OpenImage and OpenPage; PageNumber moves within it. Long jobs run on STA
 * worker threads between StartTimer and StopTimer, which poll an editor module and post UI work
 * through ProgressDispatcher.
 */
using Atalasoft.Annotate;
using Atalasoft.Annotate.Pdf;
using Atalasoft.Annotate.Wpf;
using Atalasoft.Annotate.Wpf.Pdf;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Channels;
using Atalasoft.Imaging.ImageProcessing.Document;
using Atalasoft.Imaging.ImageProcessing.Transforms;
using Atalasoft.Imaging.Wpf;
using Atalasoft.Imaging.WinControls;
using Atalasoft.Utils.Geometry;
using Simple.BarcodeEdit;
using Simple.ControlLibrary;
using Simple.FileEditor;
using Simple.FileFunctions;
using Simple.ImageControls.FileModel;
using Simple.ImageControls.Properties;
using Simple.ImageEdit;
using Simple.OCREdit;
using Simple.ScanControls.TWAIN;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Drawing;
using System.Drawing.Printing;

namespace Simple.ImageControls.FileModel
{
	/// <summary>
	/// View model for the browser. Many members touch WPF controls, which is why worker threads
	/// post their UI work back through ProgressDispatcher.
	/// </summary>
	public class BrowserData : INotifyPropertyChanged
	{
		/// <summary>
		/// Raises PropertyChanged when anyone listens. Most setters pass a literal property name; a
		/// few use a Notify call that takes a lambda instead.
		/// </summary>
		private void NotifyPropertyChanged (string info)
		{
			if (PropertyChanged != null) {
				PropertyChanged (this, new PropertyChangedEventArgs (info));
			}
		}
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Each collection starts empty. ExtensionFilter is assigned its own default so that the
		/// setter also builds _ExtensionList; the default has no comma, so it is stored unchanged
		/// and splits into 14 patterns.
		/// </summary>
		public BrowserData ()
		{
			AppName = Reg32.GetOEMName ("SimpleView");
			CurrentFileList = new ObservableCollection<string> ();
			CurrentFileList.Clear ();
			FolderHistory = new ObservableCollection<string> ();
			FolderHistory.Clear ();
			FolderFavorites = new ObservableCollection<string> ();
			FolderFavorites.Clear ();
			SearchFavorites = new ObservableCollection<string> ();
			SearchFavorites.Clear ();
			ProcessProgress = 0;
			ExtensionFilter = _ExtensionFilter;
		}

		/// <summary>
		/// Chooses how folder thumbnails load: true loads them all at once, false only as they
		/// scroll into view. The value is kept even before the folder view is attached, and
		/// RefreshFileList reapplies it for folders of 50 files or fewer.
		/// </summary>
		public bool PreLoadFolder {
			get { return _PreLoadFolder; }
			set {
				_PreLoadFolder = value;
				if (ataThumbFolder != null) {
					if (value)
						ataThumbFolder.LoadMethod = ThumbLoadMethod.Immediate;
					else
						ataThumbFolder.LoadMethod = ThumbLoadMethod.EnsureVisible;
				}
			}
		}

		private bool _PreLoadPage = true;

		/// <summary>
		/// Same choice for the page thumbnails; OpenImage reapplies it each time a file is opened.
		/// </summary>
		public bool PreLoadPage {
			get { return _PreLoadPage; }
			set {
				_PreLoadPage = value;
				if (ataThumbPage != null) {
					if (value)
						ataThumbPage.LoadMethod = ThumbLoadMethod.Immediate;
					else
						ataThumbPage.LoadMethod = ThumbLoadMethod.EnsureVisible;
				}
			}
		}

		/// <summary>
		/// Semicolon-separated wildcard patterns used by the folder view and, once split into
		/// _ExtensionList, by RefreshFileList.
		/// </summary>
		private string _ExtensionFilter = "*.png;*.tif;*.tiff;*.jpg;*.jpeg;*.pcx;*.psd;*.tga;*.wbmp;*.wmf;*.emf;*.pcd;*.gif;*.pdf";
        private string _PrintFile = string.Empty;
        /// <summary>
        /// Path of the single undo copy in the temp folder, ending in .UNDO; empty until
        /// CreateUndoFile first runs.
        /// </summary>
        private string _UndoFile = string.Empty;
        /// <summary>
        /// Original path of the undo copy, which UndoLastOp and RedoLastOp write back to.
        /// </summary>
        private string _UndoRestoreFile = string.Empty;
        /// <summary>
        /// Redo copy, named like the undo copy but ending in .REDO; only UndoLastOp creates it.
        /// </summary>
        private string _RedoFile = string.Empty;
        private bool _UndoEnabled = true;
        /// <summary>
        /// Page size strings shown in the UI, computed in SetFileProperties from pixels and
        /// resolution.
        /// </summary>
        private string _PageWidth = "0";
        private string _PageHeight = "0";
        private string _PageCompression = string.Empty;

		/// <summary>
		/// A comma list becomes a pattern list: "PNG,tif" is lowercased to "png,tif", turned into
		/// "png;*.tif", then prefixed to "*.png;*.tif". A value without a comma is kept as given,
		/// case included. Either way _ExtensionList and the folder view are updated.
		/// </summary>
		public string ExtensionFilter {
			get { return _ExtensionFilter; }
			set {
				if (value.Contains (",")) {
					_ExtensionFilter = value.ToLower ().Replace (",", ";*.");
					if (!_ExtensionFilter.StartsWith ("*."))
						_ExtensionFilter = "*." + _ExtensionFilter;
				} else
					_ExtensionFilter = value;
				_ExtensionList = _ExtensionFilter.Split (';');
				if (ataThumbFolder != null)
					ataThumbFolder.ExtensionFilter = _ExtensionFilter;
			}
		}

		/// <summary>
		/// Forwards to the ribbon menu's flag. With no menu it reads false, so every feature
		/// guarded by FreeFeature shows the not-available message.
		/// </summary>
		public bool EnableAllFeatures {
			get { return (Menu != null && Menu.EnableAllFeatures); }
			set {
				if (Menu != null)
					Menu.EnableAllFeatures = value;
				PropertyChanged.Notify (() => EnableAllFeatures);
				}			
		}

		/// <summary>
		/// Created on first use from the annotation viewer, both thumbnail views and HandleErr as
		/// they are at that moment, so the controls should be assigned before anything touches this
		/// property.
		/// </summary>
		public AnnoEditor annoEdit {
			get {
				if (_annoEdit == null)
					_annoEdit = new AnnoEditor (ataAnno, ataThumbPage, ataThumbFolder, HandleErr);
				return _annoEdit;
			}
		}

		/// <summary>
		/// Created on first use; Exit disposes it only if it was created.
		/// </summary>
		public OCREditor imgOCR {
			get {
				if (_imgOCR == null)
					_imgOCR = new OCREditor ();
				return _imgOCR;
			}
		}

		/// <summary>
		/// Takes the annotation viewer, its inner image viewer and the dispatcher that background
		/// work posts through. Any exception, such as from a null argument, is swallowed and can
		/// leave the fields partly assigned.
		/// </summary>
		public void SetImageEditor (AtalaAnnotationViewer ataUIEditor)
		{
			try {
				ataAnno = ataUIEditor;
				ataViewer = ataUIEditor.ImageViewer;
				ProgressDispatcher = ataAnno.Dispatcher;
			} catch {
			}
		}

		/// <summary>
		/// Reports an exception: a dialog appears only when warn is true, but the status line
		/// always shows the message. An empty title becomes "Unexpected Error".
		/// </summary>
		public void HandleErr (Exception ex, bool warn, string title = "")
		{
			if (string.IsNullOrEmpty (title))
				title = "Unexpected Error";
			if (warn)
				Dialogs.MsgBox (ex.Message, title, true);
			StatusMessage = ex.Message;
		}

		/// <summary>
		/// Runs the action once on the UI dispatcher after DelayMS milliseconds; the infinite
		/// period keeps the timer from repeating. DelayTimer holds the timer so it stays referenced
		/// until it fires, and a later call replaces that reference.
		/// </summary>
		public void DelayedRun (Action FunctionToRun, int DelayMS)
		{
			DelayTimer = new Timer (obj => {
				ProgressDispatcher.BeginInvoke (FunctionToRun);
			}, null, DelayMS, Timeout.Infinite);
		}

        /// <summary>
        /// Controls supplied by the host and used throughout; ataViewer is the image viewer inside
        /// ataAnno.
        /// </summary>
        public AtalaAnnotationViewer ataAnno;
        public AtalaImageViewer ataViewer;
        public ThumbnailView ataThumbPage;
		public FolderThumbnailView ataThumbFolder;
        private bool _PreLoadFolder;
		private string[] _ExtensionList;
		/// <summary>
		/// Pages found by the auto-select functions. When set in page mode, ExportSpawn and
		/// ExportSelectedFiles export these frames instead of the thumbnail selection;
		/// ClearSelectButtons resets it to null.
		/// </summary>
		public FileFramePair[] SelectedPages;
		public string AppName;
		private AnnoEditor _annoEdit;
		private OCREditor _imgOCR;
		public ImageEditor imgEdit;
		public RibbonMenu Menu;
		public FolderBrowser FolderTree;
		Timer DelayTimer;
		/// <summary>
		/// Polls UpdateStatus while a background job runs; StartTimerInvoke creates it and
		/// StopTimer disposes it.
		/// </summary>
		Timer StatusTimer;
		/// <summary>
		/// Times the job for the summary that StopTimerInvoke writes.
		/// </summary>
		Stopwatch ProcessClock = new Stopwatch();

		/// <summary>
		/// Whole-pixel bounds of the last selection rectangle, stored by ataAnno_SelectionChanged
		/// before SelectionRectDrawn is raised so its handlers can read them; fractions are
		/// truncated.
		/// </summary>
		public int SelWidth;
		public int SelHeight;
		public int SelX;
		public int SelY;

		/// <summary>
		/// Handles a drawn selection once per mouse gesture: _lastSelHandled is set here and
		/// cleared in ataAnno_MouseUp, so later SelectionChanged events during the same drag do
		/// nothing once one has passed SelectionDrawn. Without a SelectionRectDrawn subscriber the
		/// method does nothing at all, not even the PDF text copy. CopyText calls it with null
		/// arguments.
		/// </summary>
		public void ataAnno_SelectionChanged (object sender, SelectionMouseToolChangedEventArgs e)
		{
			if (SelectionRectDrawn == null)
				return;
			if (!_lastSelHandled && SelectionDrawn ()) {
				_lastSelHandled = true;
				Rect r = ataViewer.MouseTool.Bounds;
				SelX = (int)r.X;
				SelY = (int)r.Y;
				SelWidth = (int)r.Width;
				SelHeight = (int)r.Height;

				// On a PDF page with a text layer, OCR click mode reads the text under the
				// rectangle from the PDF itself, and CopyText (sender null) copies it to the
				// clipboard. The page index is zero-based, hence _PageNumber -
				// 1. The status shows at most 35 characters, with line breaks flattened to spaces.
				if (_NativePDFPage) {
					if (OCRClickMode || sender == null) {
						string pdfResult = annoEdit.GetPDFTextRect (_DisplayFile, _PageNumber - 1, r, ataViewer.Image.Resolution);
						if (pdfResult.Length > 0) {
							StatusMessage = pdfResult.Replace (System.Environment.NewLine, " ");
							StatusMessage = StatusMessage.Substring (0, Math.Min (StatusMessage.Length, 35));
							if (!OCRClickMode) {
								StatusMessage = StatusMessage + " copied to clipboard";
								System.Windows.Clipboard.SetText (pdfResult);
							} else {
								OCRClickDone (pdfResult);
							}
						} else
							StatusMessage = "No text in selection";
					} else
						SelectionRectDrawn ();
				} else {
					// Images, and PDF pages in plain selection mode, hand the stored rectangle to
					// the SelectionRectDrawn subscribers.
					SelectionRectDrawn ();

					// In OCR click mode a new selection tool, wired to this same handler, replaces
					// the current one after each rectangle.
					if (OCRClickMode) {
						SelectionMouseTool t = new SelectionMouseTool ();
						t.SelectionChanged += new EventHandler<SelectionMouseToolChangedEventArgs> (ataAnno_SelectionChanged);
						ataViewer.MouseTool = t;
					}

				}
			}
		}

		/// <summary>
		/// Ends a gesture so the next selection is handled again. In OCR click mode a click that
		/// drew no rectangle looks up the word under it, but only when the element directly under
		/// the mouse has the image viewer's type, found by its type name; holding left Shift adds
		/// the word to the text collected so far.
		/// </summary>
		public void ataAnno_MouseUp (object sender, MouseButtonEventArgs e)
		{
			_lastSelHandled = false;
			if (!SelectionDrawn() && OCRClickMode) {
				UIElement u = (UIElement)e.MouseDevice.DirectlyOver;
				System.Type t = u.GetType();
				if (t.ToString().Contains("AtalaImageViewer")) {
					System.Windows.Point p = AtaFunctions.GetImageCoordinates(e, this.ataAnno.ImageViewer);
					OCRClick((int)p.X, (int)p.Y, Keyboard.IsKeyDown(Key.LeftShift));
				}
			}
		}

		/// <summary>
		/// Turned off by ProcessingInBackground while a job runs and back on when it ends.
		/// </summary>
		private bool _SelectionButtonEnabled = true;
		public bool SelectionButtonEnabled {
			get { return _SelectionButtonEnabled; }
			set {
				_SelectionButtonEnabled = value;
				NotifyPropertyChanged ("SelectionButtonEnabled");
			}
		}

		/// <summary>
		/// Set when a selection has been handled and cleared on mouse up; see
		/// ataAnno_SelectionChanged.
		/// </summary>
		private bool _lastSelHandled;

		private int _PrintMax;

		/// <summary>
		/// Set by Cut and Copy and read when pasting: true moves files, or removes the original
		/// pages, instead of copying.
		/// </summary>
		private bool _CutNotCopy;

		/// <summary>
		/// The page selection last put on the clipboard and the DataObject carrying it; PastePages
		/// accepts the clipboard only while it still holds this same object.
		/// </summary>
		public PageSelection pagesSelected;
		private DataObject pageData;
		private int _PageResolutionX;
		private int _PageResolutionY;
		private int _ColorBitsPerPixel;
		private int _PixelWidth;
		private int _PixelHeight;

		/// <summary>
		/// In file mode every page of each selected file is printed, otherwise the selected pages
		/// of the current file. The dialog's page range is turned off, pages shrink to fit, and the
		/// chosen queue's full name becomes the printer name. The image collection and print
		/// document are disposed whether the dialog is confirmed or cancelled.
		/// </summary>
		public void PrintCommand (object target, ExecutedRoutedEventArgs e)
		{
			try {
				string prompt;
				ThumbnailView t = null;
				if (_OpOnFiles)
					prompt = "All pages in each selected file";
				else
					prompt = "All selected pages in the current file";
				if (Dialogs.MsgBoxYesNo (prompt + " will be printed. Continue?", "Print Documents")) {
					StatusMessage = "Loading Pages to Print";
					if (_OpOnFiles)
						t = ataThumbFolder;
					else
						t = ataThumbPage;
					using (ImageCollection imageCol = ThumbnailEdit.SelectedPagesToCollection (t, _OpOnFiles)) {
						using (ImagePrintDocument ipd = new ImagePrintDocument(imageCol)) {
							PrintDialog pd = new PrintDialog();
							pd.UserPageRangeEnabled = false;
							StatusMessage = "";
							if (pd.ShowDialog().Value) {
								ipd.ScaleMode = PrintScaleMode.ShrinkToFit;
								_PrintMax = pd.PageRange.PageTo;
								ipd.PrinterSettings.PrinterName = pd.PrintQueue.FullName;
								ipd.Print ();
							}
						}
					}
				}
			} catch (Exception ex) {
				HandleErr (ex, true, "");
			}
		}

		/// <summary>
		/// Saves only when annotations or the page order changed; see Save.
		/// </summary>
		public void SaveCommand (object target, ExecutedRoutedEventArgs e)
		{
			Save(false, false);
		}

		/// <summary>
		/// Hands the current file to the program the system associates with it.
		/// </summary>
		public void OpenCommand (object target, ExecutedRoutedEventArgs e)
		{
			OpenImageInDefaultApp (_DisplayFile);
		}

		/// <summary>
		/// With both arguments null the close skips the background-work warning and the save
		/// prompt. Once past the prompts, favorites and view settings are saved, scanning is
		/// closed, the OCR editor is disposed if created, the undo, redo and temp files are
		/// deleted, and the application shuts down even if one of those steps throws.
		/// </summary>
		public void Exit (object target, ExecutedRoutedEventArgs e)
		{
			try {
				if (target != null || e != null) {
					if (ProcessingInBackground) {
						if (Dialogs.MsgBoxYesNo ("Please wait for processing to complete before closing the program. Failing to do so could result in loss of files! Are you sure?", "Processing in Progress"))
							return;					
					}
					SavePrompt ();
				}
				SaveFavorites ();
				ScanClose ();
				if (_imgOCR != null)
					imgOCR.Dispose ();
				if (File.Exists (_UndoFile))
					File.Delete (_UndoFile);
				if (File.Exists (_RedoFile))
					File.Delete (_RedoFile);
				if (File.Exists (_tempFilePath))
					File.Delete (_tempFilePath);
			} catch (Exception x) {
				HandleErr (x, true, "Viewer Shutdown");				
			}
			if (Application.Current != null)
				Application.Current.Shutdown ();
		}

		/// <summary>
		/// Looks for "&lt;AppName&gt; Help.chm" beside the executing assembly and opens it with its
		/// associated program; a missing file does nothing.
		/// </summary>
		public void HelpCommand (object target, ExecutedRoutedEventArgs e)
		{
			try {
				string helpfile = System.IO.Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location) + "\\" + AppName + " Help.chm";
				if (File.Exists (helpfile))
					System.Diagnostics.Process.Start (helpfile);
			} catch (Exception ex) {
				HandleErr (ex, true, "Cannot Open Help File");				
			}
		}

		public void ImageDisplayCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (ImageDisplayed ())
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		/// <summary>
		/// Save is offered only while an image is shown and an annotation or page-order change is
		/// pending.
		/// </summary>
		public void SaveCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (ImageDisplayed () && (_annotationChanged || _PageOrderChanged))
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		/// <summary>
		/// Delete is blocked while scanning; otherwise a loaded image, or a current file that
		/// exists but failed to show, enables it.
		/// </summary>
		public void DeleteCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (_scanning)
				e.CanExecute = false;
			else if (ImageDisplayed ())
				e.CanExecute = true;
			else if (File.Exists (_DisplayFile))
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		/// <summary>
		/// Acts on files in file mode and on pages in page mode.
		/// </summary>
		public void DeleteCommand (object target, ExecutedRoutedEventArgs e)
		{
			DeleteSelected (!OpOnPages, false);
		}

		/// <summary>
		/// Each read of these command properties builds a new SimpleCommand; its lambdas read the
		/// live fields when they run.
		/// </summary>
		public ICommand DeleteFilesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1, true),
					ExecuteDelegate = x => DeleteSelected (true, false)
				};
			}
		}

		public ICommand DeletePagesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1, false),
					ExecuteDelegate = x => DeleteSelected (false, false)
				};
			}
		}

		/// <summary>
		/// Offers a save dialog limited to the current extension, such as "PDF files|*.pdf". When a
		/// different path is picked, pending changes are prompted for, the viewer and thumbnails
		/// are cleared and DisplayFile is blanked before the move, then the new path is opened. Any
		/// failure is swallowed without a message.
		/// </summary>
		private void RenameFile ()
		{
			try {
				string ext = FileTypes.GetFileExtension (_DisplayFile);
				string newFile = Dialogs.SaveDialog (_DisplayFile, ext.ToUpper () + " files|*." + ext, "." + ext);
				if (!string.IsNullOrEmpty (newFile)) {
					if (newFile != _DisplayFile) {
						ClearImage (true, true);
						string oldfile = _DisplayFile;
						DisplayFile = "";
						Files.Move (oldfile, newFile, true, false, false);
						DisplayFile = newFile;
					}
				}
			} catch {
			}
		}

		public ICommand RenameCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1),
					ExecuteDelegate = x => RenameFile ()
				};
			}
		}

		/// <summary>
		/// Attaches the selected folder files, or the current file when none is selected, through
		/// MAPIMail.
		/// </summary>
		public ICommand EMailCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1, true),
					ExecuteDelegate = x => {
						try {
							string[] list = ThumbnailEdit.GetSelectedFiles (ataThumbFolder);
							if (list.Length == 0)
								list = new string[] { _DisplayFile };
							MAPIMail.EmailFiles (list, "", "See Attached Documents", "");			
						} catch (Exception ex) {
							HandleErr (ex, true);				
						}
					}
				};
			}
		}

		/// <summary>
		/// Writes the selected pages, overwriting, to a file of the same name in the temp folder,
		/// attaches it to a mail dialog and deletes it after the dialog returns.
		/// </summary>
		public ICommand EMailPagesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1),
					ExecuteDelegate = x => {
						try {
							string file = _tempFolderPath + "\\" + Files.GetFileName (_DisplayFile);
							ExportSelectedPages (file, true, false);
							List<MailAttachment> attachments = new List<MailAttachment> ();
							MailAttachment attachment = new MailAttachment (file);
							attachments.Add (attachment);
							MailMessage mailMessage = new MailMessage ("See Attached Document", "", attachments);
							mailMessage.ShowDialog ();
							File.Delete(file);
						} catch (Exception ex) {
							HandleErr (ex, true);				
						}
					}
				};
			}
		}

		public ICommand ClearSelectionCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => true,
					ExecuteDelegate = x => ClearSelectButtons ()
				};
			}
		}

		public void CommandAlwaysEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		///<summary>Copies selected files from ThumbnailView to the Clipboard</summary>
		public void CopyFiles (string path, bool cut = false)
		{
			// A non-empty path puts only that file on the clipboard; otherwise every selected
			// folder thumbnail goes there as a file drop list. _CutNotCopy records whether the
			// later paste should move the files.
			try {
				if (ataThumbFolder != null
					&& ataThumbFolder.SelectedItems.Count > 0
					|| !string.IsNullOrEmpty (path)) {
					StringCollection files = new StringCollection ();
					if (path.Length > 0)
						files.Add (path);
					else
						for (int i = 0; i < ataThumbFolder.SelectedItems.Count; i++)
								files.Add (ataThumbFolder.SelectedItems [i].FilePath);
					Clipboard.SetFileDropList (files);
					_CutNotCopy = cut;
					if (_CutNotCopy)
						StatusMessage = ataThumbFolder.SelectedItems.Count.ToString () + " files cut to Clipboard.";
					else
						StatusMessage = ataThumbFolder.SelectedItems.Count.ToString () + " files copied to Clipboard.";
				}
			} catch (Exception ex) {
				HandleErr (ex, true, "");				
			}
		}

		/// <summary>
		/// Puts the selected page thumbnails on the clipboard as a PageSelection in a custom format
		/// named after that type. The caller sets the cut flag beforehand, and pageData is kept so
		/// that paste can check the clipboard is still current.
		/// </summary>
		private void CopyPages ()
		{
			try {
				if (ataThumbPage != null && ataThumbPage.SelectedItems.Count > 0) {
					pagesSelected = new PageSelection (ThumbnailEdit.GetSelectedPages (ataThumbPage));
					pageData = new DataObject (DataFormats.GetDataFormat (typeof(PageSelection).FullName));
					pageData.SetData (typeof(PageSelection).FullName, pagesSelected);
					Clipboard.SetDataObject (pageData);
					if (_CutNotCopy)
						StatusMessage = pagesSelected.Items.Count.ToString () + " pages cut to Clipboard.";
					else
						StatusMessage = pagesSelected.Items.Count.ToString () + " pages copied to Clipboard.";
				}
			} catch {
			}
		}

		/// <summary>
		/// Pastes only while the clipboard still holds the DataObject this instance set. The pages
		/// are appended into the current file by ExportSelectedPages without overwriting, with
		/// originals removed after a cut; the file is then reloaded and pageData dropped, so
		/// PasteCommand will not paste the same pages again.
		/// </summary>
		private void PastePages ()
		{
			try {
				if (ataThumbPage != null
					&& !string.IsNullOrEmpty (_DisplayFile)
					&& Clipboard.IsCurrent (pageData)) {
					pageData = (DataObject)Clipboard.GetDataObject ();
					if (pageData.GetDataPresent (typeof(PageSelection).FullName)) {
						using (new WaitCursor ()) {
							pagesSelected = pageData.GetData (typeof(PageSelection).FullName) as PageSelection;
							ExportSelectedPages (_DisplayFile, false, _CutNotCopy, pagesSelected);
							RefreshFile ();
							pageData = null;
							StatusMessage = pagesSelected.Items.Count.ToString () + " pages pasted from Clipboard.";
						}
					}
				}
			} catch {
			}
		}

		/// <summary>
		/// Copies, or after a cut moves, each file or folder on the clipboard into PasteFolder. A
		/// folder whose path is contained in the destination path is refused, and an existing
		/// folder of the same name is reported and skipped. For an existing file, Cancel stops the
		/// whole paste, No keeps both by giving the pasted file a unique name, and Yes replaces it
		/// unless source and destination are the same path.
		/// </summary>
		public void PasteFolder (String PasteFolder)
		{
			string newFile;
			bool? response;
			try {
				using (new WaitCursor()) {
					if (PasteFolder.Length > 0 && Clipboard.ContainsFileDropList ()) {
						StringCollection files = Clipboard.GetFileDropList ();
						foreach (string n in files) {
							if (Folders.IsFolder (n)) {
								if (!PasteFolder.Contains(n)) {
									DirectoryInfo d = new DirectoryInfo(n);
									newFile = PasteFolder + "\\" + d.Name;
									if (Directory.Exists(newFile)) {
										Dialogs.MsgBox("Folder already exists!", "", false);
									} else if (_CutNotCopy)
											d.MoveTo (newFile);
									else 
										Folders.FolderCopy (n, newFile, true, false);
								} else {
									Dialogs.MsgBox ("Cannot move folder to a subfolder of itself!");
								}
							} else {
								FileInfo f = new FileInfo (n);
								newFile = PasteFolder + "\\" + f.Name;
								if (File.Exists (newFile)) {
									response = Dialogs.MsgBoxYesNoCancel ("File exists! Replace " + f.Name + "?", "Replace Existing File?");
									if (response == null) {
										// Entries handled before the cancel stay pasted, and after
										// a cut the clipboard keeps its list.
										return; // cancelled operation;
									} else if (response == false) {
										if (_CutNotCopy)
											f.MoveTo (Files.UniqueFile(newFile));
										else
											f.CopyTo (Files.UniqueFile(newFile));
										continue;
									} else if (response == true) {
										if (f.FullName == newFile) {
											StatusMessage = "Source file is the same as destination!";
											continue;
										} else {
											if (_CutNotCopy) {
												File.Delete(newFile);
												f.MoveTo (newFile);
											} else
												f.CopyTo (newFile, true);
											continue;
										}
									}
								} else {
									if (_CutNotCopy) {
										f.MoveTo (newFile);
									} else {
										f.CopyTo (newFile);
									}
								}								
							}
						}
						if (_CutNotCopy)
							Clipboard.Clear ();
						// The count covers every clipboard entry, folders and skipped entries
						// included.
						StatusMessage = files.Count.ToString () + " files pasted to " + PasteFolder;
					}
				}
			} catch (Exception ex) {
				HandleErr (ex, true);				
			}
		}

		/// <summary>
		/// Crops the current image to the selection tool's bounds, truncated to whole pixels, and
		/// copies the cropped image to the clipboard for the foreground window.
		/// </summary>
		private void CopyRegion ()
		{
			try {
				Rect r = ataViewer.MouseTool.Bounds;
				Atalasoft.Imaging.ImageProcessing.CropCommand c = new Atalasoft.Imaging.ImageProcessing.CropCommand (new System.Drawing.Rectangle ((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height));
				AtalaImage ai = c.Apply (ataViewer.Image).Image;
				ai.CopyToClipboard (ApplicationInfo.GetForegroundWindow ());
				StatusMessage = "Selected region copied to Clipboard.";
			} catch (Exception ex) {
				HandleErr (ex, true);				
			}
		}

		public delegate void StartEventHandler (string EventText);

		public event StartEventHandler StartEvent;

		public delegate void FinishEventHandler (string EventText);

		public event FinishEventHandler FinishEvent;

		public delegate void FileListUpdatedHandler ();

		/// <summary>
		/// Raised after files are deleted so the host can reload its list.
		/// </summary>
		public event FileListUpdatedHandler FileListUpdated;

		public delegate void SelectionRectDrawnHandler ();

		/// <summary>
		/// Raised when a selection rectangle is complete; ataAnno_SelectionChanged does nothing
		/// unless this has a subscriber.
		/// </summary>
		public event SelectionRectDrawnHandler SelectionRectDrawn;

        public delegate void OCRClickHandler (string Result);

		/// <summary>
		/// Raised with the text collected by OCR clicks, or with PDF text read under a rectangle in
		/// OCR click mode.
		/// </summary>
		public event OCRClickHandler OCRClickDone;

        /// <summary>
        /// Raised with the new path after DisplayFile opens a file.
        /// </summary>
        public event FileChangedHandler FileChanged;

        public delegate void FileChangedHandler (string NewFile);

        /// <summary>
        /// Raised with the new page number after the PageNumber setter opens another page.
        /// </summary>
        public event PageChangedHandler PageChanged;

        public delegate void PageChangedHandler (int NewPage);

		/// <summary>
		/// Reuses the selection handler with a null sender, which on a PDF text page copies the
		/// text under the rectangle to the clipboard.
		/// </summary>
		private void CopyText ()
		{
			if (SelectionDrawn()) {
				ataAnno_SelectionChanged (null, null);
			}
		}

		/// <summary>
		/// Picks one target in order: a drawn region, then selected annotations, then selected
		/// pages in page mode, then the selected files.
		/// </summary>
		public void CopyCommand (object target, ExecutedRoutedEventArgs e)
		{
			_CutNotCopy = false;
			if (SelectionDrawn()) {
				CopyRegion ();
			} else if (ataAnno.Annotations.SelectedAnnotations.Count > 0) {
				ataAnno.Annotations.Copy ();
				StatusMessage = "Annotations copied to Clipboard.";
			} else if (ataThumbPage.SelectedItems.Count > 0 && _OpOnPages) {
				CopyPages ();
			} else {
				CopyFiles (String.Empty);
			}
		}

		/// <summary>
		/// Enabled for PDF files only, since the text is read from the PDF's own text layer.
		/// </summary>
		public ICommand CopyTextCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileTypes.IsInType (_DisplayFile, "pdf"),
					ExecuteDelegate = x => CopyText ()
				};
			}
		}

		public ICommand CopyRegionCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => SelectionDrawn (),
					ExecuteDelegate = x => CopyRegion ()
				};
			}
		}

		public ICommand CopyFilesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ataThumbFolder != null && ataThumbFolder.SelectedItems.Count > 0,
					ExecuteDelegate = x => CopyFiles (String.Empty)
				};
			}
		}

		public ICommand CopyPagesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ataThumbPage != null && ataThumbPage.SelectedItems.Count > 0,
					ExecuteDelegate = x => CopyPages ()
				};
			}
		}

		/// <summary>
		/// Like Copy but without the region step; pages and files are only marked for moving here,
		/// and the move happens when pasting.
		/// </summary>
		public void CutCommand (object target, ExecutedRoutedEventArgs e)
		{
			_CutNotCopy = true;
			if (ataAnno.Annotations.SelectedAnnotations.Count > 0) {
				ataAnno.Annotations.Cut ();
			} else if (ataThumbPage.SelectedItems.Count > 0 && _OpOnPages) {
				CopyPages ();
			} else {
				CopyFiles (String.Empty, true);
			}
		}

		/// <summary>
		/// Pastes annotations first, then pages this instance placed on the clipboard, then files
		/// into the current folder.
		/// </summary>
		public void PasteCommand (object target, ExecutedRoutedEventArgs e)
		{
			if (ataAnno.Annotations.CanPaste)
				ataAnno.Annotations.Paste ();
			else if (pageData != null && Clipboard.IsCurrent (pageData))
				PastePages ();
			else	
				PasteFolder (_DisplayFolder);
		}

		/// <summary>
		/// Mirrors CopyCommand's targets, except that the file case also requires file mode.
		/// </summary>
		public void CopyCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (ataThumbFolder != null && ataThumbFolder.SelectedItems.Count > 0 && _OpOnFiles)
				e.CanExecute = true;
			else if (ataThumbPage != null && ataThumbPage.SelectedItems.Count > 0 && _OpOnPages)
				e.CanExecute = true;
			else if (ataAnno.Annotations.SelectedAnnotations.Count > 0)
				e.CanExecute = true;
			else if (SelectionDrawn ())
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		/// <summary>
		/// Clipboard access can throw, for example while another program holds the clipboard; any
		/// failure just disables Paste.
		/// </summary>
		public void PasteCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			try {
				if (_DisplayFolder != string.Empty && Clipboard.ContainsFileDropList ())
					e.CanExecute = true;
				else if (pageData != null && Clipboard.IsCurrent (pageData))
					e.CanExecute = true;
				else if (ataAnno.Annotations.CanPaste)
					e.CanExecute = true;
				else
					e.CanExecute = false;
			} catch {
				e.CanExecute = false;
			}
		}

		///<summary>Copies or moves (delete originals) selected files to selected destination folder</summary>
		public void DropFiles (string[] fileList, bool Move, string AppendPath, string DestFolder)
		{			
			FileInfo f;
			string destFile;
			// toAll makes the append-or-replace question appear once, at the first name clash, and
			// its answer applies to every later clash in the same drop.
			bool toAll = false;
			bool? AppendReplace = false;
			if (AppendPath.Length == 0) {	// copy or move all files to specified folder
				foreach (string n in fileList) {
					try {
						f = new FileInfo (n);
						destFile = DestFolder + "\\" + f.Name;
						
						// appends -1, etc if destination is the same as the drop folder
						if (n == destFile && !Move) {
							destFile = Files.UniqueFile (destFile, 4, "-", true);
						}
						// Moving a file onto itself is skipped.
						if ((n == destFile) && Move) {
							continue;
						} else {
							if (File.Exists (destFile)) {
								if (!toAll) {
									toAll = true;
									AppendReplace = Dialogs.MsgBoxYesNoCancel ("Append to existing file(s)? Select no to replace existing files.\n\nFile Exists: " + destFile, "Append or Replace Files");
									if (AppendReplace == null)
										return; // cancelled operation;
								}
								// Yes appends the pages to the existing multi-page file and, after
								// a move, deletes the source.
								if (AppendReplace.Value) {
									if (FileTypes.IsMultiPage (destFile)) {
										annoEdit.AppendFiles (n, destFile);
										if (Move)
											f.Delete ();
									} else {	// source file destination file type does not support multiple pages
										destFile = Files.UniqueFile (destFile);
										if (Move) {
											Files.Move (n, destFile, true, false, false);
										} else {
											File.Copy (n, destFile, true);	
										}
									}
								} else {
									// No replaces: the existing file is deleted first because
									// FileInfo.MoveTo does not overwrite.
									File.Delete (destFile);
									if (Move)
										f.MoveTo (destFile);
									else
										f.CopyTo (destFile, true);
								}
							} else {
								if (Move)
									f.MoveTo (destFile);
								else
									f.CopyTo (destFile, true);
							}
						}	
					} catch (Exception ex) {
						HandleErr (ex, true, "Cannot Copy File");
					}
				}
			} else {	// append all files to single output file
				// only supports input files that are multi-page 
				foreach (string n in fileList) {
					// The first file that cannot be appended stops the loop; files appended before
					// it stay appended, and after a move each appended source is deleted.
					if (annoEdit.AppendFiles (n, AppendPath)) {
						if (Move)
							Files.Delete (n, false, false, 2000);
					} else {
						StatusMessage = "Error reading file: " + Files.GetFileName (n) + ". Please repair this file and try again.";
						break;
					}
				}
			}
		}

        /// <summary>
        /// When false, CreateUndoFile does nothing, so an earlier undo copy, if any, stays as it
        /// was.
        /// </summary>
        public bool UndoEnabled {
			get { return _UndoEnabled; }
			set {
			    if (value != _UndoEnabled) {
                    _UndoEnabled = value;
			        NotifyPropertyChanged("UndoEnabled");
			    }
			}
		}

		/// <summary>
		/// Keeps one level of undo: the previous undo copy is deleted, the file is copied into the
		/// temp folder as "&lt;name&gt;.UNDO", and its path becomes the restore target. For a.pdf
		/// the copy is a.pdf.UNDO. A missing file changes nothing, and copy failures are swallowed.
		/// </summary>
		private void CreateUndoFile (string FilePath)
		{
			if (UndoEnabled) {
				try {
					if (File.Exists(FilePath)) {
						if (File.Exists (_UndoFile))
							File.Delete (_UndoFile);
						_UndoFile = _tempFolderPath + "\\" + Files.GetFileName (FilePath) + ".UNDO";
						if (File.Exists (_UndoFile))
							File.Delete (_UndoFile);
						File.Copy (FilePath, _UndoFile);
						_UndoRestoreFile = FilePath;
					}				
				} catch {
				}
			}
		}

		/// <summary>
		/// Swaps the undo copy back in: the current file moves to the .REDO name beside the undo
		/// copy, then the .UNDO copy moves to the original path. Because both are moves, the undo
		/// copy is gone afterwards, so Undo disables itself and Redo becomes available. The file is
		/// reopened through DisplayFile, or directly when it is already the displayed file.
		/// </summary>
		private void UndoLastOp ()
		{
		    try {
                ClearImage(false, true);
                Files.WaitForFileInUse(_UndoRestoreFile);

                if (File.Exists(_RedoFile))
                    File.Delete(_RedoFile);
                // For a.pdf.UNDO this gives a.pdf.REDO in the same temp folder.
                _RedoFile = _UndoFile.Replace(".UNDO", ".REDO");
                
                if (File.Exists(_UndoRestoreFile)) {
                    Files.Move(_UndoRestoreFile, _RedoFile, true, false, false);
                }
                Files.Move(_UndoFile, _UndoRestoreFile, true, false, false);

                if (DisplayFile != _UndoRestoreFile)
                    DisplayFile = _UndoRestoreFile;
                else
                    OpenImage(_UndoRestoreFile);
		    }
            catch (Exception ex) {
                this.HandleErr(ex, true);
		    }
	    }

	    /// <summary>
	    /// Saves the current file as a fresh undo copy, moves the redo copy over it and reopens it;
	    /// the redo copy is consumed, so one redo follows each undo.
	    /// </summary>
	    private void RedoLastOp() {
            try {
                this.CreateUndoFile(_UndoRestoreFile);
                Files.Move(_RedoFile, _UndoRestoreFile, true, false, false);
                OpenImage(_UndoRestoreFile);
            } catch (Exception ex) {
                this.HandleErr(ex, true);
            }
	    }

		/// <summary>
		/// Undo and Redo availability follow the presence of the copies on disk, not any in-memory
		/// history.
		/// </summary>
		public void UndoCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (File.Exists (_UndoFile))
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		public void RedoCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (File.Exists (_RedoFile))
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		public void UndoCommand (object target, ExecutedRoutedEventArgs e)
		{
			UndoLastOp ();
		}

		public void RedoCommand (object target, ExecutedRoutedEventArgs e)
		{
			RedoLastOp();
		}

		/// <summary>
		/// Fills the page information properties from the loaded image. TIFF pages read their
		/// Compression tag for the current zero-based page and map the standard tag values to
		/// labels, any other value showing "Unknown"; other formats get a label by file type, and
		/// PDFs report whether the page has text.
		/// </summary>
		private void SetFileProperties (AtalaFileStream afs = null)
		{
			try {
				if (ataViewer.Image != null) {
					PageResolutionX = (int)ataViewer.Image.Resolution.X;
					PageResolutionY = (int)ataViewer.Image.Resolution.Y;
					ColorBitsPerPixel = ataViewer.Image.ColorDepth;
					PixelHeight = ataViewer.Image.Height;
					PixelWidth = ataViewer.Image.Width;
					if (_DisplayFileType == FileTypes.DocFileTypes.TIFF) {
						ushort compression = (ushort)TiffDecoder.GetTiffTag (TiffTagId.Compression, _DisplayFile, _PageNumber - 1).Data;
						switch (compression) {
							case 1:
								PageCompression = "None";
								break;
							case 2:
								PageCompression = "RLE";
								break;
							case 3:
								PageCompression = "Group 3";
								break;
							case 4:
								PageCompression = "Group 4";
								break;
							case 5:
								PageCompression = "LZW";
								break;
							case 6:
								PageCompression = "JPEG 6.0";
								break;
							case 7:
								PageCompression = "JPEG";
								break;
							case 32773:
								PageCompression = "MAC RLE";
								break;
							case 32946:
								PageCompression = "DEFLATE";
								break;
							default:
								PageCompression = "Unknown";
								break;
						}				
					} else {
						if (_DisplayFileType == FileTypes.DocFileTypes.JPG)
							PageCompression = "JPEG";
						else if (_DisplayFileType == FileTypes.DocFileTypes.GIF)
							PageCompression = "LZW";
						else if (_DisplayFileType == FileTypes.DocFileTypes.PNG)
							PageCompression = "RLE";
						else if (_DisplayFileType == FileTypes.DocFileTypes.BMP)
							PageCompression = "None";
						else if (PdfDisplayed ()) {
							if (_NativePDFPage)
								PageCompression = "PDF Text";
							else
								PageCompression = "PDF Image";
							// A 32-bit PDF rendering is replaced by the depth that
							// ActualColorDepth finds in the image.
							if (ColorBitsPerPixel == 32)
								ColorBitsPerPixel = AtaFunctions.ActualColorDepth (ataViewer.Image);
						} else
							PageCompression = "Unknown";
					}
					// Page size is pixels divided by the stored resolution: 2550 pixels at 300
					// gives 8.5, shown as "8.5", and the "#.##" format drops trailing zeros, so
					// 3300 at 300 shows "11".
					double h = (double)_PixelHeight / _PageResolutionY;
					double w = (double)_PixelWidth / _PageResolutionX;
					PageHeight = h.ToString ("#.##");
					PageWidth = w.ToString ("#.##");
				}
			} catch (Exception ex) {
				HandleErr (ex, false, "");
			}
		}

		/// <summary>
		/// The incoming value is compared before conversion and stored after
		/// ThumbnailEdit.ConvertRes. The Resample200 and Resample300 commands set it before
		/// resampling, and ProcessCommand passes it to the editor.
		/// </summary>
		public int PageResolutionX {
			get { return _PageResolutionX; }
			set {
				if (value != _PageResolutionX) {
					_PageResolutionX = ThumbnailEdit.ConvertRes (value);
					NotifyPropertyChanged ("PageResolutionX");
				}
			}
		}

		public int PageResolutionY {
			get { return _PageResolutionY; }
			set {
				if (value != _PageResolutionY) {
					_PageResolutionY = ThumbnailEdit.ConvertRes (value);
					NotifyPropertyChanged ("PageResolutionY");
				}
			}
		}

		public int ColorBitsPerPixel {
			get { return _ColorBitsPerPixel; }
			set {
				if (value != _ColorBitsPerPixel) {
					_ColorBitsPerPixel = value;
					NotifyPropertyChanged ("ColorBitsPerPixel");
				}
			}
		}

		public int PixelWidth {
			get { return _PixelWidth; }
			set {
				if (value != _PixelWidth) {
					_PixelWidth = value;
					NotifyPropertyChanged ("PixelWidth");
				}
			}
		}
		public int PixelHeight {
			get { return _PixelHeight; }
			set {
				if (value != _PixelHeight) {
					_PixelHeight = value;
					NotifyPropertyChanged ("PixelHeight");
				}
			}
		}

		public string PageWidth {
			get { return _PageWidth; }
			set {
				if (value != _PageWidth) {
					_PageWidth = value;
					NotifyPropertyChanged ("PageWidth");
				}
			}
		}

		public string PageHeight {
			get { return _PageHeight; }
			set {
				if (value != _PageHeight) {
					_PageHeight = value;
					NotifyPropertyChanged ("PageHeight");
				}
			}
		}

		public string PageCompression {
			get { return _PageCompression; }
			set {
				if (value != _PageCompression) {
					_PageCompression = value;
					NotifyPropertyChanged ("PageCompression");
				}
			}
		}

	
	    /// <summary>
	    /// Shows the not-available message naming the feature; every caller returns right after it.
	    /// </summary>
	    private void FreeFeature (string FeatureName)
        {
			Dialogs.MsgBox (string.Format ("This feature is not available in the free version. Please purchase a license to use {0}.", FeatureName), "Feature Not Available", false);
		}

		/// <summary>
		/// Several checks read this field directly; the scan cancel callback clears it without
		/// raising the change event.
		/// </summary>
		private bool _ProcessingInBackground;
		/// <summary>
		/// Set by CancelCurrentOp, read by UpdateStatus and by worker loops such as the barcode
		/// rename, and cleared whenever a timer starts or stops.
		/// </summary>
		private bool _CancelClicked;

		/// <summary>
		/// While true, the selection button is disabled as well.
		/// </summary>
		public bool ProcessingInBackground {
			get { return _ProcessingInBackground; }
			set {
				_ProcessingInBackground = value;
				NotifyPropertyChanged ("ProcessingInBackground");
				SelectionButtonEnabled = !value;
			}
		}

		/// <summary>
		/// Asks the annotation editor to stop when it reports a file in progress and flags the
		/// cancel, so the next UpdateStatus also sets the polled module's cancel flag. A running
		/// scan is closed at once.
		/// </summary>
		public void CancelCurrentOp()
		{
			if (!string.IsNullOrEmpty (annoEdit.FileBeingProcessed))
				annoEdit.CancelCurrentOp = true;
			_CancelClicked = true;
			if (_scanning)
				ScanClose ();
		}

		/// <summary>
		/// Module names containing "ocr" in any case, such as "OCR Convert", poll the OCR editor;
		/// every other name polls the annotation editor.
		/// </summary>
		public FileBase GetProcessModule(string ModuleName) {
            if (ModuleName.ToLower().Contains("ocr")) {
                return this.imgOCR;
            } else {
                return this.annoEdit;
            }
        }

		private string[] _filesToProcess;
		/// <summary>
		/// StatusTimer callback, run on a thread-pool thread every Interval milliseconds with the
		/// module name as state. It copies the module's maximum, progress, status text and current
		/// file into this object; an empty status shows the module name. After a cancel it only
		/// sets the module's cancel flag. ProcessingInBackground stays true until the module
		/// reports completion.
		/// </summary>
		public void UpdateStatus (object state)
		{
			string moduleName = (string)state;
			try {
                FileBase modFile = this.GetProcessModule(moduleName);
                if (modFile == null) {
                    return;
                }
				if (_CancelClicked) {
					StatusMessage = "Cancel Pending.";
					modFile.CancelCurrentOp = true;
					return;
				}

				// The maximum is updated first because ProcessProgress ignores values above the
				// current maximum: with a maximum of 100 and a module reporting 250 pages, a
				// progress of 150 would otherwise be dropped.
				if (ProgressMax != modFile.ProgressMax) {
					ProgressMax = modFile.ProgressMax;
				}
				ProcessProgress = modFile.CurrentProgress;
				StatusMessage = modFile.StatusMessage;
				if (string.IsNullOrEmpty (StatusMessage))
					StatusMessage = moduleName;
				_fileBeingProcessed = modFile.FileBeingProcessed;
				ProcessingInBackground = !modFile.ProcessComplete && !_CancelClicked;
			} catch (Exception ex) {
				HandleErr (ex, false, "");
			}
		}

		/// <summary>
		/// Dispatcher of the annotation viewer, set by SetImageEditor. Worker threads post UI work
		/// through it, so it must be set before StartTimer, StopTimer, the refresh methods or
		/// DelayedRun are used.
		/// </summary>
		public Dispatcher ProgressDispatcher = null;

		/// <summary>
		/// Adds one step on the dispatcher; once progress reaches ProgressMax the setter drops
		/// further steps. A non-empty name becomes the file being processed.
		/// </summary>
		private void UpdateProgress (string fileName = "")
		{
			ProgressDispatcher.BeginInvoke (new Action (() => {
				ProcessProgress += 1;
				if (!string.IsNullOrEmpty (fileName))
					_fileBeingProcessed = fileName;
			}));
		}

		/// <summary>
		/// Resets the clock and progress, marks work in progress, clears any earlier cancel and
		/// replaces the poll timer, whose first tick and period both equal Interval. The requery
		/// makes command buttons pick up the busy state.
		/// </summary>
		private void StartTimerInvoke (int MaxProgress, int Interval, string ModuleName = "Processing")
		{
			ProcessClock.Reset ();
			ProcessClock.Start ();
			ProgressMax = MaxProgress;
			ProcessProgress = 0;
			ProcessingInBackground = true;
			_CancelClicked = false;
			if (StatusTimer != null)
				StatusTimer.Dispose ();
			ProcessingInBackground = true;
			StatusTimer = new Timer(UpdateStatus, ModuleName, Interval, Interval);
			System.Windows.Input.CommandManager.InvalidateRequerySuggested ();
		}

		/// <summary>
		/// Posts the start to the dispatcher so worker threads can call it; the timer starts only
		/// when the UI thread reaches the queued call, which can be after the worker has begun.
		/// </summary>
		public void StartTimer (int MaxProgress, int Interval, string ModuleName = "Processing")
		{
			ProgressDispatcher.BeginInvoke (new Action (() => {
				StartTimerInvoke(MaxProgress, Interval, ModuleName);
			}));
		}
		
		/// <summary>
		/// Runs one last poll, reloads the current file when the job left both the viewer and the
		/// page thumbnails empty, reloads the file list when asked, and writes either the module's
		/// message after a failure or a summary of the module name, its progress count and the
		/// elapsed seconds. Whatever happens, the folder view returns to asynchronous loading and
		/// the busy state and processed-file fields are cleared.
		/// </summary>
		private void StopTimerInvoke (string ModuleName = "Processing", bool Refresh = false)
        {
		    try {

		        try {

                    UpdateStatus(ModuleName);
                    ProcessClock.Stop();
                    ProcessingInBackground = false;
                    _CancelClicked = false;
                    FileBase modFile = this.GetProcessModule(ModuleName);
                    if (modFile == null) {
                        return;
                    }
                    if (ataThumbPage.Items.Count == 0 && ataViewer.Image == null && !_CancelClicked)
                        RefreshFile();
                    if (Refresh)
                        RefreshFileList();
                    if (modFile.LastException != null)
                        StatusMessage = modFile.StatusMessage;
                    else 
                        StatusMessage = string.Format("{0} {1} pages in {2} seconds.", ModuleName, modFile.CurrentProgress, Strings.ConvertMSToSeconds(ProcessClock.ElapsedMilliseconds));
		        }
                catch {
		        }
		    }
            finally {
	            ataThumbFolder.Asynchronous = true;
	            _fileBeingProcessed = null;
	            _filesToProcess = null;
	            ProcessingInBackground = false;
	            CommandManager.InvalidateRequerySuggested();
	        }
	    }

		/// <summary>
		/// Called by worker threads when a job ends; RefreshFolder asks StopTimerInvoke to reload
		/// the file list.
		/// </summary>
		public void StopTimer (string ModuleName = "Processing", bool RefreshFolder = false)
		{
			try {
				// Polling stops at once on the calling thread, and the final status update is
				// queued to the dispatcher. A timer that a StartTimer still queued there creates
				// is stopped there too, before that update.
				if (StatusTimer != null)
					StatusTimer.Dispose ();
				ProgressDispatcher.BeginInvoke (new Action (() => {
					if (StatusTimer != null)
						StatusTimer.Dispose ();
					StopTimerInvoke(ModuleName, RefreshFolder);
				}));
				CommandManager.InvalidateRequerySuggested ();
			} catch (Exception ex) {
				HandleErr (ex, false, "");				
			}
		}
		
		private int _ProgressMax = 100;

		public int ProgressMax {
			get { return _ProgressMax; }
			set {
				if (value != _ProgressMax) {
					_ProgressMax = value;
					NotifyPropertyChanged ("ProgressMax");
				}
			}
		}
		
		private int _ProcessProgress;

		/// <summary>
		/// Values below zero, above ProgressMax or equal to the current one are ignored: with a
		/// maximum of 10, setting 11 leaves progress where it was.
		/// </summary>
		public int ProcessProgress {
			get { return _ProcessProgress; }
			set {
				if (value != _ProcessProgress && value >= 0 && value <= _ProgressMax) {
					_ProcessProgress = value;
					NotifyPropertyChanged ("ProcessProgress");
				}
			}
		}

		private string _StatusMessage;

		/// <summary>
		/// Status line text. UpdateStatus and the search thread's posted actions write it too, so
		/// changes can come from the timer thread as well as the UI thread.
		/// </summary>
		public string StatusMessage {
			get { return _StatusMessage; }
			set {
				if (value != _StatusMessage) {
					_StatusMessage = value;
					NotifyPropertyChanged ("StatusMessage");
				}
			}
		}
		
		private string _StatusFile;

		/// <summary>
		/// Name and page count of the open file as OpenImage writes it, for example "a.pdf (3
		/// pages)" or "a.pdf (1 page)".
		/// </summary>
		public string StatusFile {
			get { return _StatusFile; }
			set {
				if (value != _StatusFile) {
					_StatusFile = value;
					NotifyPropertyChanged ("StatusFile");
				}
			}
		}

		private string _SearchTerm = string.Empty;

		public string SearchTerm {
			get { return _SearchTerm; }
			set {
				if (value != _SearchTerm) {
					_SearchTerm = value;		
					if (!_newSearch) {
						if (_SearchText && _DisplayFileType == FileTypes.DocFileTypes.PDF)
							ataAnno.Annotations.Layers [0].Remove ();
						_newSearch = true;
					}
					NotifyPropertyChanged ("SearchTerm");
				}
			}
		}

		public void SearchCommand (object target, ExecutedRoutedEventArgs e)
		{
			SearchExecute ("");
		}

		public void SearchCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (!string.IsNullOrEmpty (SearchTerm))
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		/// <summary>
		/// With text search on, the shown PDF is searched from the current page by the annotation
		/// editor, starting a fresh search when the editor reports a new one, so each call moves to
		/// the next match. Otherwise a worker thread searches the current folder and posts each
		/// match that the extension filter keeps to the file list and folder thumbnails. A regular
		/// expression that does not compile is reported before any search.
		/// </summary>
		private void SearchExecute (string fileName="")
		{
		    string searchResult;
		    try {
				if (!EnableAllFeatures) {
					FreeFeature("Search");
					return;
				}
                if (string.IsNullOrEmpty(fileName)) {
		            fileName = _DisplayFile;
		        }
				if (_SearchRegEx) {
		            try {
		                // Built only to check that the pattern compiles; the object is discarded.
		                Regex regX = new Regex(_SearchTerm);
		            }
                    catch (Exception ex) {
						Dialogs.MsgBox(ex.Message, "Invalid Regular Expression", true);
		                return;
		            }
				}
                if (_SearchText) {
		            if (PdfDisplayed()) {
		                if (annoEdit.NewSearch) 
		                   annoEdit.StartSearch(_SearchTerm, _PageNumber, _SearchRegEx, _PdfMarkup, _FillColor);
		                searchResult = annoEdit.SearchNextText(false, _DisplayFile);
		                if (string.IsNullOrEmpty(searchResult)) 
	                        Dialogs.MsgBox ("The specified text was not found.", "PDF Search", false);
		                else if (annoEdit.SearchPageNumber != PageNumber) {
		                    // The page field is set and announced directly, which skips the
		                    // PageNumber setter's save-and-open steps.
		                    _PageNumber = annoEdit.SearchPageNumber;
		                    NotifyPropertyChanged ("PageNumber");
		                }
		            } else {
		                Dialogs.MsgBox ("Text search is only available for PDF files.");
		            }
		        } else {
		            CurrentFileList.Clear ();
		            ataThumbFolder.Items.Clear ();
					new Thread (() => {
                        StringCollection sc = Folders.DirSearch(_DisplayFolder, _SearchSubs, _SearchPath, _SearchRegEx, _SearchText, _SearchTerm, null, true);
		                foreach (string s in sc) {
							// Copied per iteration so that each posted action adds its own path.
							string found = s;
							if (!FileTypes.SearchExclude (found, ExtensionFilter))
		                        ProgressDispatcher.BeginInvoke(new Action (() => {
		                            CurrentFileList.Add(found);
		                            ataThumbFolder.Items.Add(new Atalasoft.Imaging.WinControls.Thumbnail(found, 0, Files.GetFileName(found), found));
		                            StatusMessage = CurrentFileList.Count.ToString() + " files found";
		                        }));
		                }
		            }){Name="Search"}.Start ();
		        }
			} catch (Exception ex) {
				HandleErr (ex, true);				
			}
		}

		/// <summary>
		/// Marks every match of the search term with the current markup type, or redacts, across
		/// the shown file in page mode or the selected files in file mode. It returns when file
		/// mode has no selection or page mode has no file. The work runs on an STA worker thread
		/// between StartTimer and StopTimer, and page mode takes an undo copy first.
		/// </summary>
		private void SearchHighlight(bool Redact = false)
        {
            if (ataThumbFolder.SelectedItems.Count == 0 && _OpOnFiles)
            {
                return;
            }
            if (_OpOnPages && string.IsNullOrEmpty(_DisplayFile))
            {
                return;
            }

			if (!EnableAllFeatures) {
				FreeFeature("Search");
				return;
			}
            ClearImage(true, true);
            
            Thread t = new Thread(() => {
                if (OpOnPages) {
                    CreateUndoFile(_DisplayFile);
                    StartTimer(PageCount, 250, "Highlight");
                    annoEdit.StartSearch(_SearchTerm, _PageNumber, _SearchRegEx, _PdfMarkup, _FillColor);
                    annoEdit.SearchNextText(true, _DisplayFile, Redact);
                    StopTimer("Highlight");
                } else {
                    StartTimer(ataThumbFolder.SelectedItems.Count + 1, 250, "HighlightFiles");
                    string[] files = ThumbnailEdit.GetSelectedFiles(ataThumbFolder);
                    annoEdit.StartSearch(_SearchTerm, _PageNumber, _SearchRegEx, _PdfMarkup, _FillColor);
                    annoEdit.SearchSelectedFiles(files, Redact);
                    StopTimer("HighlightFiles");
                }
            });
            t.Name = "Search Highlight";
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
		}

		/// <summary>
		/// Each markup command sets the markup type before searching; the redact command leaves the
		/// type as it is and passes the redact flag instead.
		/// </summary>
		public ICommand SearchHighlightCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => _DisplayFileType == FileTypes.DocFileTypes.PDF,
					ExecuteDelegate = x => {
						_PdfMarkup = Atalasoft.Annotate.Pdf.PdfMarkupType.Highlight;
						SearchHighlight ();
					}
				};
			}
		}

		public ICommand SearchRedactCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => _DisplayFileType == FileTypes.DocFileTypes.PDF,
					ExecuteDelegate = x => {
						SearchHighlight (true);
					}
				};
			}
		}

		public ICommand SearchStrikeCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => _DisplayFileType == FileTypes.DocFileTypes.PDF,
					ExecuteDelegate = x => {
						_PdfMarkup = Atalasoft.Annotate.Pdf.PdfMarkupType.StrikeOut;
						SearchHighlight ();
					}
				};
			}
		}

		public ICommand SearchUnderlineCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => _DisplayFileType == FileTypes.DocFileTypes.PDF,
					ExecuteDelegate = x => {
						_PdfMarkup = Atalasoft.Annotate.Pdf.PdfMarkupType.Underline;
						SearchHighlight ();	
					}
				};
			}
		}

		/// <summary>
		/// Indices outside the folder view's items are ignored.
		/// </summary>
		public void FocusFileThumb (int ThumbNumber)
		{
			try {
				if (ThumbNumber >= 0 && ThumbNumber < ataThumbFolder.Items.Count)
					ataThumbFolder.ScrollTo (ataThumbFolder.Items [ThumbNumber]);
			} catch (Exception ex) {
				HandleErr (ex, false, "");
			}
		}

		/// <summary>
		/// Queued at application-idle priority. It blanks DisplayFolder and sets it back so the
		/// setter treats it as a new folder and reloads everything, with a 250 ms pause on the UI
		/// thread in between; the status text is kept. Because the folder counts as changed, the
		/// undo and redo copies are deleted as well.
		/// </summary>
		public void RefreshFolder ()
		{
			try {
				ProgressDispatcher.BeginInvoke (new Action (() => {
					string status = StatusMessage;
					ataThumbFolder.Asynchronous = false;
					SetImageFolder ("");
					ataThumbFolder.Items.Clear ();
					string folder = _DisplayFolder;
					DisplayFolder = "";
					CommandManager.InvalidateRequerySuggested ();
					Thread.Sleep (250);
					DisplayFolder = folder;
					if (FolderTree != null)
						FolderTree.RefreshFolder (null);
					ataThumbFolder.Items.Reload ();
					ataThumbFolder.Asynchronous = true;
					SetImageFolder (_DisplayFolder);
					StatusMessage = status;
				}), DispatcherPriority.ApplicationIdle);
			} catch (Exception ex) {
				HandleErr (ex, false, "");
			}
		}

		/// <summary>
		/// Rebuilds the name list from the files directly in the current folder whose names match
		/// _ExtensionList. With more than 50 matches, thumbnails load only as they become visible;
		/// smaller folders go back to the PreLoadFolder choice.
		/// </summary>
		public void RefreshFileList ()
		{
			ProgressDispatcher.BeginInvoke (new Action (() => {
				CurrentFileList.Clear ();
				string[] files = Directory.GetFiles (_DisplayFolder);
				foreach (string f in files) {
					if (FileTypes.IsInType (f, _ExtensionList))
						CurrentFileList.Add (Files.GetFileName (f));
				}
				if (CurrentFileList.Count > 50)
					ataThumbFolder.LoadMethod = ThumbLoadMethod.EnsureVisible;
				else
					PreLoadFolder = _PreLoadFolder;
			}));
		}

        /// <summary>
        /// FolderLoading blocks re-entry while a change is in progress. An empty value clears the
        /// folder view and list. A different, accessible folder deletes the undo and redo copies,
        /// resets the select toggles, records history, expands the folder tree, then either reruns
        /// an automatic name search or reloads the list and thumbnails. Comparisons ignore case, so
        /// "Docs" and "docs" are the same folder.
        /// </summary>
        public string DisplayFolder {
			get { return _DisplayFolder; }
			set {
				try {
				    if (FolderLoading)
				        return;
					using (new WaitCursor()) {
						FolderLoading = true;
						if (value == string.Empty && !string.IsNullOrEmpty (_DisplayFolder) && !DisableUpdate) {
						    if (ataThumbFolder != null) {
						        ataThumbFolder.Items.Clear ();				
						        SetImageFolder (string.Empty);
						    }
							if (CurrentFileList != null)
								CurrentFileList.Clear ();
							_DisplayFolder = string.Empty;
						}
						if (!Controls.IsControlVisibleToUser (ataThumbFolder)) { // clear thumb folder if window has been minimized
							if (ataThumbFolder.Items.Count > 0) {
								SetImageFolder (string.Empty);
								ataThumbFolder.Items.Clear ();
							}
						} else if (ataThumbFolder != null && !string.IsNullOrEmpty (_DisplayFolder)) {
							try {
								// When the same folder is set again while the view shows another
								// one, the view is pointed back at the current folder; an
								// exception during the comparison, such as from a null
								// ImageFolder, does the same.
								if (value.ToLower () == _DisplayFolder.ToLower () && ataThumbFolder.ImageFolder.ToLower () != _DisplayFolder.ToLower ())
									SetImageFolder (_DisplayFolder);
							} catch {
								SetImageFolder (_DisplayFolder);
							}
						}

						if (value.ToLower () != _DisplayFolder.ToLower () && !DisableUpdate && Folders.IsFolderAccessible (value)) {
							if (File.Exists (_UndoFile))
							    Files.Delete(_UndoFile, true, false, 0);
							if (File.Exists (_RedoFile))
							    Files.Delete(_RedoFile, true, false, 0);

							SelectEvenChecked = false;
							SelectOddChecked = false;
							SelectAllChecked = false;

							_DisplayFolder = value;
							// History grows only when the folder differs from the entry at
							// HistPos, and HistPos then moves to the new last entry. Starting
							// empty, A is added with HistPos 0; B then differs from A, is added,
							// and HistPos becomes 1. Back and Forward set HistPos first, so the
							// folder they set matches its entry and nothing is added.
							if (FolderHistory.Count > HistPos) {
								if (FolderHistory.ElementAt(HistPos) != _DisplayFolder) {
									FolderHistory.Add (_DisplayFolder);
                                    HistPos = FolderHistory.Count() - 1;
								}
							} else
								FolderHistory.Add (_DisplayFolder);
							ataThumbFolder.Asynchronous = true;
							if (FolderTree != null)
								FolderTree.ExpandToFolder (_DisplayFolder);
							// Automatic search replaces the plain listing only for name searches
							// with a term.
							if (_SearchAuto && !_SearchText && !string.IsNullOrEmpty (SearchTerm))
								SearchExecute ();
							else {
								RefreshFileList ();
								if (Controls.IsControlVisibleToUser (ataThumbFolder))
								    SetImageFolder(_DisplayFolder);
                            }
							NotifyPropertyChanged ("DisplayFolder");
						}
					}
				} catch (Exception ex) {
					HandleErr (ex, true);				
				} finally {
					FolderLoading = false;
				}
			}
		}

	    /// <summary>
	    /// Points the folder view at a path and reports success, turning any exception into false.
	    /// </summary>
	    private bool SetImageFolder(string folderPath) {
            try {
	            ataThumbFolder.ImageFolder = folderPath;
	            return true;
	        }
            catch {
                return false;
	        }
        }

		/// <summary>
		/// Index into FolderHistory of the folder shown.
		/// </summary>
		public int HistPos;

		/// <summary>
		/// While true, the DisplayFile and PageNumber setters and the folder-change part of
		/// DisplayFolder ignore assignments. It is set around code that changes thumbnail
		/// selections so that assignments made while the selection changes are ignored.
		/// </summary>
		public bool DisableUpdate;

		/// <summary>
		/// True while the DisplayFolder setter runs; it also stops DisplayFile from clearing the
		/// viewer.
		/// </summary>
		public bool FolderLoading;

		/// <summary>
		/// At idle priority, reopens the current file by blanking DisplayFile and setting it back,
		/// then reselects the page thumbnails saved in _SelectedThumbs by ProcessCommand and
		/// restores the status text. Nothing happens when the file no longer exists.
		/// </summary>
		public void RefreshFile ()
		{
			ProgressDispatcher.BeginInvoke(new Action (() => {
				try {
					if (File.Exists (_DisplayFile)) {
						string status = StatusMessage;
						string file = _DisplayFile;
						DisplayFile = "";
						DisplayFile = file;
						ThumbnailEdit.SelectThumbnails (_SelectedThumbs, ataThumbPage);
						StatusMessage = status;
						_SelectedThumbs = null;
					}
				} catch {
				}
				}), DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// At idle priority, reopens only the current page, refreshes its thumbnail and reselects
		/// the file in the folder view, keeping the status text.
		/// </summary>
		public void RefreshPage ()
		{
			ProgressDispatcher.BeginInvoke(new Action (() => {
				try {
					string status = StatusMessage;
					UpdateCurrentThumb ();
					SelectByFilename(_DisplayFile);
					StatusMessage = status;
				} catch {
				}
				}), DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// Reopens the current page in the annotation viewer and replaces its thumbnail with the
		/// new image. When the page number is past the thumbnail count, page 1 is requested through
		/// PageNumber instead; with no thumbnails the page is just reopened. Failures are
		/// swallowed.
		/// </summary>
		private void UpdateCurrentThumb()
		{
			try 
			{
				if (ataThumbPage.Items.Count > 0)
				{
					if (ataThumbPage.Items.Count >= _PageNumber)
					{
						ataAnno.Open(_DisplayFile, this._PageNumber - 1);
						ataThumbPage.Items.Update(ataThumbPage.Items[_PageNumber - 1], ataViewer.Image);
					}
					else
					{
						PageNumber = 1;
					}
				}
				else
				{
					ataAnno.Open(_DisplayFile, this._PageNumber - 1);
				}			
			} 
			catch
			{
			}
		}

		public ICommand RefreshCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => !ProcessingInBackground,
					ExecuteDelegate = x => {
						RefreshFile ();
						RefreshFolder ();
					}
				};
			}
		}

		public void BackCommand (object target, ExecutedRoutedEventArgs e)
		{
			try {
				if (HistPos > 0) {
					HistPos--;
					DisplayFolder = FolderHistory.ElementAt (HistPos);
				}
			} catch (Exception ex) {
				HandleErr (ex, false, "");				
			}
		}

		public void ForwardCommand (object target, ExecutedRoutedEventArgs e)
		{
			try {
				if (HistPos < FolderHistory.Count - 1) {
					HistPos++;
					DisplayFolder = FolderHistory.ElementAt (HistPos);
				}
			} catch (Exception ex) {
				HandleErr (ex, false, "");				
			}
		}

		/// <summary>
		/// Back needs an earlier history entry and Forward a later one.
		/// </summary>
		public void BackCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (HistPos > 0 && FolderHistory.Count > 0)
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		public void ForwardCommandEnabled (object target, CanExecuteRoutedEventArgs e)
		{
			if (HistPos < FolderHistory.Count - 1)
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		/// <summary>
		/// Adds the current folder once; a folder already in the list is not added again.
		/// </summary>
		public ICommand AddToFavoritesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => true,
					ExecuteDelegate = x => {
						if (FolderFavorites == null)
							FolderFavorites = new ObservableCollection<string> { _DisplayFolder };
						else if (!FolderFavorites.Contains (_DisplayFolder))
							FolderFavorites.Add (_DisplayFolder);
					}
				};
			}
		}

		public ICommand RemoveFavoritesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => true,
					ExecuteDelegate = x => {
						if (FolderFavorites != null)
							if (FolderFavorites.Contains (_DisplayFolder))
								FolderFavorites.Remove (_DisplayFolder);
					}
				};
			}
		}

		private bool _newSearch = true;

		/// <summary>
		/// Clears the term and reloads the folder, which replaces any search results in the file
		/// list.
		/// </summary>
		public ICommand ClearSearchCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => true,
					ExecuteDelegate = x => {
						SearchTerm = "";
						StatusMessage = "";
						RefreshFolder ();
					}
				};
			}
		}

		public ICommand AddToSearchFavoritesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => true,
					ExecuteDelegate = x => {
						if (SearchFavorites == null)
							SearchFavorites = new ObservableCollection<string> { _SearchTerm };
						else if (!SearchFavorites.Contains (_SearchTerm))
							SearchFavorites.Add (_SearchTerm);
					}
				};
			}
		}

		public ICommand RemoveSearchFavoritesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => true,
					ExecuteDelegate = x => {
						if (SearchFavorites != null)
							if (SearchFavorites.Contains (_SearchTerm))
								SearchFavorites.Remove (_SearchTerm);
					}
				};
			}
		}

		/// <summary>
		/// Copies both favorite lists into the application settings, then the thumbnail sizes and
		/// zoom, and saves them. An empty favorites list leaves the stored list as it was. Each
		/// part reports its own errors, so one failure does not stop the others.
		/// </summary>
		public void SaveFavorites ()
		{
			try {
				if (FolderFavorites != null && FolderFavorites.Count > 0) {
					if (Settings.Default.Favorites == null)
						Settings.Default.Favorites = new StringCollection ();
					Settings.Default.Favorites.Clear ();
					foreach (string s in FolderFavorites)
						Settings.Default.Favorites.Add (s);
				}
			} catch (Exception ex) {
				HandleErr (ex, true, "Save Folder Favorites");							
			}

			try {
				if (SearchFavorites != null && SearchFavorites.Count > 0) {
					if (Settings.Default.Searches == null)
						Settings.Default.Searches = new StringCollection ();
					Settings.Default.Searches.Clear ();
					foreach (string s in SearchFavorites)
						Settings.Default.Searches.Add (s);
				}
			} catch (Exception ex) {
				HandleErr (ex, true, "Save Search Favorites");							
			}

			try {
				Settings.Default.ThumbSizeFolder = ThumbSizeFolder;
				Settings.Default.ThumbSizePage = ThumbSizePage;
				Settings.Default.Zoom = (float)ataViewer.Zoom;
				Settings.Default.ZoomMode = (int)ataViewer.AutoZoom;
				Settings.Default.Save ();
			} catch (Exception ex) {
				HandleErr (ex, true, "Save View Settings");							
			}
		}

		/// <summary>
		/// Appends the stored lists to the current ones, so a second call adds the entries again.
		/// The stored zoom applies only when the stored zoom mode is None and the zoom is positive;
		/// otherwise the mode decides the zoom.
		/// </summary>
		public void LoadFavorites ()
		{
			try {
				if (Settings.Default.Favorites != null) {
					foreach (string s in Settings.Default.Favorites)
						FolderFavorites.Add (s);
				}
			} catch (Exception ex) {
				HandleErr (ex, true, "Load Folder Favorites");							
			}

			try {
				if (Settings.Default.Searches != null) {
					foreach (string s in Settings.Default.Searches)
						SearchFavorites.Add (s);
				}
			} catch (Exception ex) {
				HandleErr (ex, true, "Load Search Favorites");							
			}

			try {			
				ThumbSizeFolder = Settings.Default.ThumbSizeFolder;
				ThumbSizePage = Settings.Default.ThumbSizePage;
				ataViewer.AutoZoom = (Atalasoft.Imaging.Wpf.AutoZoomMode)Settings.Default.ZoomMode;
				if (ataViewer.AutoZoom == Atalasoft.Imaging.Wpf.AutoZoomMode.None && Settings.Default.Zoom > 0)
					ataViewer.Zoom = Settings.Default.Zoom;
			} catch (Exception ex) {
				HandleErr (ex, true, "Load View Settings");							
			}
		}

		public ObservableCollection<string> CurrentFileList { get; set; }
		public ObservableCollection<string> FolderHistory { get; set; }
		public ObservableCollection<string> FolderFavorites { get; set; }
		public ObservableCollection<string> SearchFavorites { get; set; }

		private bool _SearchName = false;
		public bool SearchName {
			get { return _SearchName; }
			set {
				if (value != _SearchName) {
					_SearchName = value;
					NotifyPropertyChanged ("SearchName");
				}
			}
		}

		/// <summary>
		/// Passed to Folders.DirSearch by SearchExecute along with the other search flags.
		/// </summary>
		private bool _SearchPath = true;
		public bool SearchPath {
			get { return _SearchPath; }
			set {
				if (value != _SearchPath) {
					_SearchPath = value;
					NotifyPropertyChanged ("SearchPath");
				}
			}
		}



		private bool _SearchRegEx = false;
		public bool SearchRegEx {
			get { return _SearchRegEx; }
			set {
				if (value != _SearchRegEx) {
					_SearchRegEx = value;
					NotifyPropertyChanged ("SearchRegEx");
				}
			}
		}

		private bool _SearchSubs = true;
		/// <summary>
		/// SearchSubs and SearchAuto exclude each other: turning one on turns the other off through
		/// its setter.
		/// </summary>
		public bool SearchSubs {
			get { return _SearchSubs; }
			set {
				if (value != _SearchSubs) {
					_SearchSubs = value;
					if (_SearchSubs && _SearchAuto)
						SearchAuto = false;
					NotifyPropertyChanged ("SearchSubs");
				}
			}
		}

		private bool _SearchAuto = false;
		public bool SearchAuto {
			get { return _SearchAuto; }
			set {
				if (value != _SearchAuto) {
					_SearchAuto = value;
					if (_SearchAuto && _SearchSubs)
						SearchSubs = false;
					NotifyPropertyChanged ("SearchAuto");
				}
			}
		}

		private bool _SearchText = false;
		public bool SearchText {
			get { return _SearchText; }
			set {
				if (value != _SearchText) {
					_SearchText = value;
					NotifyPropertyChanged ("SearchText");
				}
			}
		}

		private string _DisplayFolder = string.Empty;
		private int _FileNumber;
		/// <summary>
		/// Exactly one of these is true; the OpOnFiles and OpOnPages setters keep them
		/// complementary.
		/// </summary>
		private bool _OpOnFiles = false;
		private bool _OpOnPages = true;
		private bool _PageOrderChanged = false;

		private string _DisplayFile = string.Empty;
		/// <summary>
		/// Set by OpenImage from the current file name.
		/// </summary>
		private FileTypes.DocFileTypes _DisplayFileType = FileTypes.DocFileTypes.UNKNOWN;

		/// <summary>
		/// An empty value closes the PDF, the image, the annotations and the page thumbnails,
		/// unless a folder is loading. A name without a full path is taken from the current folder.
		/// A different existing file, other than the one a background job is working on, prompts to
		/// save pending changes, opens, syncs the folder selection, selects a page thumbnail when
		/// none is selected, clears the change flags and raises FileChanged.
		/// </summary>
		public string DisplayFile {
			get { return _DisplayFile; }
			set {
				try {
					if (string.IsNullOrEmpty (value)) {
						if (!string.IsNullOrEmpty (_DisplayFile) && !FolderLoading) {
							_DisplayFile = "";
							annoEdit.ClosePDF();
							ataAnno.ImageViewer.Image = null;
							ataAnno.Annotations.Layers.Clear ();
							ataThumbPage.Items.Clear ();
						}
					} else if (!DisableUpdate) {
						if (!Files.IsFullPath(value))
							value = _DisplayFolder + "\\" + value;

						if (File.Exists (value) && value != _DisplayFile && value != _fileBeingProcessed) {
							if (_OpOnPages) {
								// In page mode all three select toggles are reset; in file mode
								// Select All is left as it is.
								SelectEvenChecked = false;
								SelectOddChecked = false;
								SelectAllChecked = false;
							} else {
								SelectOddChecked = false;
								SelectEvenChecked = false;
							}
							SavePrompt ();
							_DisplayFile = value;
							if (!ProcessingInBackground) {
								StatusMessage = "";
								ProcessProgress = 0;
							}
							annoEdit.NewSearch = true;
							OpenImage (_DisplayFile);
							Thumbnail t = null;
							if (ataThumbFolder.SelectedItems.Count > 0)
								t = ataThumbFolder.SelectedItems [0];
							if (t != null) {
								if (t.FilePath != _DisplayFile)
									t = null;
							}
                            if (t == null) { // file browser selection differs from current display file
                                SelectByFilename(_DisplayFile);
                                NotifyPropertyChanged("DisplayFile");
                            }
							if (ataThumbPage.SelectedItems.Count == 0) {
								// Thumbnail indices are zero-based, so page 1 is item 0.
								if (ataThumbPage.Items.Count > 0)
									ataThumbPage.Items [_PageNumber - 1].Selected = true;
							}
							System.Windows.Input.CommandManager.InvalidateRequerySuggested ();
							_newSearch = true;
							_PageOrderChanged = false;
							_annotationChanged = false;

							if (FileChanged != null)
								FileChanged (_DisplayFile);

							// refresh search for auto-search mode
							if (_SearchAuto && _SearchText && (_DisplayFileType == FileTypes.DocFileTypes.PDF))
								SearchExecute ();
						}
					}
				} catch (Exception ex) {
					HandleErr (ex, true);				
				}
			}
		}

		/// <summary>
		/// Empties the viewer and its annotations and closes the annotation editor's PDF,
		/// optionally after the save prompt. Page thumbnails are cleared only when asked and when
		/// their pane is visible. All exceptions are swallowed.
		/// </summary>
		private void ClearImage (bool Save, bool ClearThumbs = true)
        {
			try {
				if (Save)
					SavePrompt ();
				if (ClearThumbs && Controls.IsControlVisibleToUser (ataThumbPage))
				    ataThumbPage.Items.Clear();
				ataViewer.Image = null;
				ataAnno.Annotations.Layers.Clear ();
                ataViewer.InvalidateVisual();
                annoEdit.ClosePDF();
			} catch {
			}
		}

		
		private bool _NativePDFPage;

		
		/// <summary>
		/// True when the shown PDF page has text, as OpenPage decides; it sends selections to PDF
		/// text reading and labels the page compression.
		/// </summary>
		public bool NativePDFPage {
			get { return _NativePDFPage; }
			set {
				_NativePDFPage = value;
				NotifyPropertyChanged ("NativePDFPage");
			}
		}

		/// <summary>
		/// Both plain PDF and PDF/A count as PDF here.
		/// </summary>
		private bool PdfDisplayed ()
        {
			return ((_DisplayFileType == FileTypes.DocFileTypes.PDF) || (_DisplayFileType == FileTypes.DocFileTypes.PDFA));
		}

        public int FileNumber {
			get { return _FileNumber; }
			set {
				if (_FileNumber != value) {
					_FileNumber = value;
					NotifyPropertyChanged ("FileNumber");
				}
			}
		}

		/// <summary>
		/// Turning one mode on turns the other off through its setter, and the active pane gets the
		/// light steel blue background. Both thumbnail views must be set before either flag
		/// changes.
		/// </summary>
		public bool OpOnPages {
			get { return _OpOnPages; }
			set {
				if (value != _OpOnPages) {
					_OpOnPages = value;
					NotifyPropertyChanged ("OpOnPages");
					if (_OpOnFiles == value)
						OpOnFiles = !value;
					if (_OpOnPages) {
						ataThumbPage.BackColor = System.Drawing.Color.LightSteelBlue;
						ataThumbFolder.BackColor = System.Drawing.Color.White;
					} else {
						ataThumbPage.BackColor = System.Drawing.Color.White;
						ataThumbFolder.BackColor = System.Drawing.Color.LightSteelBlue;						
					}
				}
			}
		}
		
		public bool OpOnFiles {
			get { return _OpOnFiles; }
			set {
				if (value != _OpOnFiles) {
					_OpOnFiles = value;
					if (_OpOnPages == value)
						OpOnPages = !value;
					NotifyPropertyChanged ("OpOnFiles");
				}
			}
		}
			
		/// <summary>
		/// The requery updates Save's availability as soon as the order changes.
		/// </summary>
		public bool PageOrderChanged {
			get { return _PageOrderChanged; }
			set {
				if (value != _PageOrderChanged) {
					_PageOrderChanged = value;
					CommandManager.InvalidateRequerySuggested ();
					NotifyPropertyChanged ("PageOrderChanged");
				}
			}
		}

		
		private int _PageNumber = 1;
		
		/// <summary>
		/// Accepts only values from 1 to PageCount that differ from the current page, with a file
		/// shown and DisableUpdate off. Pending changes are saved without asking, the page is
		/// opened, and when at most one thumbnail is selected the selection moves to the new page;
		/// a multi-selection is kept. The pane scrolls to the page and PageChanged is raised.
		/// </summary>
		public int PageNumber {
			get { return _PageNumber; }
			set {
				try {
					if (_PageNumber != value && !DisableUpdate && PageCount >= value && value > 0 && !string.IsNullOrEmpty (_DisplayFile)) {
						// While DisableUpdate is on, a thumbnail selection made here cannot
						// re-enter this setter.
						DisableUpdate = true;
						Save (false);
						using (new WaitCursor()) {
							OpenPage (_DisplayFile, value);
							if (ataThumbPage.Items.Count > 0) {
								bool alreadySelected = false;
								if (!ataThumbPage.Items [value - 1].Selected && ataThumbPage.SelectedItems.Count <= 1) {
									if (ataThumbPage.SelectedItems.Count == 1) {
										if (ataThumbPage.SelectedItems [0].FrameIndex != value - 1)
											ataThumbPage.SelectedItems [0].Selected = false;
										else
											alreadySelected = true;
									}
									if (!alreadySelected)
										ataThumbPage.Items [value - 1].Selected = true;
								}
								ataThumbPage.ScrollTo (ataThumbPage.Items [value - 1]);
							}
							DisableUpdate = false;
						}
						if (PageChanged != null)
							PageChanged (_PageNumber);
						NotifyPropertyChanged ("PageNumber");
					}
				} catch {
					PageNumber = _PageNumber;
				}
			}
		}
		
		private int _PageCount = 1;
		
		public int PageCount {
			get { return _PageCount; }
			set {
				try {
					if (_PageCount != value) {
						_PageCount = value;
						NotifyPropertyChanged ("PageCount");
					}
				} catch {
					PageCount = _PageCount;
				}
			}
		}
		
		/// <summary>
		/// Image commands are available when not scanning or busy and either page mode has an image
		/// or something is selected. The check also clears a stale busy flag when no file is being
		/// processed.
		/// </summary>
		public bool ProcessingEnabled ()
		{
            if (_scanning)
                return false;
            if (string.IsNullOrEmpty (_fileBeingProcessed))
				ProcessingInBackground = false; // clear status if file processing has stopped
			if (_ProcessingInBackground)
				return false;
			if (_OpOnPages && ImageDisplayed ()) // process open image
				return true;
			else if (FileOrPageSelected (1)) // process selected file(s)
				return true;				
			return false;
		} 

		public bool ImageDisplayed ()
		{
			if (ataViewer != null && ataViewer.Image != null)
				return true;
			else
				return false;
		}

		/// <summary>
		/// A rectangle counts only when width plus height exceeds 20 pixels: 15 by 4 sums to 19 and
		/// is ignored, 15 by 6 counts. This keeps a click with slight movement from acting as a
		/// selection.
		/// </summary>
		public bool SelectionDrawn ()
		{
			if (ataViewer == null || ataViewer.MouseTool == null)
				return false;
			Rect r = ataViewer.MouseTool.Bounds;
			if (r.Width + r.Height > 20)
				return true;
			else
				return false;
		}

		/// <summary>
		/// In page mode enough selected pages suffice; otherwise a file must be shown and, unless
		/// AllowAnyType, be jpg, jpe, gif, png, bmp, tif, ico or pdf. In file mode the type check
		/// comes first, then enough selected files, or for a minimum of 1 a shown file. For a
		/// minimum of 2 with one file selected in file mode the answer is false. Everything is
		/// false while a job runs or before both panes exist.
		/// </summary>
		private bool FileOrPageSelected (int minSelected, bool AllowAnyType = false)
		{
			if (ataThumbFolder != null && ataThumbPage != null && !_ProcessingInBackground) { 
			    if (_OpOnPages) {
					if (ataThumbPage.SelectedItems.Count >= minSelected)
						return true;
					else if (!AllowAnyType) {
						if (!FileTypes.IsInType (_DisplayFile, "jpg,jpe,gif,png,bmp,tif,ico,pdf"))
							return false;
					} 
					return !string.IsNullOrEmpty (_DisplayFile);
			    } else {
					if (!AllowAnyType) {
						if (!FileTypes.IsInType (_DisplayFile, "jpg,jpe,gif,png,bmp,tif,ico,pdf"))
							return false;
					} 
				    if (ataThumbFolder.SelectedItems.Count >= minSelected)
                        return true;
                    else if (minSelected == 1 && !string.IsNullOrEmpty(_DisplayFile))
                        return true;
                    return false;
			    }			
			}
			return false;		
		}
	
		/// <summary>
		/// Counts only folder thumbnails; the type test looks at the shown file, not the selected
		/// ones.
		/// </summary>
		private bool FileSelected (int minSelected, bool AllowAnyType = false)
		{
			bool isSelected = false;
			if (ataThumbFolder != null && ataThumbFolder.SelectedItems.Count >= minSelected) {
				if (!AllowAnyType) {
					if (!FileTypes.IsInType (_DisplayFile, "jpg,jpe,gif,png,bmp,tif,ico,pdf"))
						isSelected = false;
					else
						isSelected = true;
				} else
					isSelected = true;
			}
			return isSelected;
		}

		/// <summary>
		/// Index of the last file found in the folder view, -1 when none; SelectByFilename tries it
		/// and its neighbours first.
		/// </summary>
		private int _lastThumbIndex = -1;

		/// <summary>
		/// Scans every folder thumbnail for the path, forward when the last hit was in the first
		/// half and backward otherwise. The index of the last match visited is returned and cached,
		/// or -1 when nothing matches.
		/// </summary>
		private int ThumbIndex (string fileName)
		{
			int index = -1;
			if (_lastThumbIndex < ataThumbFolder.Items.Count / 2) {
				for (int i = 0; i < ataThumbFolder.Items.Count; i++) {
					if (ataThumbFolder.Items [i].FilePath == fileName)
						index = i;
				}
			} else {
				for (int i = ataThumbFolder.Items.Count - 1; i >= 0; i--) {
					if (ataThumbFolder.Items [i].FilePath == fileName)
						index = i;
				}            
			}
			_lastThumbIndex = index;
			return index;
		}

		/// <summary>
		/// Does nothing while several files are selected. It checks the cached index, then the
		/// entries just after and before it, which keeps stepping through neighbouring files cheap,
		/// and falls back to ThumbIndex. The fallback selects with DisableUpdate on, so the
		/// selection cannot reopen the file through the guarded setters.
		/// </summary>
		public void SelectByFilename (string fileName)
		{
			if (ataThumbFolder.SelectedItems.Count > 1)
				return;
			bool found = false;	
            if (ataThumbFolder.SelectedItems.Count == 1 && ataThumbFolder.SelectedItems[0].FilePath == fileName)
			    found = true;
            if (_lastThumbIndex >= 0) {
                if (_lastThumbIndex >= ataThumbFolder.Items.Count) {
                    _lastThumbIndex = -1;
                } else if (ataThumbFolder.Items[_lastThumbIndex].FilePath == fileName) {
                    ataThumbFolder.SelectedItems.Clear();
                    ataThumbFolder.Items[_lastThumbIndex].Selected = true;
					found = true;					        
				} else if (_lastThumbIndex < ataThumbFolder.Items.Count - 1) {
			        if (ataThumbFolder.Items[_lastThumbIndex + 1].FilePath == fileName) {
			            _lastThumbIndex++;
			            ataThumbFolder.SelectedItems.Clear();
			            ataThumbFolder.Items[_lastThumbIndex].Selected = true;
						found = true;
			        } else if (_lastThumbIndex > 0 && ataThumbFolder.Items[_lastThumbIndex - 1].FilePath == fileName) {
                        _lastThumbIndex--;
                        ataThumbFolder.SelectedItems.Clear();
                        ataThumbFolder.Items[_lastThumbIndex].Selected = true;
						found = true;
                    }
                }
            }    
            if (ataThumbFolder.SelectedItems.Count <= 1 && !found) {
				ataThumbFolder.SelectedItems.Clear();
		        int i = ThumbIndex(fileName);
		        if (i >= 0) {
		            Thumbnail thumb = ataThumbFolder.Items[i];
		            if (thumb.FilePath == fileName) {
		                bool wasDisabled = DisableUpdate;
		                DisableUpdate = true;
		                thumb.Selected = true;
		                DisableUpdate = wasDisabled;
		            }
		        }
		    }
		}

		/// <summary>
		/// Relative names are taken from the current folder; a missing file does nothing.
		/// </summary>
		public void OpenImageInDefaultApp(string FilePath) { 
			if (!Files.IsFullPath(FilePath))
				FilePath = _DisplayFolder + "\\" + FilePath;
            if (File.Exists(FilePath)) {
                try {
                    Process.Start(FilePath);
                } catch (Exception ex) {
                    HandleErr (ex, false, "");
                }
            }
        }

		
		/// <summary>
		/// Starts another copy of the program with one quoted folder argument: for a full path,
		/// what Files.GetFileFolder returns for it, otherwise the current folder.
		/// </summary>
		public void OpenNewWindow (string StartFolder)
		{
			string folder = StartFolder;				
			string exe = "\"" + ApplicationInfo.EXEPath + "\"";
			if (Files.IsFullPath (folder))
				folder = "\"" + Files.GetFileFolder (folder) + "\"";
			else
				folder = "\"" + _DisplayFolder + "\"";

			try {
				Process.Start (exe, folder);				
			} catch (Exception ex) {
				HandleErr (ex, false, "");				
			}
		}
		

        public string PdfPassword {
			get { return annoEdit.PdfPassword; }
			set { annoEdit.PdfPassword = value; }
		}



        /// <summary>
        /// File a background job reports working on; DisplayFile refuses to open it, and
        /// ProcessCommand refuses file-mode work while it is set.
        /// </summary>
        private string _fileBeingProcessed = string.Empty;


        /// <summary>
        /// Opens a one-based page through a single read stream on the current file. For PDFs it
        /// first decides NativePDFPage: in OCR click mode the page counts as text when its text is
        /// longer than 5 characters, otherwise when the page is not a single image. If the
        /// annotation viewer cannot show the page, the plain image viewer is tried, and then the
        /// user may repair the file. Page properties are read while the stream is still open.
        /// </summary>
        public void OpenPage (string FilePath, int page = 1)
		{
			try {
				bool fixedPDF = false;
				bool openFailed = false;
				string fixedPDFPath = string.Empty;

				using (AtalaFileStream acq = new AtalaFileStream (_DisplayFile, FileMode.Open, FileAccess.Read)) {
					if (PdfDisplayed ()) {
						if (_OCRClickMode) {
							acq.Seek (0, SeekOrigin.Begin);
							annoEdit.OpenPdfTextPage(page-1,acq);
							NativePDFPage = annoEdit.CurrentPageText.Length > 5;
						} else {
							using (Atalasoft.Imaging.Codec.Pdf.Document pdfDoc = new Atalasoft.Imaging.Codec.Pdf.Document (acq)) {
								NativePDFPage = !pdfDoc.Pages [page - 1].SingleImageOnly;
							}
						}
					} 
					// first attempt to open normally
					try {
						// Each reader starts again from the beginning, because the PDF checks
						// above have already read the stream.
						acq.Seek (0, SeekOrigin.Begin);
						ataAnno.Open (acq, page - 1);						
					} catch (Exception ex) {
						StatusMessage = "Error! Use Fix PDF to repair: " + ex.Message;
						openFailed = true;
					}

					// if showing the file fails, attempt to open as a bitmap instead of a PDF
					if (openFailed)
						try {
						    acq.Seek (0, SeekOrigin.Begin);
						    ataViewer.Open (acq, page - 1);
						}
						catch {
						    // Both viewers failed. Yes writes a repaired copy to a temp file and
						    // shows it when that file exists and Files.GetFileSize reports more
						    // than 100; No closes the file.
						    if (Dialogs.MsgBoxYesNo ("Error decoding PDF file. Repair this file?", "Process Files")) {
						        fixedPDFPath = Files.TempFileExt (_DisplayFile, "Simple Software");
						        string logFile = annoEdit.FixPDF(acq, fixedPDFPath);
						        if (File.Exists(fixedPDFPath) && Files.GetFileSize(fixedPDFPath) > 100.0) {
						            fixedPDF = true;
						            ataAnno.Open(fixedPDFPath, page - 1);
						        }
						        if (logFile.Length > 0)
						            StatusMessage = "PDF Repair: " + logFile.Replace (System.Environment.NewLine, " ");
                            }
						    else
						        DisplayFile = "";
                        }

					_PageNumber = page;
					NotifyPropertyChanged ("PageNumber");
					SetFileProperties (acq);
				}
				if (fixedPDF) // move from temporary repaired file once image is closed
					Files.Move (fixedPDFPath, _DisplayFile, true, true, false);
			} catch {
			}
		}
		
		/// <summary>
		/// Clears the viewer, detects the file type and reads the page count; a file that cannot be
		/// decoded is left closed. A page past the count opens page 1. Page thumbnails are filled
		/// only when their pane is visible, and then the opened page's thumbnail is selected.
		/// </summary>
		public void OpenImage (string FilePath, int page = 1)
		{
			if (!File.Exists (FilePath)) {
				PageNumber = 1;
				return;
			}
			ClearImage (false, true);
			_DisplayFileType = FileTypes.GetFileType (_DisplayFile);
			_annotationChanged = false;

			try {
				if (SetPageCount()) {
					using (new WaitCursor()) {
						if (page > _PageCount)
							page = 1;
						OpenPage (FilePath, page);																		
						if (PageCount > 1)
							StatusFile = Files.GetFileName (_DisplayFile) + " (" + PageCount.ToString () + " pages)";
						else
							StatusFile = Files.GetFileName (_DisplayFile) + " (1 page)";
						PreLoadPage = _PreLoadPage;
						if (!Controls.IsControlVisibleToUser (ataThumbPage))
						    ataThumbPage.Items.Clear();
						else {
						    ThumbnailEdit.PopulatePageThumbnails(ataThumbPage, FilePath, 0);
						    if (page < ataThumbPage.Items.Count && !ataThumbPage.Items[page - 1].Selected)
						        ataThumbPage.Items[page - 1].Selected = true;
						}
					}
				}
			} catch {
				_PageNumber = 1;
			}
		}

		/// <summary>
		/// Reads the frame count from the registered decoders; on failure the count becomes 1 and
		/// false tells OpenImage not to open. DebuggerHidden keeps the debugger from stopping
		/// inside this method.
		/// </summary>
		[DebuggerHidden]
		private bool SetPageCount ()
		{
			try {
                PageCount = RegisteredDecoders.GetImageInfo(this._DisplayFile, 0).FrameCount;
				return true;
			} catch {
				PageCount = 1;
				return false;
			}
		}

		/// <summary>
		/// Asks only when annotations or the page order changed, and returns whether it saved.
		/// </summary>
		public bool SavePrompt ()
		{
			bool Saved = false;
			if (_annotationChanged || _PageOrderChanged) {
				if (Dialogs.MsgBoxYesNo ("Current file has been changed. Save changes?", "Save Annotations")) {
					Save (false);
					Saved = true;
				}
			}
			return Saved;
		}

		/// <summary>
		/// Does nothing unless a change is pending or force is set. Annotations for the current
		/// page are written when changed, forced or SaveSearchAnno is set; a changed page order
		/// writes the thumbnail order into the file. Both flags are then cleared; when saving
		/// throws, a dialog shows the message and the flags stay set.
		/// </summary>
		public void Save (bool force, bool SaveSearchAnno = false)
        {
            if (_annotationChanged || _PageOrderChanged || force) {
                if (!SaveSearchAnno) {
				    try {
				        if (_SearchText && _DisplayFileType == FileTypes.DocFileTypes.PDF && !_newSearch && !_annotationChanged && ataAnno.Annotations.Layers.Count > 0)
				            ataAnno.Annotations.Layers.RemoveAt(0);
				    } catch {
				    }
				}
                try {
                    if (_annotationChanged || force || SaveSearchAnno) {
                        annoEdit.SaveImage(_DisplayFile, _PageNumber, null, null, "", false);
                    }
					if (_PageOrderChanged)
					    ThumbnailEdit.SaveImageOrder(_DisplayFile, ataThumbPage);
                    _annotationChanged = false;
                    PageOrderChanged = false;
                } catch (Exception ex) {
                    Dialogs.MsgBox (ex.Message, "Error During Save");
                }
            }
		}

		public string[] GetFileList ()
		{
			return CurrentFileList.ToArray ();
		}

		/// <summary>
		/// Exports auto-selected pages in page mode, otherwise the selected folder files, into
		/// DestFile through the annotation editor while the timer polls progress. A false result
		/// from the editor becomes an exception that suggests repairing the file. The timer is
		/// always stopped; when DestFile lies under the current folder the file list is reloaded
		/// and, if no file is shown, the result is opened.
		/// </summary>
		public void ExportSelectedFiles (string DestFile, bool Overwrite, bool RemoveOriginals)
		{
		    try
		    {
				StatusMessage = "Exporting selected files to " + DestFile;
				if (SelectedPages != null && _OpOnPages) {
					StartTimer (SelectedPages.Count (), 100, "Export Pages");
					if (!annoEdit.ExportSelectedFrames (SelectedPages, DestFile, Overwrite, RemoveOriginals))
						throw new Exception ("Export Error: " + annoEdit.LastException.Message + Environment.NewLine + Environment.NewLine + "Try repairing the file.");
				} else {
					string[] fileList = ThumbnailEdit.GetSelectedFiles (ataThumbFolder);
					StartTimer (fileList.Count (), 100, "Export Files");
					if (!annoEdit.ExportSelectedFiles (fileList, DestFile, Overwrite, RemoveOriginals))
						throw new Exception ("Export Error: " + annoEdit.LastException.Message + Environment.NewLine + Environment.NewLine + "Try repairing the file.");
					if (Files.GetFileFolder(DestFile).ToLower() == _DisplayFolder.ToLower())
						RefreshFolder ();
				}
		    }
		    catch (Exception ex)
		    {
				HandleErr (ex, true);				
		    }
			finally
			{
				// A case-insensitive substring test on the full path, so any destination below the
				// current folder counts.
				if (DestFile.ToLower().Contains(_DisplayFolder.ToLower())) {
					StopTimer ("Export", true);
					// Export runs on a worker thread, so the file is shown through the dispatcher.
					if (string.IsNullOrEmpty (_DisplayFile) || !File.Exists (_DisplayFile))
						ProgressDispatcher.BeginInvoke (new Action (() => {
							DisplayFile = DestFile;
						}));
				} else {
					StopTimer ("Export", false);
				}
			}
		}

		/// <summary>
		/// Writes the given pages, or the page thumbnails selected now when none or an empty set is
		/// passed, to DestFile. Only pages from one source file are accepted; an empty source file
		/// name means the selection spans files and raises an error, which is reported.
		/// </summary>
		public void ExportSelectedPages (string DestFile, bool Overwrite,
			bool RemoveOriginals, 
			PageSelection SelPages = null)
		{
		    try
		    {
		        string TempFile,
				SourceFile = string.Empty;
				// JPEG, GIF and PNG destinations are written directly (an existing one that is not
				// overwritten is kept, and the pages go beside it under numbered names). Other
				// types go through a temp file with the destination's extension, which is then
				// appended to an existing destination or moved into place.
				if (FileTypes.IsInType (DestFile, "jpg,jpe,gif,png")) {
					TempFile = DestFile;
				} else {
					TempFile = Files.TempFileExt (FileTypes.GetFileExtension (DestFile), "Simple Software");
				}				

				if (SelPages == null)
					SelPages = new PageSelection ((ThumbnailEdit.GetSelectedPages (ataThumbPage)));
				else if (SelPages.Items.Count == 0)
					SelPages = new PageSelection ((ThumbnailEdit.GetSelectedPages (ataThumbPage)));
				if (SelPages.Items.Count == 0)
					return;
				SourceFile = SelPages.SourceFile;
				if (string.IsNullOrEmpty(SourceFile))
					throw new Exception("Selections spanning multiple files are not yet supported.");
				// TIFF and PDF sources have pages extracted, removed from the source when
				// RemoveOriginals is set; the other listed image types go through SaveImageAs, to
				// a unique name unless Overwrite.
				if (FileTypes.IsInType (SourceFile, "tif,pdf")) {
					annoEdit.ExtractPages (SourceFile, TempFile, SelPages.Pages, RemoveOriginals);
				} else if (FileTypes.IsInType (SourceFile, "jpg,jpe,gif,png,bmp,tif,ico")) {
					annoEdit.SaveImageAs (SourceFile, Overwrite ? TempFile : Files.UniqueFile (TempFile), 1);				
				}
				
				// A JPEG, GIF or PNG destination is the temp file itself and takes no appended pages.
				if (File.Exists (DestFile) && !Overwrite) {
					if (File.Exists (TempFile) && TempFile != DestFile) {
						annoEdit.AppendFiles (TempFile, DestFile);
						Files.Delete (TempFile, true, false, 0);
					}
				} else if (File.Exists (TempFile))
					Files.Move (TempFile, DestFile, true, false, false);
		    }
		    catch (Exception ex)
		    {
				HandleErr (ex, true);				
		    }		    
		}

		/// <summary>
		/// A selected annotation takes priority and is the only thing deleted, after a prompt. File
		/// mode deletes every selected folder file after one prompt, taking an undo copy only when
		/// at most one file is selected. Page mode deletes the given or selected pages, or the
		/// whole file when it is the shown file and has one page. The folder view returns to
		/// asynchronous loading at the end.
		/// </summary>
		public void DeleteSelected (bool AffectFiles, bool NoPrompt = false, PageSelection SelPages = null)
		{
            try {
                if (AnnotationSelected()) {
                    DeleteAnnotation ();
                    return;
                }
                if (AffectFiles) {
                    if (ataThumbFolder.SelectedItems.Count > 1) {
                        if (!NoPrompt && !Dialogs.MsgBoxYesNo ("Delete selected files? This cannot be undone!", "Delete Files"))
                            return;
                    } else {
                        if (!NoPrompt && !Dialogs.MsgBoxYesNo ("Delete current file?", "Delete File"))
                            return;
                        CreateUndoFile (_DisplayFile);
                    }
                    using (new WaitCursor()) {
                        ClearImage (false);
						foreach (int index in ataThumbFolder.SelectedIndices) {
						    Files.Delete(ataThumbFolder.Items[index].FilePath, false, true, 2000);
                        }   
                        if (FileListUpdated != null)
                            FileListUpdated ();
                    }
                } else { // delete pages
                    if (!NoPrompt && !Dialogs.MsgBoxYesNo ("Delete selected pages?", "Delete Pages"))
                        return;
                    using (new WaitCursor()) {
                        string SourceFile = string.Empty;
                        if (SelPages == null)
                            SelPages = new PageSelection ((ThumbnailEdit.GetSelectedPages (ataThumbPage)));
                        // An empty selection stops here; a null item list falls through and the
                        // current page is deleted.
                        if (SelPages.Items != null && SelPages.Items.Count == 0)
                            return;
                        SourceFile = SelPages.SourceFile;
                        if (string.IsNullOrEmpty (SourceFile))
                            SourceFile = _DisplayFile;
                        CreateUndoFile (SourceFile);
                        // A single-page shown file is deleted as a file rather than left without
                        // pages.
                        if (SourceFile == _DisplayFile && _PageCount < 2) {
                            ClearImage (false, true);							    
							Files.Delete(SourceFile, false, true, 2000);
						} else {
                            ClearImage (false, false);
                            if (SelPages.Items == null) {
                                SelPages = new PageSelection (new FileFramePair[]{new FileFramePair (SourceFile, _PageNumber - 1)});
                            }
                            annoEdit.DeletePages (SourceFile, SelPages.Pages);
                            ThumbnailEdit.RemoveThumbnails (ataThumbPage, SelPages);
                            // The page count is re-read from the file after deletion and the
                            // thumbnails are renumbered. A page number past the new count moves
                            // to the last page; otherwise the current page is reopened.
                            PageCount = annoEdit.GetPageCount (SourceFile);
                            ThumbnailEdit.RenumberThumbnails (ataThumbPage, SourceFile);
                            if (_PageNumber > _PageCount) 
                                PageNumber = _PageCount;
                            else
                                ataAnno.Open(_DisplayFile, this._PageNumber - 1);
						}
                    }
                }
            } catch (Exception ex) {
                HandleErr (ex, true);				
            } finally {
                ataThumbFolder.Asynchronous = true;
            }
        }
		
			
		/// <summary>
		/// Square thumbnail edge in the folder view, stored in settings on exit; the folder view
		/// must exist before this is set.
		/// </summary>
		private int _ThumbSizeFolder = 200;

		public int ThumbSizeFolder {
			get { return _ThumbSizeFolder; }
			set {
				_ThumbSizeFolder = value;
				ataThumbFolder.ThumbnailSize = new System.Drawing.Size (_ThumbSizeFolder, _ThumbSizeFolder);
				NotifyPropertyChanged ("ThumbSizeFolder");
			}
		}


		private int _ThumbSizePage = 200;

		public int ThumbSizePage {
			get { return _ThumbSizePage; }
			set {
				_ThumbSizePage = value;
				ataThumbPage.ThumbnailSize = new System.Drawing.Size (_ThumbSizePage, _ThumbSizePage);
				NotifyPropertyChanged ("ThumbSizePage");
			}
		}

		/// <summary>
		/// Temp folder that holds the undo and redo copies and mailed page exports.
		/// </summary>
		private string _tempFolderPath = Folders.TempFolderPath ("Simple Software");
		/// <summary>
		/// Deleted by Exit when a file exists at this path.
		/// </summary>
		private string _tempFilePath = string.Empty;
		/// <summary>
		/// Page thumbnail indices saved by ProcessCommand, then reapplied and cleared by
		/// RefreshFile.
		/// </summary>
		private int[] _SelectedThumbs;

		/// <summary>
		/// Selects every second thumbnail in the pane of the current mode, passing 1 and 2 after
		/// the flag, where the odd setter passes 0 and 2. Even and odd can both be on: each clears
		/// the pane's selection only when the other is off, so their selections add up. Turning
		/// either on turns Select All off.
		/// </summary>
		public bool SelectEvenChecked {
			get { return _SelectEvenChecked; }
			set {
				if (value != _SelectEvenChecked) {
					DisableUpdate = true;
					_SelectEvenChecked = value;
					if (_SelectEvenChecked && _SelectAllChecked)
						SelectAllChecked = false;
					if (!_SelectAllChecked) {
						if (!_OpOnPages) {
							if (!SelectOddChecked)
								ataThumbFolder.SelectedItems.Clear ();
							ThumbnailEdit.SelectThumbnails (_SelectEvenChecked, 1, 2, ataThumbFolder);
						} else {
							if (!_SelectOddChecked)
								ataThumbPage.SelectedItems.Clear ();
							ThumbnailEdit.SelectThumbnails (_SelectEvenChecked, 1, 2, ataThumbPage);
						}
					}
					DisableUpdate = false;
					NotifyPropertyChanged ("SelectEvenChecked");
				}	
			}
		}

		public bool SelectOddChecked {
			get { return _SelectOddChecked; }
			set {
				if (value != _SelectOddChecked) {
					DisableUpdate = true;
					_SelectOddChecked = value;
					if (_SelectOddChecked && _SelectAllChecked)
						SelectAllChecked = false;
					if (!_SelectAllChecked) {
						if (!_OpOnPages) {
							if (!_SelectEvenChecked)
								ataThumbFolder.SelectedItems.Clear ();
							ThumbnailEdit.SelectThumbnails (_SelectOddChecked, 0, 2, ataThumbFolder);
						} else {
							if (!_SelectEvenChecked)
								ataThumbPage.SelectedItems.Clear ();
							ThumbnailEdit.SelectThumbnails (_SelectOddChecked, 0, 2, ataThumbPage);
						}
					}
					DisableUpdate = false;
					NotifyPropertyChanged ("SelectOddChecked");
				}
			}
		}

		/// <summary>
		/// Turning it on clears the even and odd toggles first; the pane follows file mode, and
		/// turning it off clears that pane's selection.
		/// </summary>
		public bool SelectAllChecked {
			get { return _SelectAllChecked; }
			set {
				if (value != _SelectAllChecked) {
					DisableUpdate = true;
					_SelectAllChecked = value;
					if (_SelectAllChecked) {
						SelectEvenChecked = false;
						SelectOddChecked = false;
					}
					if (_OpOnFiles) {
						if (_SelectAllChecked)
							ataThumbFolder.SelectAll ();
						else
							ataThumbFolder.ClearSelection ();
					} else {
						if (_SelectAllChecked)
							ataThumbPage.SelectAll ();
						else
							ataThumbPage.ClearSelection ();						
					}
					DisableUpdate = false;
					NotifyPropertyChanged ("SelectAllChecked");
				}
			}
		}

		/// <summary>
		/// Hands the current page resolution to the annotation editor, then auto-selects by the
		/// editor's resolution test with true as the value to compare; turning the toggle off runs
		/// the same pass with a false select flag.
		/// </summary>
		public bool SelectSameResolutionChecked {
			get { return _SelectSameResolutionChecked; }
			set {
				if (value != _SelectSameResolutionChecked) {
					_SelectSameResolutionChecked = value;
					annoEdit.PageResolutionX = _PageResolutionX;
					annoEdit.PageResolutionY = _PageResolutionY;
					AutoSelectThumbnails (annoEdit.ThumbResolutionCompare, true, _SelectSameResolutionChecked);
					NotifyPropertyChanged ("SelectSameResolutionChecked");
				}
			}
		}

		/// <summary>
		/// Same as the matching-resolution toggle, but passes false as the value to compare.
		/// </summary>
		public bool SelectDiffResolutionChecked {
			get { return _SelectDiffResolutionChecked; }
			set {
				if (value != _SelectDiffResolutionChecked) {
					_SelectDiffResolutionChecked = value;
					annoEdit.PageResolutionX = _PageResolutionX;
					annoEdit.PageResolutionY = _PageResolutionY;

					AutoSelectThumbnails (annoEdit.ThumbResolutionCompare, false, _SelectDiffResolutionChecked);
					NotifyPropertyChanged ("SelectDiffResolutionChecked");
				}
			}
		}

		/// <summary>
		/// Hands the current colour depth to the editor and auto-selects by its colour test; the
		/// differing-colour toggle below passes false as the value to compare.
		/// </summary>
		public bool SelectSameColorChecked {
			get { return _SelectSameColorChecked; }
			set {
				if (value != _SelectSameColorChecked) {
					_SelectSameColorChecked = value;
					annoEdit.ColorBitsPerPixel = ColorBitsPerPixel;
					AutoSelectThumbnails (annoEdit.ThumbColorCompare, true, _SelectSameColorChecked);
					NotifyPropertyChanged ("SelectSameColorChecked");
				}
			}
		}

		

		public bool SelectDiffColorChecked {
			get { return _SelectDiffColorChecked; }
			set {
				if (value != _SelectDiffColorChecked) {
					_SelectDiffColorChecked = value;
					annoEdit.ColorBitsPerPixel = ColorBitsPerPixel;					
					AutoSelectThumbnails (annoEdit.ThumbColorCompare, false, _SelectDiffColorChecked);
					NotifyPropertyChanged ("SelectDiffColorChecked");
				}
			}
		}

		/// <summary>
		/// Clears the active pane's selection and the auto-selected pages, and resets the toggle
		/// fields directly, bypassing their setters so no selection work runs, then announces each
		/// change.
		/// </summary>
		public void ClearSelectButtons ()
		{
			if (_OpOnPages)
				ataThumbPage.SelectedItems.Clear ();
			else
				ataThumbFolder.SelectedItems.Clear ();
			SelectedPages = null;
			_SelectAllChecked = false;
			_SelectEvenChecked = false;
			_SelectOddChecked = false;
			_SelectDiffColorChecked = false;
			_SelectSameColorChecked = false;
			_SelectDiffResolutionChecked = false;
			_SelectSameResolutionChecked = false;
			_SelectEvenChecked = false;
			_SelectOddChecked = false;
			NotifyPropertyChanged ("SelectDiffColorChecked");
			NotifyPropertyChanged ("SelectSameColorChecked");
			NotifyPropertyChanged ("SelectDiffResolutionChecked");
			NotifyPropertyChanged ("SelectSameResolutionChecked");
			NotifyPropertyChanged ("SelectEvenChecked");
			NotifyPropertyChanged ("SelectOddChecked");
		}

        /// <summary>
        /// Runs a per-page test over the active pane through the annotation editor and keeps the
        /// pages it returns as SelectedPages. CompareValue and SelectValue are passed through
        /// unchanged; the status line shows the editor's message afterwards. Returns false in the
        /// free version or on any exception.
        /// </summary>
        private bool AutoSelectThumbnails(Func<FileFramePair, bool> ThumbCompare, bool CompareValue, bool SelectValue, Func<string, bool[]> MultiPageCompare = null)
        {
            bool success = false;
            if (!EnableAllFeatures) {
				FreeFeature ("Auto-Select");
				return success;
			}
			try {
	            using (new WaitCursor()) {
					SelectedPages = null;
					StatusMessage = "Please Wait... Selecting Pages";
					ProcessProgress = 0;
					if (_OpOnFiles)
						SelectedPages = annoEdit.SelectThumbnailsFunc (ataThumbFolder, ThumbCompare, CompareValue, true, SelectValue, MultiPageCompare);
					else
						SelectedPages = annoEdit.SelectThumbnailsFunc (ataThumbPage, ThumbCompare, CompareValue, false, SelectValue, MultiPageCompare);
					StatusMessage = annoEdit.StatusMessage;
	            }
	            success = true;
	        } catch {
	            success = false;
	        }
	        return success;
        }		

		/// <summary>
		/// Inverts the active pane's selection with DisableUpdate on, so the change cannot reopen
		/// files or pages.
		/// </summary>
		public ICommand InvertSelectionCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1),
					ExecuteDelegate = x => {
						DisableUpdate = true;
						if (_OpOnFiles)
							ThumbnailEdit.SelectInvert (ataThumbFolder);
						else
							ThumbnailEdit.SelectInvert (ataThumbPage);
						DisableUpdate = false;
					}
				};
			}
		}

		/// <summary>
		/// Sets false first so the setter runs even when Select All is already on.
		/// </summary>
		public void SelectAllCommand (object target, ExecutedRoutedEventArgs e)
		{
			SelectAllChecked = false;
			SelectAllChecked = true;
		}
			
		private bool _SelectEvenChecked;
		private bool _SelectOddChecked;
		private bool _SelectAllChecked;
		private bool _SelectSameResolutionChecked;
		private bool _SelectDiffResolutionChecked;
		private bool _SelectSameColorChecked;
		private bool _SelectDiffColorChecked;
		
		#region ScanControls

		/// <summary>
		/// Scanner wrapper, created by the first scan command and kept for later scans.
		/// </summary>
		private TWAINScan _twain;
		private bool _scanning;

		/// <summary>
		/// Creates the scanner wrapper once and registers the finished, acquired and cancelled
		/// callbacks.
		/// </summary>
		private void InitializeTwain ()
		{
			if (_twain == null) {
				_twain = new TWAINScan (imgEdit);
				_twain.InitializeTwain (_acquisition_AcquireFinished, _acquisition_ImageAcquired, _acquisition_AcquireCanceled);
			}
		}

		public void ScanClose ()
		{
			try  {
				if (_twain != null)
					_twain.ScanClose ();
			} catch {
			}
		}

		/// <summary>
		/// Writes the busy field directly, so no change event is raised and the selection button
		/// keeps its state.
		/// </summary>
		private void _acquisition_AcquireCanceled (object sender, EventArgs e)
		{
			StatusMessage = "Scan Cancelled";
			_fileBeingProcessed = string.Empty;
			_ProcessingInBackground = false;
		}

		/// <summary>
		/// A scan into another file opens that file; a rescan of the shown file reloads only the
		/// page; otherwise the whole file is reloaded.
		/// </summary>
		private void _acquisition_AcquireFinished (object sender, EventArgs e)
		{
			if (_twain.TWAINFile != _DisplayFile)
				DisplayFile = _twain.TWAINFile;
			else if (_twain.Rescanning)
				RefreshPage ();
			else
				RefreshFile ();
		}

		/// <summary>
		/// Shows each scanned image in the viewer as it arrives.
		/// </summary>
		private void _acquisition_ImageAcquired (object sender, EventArgs e)
		{
			try {
				ataViewer.Image = _twain.LastImage;
			} catch (Exception ex) {
				HandleErr (ex, false, "");				
			}
		}

		public ICommand ScanNewCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => !string.IsNullOrEmpty (_DisplayFolder) && !ProcessingInBackground && !_scanning,
					ExecuteDelegate = x => {
						InitializeTwain ();
						_twain.ScanNew (Dialogs.SaveDialog (_DisplayFolder, "PDF files|*.pdf|TIFF files|*.tif", "*.pdf"));
					}
				};
			}
		}

		public ICommand ScanInsertCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => !string.IsNullOrEmpty (_DisplayFolder) && !ProcessingInBackground && !_scanning && FileOrPageSelected (1),
					ExecuteDelegate = x => {
						InitializeTwain ();
						_twain.ScanInsert (_DisplayFile, _PageNumber);
					}
				};
			}
		}

		public ICommand ScanSelectCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => !string.IsNullOrEmpty (_DisplayFolder) && !ProcessingInBackground && !_scanning,
					ExecuteDelegate = x => {
						InitializeTwain ();
						_twain.ScanSelect ();
					}
				};
			}
		}

		public ICommand RescanCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1) && !ProcessingInBackground,
					ExecuteDelegate = x => {
						InitializeTwain ();
						_twain.ReScan (_DisplayFile, _PageNumber);
					}
				};
			}
		}

		#endregion

		#region OCRClick
		private bool _OCRClickMode;
		private bool _OCRClickAppend;
		private string _OCRClickResult = string.Empty;

		/// <summary>
		/// Leaving OCR click mode closes the annotation editor's PDF.
		/// </summary>
		public bool OCRClickMode {
			get { return _OCRClickMode; }
			set {
				if (value != _OCRClickMode) {
					_OCRClickMode = value;
					if (!value)
						annoEdit.ClosePDF ();
				}
			}
		}

		/// <summary>
		/// Shift-clicks collect words and a plain click delivers them. Trace: Shift on "A" stores
		/// "A"; Shift on "B" gives "A B"; a plain click then skips the lookup, keeps "A B", raises
		/// OCRClickDone with it and ends append mode. A plain click with nothing collected looks up
		/// one word and delivers it. PDF text is tried first; OCR on the image runs when the file
		/// is not a PDF or the page has no text.
		/// </summary>
		public string OCRClick (int x, int y, bool append)
		{
			string result;
			using (new WaitCursor()) {
				result = string.Empty;
                if (PdfDisplayed()) {
					if (_OCRClickAppend && !append)
						result = string.Empty;
					else
						result = annoEdit.GetPDFTextPoint(_DisplayFile, _PageNumber - 1, x, y, ataViewer.Image.Resolution);
				}
				if (!PdfDisplayed () || string.IsNullOrEmpty (annoEdit.CurrentPageText)) {
					if (_OCRClickAppend && !append)
						result = string.Empty;
					else
						result = imgOCR.GetWordAtPoint (x, y, ataViewer.Image);
				}
				if (append) {
					if (_OCRClickAppend)
						_OCRClickResult = _OCRClickResult + " " + result;
					else
						_OCRClickResult = result;
					_OCRClickAppend = true;
				} else {
					if (!_OCRClickAppend)
						_OCRClickResult = result;
					_OCRClickAppend = false;
                    OCRClickDone(_OCRClickResult);
				}
				StatusMessage = _OCRClickResult;
				return _OCRClickResult;
			}
		}

		#endregion

		#region MouseActions

		/// <summary>
		/// The four mouse modes exclude each other: turning one on turns the others off through
		/// their setters. None removes the mouse tool and stops annotation interaction; turning a
		/// mode off directly installs nothing.
		/// </summary>
		private bool _MouseNone = true;

		public bool MouseNone {
			get { return _MouseNone; }
			set {
				if (value != _MouseNone) {
					_MouseNone = value;
					if (value) {
						MouseZoom = MousePan = MouseSelect = false;
						ataViewer.MouseTool = null;
						ataAnno.Annotations.InteractMode = AnnotateInteractMode.None;
					}
					NotifyPropertyChanged ("MouseNone");
				}
			}
		}

		private bool _MouseZoom = false;

		public bool MouseZoom {
			get { return _MouseZoom; }
			set {
				if (value != _MouseZoom) {
					_MouseZoom = value;
					if (value) {
						MouseNone = MousePan = MouseSelect = false;
						// The left button zooms to a dragged rectangle.
						ZoomMouseTool t = new ZoomMouseTool (0.2, true, true, MouseToolBehavior.Default, null, System.Windows.Media.Colors.White, null, true);
						t.LeftButtonTool = ZoomToolMode.ZoomSelect;
						t.AutoZoomSelection = true;
						ataViewer.MouseTool = t;
					}
					NotifyPropertyChanged ("MouseZoom");
				}
			}
		}

		private bool _MousePan = false;

		public bool MousePan {
			get { return _MousePan; }
			set {
				if (value != _MousePan) {
					_MousePan = value;
					if (value) {
						MouseNone = MouseZoom = MouseSelect = false;
						ataViewer.MouseTool = new PanningMouseTool ();
					}
					NotifyPropertyChanged ("MousePan");
				}
			}
		}

		private bool _MouseSelect = false;

		public bool MouseSelect {
			get { return _MouseSelect; }
			set {
				if (value != _MouseSelect) {
					_MouseSelect = value;
					if (value) {
						MouseNone = MouseZoom = MousePan = false;
						SelectionMouseTool t = new SelectionMouseTool ();
						t.SelectionChanged += new EventHandler<SelectionMouseToolChangedEventArgs> (ataAnno_SelectionChanged);
						ataViewer.MouseTool = t;
					}
					NotifyPropertyChanged ("MouseSelect");
				}
			}
		}

		#endregion

		#region PageCommands

		/// <summary>
		/// Page commands go through the PageNumber setter, which saves pending changes and ignores
		/// out-of-range values.
		/// </summary>
		public ICommand PageNextCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => (_PageNumber < _PageCount),
					ExecuteDelegate = x => PageNumber++
				};
			}
		}

		public ICommand PageBackCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => (_PageNumber > 1),
					ExecuteDelegate = x => PageNumber--
				};
			}
		}

		public ICommand PageFirstCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => (_PageNumber > 1),
					ExecuteDelegate = x => PageNumber = 1
				};
			}
		}

		public ICommand PageLastCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => (_PageNumber < _PageCount),
					ExecuteDelegate = x => PageNumber = PageCount
				};
			}
		}

		#endregion

		/// <summary>
		/// Reloads the "default" layout when an image editor is attached; failures are ignored.
		/// </summary>
		public ICommand RestoreLayoutCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => true,
					ExecuteDelegate = x => {
						try {
						    if (imgEdit != null) {
						        imgEdit.LoadLayout("default");
						    }
						} catch {

						}
					}
				};
			}
		}

		#region ZoomCommands

		/// <summary>
		/// Steps the viewer zoom by 0.1 and copies it into the backing field without running the
		/// PageZoom setter, so that setter's mapping is not applied.
		/// </summary>
		public ICommand ZoomInCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed (),
					ExecuteDelegate = x => {
						try {
							ataViewer.Zoom += 0.1;
							_PageZoom = ataViewer.Zoom;
							NotifyPropertyChanged ("PageZoom");
						} catch {
						}
					}
				};
			}
		}

		public ICommand ZoomOutCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed (),
					ExecuteDelegate = x => {
						try {
							ataViewer.Zoom -= 0.1;
							_PageZoom = ataViewer.Zoom;
							NotifyPropertyChanged ("PageZoom");
						} catch {
						}
					}
				};
			}
		}

		public ICommand ZoomFullCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed (),
					ExecuteDelegate = x => {
						ataViewer.Zoom = 1.0;
						_PageZoom = ataViewer.Zoom;
						NotifyPropertyChanged ("PageZoom");
					}
				};
			}
		}

		public ICommand ZoomFitCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed (),
					ExecuteDelegate = x => {
						ataViewer.AutoZoom = Atalasoft.Imaging.Wpf.AutoZoomMode.ZoomToFit;
						_PageZoom = ataViewer.Zoom;
						NotifyPropertyChanged ("PageZoom");
					}
				};
			}
		}

		public ICommand ZoomWidthCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed (),
					ExecuteDelegate = x => {
						ataViewer.AutoZoom = Atalasoft.Imaging.Wpf.AutoZoomMode.FitToViewerWidth;
						_PageZoom = ataViewer.Zoom;
						NotifyPropertyChanged ("PageZoom");
					}
				};
			}
		}

		private double _PageZoom = 1;

		/// <summary>
		/// Accepts values between 0.001 and 100, exclusive. Values up to 1 are used as the zoom
		/// itself; above 1 the zoom is 10 to the power of value minus 1, so 1.5 gives about 3.16
		/// and 2 gives 10. Scroll bars are then forced visible.
		/// </summary>
		public double PageZoom {
			get { return _PageZoom; }
			set {
				if (_PageZoom != value && value > 0.001 && value < 100) {
					_PageZoom = value;
					if (value > 1)
						ataViewer.Zoom = System.Math.Pow (10, value - 1);
					else
						ataViewer.Zoom = value;
					ataViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
					ataViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
					ataViewer.InvalidateScrollInfo ();
					NotifyPropertyChanged ("PageZoom");
				}
			}
		}

		/// <summary>
		/// Centres the given image rectangle in the viewer and keeps both scroll bars visible.
		/// </summary>
		public void ZoomTo (int x, int y, int w, int h)
		{
			ataViewer.CenterInViewer (new Rect (x, y, w, h), true);
			ataViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
			ataViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
		}

		#endregion

		#region ProcessCommands

		///<summary>Spawn thread to change file type and remove original(s)</summary>
		///<param name="FileType">Type of file to convert to</param>
		///<param name="OCR">Indicates whether OCR should be attempted</param>
		public void ConvertSpawn (string FileType, bool OCR)
		{
			// Converts the selected folder files on an STA worker thread. An empty FileType means
			// OCR to text only; any other type must be one of the supported ones and confirmed by
			// the user. OCR into PDF runs as one OCR batch; otherwise files are converted first
			// and, with OCR, a text batch follows.
			Thread t;
			try {
				if (!EnableAllFeatures) {
					FreeFeature("Convert");
					return;
				}
				if (!string.IsNullOrEmpty (FileType)) {
					// Types outside the list are ignored without a message.
					if (!FileTypes.IsInType (FileType, "jpg,jpe,gif,png,bmp,tif,ico,pdf"))
						return;
					if (!Dialogs.MsgBoxYesNo ("Selected files will be converted to " + FileType.ToUpper () + " format and originals will be removed. This process cannot be undone. Continue?", "Process Files"))
						return;
				}
				ClearImage (true, true);
				imgOCR.ClearProgress();
				t = new Thread (new ThreadStart (() => {
					string[] filelist = ThumbnailEdit.GetSelectedFiles (ataThumbFolder);
					if (OCR && FileTypes.IsPDF(FileType)) {
						StartTimer(filelist.Count(), 250, "OCR");
						imgOCR.OCRBatch(filelist, FileType, true);
						StopTimer("OCR Convert", true);				
					} else {
						if (!string.IsNullOrEmpty(FileType)) {
							StartTimer(filelist.Count(), 200, "Convert");
							annoEdit.ConvertFiles(filelist, FileType);
							StopTimer ("Convert");
						}
						if (OCR) {
							StartTimer(filelist.Count(), 250, "OCR");
							imgOCR.OCRBatch(filelist, "txt", false);
							StopTimer("OCR Convert", true);
						}
					}

				}));
				t.SetApartmentState (ApartmentState.STA);
				t.Name = "Convert";
				t.Start ();

			} catch (Exception ex) {
				HandleErr (ex, true);				
			}
		}

		/// <summary>
		/// Asks for a destination, defaulting to .pdf, and whether to append to an existing file.
		/// File mode, or pages picked by auto-select, exports on an STA worker thread after closing
		/// the image with a save prompt; plain page selections export on the calling thread.
		/// </summary>
		private void ExportSpawn ()
        {
            try {
				string DestFile;
				if (!EnableAllFeatures) {
					FreeFeature ("Export");
					return;
				}
				DestFile = Dialogs.SaveDialog (_DisplayFolder, "", ".pdf");
				if (string.IsNullOrEmpty (DestFile))
					return;
				bool Overwrite = true;
				if (File.Exists (DestFile) && Dialogs.MsgBoxYesNo ("Append to existing file?", "Export Files"))
					Overwrite = false;
				if (!_OpOnPages || (SelectedPages != null)) {
					ClearImage (true, true);
					Thread t = new Thread (new ThreadStart (() => {
						ExportSelectedFiles (DestFile, Overwrite, false);
					}));
					t.SetApartmentState (ApartmentState.STA);
					t.Name = "Export";
					t.Start ();
				} else
					ExportSelectedPages (DestFile, Overwrite, false);
		    }
		    catch (Exception ex)
		    {
				HandleErr (ex, true);				
		    }
		}

		///<summary>Spawn thread to process barcodes</summary>
		private void BarcodeSpawn ()
        {
		    // On an STA worker thread, renames each selected file, or the shown file when none is
		    // selected, after the first barcode found in it. The new name keeps the old folder and
		    // extension, has invalid characters replaced with "_" and is made unique; files
		    // without a barcode are left alone. Cancel is checked after each file.
		    Thread t;
            try {
				if (!EnableAllFeatures) {
					FreeFeature ("Barcode");
					return;
				}
				// read barcode values into destination file names
				string DestFile = string.Empty;
				BarcodeEditor bc = new BarcodeEditor ("");
				ClearImage (true, true);
				t = new Thread (new ThreadStart (() => {
					string[] filelist = ThumbnailEdit.GetSelectedFiles (ataThumbFolder);
					if (filelist.Length == 0)
						filelist = new string[] {_DisplayFile};
					StartTimer(filelist.Count (), 200, "Processing");

					foreach (string s in filelist) {
						UpdateProgress ();
						DestFile = bc.GetFirstBarcode (s);
						if (DestFile.Length > 0) {
							StatusMessage = "Found: " + DestFile + " in " + s;
							DestFile = Path.Combine (Path.GetDirectoryName (s), FileTypes.SetType (DestFile, FileTypes.GetFileExtension (s)));
							DestFile = Files.UniqueFile (Files.ReplaceInvalidFileChars (DestFile, "_"));
							Files.Move (s, DestFile, false, false, false);
						} else {
							StatusMessage = "No Barcodes in " + s;
						}
						if (_CancelClicked)
							break;	
					}
					StopTimer ("Processing");
				}));
				t.SetApartmentState (ApartmentState.STA);
				t.Name = "BarcodeRead";
				t.Start ();
            } catch (Exception ex) {
                HandleErr (ex, true);				
            }
		}

		/// <summary>
		/// Runs an action on an STA worker thread between StartTimer and StopTimer, polling every
		/// 200 ms with a starting maximum of 100 that the polled module can replace. ProcessName
		/// names the thread and picks the polled module. Clear closes the current image first,
		/// after the save prompt; Refresh reloads the file list at the end.
		/// </summary>
		public void ProcessSpawn (Action ProcessFunction, string ProcessName, bool Clear, bool Refresh = false)
		{
			if (Clear)
				ClearImage (true, true);
			Thread t = new Thread (new ThreadStart (() => {
				StartTimer (100, 200, ProcessName);
				ProcessFunction.Invoke ();
				StopTimer (ProcessName, Refresh);
			}));
			t.SetApartmentState (ApartmentState.STA);
			t.Name = ProcessName;
			t.Start ();
		}

		/// <summary>
		/// Ignores a second ProcessCommand while one is still inside the method.
		/// </summary>
		private bool _DoubleProcess;

		/// <summary>
		/// Applies an image command to the selected files in file mode, or to the selected pages of
		/// the shown file in page mode. Rotation is allowed in the free version; other commands are
		/// not. Several files or pages go to a worker thread; a single page is processed on the
		/// calling thread and its page reloaded. The page selection is remembered so RefreshFile
		/// can restore it.
		/// </summary>
		private void ProcessCommand (ImageCommand command)
		{
			if (_DoubleProcess)
				return;

			try {
				_DoubleProcess = true;
				if (!EnableAllFeatures && !(command is RotateCommand)) {
					FreeFeature("Image Processing");
					return;
				}

				// Nothing happens in page mode without an image, or in file mode while another
				// file is being processed.
				if (ataViewer.Image == null && _OpOnPages || !string.IsNullOrEmpty (_fileBeingProcessed) && _OpOnFiles)
				    return;

				// The editor's PDF is closed before the file is changed on disk.
				annoEdit.ClosePDF();
				_SelectedThumbs = ThumbnailEdit.GetSelectedIndices (ataThumbPage);

                if (!_OpOnPages) { //process selected files                
					// Only a single file gets an undo copy, as there is one undo slot.
					if (ataThumbFolder.SelectedItems.Count <= 1)
						CreateUndoFile (_DisplayFile);
					string[] selFiles = ThumbnailEdit.GetSelectedFiles (ataThumbFolder);
					_filesToProcess = selFiles;
					SelectEvenChecked = false;
					SelectOddChecked = false;
					SelectAllChecked = false;
					StatusMessage = "Processing " + selFiles.Count ().ToString () + " file(s).";
					ProcessSpawn (() => {
						annoEdit.ProcessMultipleFiles (command, selFiles, _PageResolutionX, _PageResolutionY);
					}, "Image Processing", true);
				} else { //process current file
					CreateUndoFile (_DisplayFile);
					FileFramePair[] selPages = ThumbnailEdit.GetSelectedPages (ataThumbPage);
					// With no thumbnails selected, the current page is processed.
					if (selPages == null)
						selPages = new FileFramePair[] {new FileFramePair (_DisplayFile, PageNumber - 1)};
					if (selPages.Count() > 1) { // multiple pages selected
						StatusMessage = "Processing " + selPages.Count ().ToString () + " page(s).";
						ProcessSpawn (() => {
							annoEdit.ProcessPages (command, selPages, _PageResolutionX, _PageResolutionY);
						}, "Image Processing", true);
					} else { // process single page synchronously
						ClearImage (true, false);
						annoEdit.ProcessPages (command, selPages, _PageResolutionX, _PageResolutionY);
						RefreshPage ();
					}
				}
		    } catch (Exception ex)
		    {
				HandleErr (ex, true);				
		    } finally {
				_DoubleProcess = false;
		    }
        }

		public ICommand CancelCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => _ProcessingInBackground,
					ExecuteDelegate = x => CancelCurrentOp ()
				};
			}
		}

		/// <summary>
		/// Right, 180 and left rotation pass 90, 180 and 270 degrees to the same command.
		/// </summary>
		public ICommand RotateRightCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new RotateCommand (90))
				};
			}
		}
		
		public ICommand Rotate180Command {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new RotateCommand (180))
				};
			}
		}

		public ICommand RotateLeftCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new RotateCommand (270))
				};
			}
		}

		public ICommand DeskewCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new AutoDeskewCommand ())
				};
			}
		}

		public ICommand HolePunchRemoveCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => {
						// Removes hole punches along the left edge and then the top edge, as two
						// commands run in order by one composite. The largest hole is the page
						// resolution divided by the HolePunchSize setting in whole pixels: at 300
						// with a setting of 6 that is 50 by 50. A setting of zero throws when the
						// command runs.
						HolePunchRemovalCommand cmd = new HolePunchRemovalCommand();
						cmd.AutoPropertyConfigurationEnabled = false;
						cmd.HolePunchLocation = ImageEdges.Left;
						cmd.MaxHolePunchSize = new System.Drawing.Size(_PageResolutionX / Settings.Default.HolePunchSize, _PageResolutionY / Settings.Default.HolePunchSize);
						cmd.ContentClusteringHint = 5;
						cmd.SpeedFactor = RunSpeed.Normal;
						Simple.ImageEdit.CompositeCommand c = new Simple.ImageEdit.CompositeCommand();
						c.Commands.Add(cmd);
						cmd = new HolePunchRemovalCommand();
						cmd.AutoPropertyConfigurationEnabled = false;
						cmd.HolePunchLocation = ImageEdges.Top;
						cmd.MaxHolePunchSize = new System.Drawing.Size(_PageResolutionX / Settings.Default.HolePunchSize, _PageResolutionY / Settings.Default.HolePunchSize);
						cmd.ContentClusteringHint = 5;
						cmd.SpeedFactor = RunSpeed.Normal;
						c.Commands.Add(cmd);
						ProcessCommand (c);
					}
				};
			}
		}

		public ICommand DespeckleCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new DocumentDespeckleCommand ())
				};
			}
		}

		public ICommand BlackBorderCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new BorderRemovalCommand ())
				};
			}
		}

		public ICommand InvertCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new Atalasoft.Imaging.ImageProcessing.Channels.InvertCommand ())
				};
			}
		}

		public ICommand ResampleDPICommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new ResampleCommand ())
				};
			}
		}

		public ICommand Resample200Command {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => {
						// The resolution goes through the PageResolution setters, and
						// ProcessCommand passes it to the editor with the resample command.
						PageResolutionX = 200;
						PageResolutionY = 200;
						ProcessCommand (new ResampleCommand ());
					}
				};
			}
		}

		public ICommand Resample300Command {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => {
						PageResolutionX = 300;
						PageResolutionY = 300;
						ProcessCommand (new ResampleCommand ());
					}
				};
			}
		}

		public ICommand ConvertBWCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ProcessCommand (new BinarizeCommand ())
				};
			}
		}

		public ICommand CropCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => SelectionDrawn (),
					ExecuteDelegate = x => CropImage ()
				};
			}
		}

		/// <summary>
		/// Needs the selection tool with a non-empty rectangle. An undo copy is taken, the shown
		/// page is cropped in memory, saved back with its annotations and its thumbnail refreshed;
		/// unsupported pixel formats only get a message.
		/// </summary>
		private void CropImage ()
		{
			SelectionMouseTool tool = ataViewer.MouseTool as SelectionMouseTool;
			if (tool == null || tool.IsEmpty)
				return;
			CreateUndoFile (_DisplayFile);
            Rect r = tool.Bounds;
			Atalasoft.Imaging.ImageProcessing.CropCommand crop = new Atalasoft.Imaging.ImageProcessing.CropCommand (new System.Drawing.Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height));
			if (crop.IsPixelFormatSupported (ataViewer.Image.PixelFormat)) {
				ataViewer.Image = AtaFunctions.ApplyCommand(crop, ataViewer.Image, false, 300, 300);
                annoEdit.SaveImage(_DisplayFile, _PageNumber, ataAnno, null, "", true);
                this.UpdateCurrentThumb();
			} else
				Dialogs.MsgBox ("Crop not supported with this image format.");
		}


		public ICommand FixPDFCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1),
					ExecuteDelegate = x => {
						try {
						    string[] SelFiles = ThumbnailEdit.GetSelectedFiles(ataThumbFolder);
						    if (SelFiles.Length == 0)
						        SelFiles = new string[] { _DisplayFile };
						    // Repairs the selected files, or the shown file when none is selected,
						    // on a worker thread.
						    ProcessSpawn(() => annoEdit.ProcessMultipleFiles(annoEdit.FixPDF, SelFiles), "Fix PDF", true);
						}
						catch (Exception ex) {
						    HandleErr(ex, true, "Fix PDF Error");
						}
						 
					}
				};
			}
		}

		public ICommand BarcodeCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1),
					ExecuteDelegate = x => BarcodeSpawn ()
				};
			}
		}

		/// <summary>
		/// Needs at least two selected files in file mode. The first selected file is the
		/// destination and must take multiple pages; the selected files are exported into it with
		/// overwrite and removal of originals, and the list is reloaded afterwards.
		/// </summary>
		public ICommand MergeCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => (FileOrPageSelected (2) && !_OpOnPages && !ProcessingInBackground),
					ExecuteDelegate = x => {
						string DestFile = ataThumbFolder.SelectedItems [0].FilePath;
						if (FileTypes.IsMultiPage (DestFile))
							ProcessSpawn (() => {
								ExportSelectedFiles (DestFile, true, true);
							}, "Merge Files", true, true);
						else
							StatusMessage = "Cannot merge to single page file format.";
					}
				};
			}
		}

		/// <summary>
		/// Splits into files of 1 page each; Split100 uses 100 pages and SplitCustom asks for the
		/// number.
		/// </summary>
		public ICommand SplitSingleCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed () && !ProcessingInBackground,
					ExecuteDelegate = x => {
						if (!EnableAllFeatures) {
							FreeFeature("Split");
							return;
						}
						ProcessSpawn (() => {
							annoEdit.SplitFile (_DisplayFile, _DisplayFile, true, 1);
						}, "Split File", true, true);
					}
				};
			}
		}

		public ICommand Split100Command {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed () && !ProcessingInBackground,
					ExecuteDelegate = x => {
						if (!EnableAllFeatures) {
							FreeFeature("Split");
							return;
						}
						ProcessSpawn (() => {
							annoEdit.SplitFile (_DisplayFile, _DisplayFile, true, 100);
						}, "Split Pages", true, true);
					}
				};
			}
		}

		public ICommand SplitCustomCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed () && !ProcessingInBackground,
					ExecuteDelegate = x => {
						if (!EnableAllFeatures) {
							FreeFeature("Split");
							return;
						}
						int pages = 1;
						string s = Dialogs.GetInputBox ("Enter number of pages per file", "1");
						// A non-numeric answer only sets the status text.
						if (int.TryParse (s, out pages)) {
							ProcessSpawn (() => {
								annoEdit.SplitFile (_DisplayFile, _DisplayFile, true, pages);
							}, "Split Pages", true, true);
						} else
							StatusMessage = "Page value is not numeric. Cannot split file.";
					}
				};
			}
		}

		/// <summary>
		/// Needs a multi-page file shown on a page after the first; it splits at the current page
		/// on the calling thread.
		/// </summary>
		public ICommand Split2Command {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ImageDisplayed () && !ProcessingInBackground && PageCount > 1 && PageNumber > 1,
					ExecuteDelegate = x => {
						if (!EnableAllFeatures) {
							FreeFeature("Split");
							return;
						}
						annoEdit.SplitFileInTwo (_DisplayFile, _DisplayFile, _PageNumber);
					}
				};
			}
		}

		public ICommand ExportCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ExportSpawn ()
				};
			}
		}

		public ICommand ConvertCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => {
						// Only shows a hint; conversion runs from the sub-menu commands.
						StatusMessage = "Select files to convert and use the sub-menu to select output type.";
					}
				};
			}
		}

		/// <summary>
		/// Asks for a PDF or text destination. Selected folder files are read without closing the
		/// shown image; with no selection the shown file is read after closing it.
		/// </summary>
		public ICommand OCRCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => (FileOrPageSelected (1) && !ProcessingInBackground),
					ExecuteDelegate = x => {
						try {
							if (!EnableAllFeatures) {
								FreeFeature("OCR");
								return;
							}
							string DestFile = Dialogs.SaveDialog (_DisplayFolder, "PDF files|*.pdf|Text files|*.txt", ".pdf");
							if (string.IsNullOrEmpty (DestFile))
								return;
							if (ataThumbFolder.SelectedItems.Count >= 1) {
								ProcessSpawn (() => {
									imgOCR.OCRImages(ThumbnailEdit.GetSelectedFiles(ataThumbFolder), DestFile);
								}, "OCR", false);
							} else
								ProcessSpawn (() => {
									imgOCR.OCRImages (new string[] { _DisplayFile }, DestFile);
								}, "OCR", true);
						} catch (Exception ex) {
							HandleErr (ex, true, "OCR Error");
						}
					}
				};
			}
		}

		/// <summary>
		/// Clears the active pane's selection, then auto-selects the pages the blank test reports
		/// true for; DetectAnno does the same with the annotation test.
		/// </summary>
		public ICommand DetectBlankCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => {
						if (_OpOnPages)
							ataThumbPage.SelectedItems.Clear ();
						else
							ataThumbFolder.SelectedItems.Clear ();
						AutoSelectThumbnails (annoEdit.PageIsBlank, true, true);						
					}
				};
			}
		}

		public ICommand DetectAnnoCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => {
						if (_OpOnPages)
							ataThumbPage.SelectedItems.Clear ();
						else
							ataThumbFolder.SelectedItems.Clear ();
						AutoSelectThumbnails (annoEdit.PageHasAnnotation, true, true, null);
					}
				};
			}
		}

		public ICommand ConvertPDFCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ConvertSpawn ("pdf", false)
				};
			}
		}

		public ICommand ConvertPDFTextCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ConvertSpawn ("pdf", true)
				};
			}
		}

		public ICommand ConvertTIFFCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ConvertSpawn ("tif", false)
				};
			}
		}

		public ICommand ConvertTIFFTextCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ConvertSpawn ("tif", true)
				};
			}
		}

		public ICommand ConvertTextCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => ProcessingEnabled (),
					ExecuteDelegate = x => ConvertSpawn (string.Empty, true)
				};
			}
		}

		#endregion

		#region Annotations

		private Dictionary<string, System.Windows.Media.Color> _colors = new Dictionary<string, System.Windows.Media.Color> ();
		private System.Windows.Media.Color _LineColor = System.Windows.Media.Colors.Black;

		/// <summary>
		/// Also recolours the outline of every selected annotation; new annotations take the colour
		/// when created.
		/// </summary>
		public System.Windows.Media.Color LineColor {
			get { return _LineColor; }
			set {
				if (_LineColor != value) {
					_LineColor = value;
					if (ataAnno.Annotations.SelectedAnnotations.Count > 0)
						foreach (WpfAnnotationUI uie in ataAnno.Annotations.SelectedAnnotations)
							uie.SetValue (WpfAnnotationUI.OutlineProperty, new AnnotationPen (Dialogs.DrawingColor (_LineColor)));
					NotifyPropertyChanged ("LineColor");
				}
			}
		}

		private System.Windows.Media.Color _FillColor = System.Windows.Media.Colors.Yellow;

		/// <summary>
		/// Also refills every selected annotation; text searches and new shapes use this colour
		/// too.
		/// </summary>
		public System.Windows.Media.Color FillColor {
			get { return _FillColor; }
			set {
				if (_FillColor != value) {
					_FillColor = value;
					if (ataAnno.Annotations.SelectedAnnotations.Count > 0)
						foreach (WpfAnnotationUI uie in ataAnno.Annotations.SelectedAnnotations)
							uie.SetValue (WpfAnnotationUI.FillProperty, new AnnotationBrush (Dialogs.DrawingColor (_FillColor)));
					NotifyPropertyChanged ("FillColor");
				}
			}
		}

		private int _FontSize = 24;

		/// <summary>
		/// Font size for new text and callout annotations; rubber stamps use twice this value.
		/// </summary>
		public int FontSize {
			get { return _FontSize; }
			set {
				int i;
				if (_FontSize != value && int.TryParse (value.ToString (), out i)) {
					_FontSize = i;
					NotifyPropertyChanged ("FontSize");
				}
			}
		}

		private bool _ShowAnnotations = true;

		/// <summary>
		/// Hides or shows the whole annotation layer set without removing anything.
		/// </summary>
		public bool ShowAnnotations {
			get { return _ShowAnnotations; }
			set {
				if (_ShowAnnotations != value) {
					_ShowAnnotations = value;
					PropertyChanged.Notify (() => ShowAnnotations);
					if(_ShowAnnotations)
						ataAnno.Annotations.Visibility = System.Windows.Visibility.Visible;
					else
						ataAnno.Annotations.Visibility = System.Windows.Visibility.Hidden;
					}
			}
		}

		/// <summary>
		/// Set by each add, delete and Annotation_Changed, and cleared by Save and when a file
		/// opens; together with _PageOrderChanged it drives the save prompt.
		/// </summary>
		private bool _annotationChanged = false;

		/// <summary>
		/// Drawing tools need a shown image and no scan in progress.
		/// </summary>
		private bool AnnotationEnabled ()
		{
			if (((_SearchText) && !_newSearch)
                || !ImageDisplayed() || _scanning)
				return false;
			else
				return true;
		}

		/// <summary>
		/// True when the annotation viewer has an active annotation.
		/// </summary>
		private bool AnnotationSelected ()
		{
			if (ataAnno != null && ataAnno.Annotations.ActiveAnnotation != null)
				return true;
			return false;
		}

		///<summary>Fires when any annotation is changed </summary>
		public void Annotation_Changed (object sender, EventArgs e)
		{
			_annotationChanged = true;
		}

		public ICommand DeleteAnnotationCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationSelected (),
					ExecuteDelegate = x => DeleteAnnotation (false)
				};
			}
		}

		/// <summary>
		/// Confirms, takes an undo copy, closes the image after the save prompt and strips
		/// annotations from every page on an STA worker thread. Completion is posted to the
		/// dispatcher, which reloads the file if the page pane is still empty. _DoubleDelete blocks
		/// a second start while the prompt is open.
		/// </summary>
		public ICommand DeleteAllAnnotationsCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileOrPageSelected (1),
					ExecuteDelegate = x => {
						if (_DoubleDelete)
							return;
						_DoubleDelete = true;
						if (Dialogs.MsgBoxYesNo ("All annotations on all pages in the document will be deleted. Are you sure?", "Delete All Annotations")) {
							CreateUndoFile (_DisplayFile);
							ClearImage (true);
							StatusMessage = "Deleting All Annotations in " + Files.GetFileName (_DisplayFile);
							Thread t = new Thread (new ThreadStart (() => {
								annoEdit.DeleteAnnotations (_DisplayFile);
								ProgressDispatcher.BeginInvoke (new Action (() => {
									StatusMessage = "Delete Annotations Complete";
									if (ataThumbPage.Items.Count == 0 && !_CancelClicked)
										RefreshFile ();
								}));
							}));
							t.SetApartmentState (ApartmentState.STA);
							t.Name = "Delete Annotations";
							t.Start ();
						}
						_DoubleDelete = false;
					}
				};
			}
		}

		private bool _DoubleDelete;
		
		/// <summary>
		/// Removes only the active annotation, after a prompt unless prompt is false, and marks the
		/// file changed so it will be saved.
		/// </summary>
		private void DeleteAnnotation (bool prompt = true)
		{
			if (AnnotationSelected () && !_DoubleDelete) {
				_DoubleDelete = true;
				bool confirmed = true;
				if (prompt)
					confirmed = Dialogs.MsgBoxYesNo ("Delete selected annotations?", "Delete Annotations");
				if (confirmed) {
					ataAnno.Annotations.ActiveAnnotation.Remove ();
					_annotationChanged = true;
				}
				_DoubleDelete = false;
			}
		}

		/// <summary>
		/// Forces a save of the current annotations first, then processes the selected folder files
		/// in the background and clears the shown annotation layers.
		/// </summary>
		public ICommand BurnAnnotationsCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => FileSelected (1),
					ExecuteDelegate = x => {
						if (Dialogs.MsgBoxYesNo ("All annotations will be made permanent. Text or images behind opaque objects will be erased. Annotated text pages will be converted to images. Continue?", "Burn Annotations")) {
							Save (true);
							BurnAnnotations ();
							ataAnno.Annotations.Layers.Clear ();
						}
					}
				};
			}
		}

		/// <summary>
		/// Works on the selected folder files through a background ProcessSpawn that closes the
		/// shown image first.
		/// </summary>
		public void BurnAnnotations ()
		{
			string[] selFiles = ThumbnailEdit.GetSelectedFiles(ataThumbFolder);
			ProcessSpawn (() => annoEdit.ProcessMultipleFiles (annoEdit.BurnAnnotations, selFiles), "Burn Annotations", true);				
		}

		private bool _mirroredTextEditing = false;

		private bool _rotatedTextEditing = false;

		/// <summary>
		/// Starts drawing a PDF markup and records its type for later searches. Highlights use a
		/// yellow brush at alpha 120 of 255, so the text shows through; other markups use a black
		/// pen 1 wide.
		/// </summary>
		private void AddPdfMarkup (PdfMarkupType markupType)
		{
			_annotationChanged = true;
			_PdfMarkup = markupType;
			if (markupType == PdfMarkupType.Highlight)
				ataAnno.Annotations.CreateAnnotation (new WpfPdfMarkupAnnotation (null, markupType, new AnnotationBrush (System.Drawing.Color.FromArgb (120, System.Drawing.Color.Yellow)), null, "", Environment.UserName, DateTime.Now));
			else
				ataAnno.Annotations.CreateAnnotation (new WpfPdfMarkupAnnotation (null, markupType, null, new AnnotationPen (System.Drawing.Color.Black, 1), "", Environment.UserName, DateTime.Now));
		}

		private PdfMarkupType _PdfMarkup = PdfMarkupType.Highlight;

		public ICommand PDFMarkupCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddPdfMarkup (PdfMarkupType.Highlight);
					}
				};
			}
		}

		/// <summary>
		/// PDF line annotation drawn with the current line colour.
		/// </summary>
		private void AddPdfLine ()
		{
			_annotationChanged = true;
			ataAnno.Annotations.CreateAnnotation (new WpfPdfLineAnnotation (new System.Windows.Point (), new System.Windows.Point (), true, null, new AnnotationPen (Dialogs.DrawingColor (_LineColor)), "", Environment.UserName, DateTime.Now));
		}

		public ICommand PDFLineCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddPdfLine ();
					}
				};
			}
		}

		/// <summary>
		/// Text, outline and leader use the line colour and the box the fill colour; the leader
		/// ends in a 12 by 12 arrow.
		/// </summary>
		private void AddCallout ()
		{
			_annotationChanged = true;
			WpfCalloutAnnotation a = new WpfCalloutAnnotation ("Callout", new AnnotationFont ("Verdana", (float)_FontSize),
				new AnnotationBrush (Dialogs.DrawingColor (_LineColor)),
				new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor)),
				20,
				new Atalasoft.Annotate.AnnotationBrush (Dialogs.DrawingColor (_FillColor)),
				new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor)));
			a.CanEditMirrored = _mirroredTextEditing;
			a.CanEditRotated = _rotatedTextEditing;
			a.Leader.EndCap = new AnnotationLineCap (AnnotationLineCapStyle.Arrow, new System.Drawing.SizeF (12, 12));
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand CalloutCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddCallout ();
					}
				};
			}
		}

		private void AddEllipse ()
		{
			_annotationChanged = true;
			WpfEllipseAnnotation a = new WpfEllipseAnnotation (new Rect (0, 0, 0, 0), new Atalasoft.Annotate.AnnotationBrush (Dialogs.DrawingColor (_FillColor)), new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor)));
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand EllipseCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddEllipse ();
					}
				};
			}
		}

		/// <summary>
		/// Embeds the chosen image in the annotation; a cancelled dialog adds nothing and leaves
		/// the changed flag alone.
		/// </summary>
		private void AddEmbeddedImage ()
		{
			string s = Dialogs.OpenDialog (_DisplayFolder, "Images|*.jpg;*.png;*.tif", ".jpg");
			if (!string.IsNullOrEmpty (s)) {
				_annotationChanged = true;
				Atalasoft.Annotate.AnnotationImage p = new Atalasoft.Annotate.AnnotationImage (s);
				WpfEmbeddedImageAnnotation a = new WpfEmbeddedImageAnnotation (p, new System.Windows.Point (), null, new System.Windows.Point ());
				ataAnno.Annotations.CreateAnnotation (a);
			}
		}

		public ICommand EmbeddedImageCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddEmbeddedImage ();
					}
				};
			}
		}

		/// <summary>
		/// Bezier freehand line; grips are ignored so the stroke cannot be reshaped by handles.
		/// </summary>
		private void AddFreehand ()
		{
			_annotationChanged = true;
			WpfFreehandAnnotation a = new WpfFreehandAnnotation (new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor)), WpfFreehandLineType.Bezier, false);
			a.GripMode = AnnotationGripMode.Ignored;
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand FreehandCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddFreehand ();
					}
				};
			}
		}

		private void AddLine ()
		{
			_annotationChanged = true;
			WpfLineAnnotation a = new WpfLineAnnotation (new System.Windows.Point (), new System.Windows.Point (), new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor), 2));
			a.Outline.StartCap = new Atalasoft.Annotate.AnnotationLineCap (Atalasoft.Annotate.AnnotationLineCapStyle.Diamond, new System.Drawing.SizeF (10, 10));
			a.Outline.EndCap = new Atalasoft.Annotate.AnnotationLineCap (Atalasoft.Annotate.AnnotationLineCapStyle.Diamond, new System.Drawing.SizeF (10, 10));
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand LineCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddLine ();
					}
				};
			}
		}

		/// <summary>
		/// Polyline 2 wide starting with a round cap and ending in an arrow.
		/// </summary>
		private void AddLines ()
		{
			_annotationChanged = true;
			WpfLinesAnnotation a = new WpfLinesAnnotation (null, new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor), 2));
			a.Outline.StartCap = new Atalasoft.Annotate.AnnotationLineCap (Atalasoft.Annotate.AnnotationLineCapStyle.Round, new System.Drawing.SizeF (10, 10));
			a.Outline.EndCap = new Atalasoft.Annotate.AnnotationLineCap (Atalasoft.Annotate.AnnotationLineCapStyle.Arrow, new System.Drawing.SizeF (10, 10));
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand LinesCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddLines ();
					}
				};
			}
		}

		private void AddPolygon ()
		{
			_annotationChanged = true;
			WpfPolygonAnnotation a = new WpfPolygonAnnotation (null, new Atalasoft.Annotate.AnnotationBrush (Dialogs.DrawingColor (_FillColor)), new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor)), null, new System.Windows.Point ());
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand PolygonCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddPolygon ();
					}
				};
			}
		}

		private void AddRectangle ()
		{
			_annotationChanged = true;
			WpfRectangleAnnotation a = new WpfRectangleAnnotation (new Rect (0, 0, 0, 0), new Atalasoft.Annotate.AnnotationBrush (Dialogs.DrawingColor (_FillColor)), new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor)));
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand RectangleCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddRectangle ();
					}
				};
			}
		}

		/// <summary>
		/// Unlike the embedded image, this annotation keeps only the path to the chosen file.
		/// </summary>
		private void AddReferencedImage ()
		{
			string s = Dialogs.OpenDialog (_DisplayFolder, "Images|*.jpg;*.png;*.tif", ".jpg");
			if (!string.IsNullOrEmpty (s)) {
				_annotationChanged = true;
				WpfReferencedImageAnnotation a = new WpfReferencedImageAnnotation (s, new System.Windows.Point (), null, new System.Windows.Point ());
				ataAnno.Annotations.CreateAnnotation (a);
			}
		}

		public ICommand ReferencedImageCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddReferencedImage ();
					}
				};
			}
		}

		/// <summary>
		/// Last stamp text, offered as the default the next time.
		/// </summary>
		private string _RubberStampText = "RECEIVED";

		/// <summary>
		/// The entered text replaces the remembered default before the stamp is created, in Verdana
		/// at twice FontSize.
		/// </summary>
		private void AddRubberStamp ()
		{
			_annotationChanged = true;
			_RubberStampText = Dialogs.GetInputBox ("Text to stamp", _RubberStampText);
			ataAnno.Annotations.CreateAnnotation (new WpfRubberStampAnnotation (_RubberStampText, new AnnotationFont ("Verdana", (float)_FontSize * 2), new Atalasoft.Annotate.AnnotationBrush (Dialogs.DrawingColor (_LineColor)), null, new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor), 10), 30, 4));
		}

		public ICommand RubberStampCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddRubberStamp ();
					}
				};
			}
		}

		/// <summary>
		/// Empty text annotation in Verdana at FontSize, with a semi-transparent silver shadow
		/// offset 6 by 6.
		/// </summary>
		private void AddText ()
		{
			_annotationChanged = true;
			Atalasoft.Annotate.Wpf.WpfTextAnnotation a = new Atalasoft.Annotate.Wpf.WpfTextAnnotation ("",
				new Atalasoft.Annotate.AnnotationFont ("Verdana", (float)_FontSize),
				new Atalasoft.Annotate.AnnotationBrush (Dialogs.DrawingColor (_LineColor)),
				new Atalasoft.Annotate.AnnotationBrush (Dialogs.DrawingColor (_FillColor)),
				new Atalasoft.Annotate.AnnotationPen (Dialogs.DrawingColor (_LineColor)));
			a.Shadow = new Atalasoft.Annotate.AnnotationBrush (System.Drawing.Color.FromArgb (120, System.Drawing.Color.Silver));
			a.ShadowOffset = new System.Windows.Point (6, 6);

			a.CanEditMirrored = _mirroredTextEditing;
			a.CanEditRotated = _rotatedTextEditing;
			ataAnno.Annotations.CreateAnnotation (a);
		}

		public ICommand TextCommand {
			get {
				return new SimpleCommand {
					CanExecuteDelegate = x => AnnotationEnabled (),
					ExecuteDelegate = x => {
						AddText ();
					}
				};
			}
		}

		#endregion
	}
}
