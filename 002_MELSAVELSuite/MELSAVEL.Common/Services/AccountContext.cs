using MELSAVEL.Common.Services.SecureTokenService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELSAVEL.Common.Services
{
    /// <summary>
    /// The chemist accounts signed in on this computer (multi-store): the active account in memory
    /// and the remembered accounts in the per-user token store, one of them the default.
    /// </summary>
    public static class AccountContext
    {
        public static string CurrentAccountKey { get; private set; }
        public static string CurrentChemistName { get; private set; }
        public static string CurrentRefreshToken { get; private set; }

        /// <summary>The active account's access token; kept in memory only.</summary>
        public static string CurrentAccessToken { get; set; }

        /// <summary>
        /// Makes the account the active one. With persist (remember me) it is also stored, and it
        /// becomes the default when no stored account is the default yet. CurrentAccessToken is left
        /// to the caller.
        /// </summary>
        public static void SaveAccount(string accountKey, string chemistName, string refreshToken, bool persist)
        {
            SetActive(accountKey, chemistName, refreshToken);
            if (!persist) return;

            TokenStore.Write(new AccountTokenRecord
            {
                AccountKey = accountKey,
                ChemistName = chemistName,
                RefreshToken = refreshToken,
                LastUpdatedUtc = DateTime.UtcNow
            });
            if (TokenStore.Read(TokenStore.DefaultKey) == null)
                TokenStore.DefaultKey = accountKey;
        }

        public static List<AccountTokenRecord> ListAll() => TokenStore.ReadAll().OrderBy(a => a.ChemistName).ToList();

        /// <summary>The default account's key, or null when none is set.</summary>
        public static string GetDefaultKey() => TokenStore.DefaultKey;

        public static void SetDefaultByKey(string accountKey)
        {
            if (TokenStore.Read(accountKey) == null)
                throw new ArgumentException($"No stored account '{accountKey}'.", nameof(accountKey));
            TokenStore.DefaultKey = accountKey;
        }

        /// <summary>Removes a stored account; when it was the default, no default is left.</summary>
        public static void RemoveByKey(string accountKey)
        {
            TokenStore.Delete(accountKey);
            if (string.Equals(TokenStore.DefaultKey, accountKey, StringComparison.OrdinalIgnoreCase))
                TokenStore.DefaultKey = null;
        }

        /// <summary>
        /// Makes a stored account the active one. Its access token is not known yet: the caller
        /// refreshes it (CylaNexAPI.RefreshToken).
        /// </summary>
        public static void SwitchActiveByKey(string accountKey)
        {
            var record = TokenStore.Read(accountKey)
                ?? throw new ArgumentException($"No stored account '{accountKey}'.", nameof(accountKey));
            SetActive(record.AccountKey, record.ChemistName, record.RefreshToken);
            CurrentAccessToken = null;
        }

        /// <summary>
        /// Makes the default account active, or the most recently updated one when there is no
        /// default; with no stored account nothing is active.
        /// </summary>
        public static void InitializeFromStore()
        {
            var record = TokenStore.Read(TokenStore.DefaultKey)
                ?? TokenStore.ReadAll().OrderByDescending(a => a.LastUpdatedUtc).FirstOrDefault();
            SetActive(record?.AccountKey, record?.ChemistName, record?.RefreshToken);
            CurrentAccessToken = null;
        }

        internal static void SetActive(string accountKey, string chemistName, string refreshToken)
        {
            CurrentAccountKey = accountKey;
            CurrentChemistName = chemistName;
            CurrentRefreshToken = refreshToken;
        }
    }
}
