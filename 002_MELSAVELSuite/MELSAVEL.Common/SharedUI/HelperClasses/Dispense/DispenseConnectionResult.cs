namespace MELSAVEL.Common.SharedUI.HelperClasses.Dispense
{
    /// <summary>
    /// IsConnected_Dispense and IsConnected_POS are true or null (the loading screen shows null as
    /// a failed check).
    /// </summary>
    public class DispenseConnectionResult
    {
        public bool? IsConnected_Dispense { get; }
        public bool? IsConnected_POS { get; }

        public DispenseConnectionResult(bool isConnectedDispense, bool isConnectedPOS)
        {
            IsConnected_Dispense = isConnectedDispense ? true : (bool?)null;
            IsConnected_POS = isConnectedPOS ? true : (bool?)null;
        }
    }
}
