using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Stripe;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Models.Loading;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.Models;
using MELSAVEL.Suite.ViewModels.Subscriptions;
using MELSAVEL.Suite.Views;
using MELSAVEL.Suite.Views.Subscription;
using RestSharp;
using MELSAVEL.Common.SharedUI.HelperClasses.VMUtilities;
using MELSAVEL.Common.ServiceHelpers.Logging;
using HaloText.Model.DedicatedNumber;
using CommunityToolkit.Mvvm.Input;
using AsyncRelayCommand = CommunityToolkit.Mvvm.Input.AsyncRelayCommand;

namespace MELSAVEL.Suite.ViewModels
{
    /// <summary>
    /// View model for the app subscriptions screen. Each app's status comes from the subscription
    /// list loaded from the API, matched against the product IDs in the shared plan references.
    /// </summary>
    public class AppSubscriptionsViewModel : ViewModelBase
    {
        #region Fields
        private StripeCustomer _stripeCustomerData;
        /// <summary>
        /// Static, so every instance shares it and each constructor overwrites it. All product ID
        /// properties read from here, so it must be loaded before anything evaluates a subscription
        /// status.
        /// </summary>
        private static StripeReferences PlanReferences;
        private Window curWindow; // hold access to current window
        public bool hasPaymentMethod;
        private List<StripeSubscription> allSubscriptions;
        #endregion

        #region Commands
        public RelayCommand<Window> CloseWindowCommand { get; private set; }
        public ICommand SubscriptionSelectionCommand { get; }
        public ICommand OpenPortalCommand { get; private set; }
        #endregion

        #region Constructors
        public AppSubscriptionsViewModel()
        {
            // This must run before GetAllSubscriptions. The AllSubscriptions setter raises change
            // notices for status properties, and those resolve product IDs through PlanReferences.
            PlanReferences = ApiService.Select<StripeReferences>(Method.Get, APICalls.Stripe_PHCommon.GetReferences);

            GetAllSubscriptions();
            
            CloseWindowCommand = new RelayCommand<Window>(CloseWindow);
            SubscriptionSelectionCommand = new RelayCommand<string>(OpenSubscriptionSelectionForm);

            // Practices on manual invoicing skip the payment method check and do not open the
            // billing portal.
            if (!PHSettings.current.chemistProfile.IsManualInvoice) // manual invoice == no stripe
            {
                // The result is kept in a field so OpenSubscriptionSelectionForm can refresh it
                // before deciding whether to block a resubscribe.
                hasPaymentMethod = stripe.checkPaymentMethod(); // check if subscription payment method is set to default, if false promt to set it now or later.

                if (!hasPaymentMethod)
                {
                    msgBox.Show(curWindow, "Payment method missing OR method not set to default", MessageBoxButton.OK, false, "");
                    msgBox.Show(curWindow, "Please add a payment method or allocate the current method as 'Default'", MessageBoxButton.OK, false, "");
                }

                // everytime admin page is called it will open web browser to check payment method
                openBillingPortal();
            }
        }

        #endregion

        #region Methods
        private void openBillingPortal()
        {
            var url = stripe.getInitialStripeURL();
            URLOpener.Open(url);
        }

        public void GetAllSubscriptions()
        {
            List<StripeSubscription> result = ApiService.Select<List<StripeSubscription>>(Method.Get, APICalls.Stripe_PHCommon.GetSubscriptions);
            // Subscriptions without a plan must be dropped here. ActiveSubs, NonActiveSubs and
            // HasCurrentSub all read plan.product without a null check.
            AllSubscriptions = result.Where(p => p.plan != null).ToList(); // exclude messaging plans which do not appear.
        }
        #region AppSubscription stuff
        private void CloseWindow(Window window)
        {
            if (window != null)
            {
                window.Close();
            }
        }

        public string QudaProductID
        {
			get { return PlanReferences.QudaProductID; }
        }

        public string WebbitProductID
        {
            get { return PlanReferences.WebbitProductID; }
        }

        public string MediDropProductID
        {
            get { return PlanReferences.MediDropProductID; }
        }

        public string HaloPayProductID
        {
            get { return PlanReferences.HaloPayProductID; }
        }

        public string DedicatedSMSProductID
        {
            get { return PlanReferences.DedicatedSMSProductID; }
        }

        /// <summary>
        /// Maps a button's app name to its product ID. HaloText maps to the dedicated SMS product.
        /// </summary>
        private string getProductID(AppNames buttonTag)
        {
            switch (buttonTag)
            {
                case AppNames.Quda:
                    return QudaProductID;

                case AppNames.Webbit:
                    return WebbitProductID;
                    
                case AppNames.MediDrop:
                    return MediDropProductID;
                     
                case AppNames.HaloText:
                    return DedicatedSMSProductID;

                case AppNames.HaloPay:
                    return HaloPayProductID;

                default:
                    // An empty ID matches no plan's product, so an unmapped app counts as having
                    // neither an active nor a non-active subscription.
                    return "";
            }
        }

