/*
 * Drives the progress window shown while login runs. A caller reports each step through
 * UpdateProperty, which sets one flag per LoadingProcess and then re-raises the derived IsLoading
 * and Is…Loaded properties that the view binds to for spinners and checkmarks. The main steps form
 * a chain in which each IsLoading property is true only while its own flag is unset and the step
 * before it has finished. When steps report in order, the loading marker therefore moves down the
 * chain one step at a time; the per-app flags sit outside that chain. Meanwhile a DispatcherTimer
 * rotates a phrase list chosen from debug mode, the theme, or a shuffled file list. Completion or
 * the close command stops the timer, and the close command also cancels the BackgroundWorker
 * passed in.
 */
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.ServiceHelpers;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Suite.Services;
using MELSAVEL.Common.SharedUI.Classes;

namespace MELSAVEL.Suite.ViewModels.Common
{
    public class LoginLoadingViewModel:ViewModelBase
    {
        #region Fields

        private  System.Windows.Window curWindow;

        /// <summary>
        /// Owned by the caller; this class only asks it to cancel, from CloseWindow.
        /// </summary>
        private BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Set once by InitializeLoadingTexts, then read by index in SetInitialLoadingText and
        /// MoveNextLoadingText.
        /// </summary>
        private List<LoadingPhrase> _loadingTexts;

        private DispatcherTimer _loadingTextTimer;
        /// <summary>
        /// Index into _loadingTexts of the phrase on screen. SetInitialLoadingText resets it to 0,
        /// and each timer tick advances it by one.
        /// </summary>
        private int curLoadingTextStep = 0;
        private const int LoadingMessageTimerSeconds = 4; // seconds between messages

        private  string currentLoadingText;
        private bool _CancelledLoading = false;

        private bool _authenticatedLogin = false;
        private bool _chemistDataRefresh = false;

        private bool _terminalVerification = false;
        /// <summary>
        /// Nullable, unlike the other step flags. False means not done yet, true means passed, and
        /// null means the check reported an issue. The derived properties below treat null as
        /// finished with a problem rather than as still loading.
        /// </summary>
        private bool? _dispenseConnectionCheck = false;
        private bool? _daaConnectionCheck = false;
        private bool _AppsLoaded = false;
        private bool _webbitDashboard = false;
        private bool _WebbitSync = false;
        private bool _qudaSettings = false;
        private bool _qudaDashboard = false;
        private bool docLinkSettings = false;
        private bool halopaySettings = false;
        private bool haloTextSettings = false;
        private bool zephyrSettings = false;
        private bool mediDropSettings = false;
        private bool _completed = false;

        public static event Action<MELSAVEL.Common.Enums.LoadingProcess, bool?> LoadingStatusChanged;
        
        #endregion
        /// <summary>
        /// The phrase list and the first phrase are set before the timer starts. The first tick,
        /// four seconds later, therefore advances from phrase 0 to phrase 1 of a loaded list.
        /// </summary>
        public LoginLoadingViewModel(System.Windows.Window _curWindow, BackgroundWorker backgroundWorker)
        {
            _backgroundWorker = backgroundWorker;
            curWindow = _curWindow;
            CloseCommand = new RelayCommand(CloseWindow);

            // Load loading text lists
            InitializeLoadingTexts();

            // Start timer to cycle loading text
            StartLoadingTextTimer();
            
            UpdLogger.Info("Login loading process started.");
        }

