/*
 * Holds one InteropToolbox, created once by the static constructor and shared through a read-only
 * property.
 */
using Microsoft.InteropFormTools;
namespace Simple.FileEditor.Client {
	internal static class My {
        static My() {
            Toolbox = new InteropToolbox();
        }
        private static readonly InteropToolbox Toolbox;
        public static InteropToolbox InteropToolbox {
            get { return Toolbox; }
        }
    }
}
