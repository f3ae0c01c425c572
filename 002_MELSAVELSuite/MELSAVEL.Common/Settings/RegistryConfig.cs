using MELSAVEL.Common.Services;

namespace MELSAVEL.Common.Settings
{
    public static class RegistryConfig
    {
        /// <summary>
        /// Forgets the sign-in: auto-login off, the validation token and the active account's stored
        /// token removed, the session's tokens cleared. With terminalRemoved (this computer logged
        /// out) the TAC and every stored account go as well.
        /// </summary>
        public static void wipeLoginConfig(bool terminalRemoved)
        {
            PHLocalSettings.RegistryLevel.autoLogin = false;
            PHLocalSettings.UserLevel.validationToken = string.Empty;

            if (!string.IsNullOrEmpty(AccountContext.CurrentAccountKey))
                AccountContext.RemoveByKey(AccountContext.CurrentAccountKey);
            if (terminalRemoved)
            {
                PHLocalSettings.RegistryLevel.TAC = string.Empty;
                foreach (var account in AccountContext.ListAll())
                    AccountContext.RemoveByKey(account.AccountKey);
            }
            AccountContext.SetActive(null, null, null);
            AccountContext.CurrentAccessToken = null;
        }
    }
}
