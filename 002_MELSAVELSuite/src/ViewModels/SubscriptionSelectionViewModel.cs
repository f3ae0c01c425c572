/*
 * Drives a WPF window where the user picks a monthly or yearly subscription plan for one app,
 * applies coupon or referral discounts, and signs up. Prices are loaded once in the constructor.
 * updatePlanText rewrites the yearly entry's calculatedAmount whenever the interval, coupon or
 * referral changes. Choosing yearly auto-applies a coupon through validateCoupon, while choosing
 * monthly clears any coupon and referral; accepting a coupon or referral while on monthly switches
 * to yearly. Signing up creates the subscription, posts the accepted referral code to an
 * app-specific endpoint and closes the window.
 */
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.Models.Stripe;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using MELSAVEL.Suite.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.Services;

namespace MELSAVEL.Suite.ViewModels
{
    public class SubscriptionSelectionViewModel : ViewModelBase
    {
        List<MELSAVEL.Common.SharedUI.ViewModels.StripePriceViewModel> _prices = new List<MELSAVEL.Common.SharedUI.ViewModels.StripePriceViewModel>();
        /// <summary>
        /// Order matters: prices and yearlyDiscountCoupon must be loaded before SelectYearly,
        /// because setting RadioFilter can run validateCoupon and updatePlanText, which read both.
        /// IsTrial is true only when the user had no previous subscription.
        /// </summary>
        public SubscriptionSelectionViewModel(AppNames App, bool HadPreviousSub, Window window)
        {
            curApp = App;
            prices = stripe.getProductPrices((int)App);
            IsTrial = !HadPreviousSub;
            yearlyDiscountCoupon = stripe.checkCouponExists(YearlySubscriptionCouponName);
            SelectYearly();
            currentWindow = window;
        }
        /// <summary>
        /// Returns the first price whose interval matches the current RadioFilter, or null when
        /// none matches; signup uses its priceID.
        /// </summary>
        public MELSAVEL.Common.SharedUI.ViewModels.StripePriceViewModel selectedPlan => prices.Where(p => p.interval.Equals(RadioFilter)).FirstOrDefault();
        public List<MELSAVEL.Common.SharedUI.ViewModels.StripePriceViewModel> prices
        {
            get
            {
                return _prices;
            }
            set
            {
                _prices = value;
                RaisePropertyChanged(nameof(prices));
            }
        }
        public string CurrentDiscount =>
            currentStripeCoupon != null ?
            string.Format("{0}% Discount Applied", currentStripeCoupon.percent_off) :
            "";

        public System.Windows.Visibility discountTextVis =>
            currentStripeCoupon == null ?
            Visibility.Collapsed :
            Visibility.Visible;

        /// <summary>
        /// Discount controls are shown only for trial sign-ups, that is when HadPreviousSub was
        /// false.
        /// </summary>
        public System.Windows.Visibility Vis_Discounts =>
            IsTrial ?
            Visibility.Visible :
            Visibility.Collapsed;

        public System.Windows.Visibility couponSuccessVis =>
            currentStripeCoupon == null ?
            Visibility.Collapsed :
            Visibility.Visible;

        public System.Windows.Visibility referralSuccessVis =>
            selectedReferralStaff == null ?
            Visibility.Collapsed :
            Visibility.Visible;

        /// <summary>
        /// Each of these takes the first price for its interval, so they expect prices to contain
        /// both a monthly and a yearly entry.
        /// </summary>
        public string MonthlyPrice => prices.Where(p => p.interval.Equals(StripeSubscriptionInterval.month)).FirstOrDefault().priceName;
        public string YearlyPrice => prices.Where(p => p.interval.Equals(StripeSubscriptionInterval.year)).FirstOrDefault().priceName;
        /// <summary>
        /// Formats priceDefaultValue with two decimals, so 120 becomes "$120.00".
        /// </summary>
        public string OriginalPrice => "$" + prices.Where(p => p.interval.Equals(StripeSubscriptionInterval.year)).FirstOrDefault().priceDefaultValue.ToString("0.00");

        /// <summary>
        /// The yearly unit_amount is divided by 100 and then reduced by percent_off from the
        /// applied coupon, or from yearlyDiscountCoupon when no coupon is applied. Example:
        /// unit_amount 12000 with 25 percent off gives 120 × 0.75 = 90. It expects a yearly price
        /// and at least one of the two coupons to be present.
        /// </summary>
        public decimal discountedValue =>
            ((decimal)prices.Where(p => p.interval.Equals(StripeSubscriptionInterval.year)).FirstOrDefault().unit_amount / 100) *
            ((decimal)1 - (((decimal)(currentStripeCoupon ?? yearlyDiscountCoupon).percent_off.Value) / (decimal)100));

