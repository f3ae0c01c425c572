/*
 * Keeps each remembered account as one registry sub key, holding the chemist name, a refresh token
 * encrypted with DPAPI for the current Windows user, and the last update time as a round-trip
 * string. Read and Write convert between sub keys and AccountTokenRecord, and ReadAll reads every
 * sub key through Read. DefaultKey stores which account AccountContext treats as the default.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MELSAVEL.Common.Services.SecureTokenService
{
    /// <summary>
    /// The per-user token store: one sub key per account under HKCU\SOFTWARE\CylaNex\Accounts
    /// (chemist name, refresh token encrypted for this Windows user, last update) and the default
    /// account's key in the value Default.
    /// </summary>
    internal static class TokenStore
    {
        private const string AccountsPath = @"SOFTWARE\CylaNex\Accounts";

        internal static List<AccountTokenRecord> ReadAll()
        {
            var records = new List<AccountTokenRecord>();
            using (var accounts = Registry.CurrentUser.OpenSubKey(AccountsPath))
            {
                // With no Accounts key yet, the list is empty and nothing is created.
                if (accounts == null) return records;
                foreach (var name in accounts.GetSubKeyNames())
                {
                    // A sub key that vanishes between listing and reading comes back null and is
                    // skipped.
                    var record = Read(name);
                    if (record != null) records.Add(record);
                }
            }
            return records;
        }

        internal static AccountTokenRecord Read(string accountKey)
        {
            // A null or empty key returns null instead of opening Accounts itself, so
            // Read(DefaultKey) with no default set gives null.
            if (string.IsNullOrEmpty(accountKey)) return null;
            using (var key = Registry.CurrentUser.OpenSubKey(AccountsPath + @"\" + accountKey))
            {
                if (key == null) return null;
                // A missing or unparsable time leaves updated at DateTime.MinValue; a stored "o"
                // string is parsed back as UTC.
                DateTime.TryParse(key.GetValue("LastUpdatedUtc")?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var updated);
                return new AccountTokenRecord
                {
                    // The sub key's own name keeps the key's original spelling.
                    AccountKey = key.Name.Substring(key.Name.LastIndexOf('\\') + 1),
                    ChemistName = key.GetValue("ChemistName")?.ToString(),
                    RefreshToken = Unprotect(key.GetValue("RefreshToken") as string),
                    LastUpdatedUtc = updated
                };
            }
        }

        internal static void Write(AccountTokenRecord record)
        {
            // Opens the sub key or creates it. Registry names ignore case, so a key differing only
            // in case reuses the existing sub key and its spelling.
            using (var key = Registry.CurrentUser.CreateSubKey(AccountsPath + @"\" + record.AccountKey))
            {
                // RegistryKey.SetValue throws on null, hence the empty string.
                key.SetValue("ChemistName", record.ChemistName ?? string.Empty);
                // An empty token is stored as an empty string, which Unprotect reads back as null.
                key.SetValue("RefreshToken", Protect(record.RefreshToken));
                key.SetValue("LastUpdatedUtc", record.LastUpdatedUtc.ToString("o", CultureInfo.InvariantCulture));
            }
        }

        internal static void Delete(string accountKey)
        {
            // Opened writable. A missing Accounts key or a missing sub key does nothing instead of
            // throwing.
            using (var accounts = Registry.CurrentUser.OpenSubKey(AccountsPath, true))
                accounts?.DeleteSubKeyTree(accountKey, false);
        }

        internal static string DefaultKey
        {
            get
            {
                // Null when the Accounts key or the Default value is absent, or when the value is
                // not a string.
                using (var accounts = Registry.CurrentUser.OpenSubKey(AccountsPath))
                    return accounts?.GetValue("Default") as string;
            }
            set
            {
                using (var accounts = Registry.CurrentUser.CreateSubKey(AccountsPath))
                {
                    // Null or empty clears the default, with no error when it is already absent.
                    // The setter creates the Accounts key if needed.
                    if (string.IsNullOrEmpty(value)) accounts.DeleteValue("Default", false);
                    else accounts.SetValue("Default", value);
                }
            }
        }

        private static string Protect(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            // CurrentUser scope: only the same Windows user on this computer can decrypt the
            // token.
            var data = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>A token that cannot be decrypted (another user's, or damaged) reads as none.</summary>
        private static string Unprotect(string stored)
        {
            if (string.IsNullOrEmpty(stored)) return null;
            try
            {
                // Bad Base64 or a failed decryption throws, and the catch below turns that into
                // null.
                var data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
