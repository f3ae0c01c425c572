/*
 * Runs the login window and the start-up sequence that follows it. A successful login, or an
 * auto-login whose stored token refreshes, calls RunBootUpProcess. That method hides the login
 * window, shows a loading screen and starts a BackgroundWorker. On the worker thread
 * openPHMainWindow runs the start-up steps in a fixed order, sending each step's result to the
 * loading view model through the UI dispatcher and checking for cancellation between steps. When
 * the worker ends, BackgroundWorker_RunWorkerCompleted either shuts the application down on
 * cancellation or error, or builds the main window from the app tiles the worker left in appTiles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.ServiceHelpers;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Suite.HelperClasses;
using MELSAVEL.Suite.Services;
using MELSAVEL.Suite.ViewModels.Common;
using MELSAVEL.Suite.Views.Common;

#nullable disable
namespace MELSAVEL.Suite.ViewModels
{
  public class LoginViewModel : ViewModelBase
  {
    /// <summary>
    /// Written on the worker thread by openPHMainWindow and read by the completion handler when it
    /// builds the main view model.
    /// </summary>
    private List<ApplicationTileViewModel> appTiles;
    private SecureString _SecurePassword;
    private bool _IsChecked_RememberMe = true;
    private string _TAC;
    private string _Username;
    /// <summary>
    /// The login window: hidden while booting, used as owner for message boxes, and closed once the
    /// main window is shown.
    /// </summary>
    private readonly Window currentWindow;
    private BackgroundWorker _backgroundWorker;
    private LoadingScreen _loadingWindow; 
    /// <summary>
    /// Replaced on each RunBootUpProcess call; updates from both the worker and the static event go
    /// to the current instance.
    /// </summary>
    private LoginLoadingViewModel loadingVM;
    public LoginViewModel(Window _currentWindow)
    {
      currentWindow = _currentWindow;
      initialise();
      // The worker must exist before the auto-login branch, because ValidateWithRefresh and
      // RunBootUpProcess both use it.
      initialiseBackgroundWorker();
      // With auto-login, the stored session is refreshed and boot starts from the constructor,
      // before the commands below are assigned; ValidateWithRefresh handles a failed refresh
      // itself.
      if (PHLocalSettings.RegistryLevel.autoLogin)
      {
        ValidateWithRefresh();
        RunBootUpProcess();
      }
      LoginCommand = new RelayCommand(Login);
      SignUpCommand = new RelayCommand(Signup);
      ResetPasswordCommand = new RelayCommand(ForgotPassword);
      ReportBugCommand = new RelayCommand(ReportBug);
      RemoteLoginCommand = new RelayCommand(RemoteLogin);
      CloseCommand = new RelayCommand(CloseWindow);
      HelpCommand = new RelayCommand(Help);
    }
    /// <summary>
    /// DoWork runs openPHMainWindow off the UI thread, and RunWorkerCompleted is raised on the
    /// thread that started the worker. Cancellation support must be on, or CancelAsync throws
    /// InvalidOperationException.
    /// </summary>
    private void initialiseBackgroundWorker()
    {
      _backgroundWorker = new BackgroundWorker();
      _backgroundWorker.DoWork += openPHMainWindow;
      _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
      _backgroundWorker.WorkerSupportsCancellation = true;
    }
    /// <summary>
    /// The TAC box shows only while no TAC is stored; Login stores one after success, so later
    /// logins take it from the registry.
    /// </summary>
    public Visibility Vis_TAC => string.IsNullOrEmpty(PHLocalSettings.RegistryLevel.TAC) ? Visibility.Visible : Visibility.Collapsed;

    private void initialise()
    {
      // The updater starts unless the registry setting asks for manual updates.
      if (!PHLocalSettings.RegistryLevel.ManualUpdates)
        UpdaterService.RunUpdateProcess(false);
    }
    
    public void RunBootUpProcess()
    {
      try
      {
        _loadingWindow = new LoadingScreen();
        // Copies the application's first merged resource dictionary into the loading window so it
        // uses the same styles; with no merged dictionaries this index throws and the catch below
        // reports it.
        _loadingWindow.Resources.MergedDictionaries.Add(Application.Current.Resources.MergedDictionaries[0]);
        loadingVM = new LoginLoadingViewModel(_loadingWindow, _backgroundWorker);
        _loadingWindow.DataContext = loadingVM;
        // The event is static; the handler is taken off first, so a repeated boot attempt adds it
        // only once, and it always reaches the most recent loading view model.
        LoginLoadingViewModel.LoadingStatusChanged -= OnLoadingStatusChanged;
        LoginLoadingViewModel.LoadingStatusChanged += OnLoadingStatusChanged;
        // RunWorkerAsync throws if the worker is still busy from an earlier boot, which also lands
        // in the catch. Status updates from the worker wait on the dispatcher until this method
        // returns.
        _backgroundWorker.RunWorkerAsync();
        currentWindow.Hide();
        _loadingWindow.Show();
      }
      catch (Exception ex)
      {
        AppLogger.Error("Error in RunBootUpProcess: " + ex.Message);
        msgBox.Show(currentWindow, "Failed to start background process: " + ex.Message);
      }
    }
    /// <summary>
    /// Forwards static status events to the loading view model created by the latest boot.
    /// </summary>
    private void OnLoadingStatusChanged(LoadingProcess process, bool? success) => loadingVM.UpdateProperty(process, success);

    private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Cancelled is true whenever the worker set e.Cancel, which covers a cancellation request, a
      // refused email check and any exception caught in openPHMainWindow; each of these ends the
      // application.
      if (e.Cancelled || e.Error != null)
      {
        msgBox.Show(currentWindow, "CylaNex will now exit");
        Application.Current?.Shutdown();
        return;
      }
      
      _loadingWindow.Close();
      
      try
      {
        AppLogger.Info("Loading Main View Model");
        var mainVM = new MainViewModel(appTiles);
        AppLogger.Info("Opening main window");
        var mainWindow = new MainWindow(mainVM);
        PHSubWindows.PHWindow = mainWindow;
        // Printer selection runs before the main window appears, and only while the
        // initial-configuration flag is unset.
        if (!PHLocalSettings.RegistryLevel.initConfig)
          SetupPrinter();
        mainWindow.Show();
        CloseWindow();
      }
      catch (Exception ex)
      {
        AppLogger.Error(ex.Message);
        // The login window is closed on failure too; an error while building the main window is
        // only logged.
        CloseWindow();
      }
    }
    public event Action<int> MainWindowLoaded;
    /// <summary>
    /// Called on the UI thread from the completion handler, so Invoke runs the dialog inline and
    /// ShowDialog blocks until the printer window closes.
    /// </summary>
    private void SetupPrinter()
    {
      msgBox.Show(null, "The following screen allows you to select your A4 printer.");
      Application.Current.Dispatcher?.Invoke(new Action(() =>
      {
        var printerSettings = new frmTerminalSettings(true);
        printerSettings.ShowDialog();
      }));
    }
    
    private void ReportBug()
    {
      var url = "https://forms.gle/GvhaS3eQrVBhmod87";
      URLOpener.Open(url);
    }
    
    private void Help()
    {
      var url = "https://www.hubvendor.example/help";
      URLOpener.Open(url);
    }
    
    
    
    /// <summary>
    /// Tells the user to read out a code, then launches a support tool by relative file name
    /// through URLOpener.
    /// </summary>
    private void RemoteLogin()
    {
      msgBox.Show(currentWindow,
        "Please provide support with your 9 digit code when the SplashTop application runs.");
      var url = "CylaNexSupport.exe";
      URLOpener.Open(url);
    }
    /// <summary>
    /// Prompts once: the registry flag is cleared whether the user answers yes or no.
    /// </summary>
    private void showChangeLog()
    {
      if (!PHLocalSettings.RegistryLevel.showChangeLog) return;
      if (msgBox.Show(currentWindow, "Would you like to see the changes to the CylaNex Hub in this update?", MessageBoxButton.YesNo) ==
          MessageBoxResult.Yes)
      {
        msgBox.Show(currentWindow,  "Make sure to open up the first Tab for Version " + PHLocalSettings.RegistryLevel.Version + " ", MessageBoxButton.OK);
        URLOpener.Open("https://www.hubvendor.example/changelog/");
      }

      PHLocalSettings.RegistryLevel.showChangeLog = false;
    }
    private void Login()
    {
      // A stored TAC takes precedence over the typed one, in line with Vis_TAC hiding the box when
      // one is stored.
      var TAC_TextBox = string.IsNullOrEmpty(PHLocalSettings.RegistryLevel.TAC) ? TAC : PHLocalSettings.RegistryLevel.TAC;
      // The password is turned into plain text only to test it for emptiness; all three values
      // must be present before any server call.
      if (string.IsNullOrEmpty(Username) ||
          string.IsNullOrEmpty(Utility.SecureStringToPlainText(SecurePassword)) ||
          string.IsNullOrEmpty(TAC_TextBox))
      {
        NotificationManagerServices.Notifier.WarningPH(
          "Please enter Username, Password and your Terminal Activation Code (TAC)");
        return;
      }

      // The remember-me box is passed on as the API's auto-login flag.
      var isAuthenticated = PHAPI_Login(Username, TAC_TextBox, IsChecked_RememberMe);
      if (isAuthenticated)
      {
        // On success the web session is reset, the TAC persisted, and only then does boot start.
        PHWebHostBridge.RequestWebSessionReset();
        PHLocalSettings.RegistryLevel.TAC = TAC_TextBox;
        RunBootUpProcess();
      }
      else
      {
        msgBox.Show(currentWindow, "Login Failed");
      }
    }
    
    
    /// <summary>
    /// Sets e.Cancel before throwing so RunWorkerCompleted reports Cancelled; the throw skips the
    /// remaining steps and is swallowed by the empty catch in openPHMainWindow.
    /// </summary>
    private void checkBackgroundCancellation(DoWorkEventArgs e)
    {
      if (!_backgroundWorker.CancellationPending) return;
      e.Cancel = true;
      throw new OperationCanceledException("Operation was cancelled.");
    }

    
    /// <summary>
    /// Returns true only when the refresh call succeeds. With neither a refresh token nor a stored
    /// validation token it never returns: the worker is asked to cancel, the stored login is wiped
    /// and the process exits. CancelAsync only sets CancellationPending; a running boot stops at
    /// its next checkBackgroundCancellation.
    /// </summary>
    public bool ValidateWithRefresh()
    {
      AccountContext.InitializeFromStore();
      
      if (string.IsNullOrEmpty(AccountContext.CurrentRefreshToken) && string.IsNullOrEmpty(PHLocalSettings.UserLevel.validationToken))
      {
        _backgroundWorker.CancelAsync();
        msgBox.Show(SafeWindowFinder.GetBestWindow(), "Your login has expired, please log in again for security purposes.");
        RegistryConfig.wipeLoginConfig(false);
        Environment.Exit(0);
      }

      var isAuthenticated = CylaNexAPI.RefreshToken();
      if(isAuthenticated) return true;
      
      // A failed refresh takes the same cancel-and-wipe steps but ends through the shutdown helper
      // and returns false.
      _backgroundWorker.CancelAsync();
      msgBox.Show(SafeWindowFinder.GetBestWindow(), "Your login was not authenticated, Please reopen the Hub and log in again.");
      RegistryConfig.wipeLoginConfig(false);
      SafeShutdown.Execute();
      return false;
    }
    
    /// <summary>
    /// Runs on the worker thread. The order is login status, chemist data, terminal name, email,
    /// dispense and DAA checks, loading phrases, app tiles, then the optional websocket, with a
    /// cancellation check around most steps.
    /// </summary>
    private void openPHMainWindow(object sender, DoWorkEventArgs e)
    {
      AppLogger.Info("Entering openPHMainWindow in DoWork.");
      try
      {
        checkBackgroundCancellation(e);
        UpdateLoadingStatus(LoadingProcess.AuthenticatedLogin);
        checkBackgroundCancellation(e);
        ChemistServices.RefreshChemistData();
        checkBackgroundCancellation(e);
        UpdateLoadingStatus(LoadingProcess.ChemistDataRefresh);
        checkBackgroundCancellation(e);
        // A false terminal-name check exits the process at once, so the completion handler never
        // runs.
        if (!SuiteClasses.checkUpdateCompName(currentWindow))
        {
          Environment.Exit(0);
          return;
        }
        checkBackgroundCancellation(e);
        UpdateLoadingStatus(LoadingProcess.TerminalVerification);

        // Blocks the worker while the email dialog is open on the UI thread.
        var emailValidated = ValidateEmailIfNeeded();

        if (!emailValidated)
        {
          // Cancelling without throwing makes the completion handler shut the application down.
          e.Cancel = true;
          return;
        }
        var dispenseCheckResp = DispenseQueries.checkDispenseConnection();
        checkBackgroundCancellation(e);
        // The dispense check's own result becomes the step status, so a failed connection is shown
        // but does not stop boot.
        UpdateLoadingStatus(LoadingProcess.DispenseConnectionCheck,dispenseCheckResp.IsConnected_Dispense);
        var checkDAA = DAAQueries.checkDAAConnection();
        checkBackgroundCancellation(e);
        // The loading screen shows null as a failed check.
        UpdateLoadingStatus(LoadingProcess.DAAConnectionCheck,checkDAA ? true : (bool?)null);
        checkBackgroundCancellation(e);
        LoadingPhraseHelper.UpsertLoadingPhrases();
        AppLogger.Info("Initiating Apps");

        // Kept in the field for the completion handler; the loading view model is passed through
        // to the initialiser.
        appTiles = AppInitiatorService.InitialiseApps(loadingVM);


        AppLogger.Info("Loading Main View Model");
        
        UpdateLoadingStatus(LoadingProcess.AppsLoaded);
        checkBackgroundCancellation(e);

        // Starting the websocket is optional: a thrown error is logged and boot still completes.
        if (PHSettings.current.chemistProfile.UseWS)
        {
          try
          {
            WebsocketService.StartSocketIOListenerAsync(); 
          }
          catch (Exception wsEx)
          {
            AppLogger.Error("Failed to connect to Websocket Service: " + wsEx.Message);
          }
        }

        UpdateLoadingStatus(LoadingProcess.Completed); 
      }
      catch (OperationCanceledException)
      {
      }
      catch (Exception ex)
      {
        // Any other failure becomes a cancellation, so the completion handler ends the application
        // after this message.
        e.Cancel = true;
        AppLogger.Error($"Boot process failed: {ex}");
        msgBox.Show(currentWindow, "An error occurred: " + ex.Message);
      }
    }
    
    /// <summary>
    /// The local is written inside the Invoke delegate; Invoke waits for the dialog, so the value
    /// is set before the return. An already validated profile skips the dialog.
    /// </summary>
    private bool ValidateEmailIfNeeded()
    {
      var validated = false;
      if (!PHSettings.current.chemistProfile.emailValidated)
      {
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          var emailValidation = new frmValidateEmail();
          emailValidation.ShowDialog();
          validated = emailValidation.verified;
        }));
        
      }
      else
      {
        validated = true;
      }
      return validated;
    }

    /// <summary>
    /// Invoke blocks the worker until the UI has applied the status, then the worker sleeps so each
    /// step stays visible: 400 ms per step and 1200 ms for Completed. The seven calls in
    /// openPHMainWindow add 6 × 400 + 1200 = 3600 ms to a full boot.
    /// </summary>
    private void UpdateLoadingStatus(LoadingProcess loadingStep, bool? loadingSuccess = true)
    {
      Application.Current.Dispatcher.Invoke(() => loadingVM.UpdateProperty(loadingStep, loadingSuccess));

      var delay = loadingStep == LoadingProcess.Completed ? 1200 : 400;
      System.Threading.Thread.Sleep(delay);
    }

    /// <summary>
    /// The password comes from SecurePassword rather than from a parameter.
    /// </summary>
    public bool PHAPI_Login(string chemistLogin, string TAC, bool autoLogin)
    {
      var loginDetails = new LoginDetails
      {
        userName = chemistLogin,
        TAC = TAC
      };
      var isAuthenticated = CylaNexAPI.Login(loginDetails, Utility.SecureStringToPlainText(SecurePassword), autoLogin);
      return isAuthenticated;
    }
    
    private void ForgotPassword()
    {
      var resetPasswordWindow = new frmResetPassword();
      resetPasswordWindow.ShowDialog();
    }
    
    /// <summary>
    /// The login window is hidden during sign-up and reopened modally afterwards, and it picks up
    /// any TAC stored in the registry in the meantime.
    /// </summary>
    private void Signup()
    {
      currentWindow.Hide();
      var signupWindow = new frmSignup();
      signupWindow.ShowDialog();
      TAC = PHLocalSettings.RegistryLevel.TAC;
      currentWindow.ShowDialog();
    }
    
    private void CloseWindow()
    {
      currentWindow.Close();
    }
    public SecureString SecurePassword
    {
      get => _SecurePassword;
      set
      {
        _SecurePassword = value;
        RaisePropertyChanged();
        // IsPasswordEntered is derived from the password, so it is raised along with it.
        RaisePropertyChanged(nameof(IsPasswordEntered));
      }
    }

    public bool IsPasswordEntered => SecurePassword.IsNullOrEmpty();

    public bool IsChecked_RememberMe
    {
      get => _IsChecked_RememberMe;
      set
      {
        _IsChecked_RememberMe = value;
        RaisePropertyChanged();
      }
    }
    
    public string TAC
    {
      get => _TAC;
      set
      {
        _TAC = value;
        RaisePropertyChanged();
      }
    }

    public string Username
    {
      get => _Username;
      set
      {
        _Username = value;
        RaisePropertyChanged();
      }
    }
    
    public ICommand LoginCommand { get; }
    public ICommand SignUpCommand { get; }
    public ICommand ResetPasswordCommand { get; }
    public ICommand ReportBugCommand { get; }
    public ICommand HelpCommand { get; }
    public ICommand RemoteLoginCommand { get; }
    public ICommand CloseCommand { get; }
    
    
    /// <summary>
    /// Each dispense service below is resolved from the Autofac container on its first read and
    /// cached in its backing field, so later reads reuse the same instance.
    /// </summary>
    private MELSAVEL.Common.Integration.Dispense.IDispenseProvider _dispenseProvider = null;
    private MELSAVEL.Common.Integration.Dispense.IDispenseProvider DispenseProvider
    {
      get
      {
        if (_dispenseProvider == null)
        {
          _dispenseProvider = AutofacServiceLocator.Instance.Resolve<MELSAVEL.Common.Integration.Dispense.IDispenseProvider>();
        }
        return _dispenseProvider;
      }
    }
    private MELSAVEL.Common.Integration.Dispense.IDispenseSettingsSerializer _dispenseSettingsSerializer = null;
    private MELSAVEL.Common.Integration.Dispense.IDispenseSettingsSerializer DispenseSettingsSerializer
    {
      get
      {
        if (_dispenseSettingsSerializer == null)
        {
          _dispenseSettingsSerializer = AutofacServiceLocator.Instance.Resolve<MELSAVEL.Common.Integration.Dispense.IDispenseSettingsSerializer>();
        }
        return _dispenseSettingsSerializer;
      }
    }
        
    private MELSAVEL.Common.Services.Settings.IDispenseSettingsService _dispenseSettingsService = null;
    private MELSAVEL.Common.Services.Settings.IDispenseSettingsService DispenseSettingsService
    {
      get
      {
        if (_dispenseSettingsService == null)
        {
          _dispenseSettingsService= AutofacServiceLocator.Instance.Resolve<MELSAVEL.Common.Services.Settings.IDispenseSettingsService>();
        }
        return _dispenseSettingsService;
      }
    }
  }
}
