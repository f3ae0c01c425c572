namespace MELSAVEL.Common.Integration.Dispense
{
    public interface IDispenseSiteSettings
    {
        /// <summary>
        /// True when every value needed to reach the dispense database is filled in.
        /// </summary>
        bool IsComplete { get; }
    }
}
