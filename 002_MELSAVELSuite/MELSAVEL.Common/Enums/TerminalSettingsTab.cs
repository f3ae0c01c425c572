namespace MELSAVEL.Common.Enums.DocLink_Enums
{
    /// <summary>The tab the terminal settings window opens on.</summary>
    public enum TerminalSettingsTab { None, LiveNotifcations, DataCollection, StartupOptions }
}
