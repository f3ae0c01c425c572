/*
 * Reads and writes named string values under a current-user registry key, with typed reads for
 * bools and enums that fall back to a default when a value is absent or does not parse; each call
 * opens and closes the key itself.
 */
using Microsoft.Win32;
using System;

namespace MELSAVEL.Common.Settings
{
    /// <summary>Values under HKCU\SOFTWARE\CylaNex (the key HaloPatch writes Version to), or a sub key of it.</summary>
    internal class RegistryStore
    {
        internal const string RootPath = @"SOFTWARE\CylaNex";
        private readonly string _path;

        internal RegistryStore(string subKey = null)
        {
            _path = subKey == null ? RootPath : RootPath + @"\" + subKey;
        }

        internal string Get(string name, string defaultValue)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(_path))
                return key?.GetValue(name)?.ToString() ?? defaultValue;
        }

        internal bool Get(string name, bool defaultValue)
        {
            var text = Get(name, (string)null);
            if (bool.TryParse(text, out var value)) return value;
            // Text that is not "True" or "False" counts as true only when it is "1", so "0" or
            // "yes" read as false rather than as the default.
            return text == null ? defaultValue : text == "1";
        }

        internal T Get<T>(string name, T defaultValue) where T : struct, Enum
        {
            return Enum.TryParse(Get(name, (string)null), out T value) ? value : defaultValue;
        }

        internal void Set(string name, object value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(_path))
                key.SetValue(name, value?.ToString() ?? string.Empty, RegistryValueKind.String);
        }
    }
}
