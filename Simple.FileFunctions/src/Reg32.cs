using System;
using Microsoft.Win32;

namespace Simple.FileFunctions
{
    /// <summary>
    /// The product settings kept in the registry under HKLM\SOFTWARE\Simple Software. Where a
    /// value is missing (or there is no registry) the defaults are returned.
    /// </summary>
    public static class Reg32
    {
        private const string CompanyKey = @"SOFTWARE\Simple Software";

        private static string ReadValue(string subKey, string name)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
                    return key == null ? null : key.GetValue(name) as string;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The brand name the product is registered under, or defaultName.
        /// </summary>
        public static string GetOEMName(string defaultName)
        {
            string name = ReadValue(CompanyKey + "\\" + defaultName, "OEMName");
            return string.IsNullOrEmpty(name) ? defaultName : name;
        }

        /// <summary>
        /// The product's default folder of the given kind (Install, Input, Output, Log, Backup,
        /// Temp, Config), or "" when it is not registered.
        /// </summary>
        public static string GetDefaultFolder(string kind)
        {
            return ReadValue(CompanyKey, kind + "Folder") ?? "";
        }
    }
}
