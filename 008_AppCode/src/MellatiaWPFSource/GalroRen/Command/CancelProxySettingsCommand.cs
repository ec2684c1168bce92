/*
 * Two view models can have their pending proxy edits dropped here. The command parameter is
 * checked against each type in turn, and any match gets ResetProxy called and its
 * ProxySettingsChanged flag cleared. A parameter of any other type, or null, does nothing.
 */
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    public class CancelProxySettingsCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SettingsViewModel settings = parameter as SettingsViewModel;
            if (settings != null)
            {
                settings.ResetProxy();
                // The flag is cleared after ResetProxy, so it ends up false whatever the reset
                // itself changed.
                settings.ProxySettingsChanged = false;
            }

            // This check does not depend on the first one, so the two blocks do not exclude each
            // other.
            InvalidPasswordViewModel InvalidSetting = parameter as InvalidPasswordViewModel;
            if (InvalidSetting != null)
            {
                InvalidSetting.ResetProxy();
                InvalidSetting.ProxySettingsChanged = false;
            }
        }

        #endregion
    }
}
