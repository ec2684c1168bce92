/*
 * Saves or removes the stored proxy setting using the proxy fields of a SettingsViewModel or an
 * InvalidPasswordViewModel passed as the parameter. When ProxyUseDefault is true, it requires a
 * non-empty server and an integer port before passing every proxy field to
 * UserSettingHelper.SetProxySetting, and shows an error dialog otherwise. When ProxyUseDefault is
 * false or null, it deletes the stored proxy setting instead. Both view models then have
 * ProxySettingsChanged cleared, and any other parameter is ignored.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework.Helpers;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// ApplyProxySettingsCommand
    /// </summary>
    public class ApplyProxySettingsCommand : ICommand
    {
        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Occurs when [can execute changed].
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(object parameter)
        {
            // SettingsViewModel is tried first, so InvalidPasswordViewModel is only considered
            // when this cast yields null.
            var settings = parameter as SettingsViewModel;
            int portNumber;

            if(settings != null)
            {
                // A null ProxyUseDefault counts as false and leads to the delete branch.
                if (settings.ProxyUseDefault.HasValue && settings.ProxyUseDefault.Value)
                {
                    portNumber = -1;
                    // The null port becomes "" so that TryParse fails rather than throwing; "8080"
                    // passes, while "80a" or an empty port shows the error. The parsed number is
                    // discarded and the original string is what gets saved.
                    if (!string.IsNullOrEmpty(settings.ProxyServer) && int.TryParse(settings.ProxyPort ?? "", out portNumber))
                    {
                        UserSettingHelper helper = new UserSettingHelper();
                        helper.SetProxySetting("http" + (settings.ProxyType == 1 ? "s" : string.Empty) + "://",
                            settings.ProxyServer, settings.ProxyPort, settings.ProxyBypassLocal, settings.ProxyUsername,
                            settings.ProxyPassword, settings.ProxyDomain);
                    }
                    else
                    {
                        WindowManager.ErrorDialog("Please enter proper proxy data");
                    }
                }
                else
                {
                    UserSettingHelper helper = new UserSettingHelper();
                    helper.DeleteProxySetting();
                }

                // This runs even after the error dialog, so invalid input that was never saved
                // stops being flagged as changed.
                settings.ProxySettingsChanged = false;
            }
            else
            {
                var settingsData = parameter as InvalidPasswordViewModel;
                if (settingsData != null)
                {
                    // Same rules as the settings branch, applied to the password-prompt view
                    // model.
                    if (settingsData.ProxyUseDefault.HasValue && settingsData.ProxyUseDefault.Value)
                    {
                        portNumber = -1;
                        if (!string.IsNullOrEmpty(settingsData.ProxyServer) && int.TryParse(settingsData.ProxyPort ?? "", out portNumber))
                        {
                            UserSettingHelper helper = new UserSettingHelper();
                            helper.SetProxySetting("http" + (settingsData.ProxyType == 1 ? "s" : string.Empty) + "://",
                                settingsData.ProxyServer, settingsData.ProxyPort, settingsData.ProxyBypassLocal, settingsData.ProxyUsername,
                                settingsData.ProxyPassword, settingsData.ProxyDomain);
                        }
                        else
                        {
                            WindowManager.ErrorDialog("Please enter proper proxy data");
                        }
                    }
                    else
                    {
                        UserSettingHelper helper = new UserSettingHelper();
                        helper.DeleteProxySetting();
                    }

                    settingsData.ProxySettingsChanged = false;
                }
            }
        }
    }
}
