using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Simple.ImageControls
{
    /// <summary>
    /// Folder tree: drives at the top, subfolders loaded when a node is first expanded, and the
    /// selected node's path in SelectedFolder. It sits in Simple.ImageControls, where the viewer
    /// uses it, because Simple.ControlLibrary.FolderBrowser is the namespace of the interop types.
    /// </summary>
    public class FolderBrowser : TreeView
    {
        #region Declarations
        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register("SelectedFolder", typeof(string), typeof(FolderBrowser),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // Stands in for the children of a node that has not been expanded yet.
        private static readonly object Placeholder = new object();
        #endregion

        #region Constructor
        public FolderBrowser()
        {
            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(Item_Expanded));
            SelectedItemChanged += FolderBrowser_SelectedItemChanged;
            LoadDrives();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Full path of the selected folder.
        /// </summary>
        public string SelectedFolder
        {
            get { return (string)GetValue(SelectedFolderProperty); }
            set { SetValue(SelectedFolderProperty, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reloads the subfolders of the given folder's node; null rebuilds the whole tree and
        /// opens it again at the selected folder.
        /// </summary>
        public void RefreshFolder(string folder)
        {
            if (folder == null)
            {
                string selected = SelectedFolder;
                LoadDrives();
                ExpandToFolder(selected);
                return;
            }
            TreeViewItem item = FindItem(folder);
            if (item != null)
                LoadChildren(item);
        }

        /// <summary>
        /// Expands the tree down to the folder and selects its node.
        /// </summary>
        public void ExpandToFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder))
                return;
            TreeViewItem item = FindItem(folder);
            if (item != null)
            {
                item.IsSelected = true;
                item.BringIntoView();
            }
        }

        private void LoadDrives()
        {
            Items.Clear();
            foreach (string drive in Directory.GetLogicalDrives())
                Items.Add(CreateItem(drive, drive));
        }

        private static TreeViewItem CreateItem(string path, string header)
        {
            TreeViewItem item = new TreeViewItem { Header = header, Tag = path };
            item.Items.Add(Placeholder);
            return item;
        }

        private static void LoadChildren(TreeViewItem item)
        {
            item.Items.Clear();
            try
            {
                string[] folders = Directory.GetDirectories((string)item.Tag);
                Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
                foreach (string folder in folders)
                    item.Items.Add(CreateItem(folder, Path.GetFileName(folder)));
            }
            catch
            {
                // A drive that is not ready or a folder without access shows no subfolders.
            }
        }

        /// <summary>
        /// Walks down from the drives, expanding each node on the way; null when the folder is
        /// not in the tree.
        /// </summary>
        private TreeViewItem FindItem(string folder)
        {
            string target = folder.TrimEnd('\\', '/');
            ItemCollection items = Items;
            while (true)
            {
                TreeViewItem next = null;
                foreach (object o in items)
                {
                    TreeViewItem item = o as TreeViewItem;
                    if (item == null)
                        continue;
                    string path = ((string)item.Tag).TrimEnd('\\', '/');
                    if (string.Equals(path, target, StringComparison.OrdinalIgnoreCase))
                        return item;
                    if (target.StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase) || target.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
                    {
                        next = item;
                        break;
                    }
                }
                if (next == null)
                    return null;
                next.IsExpanded = true;
                items = next.Items;
            }
        }
        #endregion

        #region Events
        private void Item_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if (item != null && item.Items.Count == 1 && item.Items[0] == Placeholder)
                LoadChildren(item);
        }

        private void FolderBrowser_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem item = SelectedItem as TreeViewItem;
            if (item != null)
                SelectedFolder = (string)item.Tag;
        }
        #endregion
    }
}
