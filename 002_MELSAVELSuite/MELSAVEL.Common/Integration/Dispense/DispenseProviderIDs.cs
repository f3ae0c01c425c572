namespace MELSAVEL.Common.Integration.Dispense
{
    /// <summary>
    /// The dispense systems the hub can connect to. The integer value is what the backend stores,
    /// so new members go at the end.
    /// </summary>
    public enum DispenseProviderIDs
    {
        None = 0,
        Corum = 1,
        Fred = 2,
        FredNext = 3,
        Minfo = 4,
        Posworks = 5,
        ZDispense = 6
    }
}
