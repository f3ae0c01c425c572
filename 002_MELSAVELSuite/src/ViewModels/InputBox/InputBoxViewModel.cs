/*
 * Backs a modal prompt window that shows a message and collects one typed answer, starting from
 * any supplied text. The commands close the window passed to the constructor, so the caller reads
 * Result and Answer after that window has closed. OK closes the window only when Answer is
 * non-empty, and it records MessageBoxResult.OK. Cancel records MessageBoxResult.Cancel and
 * empties Answer first, so a cancelled prompt never hands back the prefilled text.
 */
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.ViewModels.Base;
using System.Windows;
using System.Windows.Input;
namespace MELSAVEL.Suite.ViewModels.InputBox
{
    public class InputBoxViewModel : ViewModelBase

    {
        #region Private fields
        public Window currentWindow;
        #endregion
        #region Public properties

        private string? _message;
        public string? Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    RaisePropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// Only the two buttons set this, so closing the window any other way leaves it at
        /// MessageBoxResult.None.
        /// </summary>
        public MessageBoxResult Result { get; set; }

        private string? _answer;
        public string? Answer
        {
            get { return _answer; }
            set
            {
                if (_answer != value)
                {
                    _answer = value;
                    RaisePropertyChanged("Answer");
                }
            }
        }
        #endregion

        public InputBoxViewModel(string message, Window _currentWindow, string currentText = "", InputBoxType type = InputBoxType.Text)
        {
            currentWindow = _currentWindow;
            Message = message;
            Answer = currentText;

            #region Commands
            OkButtonCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OkButton);
            CancelButtonCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(CancelButton);
            #endregion
        }

        #region commands
        public ICommand OkButtonCommand { get; }

        private void OkButton()
        {
            // Null and "" both count as no answer and keep the window open; whitespace-only text
            // passes.
            if (string.IsNullOrEmpty(Answer))
            {
                NotificationManagerServices.Notifier.WarningPH("Please input an answer before pressing ok, or press Cancel instead.");
            }
            else
            {
                Result = MessageBoxResult.OK;
                currentWindow.Close();
            }

        }

        public ICommand CancelButtonCommand { get; }
        private void CancelButton()
        {
            Result = MessageBoxResult.Cancel;
            Answer = string.Empty;
            currentWindow.Close();
        }
        #endregion

    }
}
