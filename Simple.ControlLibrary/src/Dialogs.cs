using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Simple.ControlLibrary
{
    /// <summary>
    /// Message boxes and file/folder dialogs shared by the controls. They are WinForms dialogs,
    /// so they can be called from WPF and WinForms hosts alike.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Shows a message with an OK button; isError shows the error icon instead of the
        /// information icon.
        /// </summary>
        public static void MsgBox(string message, string title = "", bool isError = false)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, isError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns true when the user answers Yes.
        /// </summary>
        public static bool MsgBoxYesNo(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Returns true for Yes, false for No and null for Cancel.
        /// </summary>
        public static bool? MsgBoxYesNoCancel(string message, string title)
        {
            DialogResult result = MessageBox.Show(message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
                return null;
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Asks for an existing file. initialPath may be a folder or a file; defaultExt may be
        /// given as ".pdf" or "*.pdf". Returns an empty string on cancel.
        /// </summary>
        public static string OpenDialog(string initialPath, string filter, string defaultExt)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                return ShowFileDialog(dlg, initialPath, filter, defaultExt);
            }
        }

        /// <summary>
        /// Asks for a file name to save to, with the same arguments as OpenDialog. Returns an
        /// empty string on cancel.
        /// </summary>
        public static string SaveDialog(string initialPath, string filter, string defaultExt)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                return ShowFileDialog(dlg, initialPath, filter, defaultExt);
            }
        }

        private static string ShowFileDialog(FileDialog dlg, string initialPath, string filter, string defaultExt)
        {
            string ext = (defaultExt ?? "").TrimStart('*', '.');
            dlg.Filter = filter ?? "";
            dlg.DefaultExt = ext;
            dlg.AddExtension = ext.Length > 0;
            // Preselect the filter entry whose pattern is the default extension.
            string[] parts = dlg.Filter.Split('|');
            for (int i = 1; i < parts.Length; i += 2)
            {
                if (parts[i].Equals("*." + ext, StringComparison.OrdinalIgnoreCase))
                    dlg.FilterIndex = i / 2 + 1;
            }
            if (Directory.Exists(initialPath))
            {
                dlg.InitialDirectory = initialPath;
            }
            else if (File.Exists(initialPath))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(initialPath);
                dlg.FileName = Path.GetFileName(initialPath);
            }
            return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : string.Empty;
        }

        /// <summary>
        /// Asks for a folder, starting at initialPath when it exists. Returns an empty string on
        /// cancel.
        /// </summary>
        public static string BrowseFolder(string initialPath, string description)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = description;
                if (Directory.Exists(initialPath))
                    dlg.SelectedPath = initialPath;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedPath : string.Empty;
            }
        }

        /// <summary>
        /// Asks for one line of text. Returns an empty string on cancel.
        /// </summary>
        public static string GetInputBox(string prompt, string defaultValue)
        {
            return Microsoft.VisualBasic.Interaction.InputBox(prompt, "", defaultValue);
        }

        /// <summary>
        /// Converts a WPF colour to the System.Drawing colour with the same alpha and RGB values.
        /// </summary>
        public static System.Drawing.Color DrawingColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Encrypts text for the current user (Windows data protection) and returns it as Base64.
        /// An empty string stays empty.
        /// </summary>
        public static string EncryptString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverses EncryptString. An empty string stays empty.
        /// </summary>
        public static string DecryptString(string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted))
                return string.Empty;
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(encrypted), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }
    }
}
