namespace MELSAVEL.Common.Settings
{
    /// <summary>Per-user values under HKCU\SOFTWARE\CylaNex\User.</summary>
    public class UserLevelSettings
    {
        private readonly RegistryStore _store = new RegistryStore("User");

        /// <summary>The sign-in validation token kept for auto-login; empty when none is stored.</summary>
        public string validationToken
        {
            get => _store.Get(nameof(validationToken), string.Empty);
            set => _store.Set(nameof(validationToken), value);
        }
    }
}
