/*
 * Backs the order window. A script number is looked up on the backend and the first match is
 * edited; when nothing comes back, a new order with just that number is used. Saving posts the
 * whole order. SpeedScanViewModel reuses the protected constructor and Post with an order it
 * builds itself.
 */
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using Quda.Models;
using RestSharp;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Quda.ViewModels
{
    /// <summary>One special order, opened by its script number, to edit and save.</summary>
    public class OrderMasterViewModel : ViewModelBase
    {
        private readonly Window window;

        public OrderMasterViewModel(Window window, string scriptNumber)
            : this(window, ApiService.Select<List<Order>>(Method.Get, Search_Quda.ScriptNumberSearch, scriptNumber)?.FirstOrDefault()
                           ?? new Order { ScriptNumber = scriptNumber })
        {
        }

        protected OrderMasterViewModel(Window window, Order order)
        {
            this.window = window;
            Order = order;
        }

        public Order Order { get; }

        public ICommand SaveCommand => new RelayCommand(() => Post(QudaCalls.Orders, Order, "Order saved"));
        public ICommand CloseCommand => new RelayCommand(() => window.Close());

        /// <summary>Sends the body to the backend and closes the window when it is taken.</summary>
        protected void Post(string endpoint, object body, string doneMessage)
        {
            // The window closes only on a true result. A null response or any other result shows
            // the error and leaves the edits open for another try.
            if (ApiService.Update(endpoint, body)?.result == true)
            {
                NotificationManagerServices.Notifier.SuccessPH(doneMessage);
                window.Close();
            }
            else
            {
                NotificationManagerServices.Notifier.ErrorPH("Quda could not save this. Please try again.");
            }
        }
    }
}
