using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using Quda.Models;
using System;
using System.Windows;
using System.Windows.Input;

namespace Quda.ViewModels
{
    /// <summary>
    /// A scanned script that has no order yet: saved as a new order (frmSpeedScan), or the
    /// customer is sent the ready SMS (frmSpeedScanSMS).
    /// </summary>
    public class SpeedScanViewModel : OrderMasterViewModel
    {
        public SpeedScanViewModel(Window window, ScriptData script)
            : base(window, new Order
            {
                ScriptNumber = script.scriptNumber,
                DispenseCustomerID = script.DispenseCustomerID,
                CustomerName = $"{script.firstName} {script.lastName}",
                ItemName = script.itemName,
                Price = script.ItemPrice,
                Status = PHLocalSettings.RegistryLevel.SpeedScanPaid ? "Paid" : "Ordered",
                OrderDate = DateTime.Now
            })
        {
            Message = string.Format(QudaSettings.Current.ReadySMSText ?? "Hi {0}, your {1} is ready for collection.", script.firstName, script.itemName);
        }

        public string Message { get; set; }

        /// <summary>Sends the message to the customer's mobile number, taken from the dispense record.</summary>
        public ICommand SendSMSCommand => new RelayCommand(() =>
        {
            var customer = CustomerService.InsertOrUpdatePHFromDispenseID(Order.DispenseCustomerID, false, true, false);
            Post(QudaCalls.SpeedScanSMS, new { Order.ScriptNumber, Order.DispenseCustomerID, customer?.CustomerID, customer?.Phone, Message }, "SMS sent");
        });
    }
}
