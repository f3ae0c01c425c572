/*
 * Reloads chemist data without forcing a reload, rebuilds the app tile view models, and pushes
 * them into the main window when its view model exists, then shows a success notification. Any
 * exception is logged with only its message, and the success notice is skipped.
 */
using MELSAVEL.Common.Integration.DAA;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Suite.Services;
using System;
using System.Windows;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common;
using MELSAVEL.Common.Helper_Classes;
using MELSAVEL.Common.ServiceHelpers;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.SharedUI.ViewModels;
using static MELSAVEL.Suite.Services.AppInitiatorService;

namespace MELSAVEL.Suite.HelperClasses
{
    public class RefreshSubs
    {
        public static void Refresh()
        {
            try
            {
                ChemistServices.RefreshChemistData(forceLoad: false);

                var appTileViewModels = AppInitiatorService.InitialiseApps();

                // If the main window or its view model isn't created yet, only the tile update is
                // skipped; the data refresh and notification still happen.
                if (PHSubWindows.PHWindow?.viewModel != null)
                {
                    PHSubWindows.PHWindow.viewModel.SetApplicationTiles(appTileViewModels);
                }

                MELSAVEL.Common.SharedUI.NotificationManagerServices.Notifier.SuccessPH("Refresh complete");
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Error during refresh: {ex.Message}");
            }
        }
    }
}
