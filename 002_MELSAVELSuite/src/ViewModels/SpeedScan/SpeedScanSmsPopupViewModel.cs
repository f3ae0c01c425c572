/*
 * Backs a small popup with three script-number inputs: one opens or creates a speed-scan order,
 * one sends a speed-scan SMS, and one starts a HaloPay payment request. Which sections appear is
 * fixed when the view model is created, from three pop-out settings read once into readonly
 * fields. Warning banners and input enablement also depend on the dispense connection and on the
 * Quda and HaloPay display flags. Each action looks up script data through DispenseQueries, opens
 * a modal window and clears its input afterwards, and pinning toggles window dragging.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using MELSAVEL.Common;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Common.SharedUI.Models;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using Quda;
using Quda.ViewModels;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace MELSAVEL.Suite.ViewModels.SpeedScan
{
    public class SpeedScanSmsPopupViewModel : ViewModelBase
    {

        private Window _currentWindow;

        private string text_Order;
        private string text_SMS;
        private string text_HaloPay;
        private bool _isDragEnabled = true;

        public bool IsPinned
        {
            get => _isPinned;
            // The two pin-button visibilities are re-raised only when the pinned state actually
            // changes.
            set { if (SetProperty(ref _isPinned, value)) { RaisePropertyChanged(nameof(PinButtonVisibility)); RaisePropertyChanged(nameof(RotatedPinButtonVisibility)); } }
        }
        private bool _isPinned = false;

        /// <summary>
        /// Field initialisers read these settings once per instance, so a later change shows only
        /// in a newly created popup.
        /// </summary>
        private readonly bool _popOutOrder = PHLocalSettings.RegistryLevel.PopOutOrder;
        private readonly bool _popOutSMS = PHLocalSettings.RegistryLevel.PopOutSMS;
        private readonly bool _popOutHaloPay = PHLocalSettings.RegistryLevel.PopOutHaloPay;

        public SpeedScanSmsPopupViewModel(Window currentWindow)
        {
            _currentWindow = currentWindow;
        }

        #region Pin Window


        private void PinWindow()
        {
            IsPinned = !IsPinned;
            // A pinned window cannot be dragged; unpinning re-enables dragging.
            IsDragEnabled = !IsPinned;
        }


        #endregion

        public void CreateSpeedScanOrder()
        {
            if (string.IsNullOrEmpty(text_Order))
            {
                NotificationManagerServices.Notifier.WarningPH("Script number is invalid");
                return;
            }

            // The raw input is normalised first and must then be all digits, so empty text and a
            // non-numeric result give the same warning.
            string scriptString = DispenseQueries.FixDispenseScriptNumber(text_Order);

            if (!scriptString.IsAllNumbers())
            {
                NotificationManagerServices.Notifier.WarningPH("Script number is invalid");
                return;
            }

            // The existing-order search uses the normalised number, while GetScriptData below
            // receives the raw text_Order.
            List<Quda.Models.Order> matchedOrder = ApiService.Select<List<Quda.Models.Order>>(Method.Get, Search_Quda.ScriptNumberSearch, scriptString);
            if (matchedOrder.Count == 0)
            {
                // With no matching order, the script is fetched from dispense data and a new
                // speed-scan form opens; if no script is found, nothing opens but the input is
                // still cleared.
                var scriptData = DispenseQueries.GetScriptData(text_Order, false, true);
                if (scriptData != null)
                {
                    var frm = new Quda.frmSpeedScan(scriptData);
                    frm.ShowDialog();
                }
            }
            else
            {
                NotificationManagerServices.Notifier.Info("Script matched with existing order - now opening");
                var newwindow = Quda.HelperClasses.WindowHelper.GetMasterWindow();
                // A matching order opens in the order master window, seeded with the normalised
                // script number.
                newwindow.DataContext = new Quda.ViewModels.OrderMasterViewModel(newwindow, scriptString);
                newwindow.ShowDialog();
            }
            // ShowDialog blocks, so the input is cleared only after the opened window closes.
            Text_Order = string.Empty;
        }

        public void SpeedScanSMS()
        {
            // Unlike the order and HaloPay lookups, this call passes true as the second argument;
            // when no script is found the text is kept so it can be corrected.
            var scriptData = DispenseQueries.GetScriptData(text_SMS, true, true);
            if (scriptData == null)
            {
                NotificationManagerServices.Notifier.WarningPH("No script found");
                return;
            }

            var frm = new frmSpeedScanSMS(scriptData);
            frm.ShowDialog();
            Text_SMS = string.Empty;
        }

        public void HaloPayRequest()
        {
            var staff = StaffServices.GetStaffLogin();
            // Without a staff login the request stops silently and keeps the typed script number.
            if (staff == null) return;

            var scriptData = DispenseQueries.GetScriptData(text_HaloPay, false, true);
            if (scriptData == null)
            {
                NotificationManagerServices.Notifier.WarningPH("No script found");
                return;
            }
            // The dispense customer is inserted or updated before the request is built; a null
            // customer ends the request silently.
            var customer = SharedUI.CustomerService.InsertOrUpdatePHFromDispenseID(scriptData.DispenseCustomerID, false, false, false);
            if (customer == null) return;

            // The payment has one line item with quantity 1 at the script's item price, and both
            // the description and the internal reference carry today's date as day/month/two-digit
            // year.
            var initData = new HaloPay.Model.HaloPayInitialisationData()
            {
                Items = new List<TransactionItem_Temp>() { new TransactionItem_Temp() { name = scriptData.itemName, price = scriptData.ItemPrice, quantity = 1 } },
                PaymentDescription = $"Charge for Medication - {scriptData.itemName} - {DateTime.Today:dd/MM/yy}",
                InternalReference = $"{scriptData.firstName} {scriptData.lastName} - Script No. {scriptData.scriptNumber} {DateTime.Today:dd/MM/yy}",
                Customer = customer,
                AppName = MELSAVEL.Common.Enums.AppNames.HaloPay
            };

            var newwindow = new HaloPay.NewRequest();
            newwindow.DataContext = new HaloPay.ViewModels.NewRequestViewModel(newwindow, initData, staff);
            newwindow.ShowDialog();
            Text_HaloPay = string.Empty;

        }

        private void CloseWindow()
        {
            _currentWindow.Close();
        }

        #region Properties

        public string Text_Order
        {
            get => text_Order;
            set => SetProperty(ref text_Order, value);
        }

        public string Text_SMS
        {
            get => text_SMS;
            set => SetProperty(ref text_SMS, value);
        }

        public string Text_HaloPay
        {
            get => text_HaloPay;
            set => SetProperty(ref text_HaloPay, value);
        }

        public bool IsDragEnabled
        {
            get => _isDragEnabled;
            set => SetProperty(ref _isDragEnabled, value);
        }

        #region Visibility

        /// <summary>
        /// Shown only when all three pop-out sections are turned off.
        /// </summary>
        public Visibility Vis_PopoutMainWarning => !(_popOutOrder || _popOutSMS || _popOutHaloPay) ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Shown when the order or SMS section is enabled but the Quda display flag is off.
        /// </summary>
        public Visibility Vis_QudaSubscriptionWarning => (PHSettings.QudaDisplayIcon || !_popOutOrder && !_popOutSMS) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Shown when the HaloPay section is enabled but its display flag is off.
        /// </summary>
        public Visibility Vis_HaloPayWarning => (!_popOutHaloPay || PHSettings.HaloPayDisplayIcon) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// These read the current settings on each get, but this class raises no change
        /// notification for them.
        /// </summary>
        public Visibility Vis_DispenseConnectionWarning => PHLocalSettings.dispenseConnected ? Visibility.Collapsed : Visibility.Visible;


        /// <summary>
        /// One flag gates both the SMS and order inputs, and it requires a dispense connection and
        /// the Quda display flag.
        /// </summary>
        public bool IsEnabled_InputSMSOrder => PHLocalSettings.dispenseConnected && PHSettings.QudaDisplayIcon;

        public bool IsEnabled_InputHaloPay => PHLocalSettings.dispenseConnected && PHSettings.HaloPayDisplayIcon;

        #endregion

        /// <summary>
        /// Exactly one of the two pin buttons is visible at any time.
        /// </summary>
        public Visibility PinButtonVisibility => _isPinned ? Visibility.Collapsed : Visibility.Visible;
        public Visibility RotatedPinButtonVisibility => _isPinned ? Visibility.Visible : Visibility.Collapsed;
        public Visibility Vis_SMS => _popOutSMS ? Visibility.Visible : Visibility.Collapsed;
        public Visibility Vis_Order => _popOutOrder ? Visibility.Visible : Visibility.Collapsed;
        public Visibility Vis_HaloPay => _popOutHaloPay ? Visibility.Visible : Visibility.Collapsed;

        #endregion

        #region Commands

        public ICommand CloseCommand => new RelayCommand(CloseWindow);
        public ICommand PinWindowCommand => new RelayCommand(PinWindow);

        public ICommand SpeedScanSMSCommand => new RelayCommand(SpeedScanSMS);


        #endregion

    }
}
