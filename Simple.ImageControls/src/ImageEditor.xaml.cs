using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Atalasoft.Annotate.Wpf;
using Atalasoft.Imaging.WinControls;
using Simple.ControlLibrary;
using Simple.FileFunctions;
using Simple.ImageControls.FileModel;

namespace Simple.ImageControls {
    /// <summary>
    /// The viewer/editor: ribbon, folder tree, folder thumbnails, file list, annotation viewer,
    /// page thumbnails and status bar, all joined to one BrowserData. That instance is the
    /// catalogue's ViewModel.bd, so the ribbon's commands and the host's calls act on the same
    /// viewer.
    /// </summary>
    public partial class ImageEditor : UserControl {
        public readonly BrowserData bd = ViewModel.ViewModel.bd;

        AtalaAnnotationViewer ataAnno = new AtalaAnnotationViewer();
        ThumbnailView thumbPages = new ThumbnailView();
        FolderThumbnailView thumbFolder = new FolderThumbnailView();

        public ImageEditor() {
            this.InitializeComponent();
            viewerHost.Content = ataAnno;
            hostPages.Child = thumbPages;
            hostFolder.Child = thumbFolder;
            thumbPages.AutoDragDrop = true;

            // BrowserData creates its editor from these on first use, so they are set first.
            bd.ataThumbPage = thumbPages;
            bd.ataThumbFolder = thumbFolder;
            bd.FolderTree = folderTree;
            bd.imgEdit = this;
            bd.SetImageEditor(ataAnno);
            // Hands the extension filter to the folder view, which did not exist when bd set it.
            bd.ExtensionFilter = bd.ExtensionFilter;
            DataContext = bd;

            // The layout events are attached before SetDataObject, which wires them to the menu.
            // A cancelled dialog gives "", which would mean LayoutFile: then nothing is done.
            menu.OpenLayout += (s, e) => { string f = Dialogs.OpenDialog(LayoutFile, "Layout files|*.layout", ".layout"); if (f != "") LoadLayout(f); };
            menu.SaveLayout += (s, e) => { string f = Dialogs.SaveDialog(LayoutFile, "Layout files|*.layout", ".layout"); if (f != "") SaveLayout(f); };
            menu.DefaultLayout += (s, e) => LoadLayout("default");
            menu.SetDataObject(bd);
            fileList.SetDataObject(bd);

            Bind(ApplicationCommands.Help, bd.HelpCommand, bd.CommandAlwaysEnabled);
            Bind(ApplicationCommands.Print, bd.PrintCommand, bd.ImageDisplayCommandEnabled);
            Bind(ApplicationCommands.Close, bd.Exit, bd.CommandAlwaysEnabled);
            Bind(ApplicationCommands.Open, bd.OpenCommand, bd.ImageDisplayCommandEnabled);
            Bind(ApplicationCommands.Save, bd.SaveCommand, bd.SaveCommandEnabled);
            Bind(ApplicationCommands.Copy, bd.CopyCommand, bd.CopyCommandEnabled);
            Bind(ApplicationCommands.Cut, bd.CutCommand, bd.CopyCommandEnabled);
            Bind(ApplicationCommands.Paste, bd.PasteCommand, bd.PasteCommandEnabled);
            Bind(ApplicationCommands.Undo, bd.UndoCommand, bd.UndoCommandEnabled);
            Bind(ApplicationCommands.Redo, bd.RedoCommand, bd.RedoCommandEnabled);
            Bind(ApplicationCommands.Find, bd.SearchCommand, bd.SearchCommandEnabled);
            Bind(ApplicationCommands.Delete, bd.DeleteCommand, bd.DeleteCommandEnabled);
            Bind(ApplicationCommands.SelectAll, bd.SelectAllCommand, bd.CommandAlwaysEnabled);
            Bind(NavigationCommands.BrowseBack, bd.BackCommand, bd.BackCommandEnabled);
            Bind(NavigationCommands.BrowseForward, bd.ForwardCommand, bd.ForwardCommandEnabled);
            // The shortcuts the ribbon tooltips name. Ctrl+P stays with Print.
            InputBindings.Add(new KeyBinding(bd.ScanNewCommand, Key.N, ModifierKeys.Control));
            InputBindings.Add(new KeyBinding(bd.RescanCommand, Key.E, ModifierKeys.Control));
            InputBindings.Add(new KeyBinding(bd.RotateRightCommand, Key.R, ModifierKeys.Control));
            InputBindings.Add(new KeyBinding(bd.RotateLeftCommand, Key.L, ModifierKeys.Control));
            InputBindings.Add(new KeyBinding(bd.DeskewCommand, Key.K, ModifierKeys.Control));

            // The viewer may mark its mouse-up handled, so handled events are taken too.
            ataAnno.AddHandler(UIElement.MouseUpEvent, new MouseButtonEventHandler(bd.ataAnno_MouseUp), true);
            // A mouse-up on the active annotation (moved, resized, edited) counts as a change, so
            // Save is enabled and offered before another file or page opens.
            ataAnno.AddHandler(UIElement.MouseUpEvent, new MouseButtonEventHandler((s, e) => {
                if (ataAnno.Annotations.ActiveAnnotation != null)
                    bd.Annotation_Changed(s, e);
            }), true);
            thumbFolder.SelectedIndexChanged += thumbFolder_SelectedIndexChanged;
            thumbPages.SelectedIndexChanged += thumbPages_SelectedIndexChanged;
            thumbPages.ThumbnailDrop += (s, e) => bd.PageOrderChanged = true;
            // Files dropped from outside: onto the folder view they are copied (moved with
            // Shift) into the folder, onto the page view appended to the displayed file.
            foreach (System.Windows.Forms.Control c in new System.Windows.Forms.Control[] { thumbFolder, thumbPages }) {
                c.AllowDrop = true;
                c.DragEnter += (s, e) => e.Effect = !e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) ? System.Windows.Forms.DragDropEffects.None
                    : (e.KeyState & 4) != 0 ? System.Windows.Forms.DragDropEffects.Move : System.Windows.Forms.DragDropEffects.Copy;
            }
            thumbFolder.DragDrop += (s, e) => {
                bd.DropFiles((string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop), e.Effect == System.Windows.Forms.DragDropEffects.Move, "", bd.DisplayFolder);
                bd.RefreshFolder();
            };
            thumbPages.DragDrop += (s, e) => {
                if (string.IsNullOrEmpty(bd.DisplayFile))
                    return;
                bd.DropFiles((string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop), e.Effect == System.Windows.Forms.DragDropEffects.Move, bd.DisplayFile, "");
                bd.RefreshFile();
            };
        }

