using System;
using System.Windows;
using MELSAVEL.Suite.ViewModels.MessageBox;
using MELSAVEL.Suite.Views.Common;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// The hub's message box: a modal frmMessageBox bound to MessageBoxViewModel. Callable from
    /// any thread; the answer is the view model's Result (None when the window is closed).
    /// </summary>
    public static class msgBox
    {
        public static MessageBoxResult Show(Window owner, string message, MessageBoxButton button = MessageBoxButton.OK, bool isBugReport = false, string title = "")
        {
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
                return dispatcher.Invoke(() => Show(owner, message, button, isBugReport, title));

            var window = new frmMessageBox();
            var vm = new MessageBoxViewModel(message, window, button, isBugReport, title, null);
            window.DataContext = vm;
            if (owner != null && owner.IsVisible)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            window.ShowDialog();
            return vm.Result;
        }
    }
}
