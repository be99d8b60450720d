using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Simple.FileFunctions
{
    /// <summary>
    /// File helpers shared by every part. Paths may use either separator: the callers build them
    /// with "\\", so the name and folder parts are split on both.
    /// </summary>
    public static class Files
    {
        private static readonly char[] Separators = { '\\', '/' };

        #region Names
        /// <summary>
        /// The file name with its extension; empty for a null or empty path.
        /// </summary>
        public static string GetFileName(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            return path.Substring(path.LastIndexOfAny(Separators) + 1);
        }

        /// <summary>
        /// The folder part of the path, without a trailing separator.
        /// </summary>
        public static string GetFileFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            int i = path.LastIndexOfAny(Separators);
            return i < 0 ? "" : path.Substring(0, i);
        }

        /// <summary>
        /// True for a drive-rooted (X:\), UNC (\\server) or /-rooted path.
        /// </summary>
        public static bool IsFullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            if (path.Length > 2 && char.IsLetter(path[0]) && path[1] == ':' && Separators.Contains(path[2]))
                return true;
            return path.StartsWith(@"\\") || path[0] == '/';
        }

        /// <summary>
        /// Replaces the characters that are invalid in a file name, in the file-name part only, so
        /// the folder, its separators and a drive colon survive.
        /// </summary>
        public static string ReplaceInvalidFileChars(string path, string replacement)
        {
            string folder = GetFileFolder(path);
            string name = GetFileName(path);
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).Distinct())
                name = name.Replace(c.ToString(), replacement);
            return folder.Length > 0 ? folder + path[folder.Length] + name : name;
        }
        #endregion

        #region Temporary and Unique Names
        /// <summary>
        /// The path of a file that does not exist yet in the application's temp folder, with the
        /// extension of extOrPath (a bare extension or a full path). The file is not created.
        /// </summary>
        public static string TempFileExt(string extOrPath, string appName)
        {
            string ext = FileTypes.GetFileExtension(extOrPath);
            string name;
            do
            {
                name = Path.Combine(Folders.TempFolderPath(appName), Guid.NewGuid().ToString("N") + (ext.Length > 0 ? "." + ext : ""));
            } while (File.Exists(name));
            return name;
        }

        /// <summary>
        /// Returns path itself when it does not exist (unless numberFirst), else the first
        /// folder\name{separator}{n}.ext, numbered from 1 and padded to numberLength digits, that
        /// does not exist.
        /// </summary>
        public static string UniqueFile(string path, int numberLength = 4, string separator = "_", bool numberFirst = false)
        {
            if (!numberFirst && !File.Exists(path))
                return path;
            string folder = GetFileFolder(path);
            string name = GetFileName(path);
            string ext = name.LastIndexOf('.') > 0 ? name.Substring(name.LastIndexOf('.')) : "";
            string stem = name.Substring(0, name.Length - ext.Length);
            string prefix = folder.Length > 0 ? folder + path[folder.Length] : "";
            for (int n = 1; ; n++)
            {
                string candidate = prefix + stem + separator + n.ToString(new string('0', Math.Max(numberLength, 1))) + ext;
                if (!File.Exists(candidate))
                    return candidate;
            }
        }
        #endregion

        #region Delete, Move, Size
        /// <summary>
        /// Deletes a file; a missing file is a no-op. Waits up to waitMs for the file to be
        /// released. Errors are thrown only when ignoreErrors is false. The recycle bin is used
        /// on Windows when recycle is set.
        /// </summary>
        public static void Delete(string path, bool ignoreErrors = true, bool recycle = false, int waitMs = 0)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    return;
                if (waitMs > 0)
                    WaitForFileInUse(path, waitMs, 50);
                if (recycle && Environment.OSVersion.Platform == PlatformID.Win32NT)
                    Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(path, Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                else
                    File.Delete(path);
            }
            catch
            {
                if (!ignoreErrors)
                    throw;
            }
        }

        /// <summary>
        /// Moves source to dest, replacing dest when overwrite is set. With waitForRelease, waits
        /// for both files to be released first. Throws on failure. Every caller passes false as
        /// the last flag, which changes nothing here.
        /// </summary>
        public static void Move(string source, string dest, bool overwrite = true, bool waitForRelease = false, bool flag = false)
        {
            if (string.Equals(Path.GetFullPath(source), Path.GetFullPath(dest), StringComparison.OrdinalIgnoreCase))
                return;
            if (waitForRelease)
            {
                WaitForFileInUse(source);
                WaitForFileInUse(dest);
            }
            if (File.Exists(dest) && overwrite)
                File.Delete(dest);
            File.Move(source, dest);
        }

        /// <summary>
        /// The size in bytes, or 0 when the file is missing.
        /// </summary>
        public static long GetFileSize(string path)
        {
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        /// <summary>
        /// Polls an exclusive open until it succeeds or timeoutMs passes. Returns true when the
        /// file is free (or missing).
        /// </summary>
        public static bool WaitForFileInUse(string path, int timeoutMs = 2000, int pollMs = 100)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (File.Exists(path))
            {
                try
                {
                    using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                        return true;
                }
                catch (IOException)
                {
                    if (sw.ElapsedMilliseconds >= timeoutMs)
                        return false;
                    Thread.Sleep(pollMs);
                }
                catch (UnauthorizedAccessException)
                {
                    return true;
                }
            }
            return true;
        }
        #endregion

        #region Shell
        /// <summary>
        /// Opens the shell's Properties dialog for the file (Windows only).
        /// </summary>
        public static void ShowFileProperties(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);
            info.lpVerb = "properties";
            info.lpFile = path;
            info.nShow = 5;
            info.fMask = 12;
            ShellExecuteEx(ref info);
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public string lpVerb;
            public string lpFile;
            public string lpParameters;
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);
        #endregion
    }
}