        public Visibility Vis_WebbitNew
        {
            get => !HasCurrentWebbitSub ? Visibility.Visible : Visibility.Collapsed;
        }

        public Visibility Vis_QudaNew
        {
            get => !HasCurrentQudaSub ? Visibility.Visible : Visibility.Collapsed;
        }

        public Visibility Vis_MediDropNew
        {
            get => !HasCurrentMediDropSub ? Visibility.Visible : Visibility.Collapsed;
        }

        public Visibility Vis_QudaManage
        {
            get => HasCurrentQudaSub ? Visibility.Visible : Visibility.Collapsed;
        }

        public Visibility Vis_WebbitManage
        {
            get => HasCurrentWebbitSub ? Visibility.Visible : Visibility.Collapsed;
        }

        public Visibility Vis_MediDropManage
        {
            get => HasCurrentMediDropSub ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OpenSubscriptionSelectionForm(string appNameString)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException when the command parameter
            // is not an AppNames member name.
            AppNames appName = (AppNames)Enum.Parse(typeof(AppNames), appNameString);
            
            // Capture prior state so we can detect a fresh subscribe event below.
            // Used to keep backwards compatibility - we verify if it is MediDrop & user didn't have the sub prior to signing up.
            // If so executes a subscribe event for onboarding widget to reload.
            bool hadMediDropSubBefore = HasCurrentMediDropSub;
            
            // The ID decides the branch below. An app can have both active and non-active
            // subscriptions, and the active check wins.
            string productID = getProductID(appName); // Retrieve the Stripe product ID for the selected app
            // The active check is made first; if it matches, the portal opens and the payment
            // method is never checked.
            bool hasActiveSubscription = ActiveSubs.Where(x => x.plan.product.Equals(productID)).ToList().Count > 0; // Check if there is already an active subscription for this app
            bool hasNonActiveSubscription = NonActiveSubs.Where(x => x.plan.product.Equals(productID)).ToList().Count > 0; // Check if NonActive subs exists
            
            if (hasActiveSubscription)
            {
                // If subscription is active, open Stripe billing portal for management
                openBillingPortal();
            }
            else
            {
                // If no active subscription, proceed to subscription selection
                hasPaymentMethod = stripe.checkPaymentMethod(); // Check if Stripe payment method is set to default

                // A missing payment method only blocks apps with an earlier non-active
                // subscription. A first-time subscriber goes straight to the selection form.
                if (hasNonActiveSubscription && !hasPaymentMethod)
                {
                    // Ensure payment method exists before allowing subscription creation
                    msgBox.Show(curWindow, "Payment method missing OR method not set to default", MessageBoxButton.OK, false, "");
                    msgBox.Show(curWindow, "Please add a payment method or allocate the current method as 'Default'", MessageBoxButton.OK, false, "");
                    // This return also skips the subscription refresh below; Quda's plan picker can
                    // subscribe, so the list is reloaded after it.
                    if (appName == AppNames.Quda) { new frmNewSub().ShowDialog(); GetAllSubscriptions(); } else stripe.openBillingURL();
                    return;
                }

                // Open subscription selection form
                var frmSubscriptionSelection = new frmSubscriptionSelection(appName, hasNonActiveSubscription);
                // ShowDialog blocks until the form closes, so the refresh below sees whatever was
                // changed in that form.
                frmSubscriptionSelection.ShowDialog();
            }

            // Always refresh subscription status after potential changes in Stripe
            GetAllSubscriptions();
            
            // If we got a fresh MediDrop subscription, raise the OnMediDropSubscribed event for onboarding widget.
            if (appName == AppNames.MediDrop && HasCurrentMediDropSub && !hadMediDropSubBefore)
            {
                // This fires only when the refreshed list shows MediDrop active and the status
                // captured before the form did not. Reopening an existing subscription never
                // raises it.
                MediDropOnboardingIntegration.RaiseMediDropSubscribed();
            }

            // Update DDA button visibility if user has subscribed to
            if (appName == AppNames.Webbit && HasCurrentWebbitSub == true)
            {
                // Update Webbit flag defaults.
                if (Application.Current.Dispatcher.CheckAccess())
                    PHSubWindows.UpdateDAAButtonVis();
                else
                    System.Windows.Application.Current.Dispatcher.Invoke(() => PHSubWindows.UpdateDAAButtonVis());
            }
        }
        #endregion
        
        #region Sub Tracking
        /// <summary>
        /// Re-filtered on every read, so each status property always reflects the latest
        /// AllSubscriptions.
        /// </summary>
        private List<StripeSubscription> ActiveSubs
        {
            get { return AllSubscriptions.Where(s => s.PHActiveStatus.Equals(true)).ToList(); }
        }