        /// <summary>
        /// Picks the phrase list once per window and then shows its first phrase. Nothing reloads
        /// it later, so settings read here apply only when a new view model is built.
        /// </summary>
        private void InitializeLoadingTexts()
        {
            // Set loading text lists based on current theme & debug
            if (PHLocalSettings.RegistryLevel.isDebug)
            {
                _loadingTexts = LoadingTextLists.DebugList;
                UpdLogger.Info("Loading debug list for login process.");
            }
            else
            {
                // Only the Christmas and Easter themes have fixed lists; every other theme value
                // uses the file-based list.
                switch (PHLocalSettings.RegistryLevel.Theme)
                {
                    case ThemeEnum.Christmas:
                        _loadingTexts = LoadingTextLists.ChristmasList;
                        UpdLogger.Info("Loading Christmas theme texts for login process.");
                        break;
                    case ThemeEnum.Easter:
                        _loadingTexts = LoadingTextLists.EasterList;
                        UpdLogger.Info("Loading Easter theme texts for login process.");
                        break;
                    default:
                        List<LoadingPhrase> phrases = LoadingPhraseHelper.LoadLoadingPhrasesFromFile();
                        Random random = new Random();

                        if (phrases.Any())
                        {
                            // OrderBy draws one random key per phrase, which shuffles the list;
                            // Take(20) then keeps at most 20. For example, a file of 5 phrases
                            // keeps all 5 in random order, and a file of 50 keeps a random 20.
                            phrases = phrases.OrderBy(x => random.Next()).ToList();

                            // limiting the phrases to 20
                            phrases = phrases.Take(20).ToList();

                            UpdLogger.Info("Loading random phrases for login process.");
                        }
                        else
                        {
                            // An empty file list falls back to the built-in list, which is used
                            // whole, without shuffling or trimming.
                            phrases = LoadingTextLists.FunnyList;
                            UpdLogger.Info("Loading fallback funny phrases for login process.");
                        }

                        _loadingTexts = phrases;
                        break;
                }

            }

            // Set the first message
            SetInitialLoadingText();
        }

        private void StartLoadingTextTimer()
        {
            _loadingTextTimer = new DispatcherTimer();
            _loadingTextTimer.Interval = TimeSpan.FromSeconds(LoadingMessageTimerSeconds);
            _loadingTextTimer.Tick += LoadingTextTimer_Tick;
            _loadingTextTimer.Start();
            UpdLogger.Info("Loading text timer started with 4-second interval.");
        }

        /// <summary>
        /// DispatcherTimer raises Tick on the dispatcher of the thread that created it, so the
        /// bound CurrentLoadingText is set from that thread.
        /// </summary>
        private void LoadingTextTimer_Tick(object sender, EventArgs e)
        {
            MoveNextLoadingText();
        }

        private void SetInitialLoadingText()
        {
            curLoadingTextStep = 0;

            // A null or empty list shows the fallback message instead of indexing into it.
            if (_loadingTexts != null && _loadingTexts.Any())
            {
                CurrentLoadingText = _loadingTexts[curLoadingTextStep].PhraseText;
            }
            else
            {
                CurrentLoadingText = "Oh no... our loading messages arent loading (ironic?)";
            }
        }

        // Switch to next text
        public void MoveNextLoadingText()
        {
            // The index is incremented before the bounds check and does not wrap. Once it passes
            // the last phrase, every later tick shows the fallback text. With 20 phrases, ticks 1
            // to 19 show phrases 1 to 19, and the 20th tick, 80 seconds in, shows the fallback.
            curLoadingTextStep++;
            if (_loadingTexts != null && _loadingTexts.Any() && curLoadingTextStep <= _loadingTexts.Count - 1)
            {
                CurrentLoadingText = _loadingTexts[curLoadingTextStep].PhraseText;
            }
            else
            {
                CurrentLoadingText = "Oh no... our loading messages arent loading (ironic?)";
            }
        }

