/*
 * Builds a small busy window in code, shows it without blocking, and awaits the caller's work
 * while it stays up. ProgressReporter.Target points at the window's text block only for the
 * duration and is reset in finally, so reports made after the work ends reach only the log.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MELSAVEL.Common.SharedUI.Models.Loading;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    /// <summary>
    /// Runs work behind a small busy window that shows ProgressReporter's text; its Cancel button
    /// cancels the token given to the work.
    /// </summary>
    public static class SpinnerHelper
    {
        public static async Task<T> RunWithSpinner<T>(Func<CancellationToken, Task<T>> work)
        {
            using (var cts = new CancellationTokenSource())
            {
                var text = new TextBlock { Text = "Please wait...", Margin = new Thickness(0, 8, 0, 8), TextWrapping = TextWrapping.Wrap };
                var cancel = new Button { Content = "Cancel", HorizontalAlignment = HorizontalAlignment.Right, Padding = new Thickness(12, 2, 12, 2) };
                var panel = new StackPanel { Margin = new Thickness(16) };
                panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 12 });
                panel.Children.Add(text);
                panel.Children.Add(cancel);
                var window = new Window
                {
                    Content = panel, Width = 320, SizeToContent = SizeToContent.Height, WindowStyle = WindowStyle.ToolWindow,
                    ResizeMode = ResizeMode.NoResize, Title = "CylaNex Hub", ShowInTaskbar = false
                };
                // With no owner found, the window opens at its default position rather than
                // centred.
                var owner = SafeWindowFinder.GetBestWindow();
                if (owner != null)
                {
                    window.Owner = owner;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                cancel.Click += (s, e) => { cts.Cancel(); text.Text = "Cancelling..."; };
                // BeginInvoke moves each report onto the window's thread, so work running
                // elsewhere may report; the text changes asynchronously.
                ProgressReporter.Target = m => window.Dispatcher.BeginInvoke(new Action(() => text.Text = m));
                window.Show();
                try
                {
                    // The button only cancels the token, and the work must observe it. The window
                    // closes only when the awaited task completes or throws, and any exception
                    // still reaches the caller after the cleanup below.
                    return await work(cts.Token);
                }
                finally
                {
                    ProgressReporter.Target = null;
                    window.Close();
                }
            }
        }
    }
}