        private List<StripeSubscription> NonActiveSubs
        {
            get { return AllSubscriptions.Where(s => s.PHActiveStatus.Equals(false)).ToList(); }
        }

        public bool HasCurrentWebbitSub
        {
            get { return HasCurrentSub(WebbitProductID); }
        }

        public bool HasCurrentQudaSub
        {
            get { return HasCurrentSub(QudaProductID); }
        }

        public bool HasCurrentMediDropSub
        {
            get { return HasCurrentSub(MediDropProductID); }
        }

        public bool HasCurrentDedicatedSMSSub
        {
            get { return HasCurrentSub(DedicatedSMSProductID); }
        }

        public bool HasCurrentHaloPaySub
        {
            get { return HasCurrentSub(HaloPayProductID); }
        }

        /// <summary>
        /// True when at least one active subscription's plan product equals the ID. An empty or
        /// unknown ID gives false.
        /// </summary>
        public bool HasCurrentSub(string ProductID)
        {
            return ActiveSubs.Where(x => x.plan.product.Equals(ProductID)).ToList().Count > 0;
        }

        #endregion
        #endregion
        #region HaloPay Integration
        /// <summary>
        /// Expression-bodied, so each read of the property builds a new command instance.
        /// </summary>
        public ICommand HaloPayCommand => new RelayCommand(HaloPay);
        /// <summary>
        /// Async command; while the task runs, CommunityToolkit's AsyncRelayCommand reports it as
        /// executing.
        /// </summary>
        public IRelayCommand ActivateDedicatedNumberCommand => new AsyncRelayCommand(ActivateDedicatedNumber);

        // ActivateDedicatedNumber method
        // This method is responsible for:
        // 1. Activating the SMS subscription
        // 2. Requesting a dedicated number for messaging
        private async Task ActivateDedicatedNumber()
        {
            // With no logged-in staff the method returns silently, before any prompt is shown.
            Staff staff = StaffServices.GetStaffLogin();

            if (staff == null)
                return;

            // Confirm the decision to subscribe - if no, immediately return.
            MessageBoxResult result = msgBox.Show(curWindow, "Would you like to request a dedicated mobile number?", MessageBoxButton.OKCancel, false, "");

            if (result != MessageBoxResult.OK)
                return;

            // Validate the user's password
            bool passwordOk = Validator.ValidatePassword(false);

            if (passwordOk == false)
                return;

            try
            {
                // Step 1: Create SMS subscription
                bool smsSubscribed = await SpinnerHelper.RunWithSpinner<bool>(async token =>
                {
                    ProgressReporter.Report("Creating SMS subscription...");
                    // The token only stops the work if it is cancelled before Task.Run starts.
                    // Once CreateSMSSubscription is running, cancellation does not stop it.
                    return await Task.Run(() => stripe.CreateSMSSubscription(), token);
                });

                // No number is requested without a subscription. This return happens before the
                // chemist refresh and before any status properties are raised.
                if (!smsSubscribed)
                {
                    Notifier.ErrorPH("SMS subscription creation failed. Cannot assign dedicated number.");
                    return;
                }

                // Step 2: Request Dedicated Number
                DedicatedNumber dedicatedNumber = await SpinnerHelper.RunWithSpinner<DedicatedNumber>(async token =>
                {
                    ProgressReporter.Report("Requesting dedicated mobile number...");
                    return await Task.Run(() => 
                        ApiService.Select<DedicatedNumber>(Method.Get, APICalls.Chemist.GetDedicatedNumber), token);
                });

                // A null result leaves the stored dedicated number as it was. The SMS subscription
                // from step 1 still stands, and the refresh and error notice below still run.
                if (dedicatedNumber != null)
                {
                    PHSettings.current.chemistProfile.SMSDedicatedNumber = dedicatedNumber.PhoneNumber;
                }

                // Step 3: Refresh Chemist Data
                await SpinnerHelper.RunWithSpinner<bool>(async token =>
                {
                    ProgressReporter.Report("Refreshing chemist data...");
                    // The boolean return only satisfies the generic spinner signature; the value
                    // is never read.
                    await Task.Run(() => ChemistServices.RefreshChemistData(false), token);
                    return true;
                });

                // --- UI Updates (Run on Main Thread) ---
                // The subscription list is reloaded, which raises Vis_Activate, Vis_Cancel and the status.
                GetAllSubscriptions();

                if (dedicatedNumber != null)
                    Notifier.SuccessPH($"Received Dedicated Mobile Number: {dedicatedNumber.PhoneNumber}");
                else
                    Notifier.ErrorPH("API call failed or returned no data.");
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                AppLogger.Error($"An error occurred while requesting a dedicated phone number {ex.Message}");
                Notifier.ErrorPH("An error occurred while processing your request. Please try again later.");
            }
        }

