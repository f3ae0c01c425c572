namespace Quda
{
    /// <summary>The Quda dashboard for low-resolution screens: the same view, smaller text.</summary>
    public class QudaDashboard_LowRes : QudaDashboard
    {
        public QudaDashboard_LowRes()
        {
            FontSize = 10;
        }
    }
}
