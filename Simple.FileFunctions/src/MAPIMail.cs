/*
 * Builds a Simple MAPI message from a semicolon-separated recipient list, a file list, a subject
 * and a body, and hands it to the default mail program's compose dialog. Recipients and
 * attachments are copied into unmanaged arrays of sequential structs, whose pointers and counts go
 * into the message. The arrays are destroyed and freed in a finally block whether or not the call
 * succeeds. ToArray and Free must be given the same element type and count, since Free walks the
 * block by that type's size.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Simple.FileFunctions
{
    /// <summary>
    /// Opens a new message in the default mail program through Simple MAPI (MAPISendMail), with
    /// the files attached, for the user to finish and send.
    /// </summary>
    public static class MAPIMail
    {
        #region Simple MAPI
        /// <summary>
        /// These flag bits are ORed into the call's flags: together they let the mail program
        /// prompt for logon and show the message for editing.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;
        private const int SUCCESS_SUCCESS = 0;
        private const int MAPI_USER_ABORT = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int ulReserved;
            public string lpszSubject;
            public string lpszNoteText;
            public string lpszMessageType;
            public string lpszDateReceived;
            public string lpszConversationID;
            public int flFlags;
            public IntPtr lpOriginator;
            public int nRecipCount;
            public IntPtr lpRecips;
            public int nFileCount;
            public IntPtr lpFiles;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int ulReserved;
            public int ulRecipClass;
            public string lpszName;
            public string lpszAddress;
            public int ulEIDSize;
            public IntPtr lpEntryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int ulReserved;
            public int flFlags;
            /// <summary>
            /// In Simple MAPI, -1 means the attachment is not placed at a position inside the note
            /// text.
            /// </summary>
            public int nPosition = -1;
            public string lpszPathName;
            public string lpszFileName;
            public IntPtr lpFileType;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);
        #endregion

        /// <summary>
        /// Recipients are separated by ";". Throws when the mail program refuses the message; a
        /// message the user cancels is not an error.
        /// </summary>
        public static void EmailFiles(string[] files, string to = "", string subject = "", string body = "")
        {
            // Blank entries from doubled or trailing separators are dropped, so "a; b;" gives two
            // recipients. Each name is trimmed and addressed with the SMTP: prefix.
            MapiRecipDesc[] recips = (to ?? "").Split(';').Where(a => a.Trim().Length > 0)
                .Select(a => new MapiRecipDesc { ulRecipClass = MAPI_TO, lpszName = a.Trim(), lpszAddress = "SMTP:" + a.Trim() }).ToArray();
            // Null or empty paths are skipped. The path is made absolute, while the name shown in
            // the message is only the file-name part.
            MapiFileDesc[] attachments = (files ?? new string[0]).Where(f => !string.IsNullOrEmpty(f))
                .Select(f => new MapiFileDesc { lpszPathName = Path.GetFullPath(f), lpszFileName = Files.GetFileName(f) }).ToArray();
            MapiMessage msg = new MapiMessage { lpszSubject = subject, lpszNoteText = body };
            msg.lpRecips = ToArray(recips);
            msg.nRecipCount = recips.Length;
            msg.lpFiles = ToArray(attachments);
            msg.nFileCount = attachments.Length;
            try
            {
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                // MAPI_USER_ABORT means the user cancelled, so only the other nonzero codes throw.
                if (result != SUCCESS_SUCCESS && result != MAPI_USER_ABORT)
                    throw new InvalidOperationException("MAPISendMail failed with error " + result + ".");
            }
            finally
            {
                Free(msg.lpRecips, recips.Length, typeof(MapiRecipDesc));
                Free(msg.lpFiles, attachments.Length, typeof(MapiFileDesc));
            }
        }

        private static IntPtr ToArray<T>(T[] items)
        {
            // An empty array gives a null pointer, which Free then skips. A message with no
            // recipients or files therefore carries zero pointers and zero counts.
            if (items.Length == 0)
                return IntPtr.Zero;
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Length);
            for (int i = 0; i < items.Length; i++)
                Marshal.StructureToPtr(items[i], block + i * size, false);
            return block;
        }

        private static void Free(IntPtr block, int count, Type type)
        {
            if (block == IntPtr.Zero)
                return;
            int size = Marshal.SizeOf(type);
            // DestroyStructure releases the ANSI strings that StructureToPtr allocated for each
            // element, and only then is the block itself freed.
            for (int i = 0; i < count; i++)
                Marshal.DestroyStructure(block + i * size, type);
            Marshal.FreeHGlobal(block);
        }
    }
}
