/*
 * Writes and removes the registry entries under HKCR\CLSID that let COM hosts offer a .NET class
 * as an ActiveX control. Both methods find the entry by the type's GUID in braced form. Any
 * failure, registry access included, is rethrown as a ComRegistrationException that is given the
 * original exception.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Simple.FileEditor.Client
{
    /// <summary>
    /// Adds to and removes from HKCR\CLSID\{clsid} the keys a COM host looks for to offer a
    /// class as an ActiveX control: Control, Insertable, MiscStatus, TypeLib and Version.
    /// </summary>
    internal static class ComRegistration
    {
        // OLEMISC_RECOMPOSEONRESIZE | INSIDEOUT | ACTIVATEWHENVISIBLE | SETCLIENTSITEFIRST
        private const string MiscStatus = "131457";

        public static void RegisterControl(Type t)
        {
            try
            {
                // CreateSubKey opens the key if it already exists, so registering twice overwrites
                // the same values.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + t.GUID.ToString("B")))
                {
                    // Only the presence of these keys matters, so their handles are closed at
                    // once.
                    key.CreateSubKey("Control").Close();
                    key.CreateSubKey("Insertable").Close();
                    using (RegistryKey misc = key.CreateSubKey("MiscStatus"))
                        misc.SetValue("", MiscStatus);
                    using (RegistryKey lib = key.CreateSubKey("TypeLib"))
                        lib.SetValue("", Marshal.GetTypeLibGuidForAssembly(t.Assembly).ToString("B"));
                    Version v = t.Assembly.GetName().Version;
                    using (RegistryKey ver = key.CreateSubKey("Version"))
                        ver.SetValue("", v.Major + "." + v.Minor);
                }
            }
            catch (Exception ex)
            {
                throw new ComRegistrationException("Registering " + t.FullName + " as an ActiveX control failed.", ex);
            }
        }

        public static void UnregisterControl(Type t)
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
                {
                    // Null when the class was never registered, so there is nothing to remove.
                    if (key == null)
                        return;
                    // With false, DeleteSubKeyTree does not throw on a missing subkey. The CLSID
                    // key itself is left in place.
                    foreach (string name in new[] { "Control", "Insertable", "MiscStatus", "TypeLib", "Version" })
                        key.DeleteSubKeyTree(name, false);
                }
            }
            catch (Exception ex)
            {
                throw new ComRegistrationException("Unregistering " + t.FullName + " as an ActiveX control failed.", ex);
            }
        }
    }
}
