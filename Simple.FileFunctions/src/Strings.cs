using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Simple.FileFunctions
{
    /// <summary>
    /// String helpers: regular expression matching, literal replace, fuzzy matching and
    /// connection strings.
    /// </summary>
    public static class Strings
    {
        public static string[] StringArray(params string[] items)
        {
            return items;
        }

        /// <summary>
        /// The first match of pattern in text, or the last one when reverse is set; "" when
        /// nothing matches or the pattern is not valid.
        /// </summary>
        public static string MatchRegEx(string pattern, string text, bool reverse = false)
        {
            try
            {
                return Regex.Match(text ?? "", pattern, reverse ? RegexOptions.RightToLeft : RegexOptions.None).Value;
            }
            catch (ArgumentException)
            {
                return "";
            }
        }

        /// <summary>
        /// Replaces every occurrence of find in text with replacement, taken literally, ignoring
        /// case when asked.
        /// </summary>
        public static string Replace(string text, string find, string replacement, bool ignoreCase = true)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(find))
                return text;
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            StringBuilder sb = new StringBuilder();
            int start = 0, i;
            while ((i = text.IndexOf(find, start, comparison)) >= 0)
            {
                sb.Append(text, start, i - start).Append(replacement);
                start = i + find.Length;
            }
            return sb.Append(text, start, text.Length - start).ToString();
        }

        /// <summary>
        /// The number of times find occurs in text.
        /// </summary>
        public static int CountChar(string text, string find)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(find))
                return 0;
            int count = 0;
            for (int i = text.IndexOf(find, StringComparison.Ordinal); i >= 0; i = text.IndexOf(find, i + find.Length, StringComparison.Ordinal))
                count++;
            return count;
        }

        /// <summary>
        /// The character code of the first character, or 0 for an empty string.
        /// </summary>
        public static int ord(string s)
        {
            return string.IsNullOrEmpty(s) ? 0 : s[0];
        }

        /// <summary>
        /// The edit (Levenshtein) distance between text and term, ignoring case. The search stops
        /// early, returning a value above the limit, once every path needs more than
        /// term.Length * maxErrors edits.
        /// </summary>
        public static int MatchString(string text, string term, double maxErrors)
        {
            text = (text ?? "").ToLower();
            term = (term ?? "").ToLower();
            double limit = term.Length * maxErrors;
            int[] prev = new int[term.Length + 1];
            int[] cur = new int[term.Length + 1];
            for (int j = 0; j <= term.Length; j++)
                prev[j] = j;
            for (int i = 1; i <= text.Length; i++)
            {
                cur[0] = i;
                int best = cur[0];
                for (int j = 1; j <= term.Length; j++)
                {
                    cur[j] = Math.Min(Math.Min(prev[j] + 1, cur[j - 1] + 1), prev[j - 1] + (text[i - 1] == term[j - 1] ? 0 : 1));
                    best = Math.Min(best, cur[j]);
                }
                if (best > limit)
                    return best;
                int[] t = prev;
                prev = cur;
                cur = t;
            }
            return prev[term.Length];
        }

        /// <summary>
        /// An OLE DB connection string for a database file (.mdb, .accdb), a complete connection
        /// string (kept as it is) or an ODBC data source name, with the user and password added.
        /// Folder keywords are expanded first.
        /// </summary>
        public static string GetConnectionString(string connection, string user, string password, string configFile)
        {
            string conn = Folders.ReplaceDefaultSpecialFolders(connection ?? "", configFile);
            string ext = FileTypes.GetFileExtension(conn);
            if (conn.IndexOf("Provider=", StringComparison.OrdinalIgnoreCase) < 0)
            {
                if (conn.IndexOf('.') >= 0 && (ext == "mdb" || ext == "accdb"))
                    conn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + conn;
                else if (conn.StartsWith("DSN=", StringComparison.OrdinalIgnoreCase) || conn.StartsWith("FILEDSN=", StringComparison.OrdinalIgnoreCase))
                    conn = "Provider=MSDASQL;" + conn;
                else
                    conn = "Provider=MSDASQL;" + (System.IO.File.Exists(conn) ? "FILEDSN=" : "DSN=") + conn;
            }
            if (!string.IsNullOrEmpty(user))
                conn += ";User ID=" + user;
            if (!string.IsNullOrEmpty(password))
                conn += ";Password=" + password;
            return conn;
        }

        /// <summary>
        /// Milliseconds as seconds with up to two decimals.
        /// </summary>
        public static string ConvertMSToSeconds(long ms)
        {
            return (ms / 1000.0).ToString("0.##", CultureInfo.CurrentCulture);
        }
    }
}
