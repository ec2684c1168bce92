/*
 * Code-behind of the settings window. A PasswordBox's Password property is not bindable, so each
 * change is copied by hand into the SettingsViewModel held in DataContext; loading and dragging go
 * to WindowHelper.
 */
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// Settings and sign-in (DataContext SettingsViewModel).
    /// </summary>
    public partial class SyncSettings : Window
    {
        public SyncSettings()
        {
            InitializeComponent();
            Loaded += (o, e) => WindowHelper.WindowLoaded(this);
        }

        /// <summary>
        /// DataContext must be a SettingsViewModel, or the cast throws.
        /// </summary>
        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((SettingsViewModel)DataContext).Password = PasswordInput.Password;
        }

        private void ProxyPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((SettingsViewModel)DataContext).ProxyPassword = ProxyPasswordInput.Password;
        }

        private void WindowDragHandler(object sender, MouseButtonEventArgs e)
        {
            WindowHelper.DragWindow(this);
        }
    }
}
