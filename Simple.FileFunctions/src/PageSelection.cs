using System;
using System.Collections.Generic;
using System.Linq;

namespace Simple.FileFunctions
{
    /// <summary>
    /// Selected pages of a file, in ascending frame order whatever order they were picked in.
    /// Made from null (nothing selected), Items is null.
    /// </summary>
    [Serializable]
    public class PageSelection
    {
        public List<FileFramePair> Items { get; set; }

        public PageSelection(FileFramePair[] frames)
        {
            if (frames != null)
                Items = frames.Where(f => f != null).OrderBy(f => f.Frame).ToList();
        }

        /// <summary>
        /// The 0-based frames of the selected pages.
        /// </summary>
        public int[] Pages
        {
            get { return Items == null ? new int[0] : Items.Select(f => f.Frame).ToArray(); }
        }

        /// <summary>
        /// The file of the selected pages; null when nothing is selected or the pages come from
        /// more than one file.
        /// </summary>
        public string SourceFile
        {
            get { return Items == null || Items.Count == 0 || Items.Any(f => f.FileName != Items[0].FileName) ? null : Items[0].FileName; }
        }
    }
}
