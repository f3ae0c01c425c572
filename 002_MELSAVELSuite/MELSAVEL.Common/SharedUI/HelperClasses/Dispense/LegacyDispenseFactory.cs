/*
 * Turns a dispense-provider ID into the matching provider, which it takes from the service
 * locator. Each supported dispense system has its own concrete provider type.
 */
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.IoC;
using MELSAVEL.Dispense.Corum;
using MELSAVEL.Dispense.FredClassic;
using MELSAVEL.Dispense.FredNext;
using MELSAVEL.Dispense.MinfoLegacy;
using MELSAVEL.Dispense.Posworks;
using MELSAVEL.Dispense.ZDispense;

namespace MELSAVEL.Common.SharedUI.HelperClasses.Dispense
{
    public static class LegacyDispenseFactory
    {
        /// <summary>
        /// The registered provider for the dispense type; null for None.
        /// </summary>
        public static IDispenseProvider BuildCurrentDispenseProvider(IServiceLocator locator, DispenseProviderIDs dispenseType)
        {
            switch (dispenseType)
            {
                // Each case asks for a concrete provider type, so that type must be registered
                // with the locator.
                case DispenseProviderIDs.Corum: return locator.Resolve<CorumDispenseProvider>();
                case DispenseProviderIDs.Fred: return locator.Resolve<FredDispenseProvider>();
                case DispenseProviderIDs.FredNext: return locator.Resolve<FredNextDispenseProvider>();
                case DispenseProviderIDs.Minfo: return locator.Resolve<MinfoDispenseProvider>();
                case DispenseProviderIDs.Posworks: return locator.Resolve<PosworksDispenseProvider>();
                case DispenseProviderIDs.ZDispense: return locator.Resolve<ZDispenseProvider>();
                // Every ID without a case here gets null, not only None, so callers must test the
                // result before using it.
                default: return null;
            }
        }
    }
}
