/*
 * Backs the new payment request window. It shows the merchant name and the items' total. On send
 * it posts the customer, items, description, reference, total, app name and staff ID to the
 * backend. An accepted send closes the window with a success notice; any other result keeps the
 * window open with an error so the user can retry.
 */
using CommunityToolkit.Mvvm.Input;
using HaloPay.Model;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace HaloPay.ViewModels
{
    /// <summary>A payment request to a customer, sent by the logged-in staff member.</summary>
    public class NewRequestViewModel : ViewModelBase
    {
        private readonly Window window;
        private readonly Staff staff;

        public NewRequestViewModel(Window window, HaloPayInitialisationData data, Staff staff)
        {
            this.window = window;
            this.staff = staff;
            Data = data;
        }

        public HaloPayInitialisationData Data { get; }
        public string MerchantName => HaloPaySettings.current.MerchantName;
        /// <summary>
        /// Recomputed on every read: items of 2 × 5.00 and 1 × 3.50 give 13.50. Items must not be
        /// null, or Sum throws.
        /// </summary>
        public decimal Total => Data.Items.Sum(i => i.price * i.quantity);

        public ICommand SendCommand => new RelayCommand(Send);
        public ICommand CloseCommand => new RelayCommand(() => window.Close());

        private void Send()
        {
            var request = new
            {
                Data.Customer.CustomerID,
                Data.Customer.Phone,
                Data.Items,
                Data.PaymentDescription,
                Data.InternalReference,
                Amount = Total,
                Data.AppName,
                staff.staffID
            };
            // A null response counts as a failure, and so does a result other than true.
            if (ApiService.Update(HaloPayCalls.NewRequest, request)?.result == true)
            {
                NotificationManagerServices.Notifier.SuccessPH("Payment request sent");
                window.Close();
            }
            else
            {
                NotificationManagerServices.Notifier.ErrorPH("The payment request could not be sent. Please try again.");
            }
        }
    }
}
