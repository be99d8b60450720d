using System;

namespace Simple.FileFunctions
{
    /// <summary>
    /// One page of a file: the file name and its 0-based frame.
    /// </summary>
    [Serializable]
    public class FileFramePair
    {
        public string FileName { get; set; }
        public int Frame { get; set; }

        public FileFramePair(string fileName, int frame)
        {
            FileName = fileName;
            Frame = frame;
        }
    }
}
