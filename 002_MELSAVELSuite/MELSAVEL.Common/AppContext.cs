namespace MELSAVEL.Common
{
    /// <summary>Named by TrayManager's alias only, so that the name wins over System.AppContext there.</summary>
    public class AppContext { }
}
