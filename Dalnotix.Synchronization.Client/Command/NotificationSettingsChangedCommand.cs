/*
 * Flags a SettingsViewModel as having unsaved changes, whatever the change was.
 */
using System;

namespace Dalnotix.Synchronization.Command
{
    /// <summary> 
    /// Notification settings changed command.
    /// </summary> 
    public class NotificationSettingsChangedCommand : System.Windows.Input.ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            ViewModels.SettingsViewModel settingsView = parameter as ViewModels.SettingsViewModel;
            if (settingsView != null)
            {
                // Only sets the flag to true; it is cleared by the apply and cancel commands.
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    } 
}
