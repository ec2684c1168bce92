using System;
using System.Windows.Input;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;

namespace Dalnotix.Synchronization.Commands
{
    public class FeedbackCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>        
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Invokes the command.
        /// </summary>
        public void Execute(object parameter)
        {
            var mailer = new SendLogBackup();
            // Sending runs on its own thread so the caller is not blocked. The apartment state
            // must be set before Start, because it cannot be changed once the thread runs.
            var sendMail = new System.Threading.Thread(mailer.SendMail);
            sendMail.SetApartmentState(System.Threading.ApartmentState.STA);
            sendMail.Start();
        }
        #endregion 
    }
}
