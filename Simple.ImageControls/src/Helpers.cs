using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Simple.FileFunctions;

namespace Simple.ImageControls {
    /// <summary>
    /// Dependency property registration with the type's default value.
    /// </summary>
    internal static class DependencyPropertyStatics {
        public static DependencyProperty Register<T>(string name, Type ownerType) {
            return DependencyProperty.Register(name, typeof(T), ownerType, new PropertyMetadata(default(T)));
        }
    }

    /// <summary>
    /// Facts about the running program and this library.
    /// </summary>
    public static class ApplicationInfo {
        /// <summary>
        /// This library's name: the ribbon icons are resources of this assembly, whatever program
        /// hosts it. Touching PackUriHelper registers the pack: scheme, so the icon Uris can be
        /// built before any XAML has loaded.
        /// </summary>
        public static string AssemblyName {
            get {
                string scheme = System.IO.Packaging.PackUriHelper.UriSchemePack;
                return typeof(ApplicationInfo).Assembly.GetName().Name;
            }
        }

        /// <summary>
        /// Full path of the program that hosts this library.
        /// </summary>
        public static string EXEPath {
            get { return Process.GetCurrentProcess().MainModule.FileName; }
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();
    }

    /// <summary>
    /// Whether a thumbnail pane can currently be seen: a shown WinForms control whose top-level
    /// window (WinForms or WPF) is not minimized. Null is not visible.
    /// </summary>
    internal static class Controls {
        [DllImport("user32.dll")]
        static extern IntPtr GetAncestor(IntPtr hwnd, int flags);

        [DllImport("user32.dll")]
        static extern bool IsIconic(IntPtr hwnd);

        public static bool IsControlVisibleToUser(object control) {
            System.Windows.Forms.Control c = control as System.Windows.Forms.Control;
            return c != null && c.Visible && (!c.IsHandleCreated || !IsIconic(GetAncestor(c.Handle, 2)));
        }
    }

    internal class MailAttachment {
        public MailAttachment(string path) {
            Path = path;
        }

        public string Path { get; private set; }
    }

    /// <summary>
    /// A mail with attachments, handed to the mail program's compose window.
    /// </summary>
    internal class MailMessage {
        readonly string _subject;
        readonly string _body;
        readonly List<MailAttachment> _attachments;

        public MailMessage(string subject, string body, List<MailAttachment> attachments) {
            _subject = subject;
            _body = body;
            _attachments = attachments ?? new List<MailAttachment>();
        }

        public void ShowDialog() {
            MAPIMail.EmailFiles(_attachments.Select(a => a.Path).ToArray(), "", _subject, _body);
        }
    }
}

namespace Simple.ImageControls.IndexSettings {
    /// <summary>
    /// An index field's zone: a rectangle in image pixels on a 1-based page, as ZoneEditor draws
    /// it.
    /// </summary>
    public class Zone {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Page { get; set; }
    }
}