        void Bind(ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute) {
            CommandBindings.Add(new CommandBinding(command, executed, canExecute));
        }

        #region Host interface
        /// <summary>
        /// The displayed file. A full path also makes its folder the displayed folder; "" closes
        /// the file.
        /// </summary>
        public string Image {
            get { return bd.DisplayFile; }
            set {
                if (Files.IsFullPath(value) && File.Exists(value))
                    bd.DisplayFolder = Files.GetFileFolder(value);
                bd.DisplayFile = value;
            }
        }

        public int PageCount {
            get { return bd.PageCount; }
        }

        public int PageNumber {
            get { return bd.PageNumber; }
            set { bd.PageNumber = value; }
        }

        /// <summary>
        /// Closes the displayed file and, with clearFolder, empties the folder view.
        /// </summary>
        public void ClearDisplay(bool clearFolder) {
            bd.DisplayFile = "";
            if (clearFolder)
                bd.DisplayFolder = "";
        }

        /// <summary>
        /// Where the layout is kept when no file is named.
        /// </summary>
        public string LayoutFile {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Simple Software", bd.AppName + ".layout"); }
        }

        /// <summary>
        /// The layout: pane sizes and whether the ribbon is minimized, one "name=value" a line.
        /// </summary>
        Dictionary<string, string> Layout {
            get {
                return new Dictionary<string, string> {
                    { "Folders", colFolders.Width.ToString() }, { "Pages", colPages.Width.ToString() },
                    { "Tree", rowTree.Height.ToString() }, { "List", rowList.Height.ToString() },
                    { "MinimizeRibbon", menu.MinimizeRibbon.ToString() }
                };
            }
            set {
                GridLengthConverter g = new GridLengthConverter();
                string v;
                if (value.TryGetValue("Folders", out v)) colFolders.Width = (GridLength)g.ConvertFromInvariantString(v);
                if (value.TryGetValue("Pages", out v)) colPages.Width = (GridLength)g.ConvertFromInvariantString(v);
                if (value.TryGetValue("Tree", out v)) rowTree.Height = (GridLength)g.ConvertFromInvariantString(v);
                if (value.TryGetValue("List", out v)) rowList.Height = (GridLength)g.ConvertFromInvariantString(v);
                if (value.TryGetValue("MinimizeRibbon", out v)) menu.MinimizeRibbon = bool.Parse(v);
            }
        }

        /// <summary>
        /// Saves the layout to file, or to LayoutFile when file is "".
        /// </summary>
        public void SaveLayout(string file) {
            if (string.IsNullOrEmpty(file))
                file = LayoutFile;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, Layout.Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>
        /// Loads a layout saved by SaveLayout: from file, from LayoutFile when file is "" (if it
        /// exists), or the factory layout for "default".
        /// </summary>
        public void LoadLayout(string file) {
            try {
                if (file == "default") {
                    Layout = new Dictionary<string, string> { { "Folders", "250" }, { "Pages", "200" }, { "Tree", "200" }, { "List", "150" }, { "MinimizeRibbon", "False" } };
                    return;
                }
                if (string.IsNullOrEmpty(file))
                    file = LayoutFile;
                if (File.Exists(file))
                    Layout = File.ReadAllLines(file).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
            } catch (Exception ex) {
                bd.HandleErr(ex, true, "Load Layout");
            }
        }
        #endregion

        #region Pane events
        private void folderTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            if (!string.IsNullOrEmpty(folderTree.SelectedFolder))
                bd.DisplayFolder = folderTree.SelectedFolder;
        }

        /// <summary>
        /// A single selected file is displayed. Selections that BrowserData makes itself run with
        /// DisableUpdate set and are left alone.
        /// </summary>
        private void thumbFolder_SelectedIndexChanged(object sender, EventArgs e) {
            if (!bd.DisableUpdate && thumbFolder.SelectedItems.Count == 1)
                bd.DisplayFile = thumbFolder.SelectedItems[0].FilePath;
        }

        private void thumbPages_SelectedIndexChanged(object sender, EventArgs e) {
            if (!bd.DisableUpdate && thumbPages.SelectedItems.Count == 1)
                bd.PageNumber = thumbPages.SelectedItems[0].FrameIndex + 1;
        }
        #endregion
    }
}
