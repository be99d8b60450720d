using System;
using System.IO;
using System.Linq;

namespace Simple.FileFunctions
{
    /// <summary>
    /// Document types, decided by the file extension alone (destination files may not exist yet).
    /// </summary>
    public static class FileTypes
    {
        /// <summary>
        /// The parts spell some types several ways; the aliases share one value. PDFX and PDFA
        /// are never given by an extension.
        /// </summary>
        public enum DocFileTypes
        {
            UNKNOWN = 0,
            TIFF,
            PDF,
            PDFX,
            PDFA,
            JPEG,
            GIF,
            PNG,
            BMP,
            Tif = TIFF,
            tiff = TIFF,
            Pdf = PDF,
            pdf = PDF,
            Pdf1 = PDF,
            JPG = JPEG
        }

        /// <summary>
        /// The extension without the dot, in lower case. A string without a dot is taken as the
        /// extension itself.
        /// </summary>
        public static string GetFileExtension(string pathOrExt)
        {
            if (string.IsNullOrEmpty(pathOrExt))
                return "";
            string name = Files.GetFileName(pathOrExt);
            int i = name.LastIndexOf('.');
            return (i < 0 ? name : name.Substring(i + 1)).ToLower();
        }

        public static DocFileTypes GetFileType(string pathOrExt)
        {
            switch (GetFileExtension(pathOrExt))
            {
                case "tif":
                case "tiff":
                    return DocFileTypes.TIFF;
                case "pdf":
                    return DocFileTypes.PDF;
                case "jpg":
                case "jpeg":
                case "jpe":
                    return DocFileTypes.JPEG;
                case "gif":
                    return DocFileTypes.GIF;
                case "png":
                    return DocFileTypes.PNG;
                case "bmp":
                    return DocFileTypes.BMP;
                default:
                    return DocFileTypes.UNKNOWN;
            }
        }

        /// <summary>
        /// True when the extension of pathOrExt is one of types. Each entry may be a list
        /// separated by commas or semicolons of "ext", ".ext" or "*.ext". Extensions of the same
        /// type (tif and tiff, jpg and jpeg) match each other.
        /// </summary>
        public static bool IsInType(string pathOrExt, params string[] types)
        {
            string ext = GetFileExtension(pathOrExt);
            if (ext.Length == 0 || types == null)
                return false;
            DocFileTypes type = GetFileType(ext);
            return types.Where(t => t != null).SelectMany(t => t.Split(',', ';')).Select(t => GetFileExtension(t.Trim().TrimStart('*'))).Any(t => t == ext || (type != DocFileTypes.UNKNOWN && GetFileType(t) == type));
        }

        public static bool IsMultiPage(string pathOrExt)
        {
            return IsMultiPage(GetFileType(pathOrExt));
        }

        public static bool IsMultiPage(DocFileTypes type)
        {
            return type == DocFileTypes.TIFF || type == DocFileTypes.PDF || type == DocFileTypes.PDFX || type == DocFileTypes.PDFA;
        }

        public static bool IsPDF(string pathOrExt)
        {
            return GetFileType(pathOrExt) == DocFileTypes.PDF;
        }

        public static bool IsTIFF(string pathOrExt)
        {
            return GetFileType(pathOrExt) == DocFileTypes.TIFF;
        }

        /// <summary>
        /// The path with its extension set to type (given with or without the dot). A path
        /// without an extension gets it appended.
        /// </summary>
        public static string SetType(string path, string type)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            string name = Files.GetFileName(path);
            int i = name.LastIndexOf('.');
            string stem = i < 0 ? path : path.Substring(0, path.Length - name.Length + i);
            return stem + "." + (type ?? "").TrimStart('.');
        }

        /// <summary>
        /// True when the file is excluded from a search: its extension is not in the filter
        /// ("*.png;*.tif;..."). An empty filter excludes nothing.
        /// </summary>
        public static bool SearchExclude(string path, string extensionFilter)
        {
            return !string.IsNullOrEmpty(extensionFilter) && !IsInType(path, extensionFilter);
        }
    }
}