        // Changes loading text & what processes are loading
        // (to Set the checkmarks)
        public void UpdateProperty(LoadingProcess curProcess, bool? success)
        {
            // Nullable success is allowed, but every case except the dispense and DAA checks reads
            // .Value, so passing null to them throws InvalidOperationException.
            UpdLogger.Info($"Updating loading process: {curProcess}, Success: {success}");
            // Each case assigns through the public property so that the flag raises its own change
            // notification. The block after the switch then raises the derived properties built on
            // the flags.
            switch (curProcess)
            {
                case LoadingProcess.AuthenticatedLogin:
                    AuthenticatedLogin = success.Value;
                    UpdLogger.Info($"Authenticated login process: {success}");
                    break;

                case LoadingProcess.ChemistDataRefresh:
                    ChemistDataRefresh = success.Value;
                    UpdLogger.Info($"Chemist data refresh process: {success}");
                    break;

                case LoadingProcess.TerminalVerification:
                    TerminalVerification = success.Value;
                    UpdLogger.Info($"Terminal verification process: {success}");
                    break;

                case LoadingProcess.DispenseConnectionCheck:
                    // These two steps pass success through unchanged, so null reaches the field
                    // and marks the check as having an issue.
                    DispenseConnectionCheck = success;
                    UpdLogger.Info($"Dispense connection check process: {success}");
                    break;

                case LoadingProcess.DAAConnectionCheck:
                    DAAConnectionCheck = success;
                    UpdLogger.Info($"DAA connection check process: {success}");
                    break;

                case LoadingProcess.WebbitDashboard:
                    WebbitDashboard = success.Value;
                    UpdLogger.Info($"Webbit dashboard loading process: {success}");
                    break;

                case LoadingProcess.WebbitSync:
                    WebbitSync = success.Value;
                    UpdLogger.Info($"New DAA customer check process: {success}");
                    break;

                case LoadingProcess.QudaSettings:
                    QudaSettings = success.Value;
                    UpdLogger.Info($"Quda settings loading process: {success}");
                    break;
                
                case LoadingProcess.QudaDashboard:
                    QudaDashboard = success.Value;
                    UpdLogger.Info($"Quda dashboard loading process: {success}");
                    break;
                
                case LoadingProcess.DocLinkSettings:
                    DocLinkSettings = success.Value;
                    UpdLogger.Info($"DocLink dashboard loading process: {success}");
                    break;
                
                case LoadingProcess.HaloTextSettings:
                    HaloTextSettings = success.Value;
                    UpdLogger.Info($"HaloText dashboard loading process: {success}");
                    break;
                
                case LoadingProcess.HaloPaySettings:
                    HaloPaySettings = success.Value;
                    UpdLogger.Info($"HaloPay dashboard loading process: {success}");
                    break;
                
                case LoadingProcess.ZephyrSettings:
                    ZephyrSettings = success.Value;
                    UpdLogger.Info($"Zephyr dashboard loading process: {success}");
                    break;
                
                case LoadingProcess.MediDropSettings:
                    MediDropSettings = success.Value;
                    UpdLogger.Info($"MediDrop dashboard loading process: {success}");
                    break;

                case LoadingProcess.AppsLoaded:
                    AppsLoaded = success.Value;
                    UpdLogger.Info($"Zephyr dashboard loading process: {success}");
                    break;
                
                case LoadingProcess.Completed:
                    Completed = success.Value;
                    // The window closes after this step, so the phrases stop rotating here.
                    StopLoadingTextTimer();
                    UpdLogger.Info($"Login process completed: {success}");
                    break;
                
                default:
                    // An enum value with no case throws here, before any derived property is
                    // raised.
                    throw new ArgumentOutOfRangeException(nameof(curProcess),
                        $"Not expected process value: {curProcess}");
            }
            
            // Update the individual app loading status
            RaisePropertyChanged(nameof (IsHaloPayLoaded));
            RaisePropertyChanged(nameof (IsHaloTextLoaded));
            RaisePropertyChanged(nameof (IsQudaLoaded));
            RaisePropertyChanged(nameof (IsDocLinkLoaded));
            RaisePropertyChanged(nameof (IsWebbitLoaded));
            RaisePropertyChanged(nameof (IsZephyrLoaded));
            RaisePropertyChanged(nameof (IsMediDropLoaded));

            // Update the login staff to load the next step
            RaisePropertyChanged(nameof(IsLoadingAuthenticatedLogin));
            
            // Update the chemist properties to load the next step
            RaisePropertyChanged(nameof(IsLoadingChemistDataRefresh));
            
            // Update the properties that will start the next step
            RaisePropertyChanged(nameof(IsLoadingTerminalVerification));
            RaisePropertyChanged(nameof(IsLoadingDispenseConnectionCheck));
            RaisePropertyChanged(nameof(LoadingDispenseConnectionCheck_Issue));
            RaisePropertyChanged(nameof(IsLoadingDAAConnectionCheck));
            RaisePropertyChanged(nameof(LoadingDAAConnectionCheck_Issue));
            
            RaisePropertyChanged(nameof(IsLoadingAppsLoaded));
            
            RaisePropertyChanged(nameof(IsLoadingCompleted));
        }
        #region DataProperties

