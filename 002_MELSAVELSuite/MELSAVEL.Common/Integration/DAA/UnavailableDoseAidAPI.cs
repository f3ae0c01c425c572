namespace MELSAVEL.Common.Integration.DAA
{
    /// <summary>
    /// The dose-aid (DAA) API the container hands out while no DAA service of its own is set up for
    /// the site: the DAA state then follows the dispense system's POS database (DAAQueries).
    /// </summary>
    public class UnavailableDoseAidAPI
    {
    }
}
