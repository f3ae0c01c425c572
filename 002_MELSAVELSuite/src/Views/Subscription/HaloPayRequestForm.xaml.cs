/*
 * Keeps a number text box to digits through three handlers: typed text is checked by a shared
 * utility, the space key is blocked, and pasted text is stripped down to digits.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace MELSAVEL.Suite.Views.Subscription
{
    /// <summary>
    /// Interaction logic for HaloPayRequestForm.xaml
    /// </summary>
    public partial class HaloPayRequestForm : Window
    {
        public HaloPayRequestForm()
        {
            InitializeComponent();
        }

        private void TxtNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            bool AllowedChars = MELSAVEL.Common.Utility.IsTextAllowed(e.Text, "numbers");
            // Marking the input handled stops the typed text from reaching the box.
            if (!AllowedChars)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// A space press does not come through PreviewTextInput, so it is blocked here instead.
        /// </summary>
        private void TxtNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void DigitsOnly_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                var clipboardText = (string)e.DataObject.GetData(DataFormats.UnicodeText) ?? string.Empty;
                // For example, a pasted "082 555-1234" becomes "0825551234". Pastes with no
                // Unicode text pass through unchanged.
                var digitsOnly = new string(clipboardText.Where(char.IsDigit).ToArray());
                e.DataObject = new DataObject(DataFormats.UnicodeText, digitsOnly);
            }
        }
    }
}
