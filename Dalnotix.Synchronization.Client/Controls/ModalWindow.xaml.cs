using System.Windows;
using Dalnotix.Synchronization.Common;

namespace Dalnotix.Synchronization.Controls
{
    /// <summary>
    /// The application's message box: error, question (Yes / No) or information, with an optional check box.
    /// </summary>
    public partial class ModalWindow : Window
    {
        public enum ModalButtons
        {
            Ok,
            YesNo
        }

        public enum Severity
        {
            Information,
            Question,
            Error
        }

        public ModalWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the message and waits for the user.
        /// </summary>
        /// <param name="message">text shown</param>
        /// <param name="checkBoxChecked">state of the check box when it is shown, else null</param>
        /// <param name="buttons">OK or Yes / No</param>
        /// <param name="showCheckBox">shows a check box with checkBoxText</param>
        /// <param name="checkBoxText">text of the check box</param>
        /// <param name="severity">sets the title</param>
        /// <returns>true when the user pressed OK or Yes</returns>
        public static bool ShowMessageDialog(string message, out bool? checkBoxChecked, ModalButtons buttons, bool showCheckBox, string checkBoxText, Severity severity)
        {
            var window = new ModalWindow();
            // Only Error changes the title; Information and Question both show the short
            // application name alone.
            window.Title = severity == Severity.Error ? Management.ApplicationNameShort + " - Error" : Management.ApplicationNameShort;
            window.MessageText.Text = message;
            // Exactly one set of buttons is visible: OK by itself, or Yes and No together.
            window.OkButton.Visibility = buttons == ModalButtons.Ok ? Visibility.Visible : Visibility.Collapsed;
            window.YesButton.Visibility = buttons == ModalButtons.YesNo ? Visibility.Visible : Visibility.Collapsed;
            window.NoButton.Visibility = buttons == ModalButtons.YesNo ? Visibility.Visible : Visibility.Collapsed;
            if (showCheckBox)
            {
                window.Option.Content = checkBoxText;
                window.Option.Visibility = Visibility.Visible;
            }

            // Any outcome other than true, including closing the window without a button, counts
            // as OK not pressed.
            bool result = window.ShowDialog() == true;
            // Read after the dialog has closed, so it holds the user's final choice; null whenever
            // no check box was shown.
            checkBoxChecked = showCheckBox ? window.Option.IsChecked : null;
            return result;
        }

        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog, and ShowDialog returns this
        /// value.
        /// </summary>
        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void NoClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
