/*
 * Fetches one payment from the backend by its ID and shows it as a single read-only grid row in a
 * new window, or shows a warning when nothing comes back.
 */
using HaloPay.Model;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;
using System.Windows;
using System.Windows.Controls;

namespace HaloPay.Services
{
    public static class HaloPayService
    {
        /// <summary>Shows the current state of one payment.</summary>
        public static void OpenStatus(int transactionID)
        {
            var transaction = ApiService.Select<Transaction>(Method.Get, HaloPayCalls.Transaction, transactionID.ToString());
            // A null result shows the warning and opens no window.
            if (transaction == null)
            {
                NotificationManagerServices.Notifier.WarningPH("Payment not found");
                return;
            }
            // The window's height fits the grid, and the one-element array gives the DataGrid one
            // row with a column per Transaction property.
            new Window
            {
                Title = "HaloPay Payment Status",
                Width = 700,
                SizeToContent = SizeToContent.Height,
                Content = new DataGrid { ItemsSource = new[] { transaction }, IsReadOnly = true }
            }.Show();
        }
    }
}
