using PH.Common.Integration.DAA;
using PH.Common.SharedUI;
using MELSAVEL.Suite.Services;
using System;
using System.Windows;
using PH.Common.SharedUI.HelperClasses;
using PH.Common;
using PH.Common.Helper_Classes;
using PH.Common.ServiceHelpers;
using PH.Common.ServiceHelpers.Logging;
using PH.Common.SharedUI.ViewModels;
using static MELSAVEL.Suite.Services.AppInitiatorService;

namespace MELSAVEL.Suite.HelperClasses
{
    public class RefreshSubs
    {
        /// <summary>
        /// Any failure in the chain is logged and swallowed, so no success toast is shown and the
        /// tiles keep their old state.
        /// </summary>
        public static void Refresh()
        {
            try
            {
                // Cached chemist data is reused unless a load is needed, since forceLoad is false.
                ChemistServices.RefreshChemistData(forceLoad: false);

                var appTileViewModels = AppInitiatorService.InitialiseApps();

                // The tiles are only pushed when the main window and its view model exist;
                // otherwise the freshly built tiles are discarded.
                if (PHSubWindows.PHWindow?.viewModel != null)
                {
                    PHSubWindows.PHWindow.viewModel.SetApplicationTiles(appTileViewModels);
                }

                PH.Common.SharedUI.NotificationManagerServices.Notifier.SuccessPH("Refresh complete");
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Error during refresh: {ex.Message}");
            }
        }
    }
}
