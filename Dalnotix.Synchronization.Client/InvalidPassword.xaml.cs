/*
 * Hosts the window for signing in again: each password box change copies its text into the
 * InvalidPasswordViewModel held as DataContext, and a mouse-down handler lets the window be
 * dragged.
 */
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// Sign-in again when the saved password no longer works (DataContext InvalidPasswordViewModel).
    /// </summary>
    public partial class InvalidPassword : Window
    {
        public InvalidPassword()
        {
            InitializeComponent();
            Loaded += (o, e) => WindowHelper.WindowLoaded(this);
        }

        /// <summary>
        /// The direct cast needs DataContext to be an InvalidPasswordViewModel whenever a password
        /// changes; otherwise it throws.
        /// </summary>
        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((InvalidPasswordViewModel)DataContext).Password = PasswordInput.Password;
        }

        private void ProxyPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((InvalidPasswordViewModel)DataContext).ProxyPassword = ProxyPasswordInput.Password;
        }

        private void WindowDragHandler(object sender, MouseButtonEventArgs e)
        {
            WindowHelper.DragWindow(this);
        }
    }
}
