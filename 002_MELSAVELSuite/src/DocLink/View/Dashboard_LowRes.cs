namespace DocLink.View
{
    /// <summary>The DocLink dashboard for low-resolution screens: the same view, smaller text.</summary>
    public class Dashboard_LowRes : Dashboard
    {
        public Dashboard_LowRes()
        {
            FontSize = 10;
        }
    }
}
