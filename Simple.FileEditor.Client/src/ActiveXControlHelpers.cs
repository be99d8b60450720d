using System;
using System.Drawing;
using System.Windows.Forms;

namespace Simple.FileEditor.Client
{
    /// <summary>
    /// Helpers the ActiveX controls share: OLE colour conversion, the window messages they
    /// watch, and focus and validation wiring for their child controls.
    /// </summary>
    internal static class ActiveXControlHelpers
    {
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_DESTROY = 0x0002;
        public const int WM_PARENTNOTIFY = 0x0210;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_RBUTTONDOWN = 0x0204;

        public static int GetOleColorFromColor(Color c)
        {
            return ColorTranslator.ToOle(c);
        }

        public static Color GetColorFromOleColor(int oleColor)
        {
            return ColorTranslator.FromOle(oleColor);
        }

        /// <summary>
        /// The container tabs into the control by its TabStop, so the control stays a tab stop
        /// only while one of its children can take the focus.
        /// </summary>
        public static void HandleFocus(UserControl f)
        {
            f.TabStop = HasTabStop(f);
        }

        private static bool HasTabStop(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if ((c.TabStop && c.CanSelect) || HasTabStop(c))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Attaches the handler to LostFocus of the control and of every control inside it, now
        /// and as controls are added later.
        /// </summary>
        public static void WireUpHandlers(Control c, EventHandler handler)
        {
            c.LostFocus += handler;
            c.ControlAdded += (s, e) => WireUpHandlers(e.Control, handler);
            foreach (Control child in c.Controls)
                WireUpHandlers(child, handler);
        }
    }
}