        /// <summary>
        /// Bound text of the rotating phrase, set only by SetInitialLoadingText and
        /// MoveNextLoadingText.
        /// </summary>
        public string CurrentLoadingText
        {
            get => currentLoadingText;
            set => SetProperty(ref currentLoadingText, value);
        }
        
        public bool IsWebbitLoaded
        {
            get => (WebbitDashboard && WebbitSync) || WebbitDashboard;
        }
        
        public bool IsQudaLoaded
        {
            // Quda counts as loaded only after both its settings step and its dashboard step
            // report true.
            get => QudaSettings && QudaDashboard;
        }
        
        public bool IsDocLinkLoaded
        {
            get => DocLinkSettings;
        }
        
        public bool IsHaloPayLoaded
        {
            get => HaloPaySettings;
        }
        
        public bool IsHaloTextLoaded
        {
            get => HaloTextSettings;
        }
        
        public bool IsZephyrLoaded
        {
            get => ZephyrSettings;
        }
        
        public bool IsMediDropLoaded
        {
            get => MediDropSettings;
        }
        #endregion
        
        #region Properties/ Commands

        public ICommand CloseCommand { get; }

        /// <summary>
        /// Exposes the same list instance that the timer indexes into.
        /// </summary>
        public List<LoadingPhrase> LoadingTexts
        {
            get => _loadingTexts;
        }

        public bool CancelledLoading
        {
            get => _CancelledLoading; 
            set
            {
                _CancelledLoading = value; 
                RaisePropertyChanged(nameof(CancelledLoading));
            }
        }

        /// <summary>
        /// Cancel path: stops the phrase timer, asks the worker to cancel, then closes the window.
        /// CancelAsync only raises a cancellation request that the worker's own code must poll. It
        /// throws InvalidOperationException unless the worker has WorkerSupportsCancellation set.
        /// </summary>
        private void CloseWindow()
        {
            UpdLogger.Info("Login loading process canceled.");
            StopLoadingTextTimer();
            _backgroundWorker.CancelAsync();
            
            curWindow.Close();
        }

        /// <summary>
        /// The null check and the reset to null make a later call do nothing, whether Completed
        /// runs after CloseWindow or the reverse. Removing the Tick handler drops the timer's link
        /// back to this view model.
        /// </summary>
        private void StopLoadingTextTimer()
        {
            if (_loadingTextTimer != null)
            {
                _loadingTextTimer.Stop();
                _loadingTextTimer.Tick -= LoadingTextTimer_Tick;
                _loadingTextTimer = null;
                UpdLogger.Info("Loading text timer stopped and disposed.");
            }
        }

        #endregion

        #region Processes Properites

        /// <summary>
        /// Step flags start false, and within this class only UpdateProperty sets them. Each setter
        /// notifies only its own property name.
        /// </summary>
        public bool AuthenticatedLogin
        {
            get => _authenticatedLogin; 
            set => SetProperty(ref _authenticatedLogin, value);
        }
        
        public bool ChemistDataRefresh
        {
            get => _chemistDataRefresh; 
            set => SetProperty(ref _chemistDataRefresh, value);
        }

