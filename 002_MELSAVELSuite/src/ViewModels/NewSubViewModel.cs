/*
 * Backs a subscription window that offers a monthly and a yearly plan from the `stripe` helper,
 * applies coupons and creates the subscription. RadioFilter is the hub: choosing yearly looks up
 * the yearly coupon and applies it through validateCoupon, and choosing monthly clears any coupon.
 * Setting currentStripeCoupon re-raises the coupon and price properties and rewrites the yearly
 * plan's calculatedAmount through updatePlanText and discountedValue. The constructor loads the
 * yearly coupon and the plans before selecting yearly, then checks that a payment method exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Stripe;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Suite.ViewModels
{
  public class NewSubViewModel : ViewModelBase
  {
    private List<StripePriceViewModel> _plans = new List<StripePriceViewModel>();
    /// <summary>
    /// The yearly coupon is fetched once at start; discountedValue falls back to it when no coupon
    /// is applied.
    /// </summary>
    private StripeCoupon yearlyDiscountCoupon;
    private StripeCoupon _currentStripeCoupon;
    private readonly Window currentWindow;
    private StripeSubscriptionInterval _RadioFilter;
    /// <summary>
    /// The interval seen on the previous RadioFilter set, so the coupon steps run only when the
    /// interval actually changes.
    /// </summary>
    private StripeSubscriptionInterval selectedRadioDot;
    private string _enteredCoupon;
    private string _SelectedCouponName;
    private static string YearlySubscriptionCouponName = "YearlySub";
    /// <summary>
    /// validateCoupon refuses this name even when the lookup finds it.
    /// </summary>
    private static string ReferralCouponName = "OMGQudaIsAmazing";

    public NewSubViewModel(Window _currentWindow)
    {
      currentWindow = _currentWindow;
      yearlyDiscountCoupon = stripe.checkCouponExists(YearlySubscriptionCouponName);
      // Plans must be loaded first: this setter writes the discounted amount into the yearly plan.
      plans = stripe.getProductPrices((int)AppNames.Quda);
      RadioFilter = StripeSubscriptionInterval.year;
      CancelCommand = new RelayCommand(CloseWindow);
      SignUpCommand = new RelayCommand(signup);
    
      SelectYearlyCommand = new RelayCommand(SelectYearly);
      SelectMonthlyCommand = new RelayCommand(SelectMonthly);
      // The payment-method check runs last, after the plans and the yearly selection are in place.
      initialise();
    }
    public ICommand SignUpCommand { get; }
    public ICommand CancelCommand { get; }

    private void SelectYearly()
    {
      RadioFilter = StripeSubscriptionInterval.year;
    }
    
    private void SelectMonthly()
    {
      RadioFilter = StripeSubscriptionInterval.month;
    }

    
    private void CloseWindow()
    {
      currentWindow.Close();
    }

    private void initialise()
    {
      CheckPayMethodExists();
    }

    /// <summary>
    /// Without a payment method the user is told, and the initial payment URL is opened with
    /// Process.Start; the window stays open.
    /// </summary>
    private void CheckPayMethodExists()
    {
      if (!stripe.checkPaymentMethod())
      {
        msgBox.Show(currentWindow,
          "Before activating your subscription, you'll need to add a payment method. Click 'OK' to access our payment portal in a web browser, where you can securely add your payment details. After you've added a payment method, please return to Quda to select your preferred subscription plan (i.e., monthly or annual).");
       var stripePaymentLink = stripe.getInitialStripeURL();
       System.Diagnostics.Process.Start(stripePaymentLink);
      }
    }

 

    private void signup()
    {
      // Offered after an earlier subscription, so no trial.
      if (stripe.checkPaymentMethod())
      {
        // Uses the plan that matches the current interval and any applied coupon; the window
        // closes only if creation succeeds.
        if (stripe.CreateSubscription(selectedPlan.priceID, currentStripeCoupon, false)) CloseWindow();
      }
      else
      {
        // Otherwise nothing is created: the payment page opens and the window stays open so the
        // user can try again.
        msgBox.Show(currentWindow, "We have no registered default payment method for your account.  A webpage will open now to add a payment method.");
        msgBox.Show(currentWindow, "If you believe this is an error please contact us and we will rectify this immediately.");
        var stripeURL = stripe.getInitialStripeURL();
        System.Diagnostics.Process.Start(stripeURL);
      }
    }


    public ICommand SelectYearlyCommand { get; }
    public ICommand SelectMonthlyCommand { get; }
    /// <summary>
    /// This getter builds a new RelayCommand on every read.
    /// </summary>
    public ICommand validateCouponCommand => new RelayCommand(validateCoupon);

    /// <summary>
    /// Accepts any coupon the lookup finds unless its name is the referral one. On success the name
    /// is kept for display, the entry box is cleared and the coupon applied, and a monthly
    /// selection is moved to yearly through the RadioFilter setter.
    /// </summary>
    private void validateCoupon()
    {
      if (string.IsNullOrEmpty(enteredCoupon))
      {
        NotificationManagerServices.Notifier.WarningPH("No coupon entered");  
        return;
      }
      var coupon = stripe.checkCouponExists(enteredCoupon);
      if (coupon != null && enteredCoupon != ReferralCouponName)
      {
        SelectedCouponName = enteredCoupon;
        enteredCoupon = string.Empty;
        currentStripeCoupon = coupon;
        NotificationManagerServices.Notifier.SuccessPH("Coupon Accepted: " + coupon.name);
        if (RadioFilter == StripeSubscriptionInterval.month)
        {
          RadioFilter = StripeSubscriptionInterval.year;
          NotificationManagerServices.Notifier.Info("Plan changed to yearly");
        }
      }
      else
      {
        NotificationManagerServices.Notifier.WarningPH("Coupon incorrect, or is expired.");
      }
    }

    /// <summary>
    /// Writes discountedValue into the first yearly plan, so its shown amount follows the applied
    /// coupon or the default yearly one.
    /// </summary>
    private void updatePlanText()
    {
      plans.Where(p => p.interval.Equals(StripeSubscriptionInterval.year)).FirstOrDefault().calculatedAmount = discountedValue;
    }

    /// <summary>
    /// The first plan whose interval equals RadioFilter, or null if there is none.
    /// </summary>
    public StripePriceViewModel selectedPlan =>
      plans.Where(p => p.interval.Equals(RadioFilter)).FirstOrDefault();

    public List<StripePriceViewModel> plans
    {
      get => _plans;
      set
      {
        _plans = value;
        RaisePropertyChanged();
      }
    }

    public string CurrentDiscount =>
      currentStripeCoupon != null ? $"{currentStripeCoupon.percent_off}% Discount Applied" : "";

    public Visibility discountTextVis => currentStripeCoupon == null ? Visibility.Collapsed : Visibility.Visible;
    public Visibility couponSuccessVis => currentStripeCoupon == null ? Visibility.Collapsed : Visibility.Visible;

    public string MonthlyPrice => plans.Where(p => p.interval.Equals(StripeSubscriptionInterval.month))
      .FirstOrDefault().priceName;
    public string YearlyPrice => plans.Where(p => p.interval.Equals(StripeSubscriptionInterval.year))
      .FirstOrDefault().priceName;

    public string OriginalPrice =>
      "$" + plans.Where(p => p.interval.Equals(StripeSubscriptionInterval.year))
        .FirstOrDefault().priceDefaultValue.ToString("0.00");

    /// <summary>
    /// Uses the applied coupon, or the yearly one when none is applied. For example, unit_amount
    /// 12000 with 20 percent off gives 12000 / 100 × (1 − 0.20) = 96.00.
    /// </summary>
    public decimal discountedValue
    {
      get
      {
        var coupon = currentStripeCoupon == null ? yearlyDiscountCoupon : currentStripeCoupon;

        var defaultPrice = plans.Where(p => p.interval.Equals(StripeSubscriptionInterval.year))
          .FirstOrDefault().unit_amount;
        var specialPrice = (decimal)defaultPrice / 100m * (1m - ((decimal)coupon.percent_off.Value / 100m));

        return specialPrice;
      }
    }

    /// <summary>
    /// The selected interval gets "White" and the other one "red".
    /// </summary>
    public string monthlyButtonBackground =>
      RadioFilter == StripeSubscriptionInterval.month ? "White" : "red";

    public string yearlyButtonBackground =>
      RadioFilter == StripeSubscriptionInterval.year ? "White" : "red";

    public string CouponSuccessText => "Coupon Applied: " + SelectedCouponName;

    public List<string> States => AustralianStates.States;

    public StripeCoupon currentStripeCoupon
    {
      get => _currentStripeCoupon;
      // Clearing the coupon also clears its shown name; every set recomputes the yearly plan
      // amount and re-raises the dependent text and visibility.
      set
      {
        _currentStripeCoupon = value;
        if (value == null)
        {
          SelectedCouponName = string.Empty;
        }

        RaisePropertyChanged();
        RaisePropertyChanged(nameof(CurrentDiscount));
        RaisePropertyChanged(nameof(discountTextVis));
        RaisePropertyChanged(nameof(couponSuccessVis));
        updatePlanText();
        RaisePropertyChanged(nameof(YearlyPrice));
      }
    }

    public StripeSubscriptionInterval RadioFilter
    {
      get => _RadioFilter;
      set
      {
        _RadioFilter = value;
        RaisePropertyChanged();
        // Yearly: the yearly coupon name is entered and validated, which applies it. Monthly: the
        // entry and the coupon are cleared, so discountedValue falls back to the yearly coupon for
        // the yearly plan text.
        if (value != selectedRadioDot)
        {
          if (value == StripeSubscriptionInterval.year)
          {
            enteredCoupon = YearlySubscriptionCouponName;
            validateCoupon();
          }
          else
          {
            enteredCoupon = string.Empty;
            currentStripeCoupon = null;
          }

          updatePlanText();
          RaisePropertyChanged(nameof(enteredCoupon));
          RaisePropertyChanged(nameof(YearlyPrice));
        }

        selectedRadioDot = value;
      }
    }

    public string enteredCoupon
    {
      get => _enteredCoupon;
      set
      {
        _enteredCoupon = value;
        RaisePropertyChanged();
      }
    }

    public string SelectedCouponName
    {
      get => _SelectedCouponName;
      set
      {
        _SelectedCouponName = value;
        RaisePropertyChanged();
      }
    }
  }
}
