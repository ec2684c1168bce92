/*
 * Discards pending proxy edits when the parameter is a SettingsViewModel or an
 * InvalidPasswordViewModel. In either case it calls ResetProxy and then clears
 * ProxySettingsChanged. The two type checks are independent, and any other parameter does nothing.
 */
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    public class CancelProxySettingsCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SettingsViewModel settingsVm = parameter as SettingsViewModel;
            if (settingsVm != null)
            {
                settingsVm.ResetProxy();
                settingsVm.ProxySettingsChanged = false;
            }
            InvalidPasswordViewModel invalidpasswordvm = parameter as InvalidPasswordViewModel;
            if (invalidpasswordvm != null)
            {
                invalidpasswordvm.ResetProxy();
                invalidpasswordvm.ProxySettingsChanged = false;
            }
        }
    }
}
