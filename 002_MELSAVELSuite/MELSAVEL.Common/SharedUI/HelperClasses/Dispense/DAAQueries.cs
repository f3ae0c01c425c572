using MELSAVEL.Common.Settings;

namespace MELSAVEL.Common.SharedUI.HelperClasses.Dispense
{
    public static class DAAQueries
    {
        /// <summary>
        /// DAA packing stock is kept in the dispense system's POS database, so the DAA connection is
        /// that database's. Records it for the screens that read PHLocalSettings.DAAConnected.
        /// </summary>
        public static bool checkDAAConnection()
        {
            var provider = DispenseQueries.CurrentProvider();
            PHLocalSettings.DAAConnected = provider != null && provider.IsPOSConnected();
            return PHLocalSettings.DAAConnected;
        }
    }
}
