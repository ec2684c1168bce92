/*
 * Sends a log backup by mail on a new thread, so Execute returns before the sending has finished.
 */
using Dalnotix.Synchronization.Helpers;
using System;
using System.Threading;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class FeedbackCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SendLogBackup sessionInfoMail = new SendLogBackup();
            
            Thread messageBody = new Thread(new ThreadStart(sessionInfoMail.SendMail));
            // Apartment state must be set before Start, and this thread runs in a single-threaded
            // apartment.
            messageBody.SetApartmentState(ApartmentState.STA);
            messageBody.Start();
        }
    }
}
