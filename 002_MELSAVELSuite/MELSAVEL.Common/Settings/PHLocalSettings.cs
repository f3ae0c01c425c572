namespace MELSAVEL.Common.Settings
{
    /// <summary>
    /// This computer's settings: RegistryLevel holds the terminal's values under
    /// HKCU\SOFTWARE\CylaNex, UserLevel the signed-in user's values beneath it. The two connection
    /// flags hold this session's dispense and DAA connection state only.
    /// </summary>
    public static class PHLocalSettings
    {
        public static RegistryLevelSettings RegistryLevel { get; } = new RegistryLevelSettings();
        public static UserLevelSettings UserLevel { get; } = new UserLevelSettings();
        public static bool DAAConnected { get; set; }
        public static bool dispenseConnected { get; set; }
    }
}
