using System.IO;

namespace Simple.FileFunctions
{
    public static class TextFiles
    {
        /// <summary>
        /// Appends the text of sourceFile to destFile, creating destFile if needed.
        /// </summary>
        public static void AppendTextFiles(string destFile, string sourceFile)
        {
            File.AppendAllText(destFile, File.ReadAllText(sourceFile));
        }
    }
}
