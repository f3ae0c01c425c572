/*
 * Backs a custom message box window with up to three buttons whose captions, visibility and
 * results follow a standard MessageBoxButton value. The left button gives OK or Yes. The center
 * button gives No and appears only for the YesNo types. The right button gives Cancel. A non-empty
 * triplicate caption forces the right button visible with that text, and it still returns Cancel.
 * Each button handler stores Result and then closes currentWindow, so Result is already set once
 * the window has closed. An optional bug-report button opens a fixed form address through
 * URLOpener.
 */
using System;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Suite.ViewModels.MessageBox
{
    public class MessageBoxViewModel : ViewModelBase
    {
        public  Window currentWindow;

        private bool IsBugReport;
        
        private bool isTriplicate;
        private string Text_Triplicate;

        private string _MessageBoxTitle;
        public string MessageBoxTitle
        {
            get => _MessageBoxTitle;
            set
            {
                _MessageBoxTitle = value;
                RaisePropertyChanged("MessageBoxTitle");
            }
        }

        /// <summary>
        /// Computed on each read: a null or empty title collapses the title row.
        /// </summary>
        public Visibility Vis_Title {  get => string.IsNullOrEmpty(MessageBoxTitle) ? Visibility.Collapsed : Visibility.Visible; }

        /// <summary>
        /// TriplicateButton supplies the right button's caption; null or empty leaves the right
        /// button to follow _btnType. The caption and visibility getters raise no change
        /// notifications, so they reflect the button type and triplicate text given here.
        /// </summary>
        public MessageBoxViewModel(string message, Window _currentWindow, MessageBoxButton _btnType, bool _IsBugReport, string _title, string TriplicateButton)
        {
            Text_Triplicate = TriplicateButton;
            isTriplicate = string.IsNullOrEmpty(Text_Triplicate) ? false : true;
            
            // Store current window (pop-up)
            currentWindow = _currentWindow;

            // Store Button Type
            ButtonType = _btnType;
            // Store Displayed Message
            QuestionMessage = message;

            IsBugReport = _IsBugReport;
            MessageBoxTitle = _title;

            CenterButtonCommand = new RelayCommand(CenterButton);
            RightButtonCommand = new RelayCommand(RightButton);
            LeftButtonCommand = new RelayCommand(LeftButton);
            ReportBugCommand = new RelayCommand(ReportBug);
        }

        private void ReportBug()
        {
            var url = "https://forms.example/bug-report";
            URLOpener.Open(url);
        }

        public Visibility BugButtonVisibility
        {
            get { return IsBugReport ? Visibility.Visible : Visibility.Collapsed; }  
        }

        // Left Button clicked
        private void LeftButton()
        {
            // All four MessageBoxButton values are covered: the OK types give OK and the Yes types
            // give Yes.
            switch (ButtonType)
            {
                case MessageBoxButton.OK:
                case MessageBoxButton.OKCancel:
                    Result = MessageBoxResult.OK;
                    break;
                case MessageBoxButton.YesNo:
                case MessageBoxButton.YesNoCancel:
                    Result = MessageBoxResult.Yes;
                    break;
            }
            currentWindow.Close();
        }

        // Right Button clicked
        private void RightButton()
        {
            // Also handles the triplicate button, so a custom right caption still reports Cancel.
            Result = MessageBoxResult.Cancel;
            currentWindow.Close();
        }

        // Center Button clicked
        private void CenterButton()
        {
            // Reachable only for YesNo and YesNoCancel, because the button is collapsed for the
            // other types.
            Result = MessageBoxResult.No;
            currentWindow.Close();
        }

        public string CenterButtonContent
        {
            get
            {
                // Stays empty for the OK types, matching the collapsed center button.
                string buttonContent = String.Empty;

                // Determine the button content based on the ButtonType
                switch (ButtonType)
                {
                    case MessageBoxButton.YesNo:
                    case MessageBoxButton.YesNoCancel:
                        buttonContent = "No";
                        break;
                }

                return buttonContent;
            }
        }

        public string RightButtonContent
        {
            get
            {
                // Triplicate text takes precedence over the button type. For example, an OK box
                // given the text "Later" shows Later on the right, and clicking it returns Cancel.
                if (isTriplicate)
                {
                    return Text_Triplicate;
                }

                string buttonContent = String.Empty;

                // Determine the button content based on the ButtonType
                switch (ButtonType)
                {
                    case MessageBoxButton.OKCancel:
                    case MessageBoxButton.YesNoCancel:
                        buttonContent = "Cancel";
                        break;
                }

                return buttonContent;
            }
        }

        public string LeftButtonContent
        {
            get
            {
                string buttonContent = String.Empty;

                // Determine the button content based on the ButtonType
                switch (ButtonType)
                {
                    case MessageBoxButton.OK:
                    case MessageBoxButton.OKCancel:
                        buttonContent = "OK";
                        break;
                    case MessageBoxButton.YesNo:
                    case MessageBoxButton.YesNoCancel:
                        buttonContent = "Yes";
                        break;
                }

                return buttonContent;
            }
        }

        public Visibility CenterButtonVisibility
        {
            get
            {
                switch (ButtonType)
                {
                    case MessageBoxButton.YesNo:
                    case MessageBoxButton.YesNoCancel:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        public Visibility RightButtonVisibility
        {
            get
            {
                // Kept in step with RightButtonContent: triplicate text makes the button visible
                // for any button type, even plain OK, which otherwise has no right button.
                if (isTriplicate)
                {
                    return Visibility.Visible;
                }

                switch (ButtonType)
                {
                    case MessageBoxButton.OKCancel:
                    case MessageBoxButton.YesNoCancel:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        // DataProperties *************************

        private string _questionMessage;
        public string QuestionMessage
        {
            get
            {
                return _questionMessage;
            }
            set
            {
                if (_questionMessage != value)
                {
                    _questionMessage = value;
                    RaisePropertyChanged("QuestionMessage");
                }
            }
        }

        /// <summary>
        /// Set only by the three button handlers, and raises no change notification. If the window
        /// closes any other way, Result keeps the enum default, MessageBoxResult.None.
        /// </summary>
        private MessageBoxResult _result;
        public MessageBoxResult Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        /// <summary>
        /// Plain backing field without notification; the caption, visibility and click handlers all
        /// read ButtonType each time they run.
        /// </summary>
        private MessageBoxButton _buttonType;
        public MessageBoxButton ButtonType
        {
            get
            {
                return _buttonType;
            }
            set
            {
                _buttonType = value;
            }
        }

        // Interaction Properties *************************
   
        public System.Windows.Input.ICommand LeftButtonCommand { get; }

        public System.Windows.Input.ICommand RightButtonCommand { get; }

        public System.Windows.Input.ICommand CenterButtonCommand { get; }

        public System.Windows.Input.ICommand ReportBugCommand { get; }
    }
}
