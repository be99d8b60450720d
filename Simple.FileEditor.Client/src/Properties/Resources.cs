using System.Drawing;

namespace Simple.FileEditor.Client.Properties
{
    /// <summary>
    /// The toolbar images of AnnoViewer. The repository holds no image files, so each is a
    /// blank (transparent) bitmap of the toolbar's size.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }

        internal static Bitmap Save { get { return Blank(16); } }
        internal static Bitmap RectangleSelection { get { return Blank(16); } }
        internal static Bitmap ControlInteractive { get { return Blank(16); } }
        internal static Bitmap Undo { get { return Blank(16); } }
        internal static Bitmap Redo { get { return Blank(16); } }
        internal static Bitmap Cut { get { return Blank(16); } }
        internal static Bitmap Copy { get { return Blank(16); } }
        internal static Bitmap Paste { get { return Blank(16); } }
        internal static Bitmap Remove_32 { get { return Blank(32); } }
        internal static Bitmap ThumbSize { get { return Blank(16); } }
    }
}
