/*
 * A WPF control that lists files and acts on the selected entry through a BrowserData model passed
 * to SetDataObject. Entries may be full paths or names relative to bd.DisplayFolder. Most handlers
 * test this with IsFullPath and, for a relative name, join it to the folder with a backslash.
 * SetDataObject should run before the menu handlers, which use bd and the selected item directly.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Diagnostics;

namespace Simple.ImageControls {
    public partial class FileList : UserControl {
        /// <summary>
        /// Model shared by every handler here; it is null until SetDataObject is called.
        /// </summary>
        Simple.ImageControls.FileModel.BrowserData bd;

        /// <summary>
        /// Saves the dataobject locally
        /// </summary>
        /// <param name="fm"></param>
        public void SetDataObject(Simple.ImageControls.FileModel.BrowserData fm) {
            bd = fm;
            // From here on, bindings in the markup resolve against bd.
            this.DataContext = bd;
        }

        public FileList() : base() {
            this.InitializeComponent();
        }
        #region Context Menu list items
        private void listFiles_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The selected file is displayed; a relative name is taken from bd.DisplayFolder.
            if (bd != null && this.listFiles.SelectedItem != null)
                bd.DisplayFile = this.listFiles.SelectedItem.ToString();
        }

        private void Open_Click(object sender, RoutedEventArgs e) {
            // For example, the entry "a.jpg" with DisplayFolder "C:\Pics" opens "C:\Pics\a.jpg",
            // while a full-path entry is passed as is.
            if (Simple.FileFunctions.Files.IsFullPath(this.listFiles.SelectedItem.ToString()))
                bd.OpenImageInDefaultApp(this.listFiles.SelectedItem.ToString());
            else
                bd.OpenImageInDefaultApp(bd.DisplayFolder + "\\" + this.listFiles.SelectedItem.ToString());
        }

		private void ExploreFolder_Click(object sender, RoutedEventArgs e) {
            if(Simple.FileFunctions.Files.IsFullPath(this.listFiles.SelectedItem.ToString()))
                System.Diagnostics.Process.Start(Simple.FileFunctions.Files.GetFileFolder(this.listFiles.SelectedItem.ToString()));
            else
                System.Diagnostics.Process.Start(Simple.FileFunctions.Files.GetFileFolder(bd.DisplayFolder + "\\" + this.listFiles.SelectedItem.ToString()));
		}

		private void OpenFolder_Click(object sender, RoutedEventArgs e) {
            // Only full-path entries change the folder; a relative entry leaves it unchanged.
            if (Simple.FileFunctions.Files.IsFullPath(this.listFiles.SelectedItem.ToString()))
                this.bd.DisplayFolder = Simple.FileFunctions.Files.GetFileFolder(this.listFiles.SelectedItem.ToString());
        }

		private void FileProperties_Click(object sender, RoutedEventArgs e) {
            if (Simple.FileFunctions.Files.IsFullPath(this.listFiles.SelectedItem.ToString()))
                Simple.FileFunctions.Files.ShowFileProperties(this.listFiles.SelectedItem.ToString());
            else
                Simple.FileFunctions.Files.ShowFileProperties(bd.DisplayFolder + "\\" + this.listFiles.SelectedItem.ToString());
		}

        private void OpenFolderNew_Click(object sender, RoutedEventArgs e) {
            // The entry string is passed as is, without being joined to DisplayFolder.
            bd.OpenNewWindow(this.listFiles.SelectedItem.ToString());

        }

        #endregion // Context Menu list items

        private void listFiles_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Any exception is discarded, including the one raised when no item is selected.
            try {
                string s = e.OriginalSource.ToString().ToLower();
                // The double-click is ignored when the clicked element's string form names a
                // scroll part or a rectangle, so only clicks on an item open the file.
                if (!s.Contains("scroll") && !s.Contains("rectangle"))
                    bd.OpenImageInDefaultApp(this.listFiles.SelectedItem.ToString());
            }
            catch { }
        }

    }
}
