using MELSAVEL.Common.SharedUI.ViewModels;
using System;
using System.Windows;

namespace HaloText.Services
{
    public static class ConversationService
    {
        /// <summary>
        /// Set by the hub: opens a conversation in the web HaloText; false when that is not open.
        /// </summary>
        public static Func<Window, CustomerViewModel, bool> OpenInWeb { get; set; }

        /// <summary>Opens the message desk: the web HaloText when it is open, else a desktop window.</summary>
        public static void OpenMessageDesk(Window owner)
        {
            if (OpenInWeb?.Invoke(owner, null) == true)
                return;

            var vm = new DashboardViewModel();
            vm.Initialise();
            var desk = new Window
            {
                Title = "HaloText Message Desk",
                Owner = owner,
                Width = 800,
                Height = 500,
                Content = new Dashboard { DataContext = vm }
            };
            desk.Closed += (s, e) => vm.Dispose();
            desk.Show();
        }
    }
}
