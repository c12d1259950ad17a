/*
 * Stores the application's settings as named values in the Settings subkey of a per-user registry
 * key, and reads them back with a caller default and a conversion to the requested type.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace DWLManager.Configuration
{
    internal static class ApplicationRegistry
    {
        private const string KEY = @"HKEY_CURRENT_USER\Software\VeldaRia Download Manager";

        public static void SetValue(string key, object value)
        {
            Registry.SetValue(KeyName, key, value);
        }

        public static T GetValue<T>(string key, T defaultValue)
        {
            // Null comes back when the key itself is missing; a missing value yields defaultValue
            // itself.
            object value = Registry.GetValue(KeyName, key, defaultValue);
            if (value == null)
            {
                return defaultValue;
            }

            return (T)Convert.ChangeType(value, typeof(T));
        }

        public static void SetStartupPath()
        {
            // Unlike the other values, this one goes to the parent key, outside Settings.
            Registry.SetValue(KEY, "StartupPath", Application.ExecutablePath);
        }

        public static bool IsKeyExists()
        {
            // True once the Settings key exists, which any stored setting creates.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName.Substring(KeyName.IndexOf('\\') + 1)))
                return key != null;
        }

        public static string KeyName
        {
            get
            {
                return string.Concat(KEY, "\\Settings");
            }
        }
    }
}
