/*
 * Sets a SettingsViewModel's conflict option to 0 and flags unsaved changes.
 */
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    public class NotificationSettingsConflictOption0Command : ICommand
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
            // When the option is already 0, nothing is set and SettingsChanged keeps its current
            // value.
            if (settingsView != null && settingsView.ConflictOption != 0)
            {
                settingsView.ConflictOption = 0;
                settingsView.SettingsChanged = true;
            }
        }
        #endregion
    }
}
