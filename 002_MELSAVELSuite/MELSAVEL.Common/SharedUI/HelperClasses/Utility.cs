using System.Net.NetworkInformation;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    public static class Utility
    {
        /// <summary>The physical address of the first interface that is up (the terminal's identity, as at the licence check); null when none.</summary>
        public static PhysicalAddress GetMacAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                if (nic.OperationalStatus == OperationalStatus.Up)
                    return nic.GetPhysicalAddress();
            return null;
        }
    }
}
