namespace Webbit.Models
{
    /// <summary>The chemist's Webbit settings.</summary>
    public class WebbitSettings
    {
        /// <summary>The DAA (dose administration aid) system Webbit tracks packs from.</summary>
        public string DAASystem { get; set; }
    }
}
