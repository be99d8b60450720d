using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Simple.FileFunctions
{
    /// <summary>
    /// Folder helpers: the application and temp folders, copying and searching, and the %KEYWORD%
    /// names that job configurations use for the default folders.
    /// </summary>
    public static class Folders
    {
        #region Application Folders
        /// <summary>
        /// The folder the application runs from.
        /// </summary>
        public static string App()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// The application's temp folder (created if needed), without a trailing separator.
        /// Never throws: it is used in field initializers.
        /// </summary>
        public static string TempFolderPath(string appName)
        {
            string path = Path.Combine(Path.GetTempPath(), appName ?? "");
            try
            {
                Directory.CreateDirectory(path);
            }
            catch
            {
                path = Path.GetTempPath();
            }
            return path.TrimEnd('\\', '/');
        }
        #endregion

        #region Folder Tests, Copy and Search
        public static bool IsFolder(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// True when the folder exists and its entries can be listed.
        /// </summary>
        public static bool IsFolderAccessible(string path)
        {
            try
            {
                Directory.EnumerateFileSystemEntries(path).GetEnumerator().MoveNext();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copies a folder with all its files and subfolders. Existing files are replaced when
        /// overwrite is set. Every caller passes false as the last flag, which changes nothing here.
        /// </summary>
        public static void FolderCopy(string source, string dest, bool overwrite = true, bool flag = false)
        {
            Directory.CreateDirectory(dest);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(dest, Path.GetFileName(file)), overwrite);
            foreach (string folder in Directory.GetDirectories(source))
                FolderCopy(folder, Path.Combine(dest, Path.GetFileName(folder)), overwrite, flag);
        }

        /// <summary>
        /// The full paths of the files whose name (or full path, with matchFullPath) matches term:
        /// as a regular expression with useRegex, else as a wildcard pattern or a plain substring.
        /// With searchContents the file's text is matched instead. Folders that cannot be read are
        /// skipped.
        /// </summary>
        public static StringCollection DirSearch(string folder, bool subFolders, bool matchFullPath, bool useRegex, bool searchContents, string term, StringCollection results = null, bool ignoreCase = true)
        {
            results = results ?? new StringCollection();
            RegexOptions options = ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None;
            string pattern = useRegex ? term : (term.IndexOfAny(new[] { '*', '?' }) >= 0 ? "^" + Regex.Escape(term).Replace(@"\*", ".*").Replace(@"\?", ".") + "$" : Regex.Escape(term));
            try
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    string text = searchContents ? File.ReadAllText(file) : (matchFullPath ? file : Path.GetFileName(file));
                    if (Regex.IsMatch(text, pattern, options))
                        results.Add(file);
                }
                if (subFolders)
                    foreach (string sub in Directory.GetDirectories(folder))
                        DirSearch(sub, true, matchFullPath, useRegex, searchContents, term, results, ignoreCase);
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }
            return results;
        }
        #endregion

        #region Default Folder Keywords
        /// <summary>
        /// Each keyword with the folder it stands for. %CONFIGFILEFOLDER% is the folder of the
        /// configuration file and is left out when none is given.
        /// </summary>
        private static List<KeyValuePair<string, string>> DefaultFolders(string configFilePath)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(configFilePath))
                list.Add(new KeyValuePair<string, string>("%CONFIGFILEFOLDER%", Files.GetFileFolder(configFilePath)));
            foreach (string kind in new[] { "Input", "Output", "Log", "Backup", "Temp", "Config" })
                list.Add(new KeyValuePair<string, string>("%DEFAULT" + kind.ToUpper() + "%", Reg32.GetDefaultFolder(kind)));
            list.Add(new KeyValuePair<string, string>("%MYDOCUMENTS%", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)));
            list.Add(new KeyValuePair<string, string>("%MYPICTURES%", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)));
            list.Add(new KeyValuePair<string, string>("%MYDESKTOP%", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)));
            list.Add(new KeyValuePair<string, string>("%COMMONDOCUMENTS%", Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)));
            list.Add(new KeyValuePair<string, string>("%APPDATA%", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
            list.Add(new KeyValuePair<string, string>("%COMMONAPPDATA%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
            return list.Where(k => !string.IsNullOrEmpty(k.Value)).Select(k => new KeyValuePair<string, string>(k.Key, k.Value.TrimEnd('\\', '/'))).ToList();
        }

        /// <summary>
        /// Replaces every %KEYWORD% in path with its folder (case-insensitive).
        /// </summary>
        public static string ReplaceDefaultSpecialFolders(string path, string configFilePath)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            foreach (KeyValuePair<string, string> k in DefaultFolders(configFilePath))
                path = Strings.Replace(path, k.Key, k.Value, true);
            return path;
        }

        /// <summary>
        /// Replaces the longest leading folder of path that is a default folder with its keyword.
        /// </summary>
        public static string InsertKeywordsForDefaultFolders(string path, string configFilePath = "")
        {
            if (string.IsNullOrEmpty(path))
                return path;
            foreach (KeyValuePair<string, string> k in DefaultFolders(configFilePath).OrderByDescending(k => k.Value.Length))
            {
                if (path.StartsWith(k.Value, StringComparison.OrdinalIgnoreCase) && (path.Length == k.Value.Length || path[k.Value.Length] == '\\' || path[k.Value.Length] == '/'))
                    return k.Key + path.Substring(k.Value.Length);
            }
            return path;
        }

        /// <summary>
        /// True when path starts with one of the default folders.
        /// </summary>
        public static bool ContainsDefaultFolderPath(string path, string configFilePath = "")
        {
            return InsertKeywordsForDefaultFolders(path, configFilePath) != path;
        }
        #endregion
    }
}
