/*
 * Throws away unsaved notification edits on a SettingsViewModel by resetting them and clearing its
 * changed flag.
 */
using System;

namespace Dalnotix.Synchronization.Command
{
    /// <summary> 
    /// Cancel notification settings command. 
    /// </summary> 
    public class CancelNotificationSettingsCommand : System.Windows.Input.ICommand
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
                // ResetNotification runs first, so the view model is restored before the flag is
                // cleared.
                settingsView.ResetNotification();
                //Refresh the settings.
                settingsView.SettingsChanged = false;
            }
        }
        #endregion
    } 
}
