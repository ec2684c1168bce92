using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization.Commands
{
    /// <summary>
    /// Retries one failure and then reports its id through the FailureProcessed callback given to
    /// the constructor.
    /// </summary>
    public class RetryFailureCommand:ICommand
    {
        private event FailureProcessed FailureProcessed;

        /// <summary>
        /// With no callback, the retry still runs but nothing is notified.
        /// </summary>
        internal RetryFailureCommand( FailureProcessed processed = null )
        {
            FailureProcessed = processed;
        }

        #region Implementation of ICommand

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // Any parameter that is not a FailureViewModel, including null, does nothing.
            FailureViewModel failure = parameter as FailureViewModel;
            if ( failure != null )
            {
                Task.Factory.StartNew( () =>
                    {
                        new NotificationHelper().RetryNotification( failure.Notification );
                    } );

                // Blocks the calling thread for 500 ms so the background retry has a head start.
                // The callback still fires without waiting for the retry to finish.
                Thread.Sleep( 500 );
                if ( FailureProcessed != null )
                {
                    // Raised on the thread that called Execute, with the id of the retried
                    // failure.
                    FailureProcessed( failure.Failureid );
                }
            }
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <returns>
        /// true if this command can be executed; otherwise, false.
        /// </returns>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #endregion
    }
}