        private void HaloPay()
        {
            // The password check runs before the staff lookup, so a wrong password is reported
            // even when no staff member is logged in.
            bool passwordOk = Validator.ValidatePassword(false); // false means do not check if the staff memeber has rights to subscribe

            if (!passwordOk)
            {
                msgBox.Show(curWindow, "Invalid password. Please try again.", MessageBoxButton.OK, false, "");
                return;
            }

            var staff = StaffServices.GetStaffLogin();

            if (staff != null)
            {
                HaloPayRequestForm _form = new HaloPayRequestForm();
                HaloPayRequestFormViewModel _viewModel
                    = new HaloPayRequestFormViewModel(_form, staff);

                // Gives the dialog an owner window. curWindow is also passed to every message box
                // in this class.
                _form.Owner = curWindow; // IMPORTANT for ShowDialog

                _form.DataContext = _viewModel;
                _form.ShowDialog();
            }
        }

        public bool Vis_HaloPayMoreInfo
        {
            // The "more info" view shows until HaloPay is active; the subscription options take
            // its place afterwards.
            get => !HasCurrentHaloPaySub;
        }

        public bool Vis_HaloPaySubscriptionsOptions
        {
            get => HasCurrentHaloPaySub;
        }

        #endregion 

        #region CancelCommand
        public ICommand CancelCommand => new RelayCommand(CancelDedicatedNumber);

        // Visibility properties for canceling or activating a subscription
        public bool Vis_Cancel => HasCurrentDedicatedSMSSub;  // Only show cancel option if the user has an active subscription
        /// <summary>
        /// Always the opposite of Vis_Cancel, so exactly one of activate or cancel is shown.
        /// </summary>
        public bool Vis_Activate => !Vis_Cancel;  // Show activate option if no active subscription exists

        // CancelDedicatedNumber method
        // This method is responsible for handling the cancellation of a user's subscription
        private void CancelDedicatedNumber()
        {
            // Validate if the current staff member has the necessary permissions to cancel the subscription
            bool passwordOk = Validator.ValidatePassword(false); // false means do not check if the staff memeber has rights to subscribe

            // Unlike ActivateDedicatedNumber, a failed password here shows a message instead of
            // returning silently.
            if (passwordOk == false)
            {
                // If not, show an error message
                msgBox.Show(curWindow, "Invalid password. Please try again.", MessageBoxButton.OK, false, "");
                return;
            }

            // If password is valid, proceed with the subscription cancellation
            var staff = StaffServices.GetStaffLogin();
            if (staff != null)
            {
                // Cancel the dedicated number subscription
                
                PingService.DedicatedNumberCancel(staff.staffID);
                GetAllSubscriptions();

            }
        }
        #endregion

        #region Subscription Status
        public string QudaStatusText { get => HasCurrentQudaSub ? "Active" : "Inactive"; }
        public string WebbitStatusText { get => HasCurrentWebbitSub ? "Active" : "Inactive"; }
        public string MediDropStatusText { get => HasCurrentMediDropSub ? "Active" : "Inactive"; }
        public string HaloPayStatusText { get => HasCurrentHaloPaySub ? "Active" : "Inactive"; } 
        public string DedicatedSMSStatusText { get => HasCurrentDedicatedSMSSub ? "Active" : "Inactive"; }
         
        /// <summary>
        /// Every bound property derived from the subscription list must be raised in this setter,
        /// or its binding keeps a stale value after a reload.
        /// </summary>
        public List<StripeSubscription> AllSubscriptions
        {
            get { return allSubscriptions; }
            set
            {
                allSubscriptions = value;
                RaisePropertyChanged("AllSubscriptions");
                RaisePropertyChanged("Vis_MediDropManage");
                RaisePropertyChanged("Vis_MediDropNew");
                RaisePropertyChanged("Vis_QudaManage");
                RaisePropertyChanged("Vis_QudaNew");
                RaisePropertyChanged("Vis_WebbitManage");
                RaisePropertyChanged("Vis_WebbitNew");
                RaisePropertyChanged("QudaStatusText");
                RaisePropertyChanged("WebbitStatusText");
                RaisePropertyChanged("MediDropStatusText");
                RaisePropertyChanged("Vis_Cancel");
                RaisePropertyChanged("Vis_Activate");
                RaisePropertyChanged("DedicatedSMSStatusText");
                RaisePropertyChanged("HaloPayStatusText");
                RaisePropertyChanged("Vis_HaloPayMoreInfo");
                RaisePropertyChanged("Vis_HaloPaySubscriptionsOptions");

            }
        }
        #endregion 
    }
}