        // We are loading login staff until the login is authenticated
        public bool IsLoadingAuthenticatedLogin => !_authenticatedLogin;

        // We are not loading chemist data once we have authenticated the staff
        public bool IsLoadingChemistDataRefresh => !_chemistDataRefresh && _authenticatedLogin;

        // We are not loading terminal verification once we have authenticated the chemist data
        public bool IsLoadingTerminalVerification => !_terminalVerification && _chemistDataRefresh;

        // We are not loading dispense connection while the terminal verification is not complete
        public bool IsLoadingDispenseConnectionCheck => _dispenseConnectionCheck == false && _terminalVerification;

        // Checks if something went wrong with the dispense connection check requiring the tick/ cross image to show
        public bool LoadingDispenseConnectionCheck_Issue => _dispenseConnectionCheck == null ;

        /// <summary>
        /// The DAA check reads as loading once the dispense check is finished either way: true or
        /// null both let it proceed, while false (still pending) holds it. For example, dispense
        /// null with DAA false gives true here, and LoadingDispenseConnectionCheck_Issue is true at
        /// the same time.
        /// </summary>
        public bool IsLoadingDAAConnectionCheck =>
            _daaConnectionCheck == false && (!_dispenseConnectionCheck.HasValue || _dispenseConnectionCheck.Value);

        // Checks if something went wrong with the daa connection check requiring the tick/ cross image to show
        public bool LoadingDAAConnectionCheck_Issue => _daaConnectionCheck == null ;

        /// <summary>
        /// Same rule one link later: the apps step reads as loading once the DAA check is true or
        /// null.
        /// </summary>
        public bool IsLoadingAppsLoaded => !_AppsLoaded && (_daaConnectionCheck == null || _daaConnectionCheck == true);
        
        /// <summary>
        /// Final link of the chain: true after AppsLoaded is reported and until Completed is
        /// reported.
        /// </summary>
        public bool IsLoadingCompleted => !_completed && _AppsLoaded;
        
        public bool TerminalVerification
        {
            get => _terminalVerification; 
            set => SetProperty(ref _terminalVerification, value);
        }

        public bool? DispenseConnectionCheck
        {
            get => _dispenseConnectionCheck;
            set => SetProperty(ref _dispenseConnectionCheck, value);
        }

        public bool? DAAConnectionCheck
        {
            get => _daaConnectionCheck; 
            set => SetProperty(ref _daaConnectionCheck, value);
        }

        public bool AppsLoaded
        {
            get => _AppsLoaded; 
            set => SetProperty(ref _AppsLoaded, value);
        }
        
        public bool WebbitDashboard
        {
            get => _webbitDashboard; 
            set => SetProperty(ref _webbitDashboard, value);
        }
        
        public bool WebbitSync
        {
            get => _WebbitSync; 
            set => SetProperty(ref _WebbitSync, value);
        }

        public bool QudaSettings
        {
            get => _qudaSettings;
            set => SetProperty(ref _qudaSettings, value);
        }
        
        public bool QudaDashboard
        {
            get => _qudaDashboard; 
            set => SetProperty(ref _qudaDashboard, value);
        }

        public bool DocLinkSettings
        {
            get => docLinkSettings;
            set => SetProperty(ref docLinkSettings, value);
        }

        public bool HaloPaySettings
        {
            get => halopaySettings;
            set => SetProperty(ref halopaySettings, value);
        }
        
        public bool HaloTextSettings
        {
            get => haloTextSettings;
            set => SetProperty(ref haloTextSettings, value);
        }

        public bool ZephyrSettings
        {
            get => zephyrSettings;
            set => SetProperty(ref zephyrSettings, value);
        }

        public bool MediDropSettings
        {
            get => mediDropSettings;
            set => SetProperty(ref mediDropSettings, value);
        }
        
        public bool Completed
        {
            get => _completed;
            set => SetProperty(ref _completed, value);
        }
        #endregion
    }
}
