using System;
using System.Diagnostics;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Configuration;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// Opens the configured what's-new page in the default browser.
    /// </summary>
    public class OpenWhatsNewCommand : ICommand
    {
        /// <summary>
        /// Represents the parameterless method that can handle events that have no event data.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// This method will decide if the command can be executed.
        /// </summary>
        /// <param name="parameter">Parameter to use to decide if the command can execute.</param>
        /// <returns>True in this case - always.</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// This method is open what is in new release about this application in a browser.
        /// </summary>
        /// <param name="parameter">Parameter to use for execution of the command.</param>
        public void Execute(object parameter)
        {
            string WhatsNewPageUrl = ConfigurationManager.AppSettings["WhatsNewPageUrl"];
            // The WhatsNewPageUrl app setting is optional; when it is missing or empty nothing
            // happens. The shell launch runs on a background task so the UI thread is not held.
            if (!string.IsNullOrEmpty(WhatsNewPageUrl))
                Task.Factory.StartNew(() => Process.Start(new ProcessStartInfo(WhatsNewPageUrl) { UseShellExecute = true }));
        }
    }
}
