using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.ViewModels.Base;
using System;

namespace MELSAVEL.Suite.ViewModels.Modules
{
    /// <summary>
    /// Base of the module dashboards' view models: reports loading steps to the loading screen
    /// and reloads the dashboard's data when a socket event of its module arrives, until disposed.
    /// </summary>
    public abstract class ModuleDashboardViewModel : ViewModelBase
    {
        private readonly string eventPrefix;

        public event EventHandler<LoadingProcess> LoadingStepChanged;

        /// <param name="eventPrefix">start of the socket event names of this module, e.g. "Quda."</param>
        protected ModuleDashboardViewModel(string eventPrefix)
        {
            this.eventPrefix = eventPrefix;
            WebsocketService.EventReceived += OnEventReceived;
        }

        protected void Report(LoadingProcess step) => LoadingStepChanged?.Invoke(this, step);

        /// <summary>Loads the dashboard's data from the backend.</summary>
        protected abstract void LoadData();

        private void OnEventReceived(string name, string payload)
        {
            if (name == null || !name.StartsWith(eventPrefix, StringComparison.OrdinalIgnoreCase))
                return;
            try
            {
                LoadData();
            }
            catch (Exception ex)
            {
                AppLogger.Error($"{GetType().FullName} reload on {name}: {ex.Message}");
            }
        }

        /// <summary>Stops the reloads; called when the dashboard is replaced.</summary>
        public virtual void Dispose() => WebsocketService.EventReceived -= OnEventReceived;
    }
}