        public System.Windows.Media.Imaging.BitmapImage AppLogo => new BitmapImage(new Uri(CurrentAppLogoString));
        /// <summary>
        /// Maps the current app to a pack URI for its logo; apps not listed get an empty string.
        /// </summary>
        private string CurrentAppLogoString {
            get {
                switch (curApp)
                {
                    case AppNames.Quda:
                        {
                            return "pack://application:,,,/PelroNix;component/images/Logos/QudaLogo.png";
                        }
                    case AppNames.Webbit:
                        {
                            return "pack://application:,,,/PelroNix;component/images/Logos/WebbitLogo.png";
                        }
                    case AppNames.MediDrop:
                        {
                            return "pack://application:,,,/PelroNix;component/images/Logos/MediDropLogo_Colour.png";
                        }
                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }
        /// <summary>
        /// The selected interval's button is white and the other is red.
        /// </summary>
        public string monthlyButtonBackground => RadioFilter == StripeSubscriptionInterval.month ? "White" : "red";
        public string yearlyButtonBackground => RadioFilter == StripeSubscriptionInterval.year ? "White" : "red";
        public string CouponSuccessText => $"Coupon Applied: {SelectedCouponName}";
        public string ReferralSuccessText => $"Thanks to {SelectedReferralStaffName} you just got a discount!";
        public List<string> States => AustralianStates.States;
        /// <summary>
        /// Setting this refreshes every coupon- and referral-dependent display property and
        /// recalculates the yearly amount. Setting it to null also blanks SelectedCouponName, which
        /// empties the coupon success text.
        /// </summary>
        public MELSAVEL.Common.Models.Stripe.StripeCoupon currentStripeCoupon
        {
            get
            {
                return _currentStripeCoupon;
            }
            set
            {
                _currentStripeCoupon = value;
                if (value == null)
                {
                    SelectedCouponName = string.Empty;
                }
                RaisePropertyChanged(nameof(currentStripeCoupon));
                RaisePropertyChanged(nameof(CurrentDiscount));
                RaisePropertyChanged(nameof(discountTextVis));
                RaisePropertyChanged(nameof(SelectedCouponName));
                RaisePropertyChanged(nameof(CouponSuccessText));
                RaisePropertyChanged(nameof(ReferralSuccessText));
                RaisePropertyChanged(nameof(couponSuccessVis));
                RaisePropertyChanged(nameof(referralSuccessVis));
                updatePlanText();
                RaisePropertyChanged(nameof(YearlyPrice));
            }
        }
        /// <summary>
        /// Fetched once in the constructor and used as the fallback discount in discountedValue
        /// when no coupon has been applied.
        /// </summary>
        private MELSAVEL.Common.Models.Stripe.StripeCoupon yearlyDiscountCoupon;
        private MELSAVEL.Common.Models.Stripe.StripeCoupon _currentStripeCoupon = null;
        private StripeSubscriptionInterval _RadioFilter;
        /// <summary>
        /// Last interval handled by the RadioFilter setter, so reselecting the same interval
        /// neither reapplies nor clears coupons.
        /// </summary>
        private StripeSubscriptionInterval selectedRadioDot;

        public StripeSubscriptionInterval RadioFilter
        {
            get
            {
                return _RadioFilter;
            }
            set
            {
                // _RadioFilter is stored before the branch below, so validateCoupon sees year and
                // does not set RadioFilter again.
                _RadioFilter = value;
                RaisePropertyChanged(nameof(RadioFilter));
                if (value != selectedRadioDot)
                {
                    if (value == StripeSubscriptionInterval.year)
                    {
                        // Switching to yearly prefills the referral coupon when a referral was
                        // accepted, otherwise the yearly coupon, then validates it so it is
                        // applied without user input.
                        enteredCoupon = selectedReferralStaff == null ? YearlySubscriptionCouponName : ReferralCouponName;
                        validateCoupon();
                    }
                    else
                    {
                        // Monthly plans carry no discount: the coupon, coupon name and referral
                        // staff are all cleared.
                        enteredCoupon = string.Empty;
                        currentStripeCoupon = null;
                        selectedReferralStaff = null;
                    }
                    updatePlanText();
                    RaisePropertyChanged(nameof(enteredCoupon));
                    RaisePropertyChanged(nameof(YearlyPrice));
                }
                selectedRadioDot = value;
            }
        }
        static string YearlySubscriptionCouponName = "YearlySub";
        static string ReferralCouponName = "OMGQudaIsAmazing";
        private string _enteredCoupon = null;
        public string enteredCoupon
        {
            get
            {
                return _enteredCoupon;
            }
            set
            {
                _enteredCoupon = value;
                RaisePropertyChanged(nameof(enteredCoupon));
            }
        }
        private string _enteredReferralCode = null;
        public string enteredReferralCode
        {
            get
            {
                return _enteredReferralCode;
            }
            set
            {
                _enteredReferralCode = value;
                RaisePropertyChanged(nameof(enteredReferralCode));
            }
        }
        /// <summary>
        /// Looks up staff by referral code with a GET call; validateReferralCode treats a null
        /// result as an unknown code.
        /// </summary>
        private Staff checkReferralCodeExists(string refCode)
        {
            Staff foundStaff = ApiService.Select<Staff>(RestSharp.Method.Get, StaffCalls.CheckReferralCode, refCode, null, "", "", "");
            return foundStaff;
        }
        private string _SelectedCouponName = null;

        public string SelectedCouponName
        {
            get
            {
                return _SelectedCouponName;
            }
            set
            {
                _SelectedCouponName = value;
                RaisePropertyChanged(nameof(SelectedCouponName));
            }
        }
        private MELSAVEL.Common.Models.Staff _selectedReferralStaff = null;

        /// <summary>
        /// Setting this refreshes the referral text and visibility and recalculates the yearly
        /// amount. validateCoupon accepts the referral coupon name only while this is non-null.
        /// </summary>
        public MELSAVEL.Common.Models.Staff selectedReferralStaff
        {
            get
            {
                return _selectedReferralStaff;
            }
            set
            {
                _selectedReferralStaff = value;
                RaisePropertyChanged(nameof(SelectedReferralStaffName));
                RaisePropertyChanged(nameof(ReferralSuccessText));
                RaisePropertyChanged(nameof(referralSuccessVis));
                updatePlanText();
            }
        }

        AppNames curApp;
        bool IsTrial;
        void SelectYearly()
        {
            RadioFilter = StripeSubscriptionInterval.year;
        }
        void SelectMonthly()
        {
            RadioFilter = StripeSubscriptionInterval.month;
        }
        void signup()
        {
            // Creates the subscription for the selected plan with the current coupon and trial
            // flag; if it fails nothing else happens and the window stays open.
            bool subSuccessful = stripe.CreateSubscription(selectedPlan.priceID, currentStripeCoupon, IsTrial);
            if (subSuccessful)
            {
                // acceptedReferralCode is set only by validateReferralCode, so it is null here
                // when no referral was accepted.
                ReferralCodeData rr = new ReferralCodeData() { ReferralCode = acceptedReferralCode };
                switch (curApp)
                {
                    case AppNames.Quda:
                        {
                            // For Quda the checklist page opens before the referral data is
                            // posted.
                            OpenCheckList();
                            ApiService.Update(MELSAVEL.Common.APICalls.Chemist.InsertQuda, rr);
                            break;
                        }
                    case AppNames.Webbit:
                        {
                            ApiService.Update(MELSAVEL.Common.APICalls.Chemist.InsertWebbit, rr);
                            break;
                        }
                    case AppNames.MediDrop:
                        {
                            // Chemist data is refreshed first so the GooglePlaceID check sees
                            // current profile data. Without a place ID the user is told why and
                            // the profile dialog opens modally; the referral data is posted after
                            // it closes either way.
                            ChemistServices.RefreshChemistData(false);
                            if (string.IsNullOrEmpty(MELSAVEL.Common.PHSettings.current?.chemistProfile?.GooglePlaceID))
                            {
                                msgBox.Show(
                                    currentWindow,
                                    "MediDrop uses your verified pharmacy location for deliveries and routing." + Environment.NewLine + Environment.NewLine +
                                    "Your Chemist Profile will open next. Click Verify Address and complete the steps to confirm your location.",
                                    MessageBoxButton.OK,
                                    false,
                                    "Verify chemist location");

                                frmProfileSettings profileSettings = new frmProfileSettings();
                                profileSettings.Owner = currentWindow;
                                profileSettings.ShowDialog();
                            }

                            ApiService.Update(MELSAVEL.Common.APICalls.Chemist.InsertChemistMediDrop, rr);
                            break;
                        }
                }
                Notifier.SuccessPH("Subscription Created.");
                CloseWindow();
            }

        }
        void OpenCheckList()
        {
            string url = @"https://www.hubvendor.example/checklist/";
            URLOpener.Open(url);
        }
        void CloseWindow()
        {
            currentWindow.Close();
        }
        /// <summary>
        /// Each command getter returns a new RelayCommand on every access.
        /// </summary>
        public System.Windows.Input.ICommand validateCouponCommand => new RelayCommand(validateCoupon);
        public System.Windows.Input.ICommand validateReferralCommand => new RelayCommand(validateReferralCode);
        public System.Windows.Input.ICommand SelectYearlyCommand => new RelayCommand(SelectYearly);
        public System.Windows.Input.ICommand SelectMonthlyCommand => new RelayCommand(SelectMonthly);
        public System.Windows.Input.ICommand SignUpCommand => new RelayCommand(signup);
        public System.Windows.Input.ICommand CancelCommand => new RelayCommand(CloseWindow);
        public string SelectedReferralStaffName => selectedReferralStaff == null ? "" : selectedReferralStaff.staffName;
        string SelectedReferralCode => selectedReferralStaff == null ? "" : selectedReferralStaff.referralCode;
        string acceptedReferralCode;
        void validateReferralCode()
        {
            if (!string.IsNullOrEmpty(enteredReferralCode))
            {
                var foundStaff = checkReferralCodeExists(enteredReferralCode);
                if (foundStaff != null)
                {
                    Notifier.SuccessPH("Referral Code Accepted - Applying Coupon to subscription");
                    // The accepted code is kept for signup and the input box is cleared.
                    acceptedReferralCode = enteredReferralCode;
                    enteredReferralCode = string.Empty;
                    // selectedReferralStaff is set before any switch to yearly, so the RadioFilter
                    // setter prefills the referral coupon rather than the yearly one.
                    selectedReferralStaff = foundStaff;
                    SelectedCouponName = ReferralCouponName;

                    MELSAVEL.Common.Models.Stripe.StripeCoupon foundCoupon = stripe.checkCouponExists(ReferralCouponName);
                    currentStripeCoupon = foundCoupon;

                    // Switching to yearly reruns validateCoupon with the referral coupon name,
                    // which passes because selectedReferralStaff is now set.
                    if (RadioFilter == StripeSubscriptionInterval.month)
                    {
                        RadioFilter = StripeSubscriptionInterval.year;
                        Notifier.Info("Plan changed to yearly");
                    }
                }
                else
                {
                    Notifier.WarningPH("Referral Code is incorrect.");
                }
            }
            else
            {
                Notifier.WarningPH("No referral code entered");
            }

        }

        void validateCoupon()
        {
            if (!string.IsNullOrEmpty(enteredCoupon))
            {
                var foundCoupon = stripe.checkCouponExists(enteredCoupon);
                // A coupon is accepted when it exists and is not the referral coupon, or when it
                // is the referral coupon and a referral staff has been accepted. Typing the
                // referral coupon name without a valid referral code is rejected.
                if ((foundCoupon != null && enteredCoupon != ReferralCouponName) || (enteredCoupon == ReferralCouponName && selectedReferralStaff != null))
                {
                    if (enteredCoupon != ReferralCouponName)
                    {
                        // Applying an ordinary coupon drops any accepted referral staff, which
                        // hides the referral success text.
                        selectedReferralStaff = null;
                    }
                    SelectedCouponName = enteredCoupon;
                    enteredCoupon = string.Empty;
                    currentStripeCoupon = foundCoupon;
                    Notifier.SuccessPH("Coupon Accepted: " + foundCoupon.name);
                    // Coupons apply to yearly plans, so a monthly selection is switched to yearly.
                    if (RadioFilter == StripeSubscriptionInterval.month)
                    {
                        RadioFilter = StripeSubscriptionInterval.year;
                        Notifier.Info("Plan changed to yearly");
                    }
                }
                else
                {
                    Notifier.WarningPH("Coupon incorrect, or is expired.");
                }
            }
            else
            {
                Notifier.WarningPH("No coupon entered");
            }
        }
        void updatePlanText()
        {
            // Writes the discounted yearly total into the yearly price's calculatedAmount. Runs
            // after any change to the interval, coupon or referral staff.
            prices.Where(p => p.interval.Equals(StripeSubscriptionInterval.year)).FirstOrDefault().calculatedAmount = discountedValue;
        }
        /// <summary>
        /// Window that hosts this view model. CloseWindow closes it, and it is the owner of the
        /// MediDrop message and profile dialog.
        /// </summary>
        Window currentWindow;
    }
}
