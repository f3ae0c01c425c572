using System.ComponentModel;

namespace MELSAVEL.Common.Enums
{
    /// <summary>Seasonal themes; the names match the theme files, None loads Default.xaml.</summary>
    public enum ThemeEnum
    {
        [Description("Default")] None,
        Christmas,
        Easter
    }
}
