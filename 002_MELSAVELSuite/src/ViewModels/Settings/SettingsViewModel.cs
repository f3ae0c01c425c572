/*
 * Backs the settings hub window, where each command opens a dialog or an external target. Most
 * dialogs are owned by the window given to the constructor, which CloseWindowCommand also closes.
 * The pharmacy-details and dispense dialogs open only after Validator.ValidatePassword(true)
 * succeeds. Pharmacy details also refreshes the cached chemist data before its dialog opens.
 */
using CommunityToolkit.Mvvm.Input;
using DocLink.Services;
using MELSAVEL.Common;
using MELSAVEL.Common.ServiceHelpers;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.ViewModels.Base;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace MELSAVEL.Suite.ViewModels.Settings
{
    public class SettingsViewModel : ViewModelBase
    {

        public Window CurrentWindow;

        public SettingsViewModel(Window _currentWindow)
        {
            CurrentWindow = _currentWindow;

            // Each command is created once here and kept for the life of the view model.
            ReportBugCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(ReportBug);
            HelpCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(Help);
            LogCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(LogFile);
            StaffCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(Staff);
            PharmacyDetailsCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(PharmacyDetails);
            TerminalSettingsCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(TerminalSettings);
            DispenseIntegrationCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(DispenseSettings);
            CloseWindowCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(CloseWindow);
        }


        #region Commands

        public ICommand ReportBugCommand { get; }

        /// <summary>
        /// Opens a fixed bug-report form address through URLOpener; Help does the same for a help
        /// page.
        /// </summary>
        private void ReportBug()
        {
            var URL = "https://forms.example/bug-report";
            URLOpener.Open(URL);
        }

        public ICommand HelpCommand { get; }
        private void Help()
        {
            var myHelpURL = "https://www.vendor.example/options/";
            URLOpener.Open(myHelpURL);
        }

        public ICommand LogCommand { get; }
        
        public ICommand StaffCommand { get; }
        private void Staff()
        {
            // Owned by the settings window, so it stays in front of it, and ShowDialog blocks
            // until it closes.
            frmUserList myStaff = new frmUserList("")
            {
                Owner = CurrentWindow
            };
            myStaff.ShowDialog();
        }

        public ICommand LocationCommand { get; }

        public ICommand CategoryCommand { get; }

        public ICommand SupplierCommand { get; }

        public ICommand PharmacyDetailsCommand { get; }
        private void PharmacyDetails()
        {
            // Returns without opening anything when the password check fails.
            if (!Validator.ValidatePassword(true))
                return;

            // Refreshed before the profile dialog is created and shown.
            ChemistServices.RefreshChemistData(false);

            frmProfileSettings myProfileSettings = new frmProfileSettings()
            {
                Owner = CurrentWindow
            };

            myProfileSettings.ShowDialog();
        }

        public ICommand TerminalSettingsCommand { get; }

        private void TerminalSettings()
        {
            // No particular tab is requested when the terminal settings open.
            frmTerminalSettings myTerminalSettings = new frmTerminalSettings(false, MELSAVEL.Common.Enums.DocLink_Enums.TerminalSettingsTab.None)
            {
                Owner = CurrentWindow
            };

            myTerminalSettings.ShowDialog();
        }
        

        public ICommand SmsAppSettingsCommand { get; }

        private void LogFile()
        {
            // The log path is a fixed file under the current user's local application data folder,
            // so each Windows user has a separate log.
            string myLogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Pharmacy Halo\ErrorLog.txt");

            // UseShellExecute makes the shell open the text file with its associated program;
            // without it, starting a path that is not an executable fails.
            ProcessStartInfo p = new ProcessStartInfo(myLogFile)
            {
                UseShellExecute = true
            };
            Process.Start(p);
        }

        public ICommand DispenseIntegrationCommand { get; }

        /// <summary>
        /// Shown only when the registry-level local settings allow a demo-data reset.
        /// </summary>
        public Visibility Vis_ResetDemoData => PHLocalSettings.RegistryLevel.AllowDemoReset ? Visibility.Visible : Visibility.Collapsed;

        private void DispenseSettings()
        {
            if (!Validator.ValidatePassword(true))
                return;

            // Unlike the other dialogs here, this one is given no Owner.
            frmDispense myDispense = new frmDispense();
            myDispense
                .ShowDialog();
        }

        public ICommand CloseWindowCommand { get; }
        private void CloseWindow()
        {
            this.CurrentWindow.Close();
        }

        #region Chemist related

        public ICommand ResetDemoDataCommand { get; }


        #endregion

        #endregion

    }
}
