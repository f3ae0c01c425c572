/*
 * Backs a staff-code prompt. Confirm checks LogIn with StaffServices.ValidateStaffCode and closes
 * the window only when a staff record comes back, while Cancel closes at once. CurrentStaff holds
 * the result, so it is null after a cancel or a failed attempt.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.SharedUI.Classes;
using System.Windows;
using System.Windows.Input;
using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Suite.ViewModels
{
    public class StaffValidationViewModel : ViewModelBase
    {
        private Staff _currentStaff;
        public Staff CurrentStaff
        {
            get => _currentStaff;
            // Setting this raises no change notification.
            set => _currentStaff = value;
        }

        public Window currentWindow;

        private string _logIn;

        public string LogIn
        {
            get => _logIn;
            set
            {
                // Notifies only when the value really changes.
                if (_logIn != value)
                {
                    _logIn = value;
                    RaisePropertyChanged(nameof(LogIn));
                }
            }
        }

        public ICommand ConfirmButtonCommand { get; }
        public ICommand CancelButtonCommand { get; }

        public StaffValidationViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            ConfirmButtonCommand = new RelayCommand(ConfirmButton);
            CancelButtonCommand = new RelayCommand(CancelButton);
        }

        private void ConfirmButton()
        {
            // Every attempt overwrites CurrentStaff, so a wrong code resets it to null and the
            // window stays open for another try.
            CurrentStaff = StaffServices.ValidateStaffCode(LogIn, true);
            if (CurrentStaff != null)
            {
                currentWindow.Close();
            }
        }

        private void CancelButton()
        {
            currentWindow.Close();
        }
    }
}
