namespace MELSAVEL.Common.Interfaces
{
    /// <summary>Loads the theme chosen in the settings into the application's resources.</summary>
    public interface IThemeLoader { void LoadTheme(); }
}
