/*
 * Resolves every selected conflict in a ConflictsViewModel by downloading the server version of
 * each one. The loop runs on a background task, while the calling thread goes straight on to
 * WindowManager.CloseAllBut and InvokeSettings, so those calls run without waiting for the
 * downloads. The optional ConflictProcessed callback receives each conflict's id once its download
 * call has returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;


namespace Dalnotix.Synchronization.Commands
{
    public class KeepSelectedServerVersionCommand : ICommand
    {
        #region Fields
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the KeepSelectedServerVersionCommand
        /// </summary>
        /// <param name="processed">Called for each conflict that has been processed.</param>
        internal KeepSelectedServerVersionCommand(ConflictProcessed processed = null)
      {
            this.ConflictProcessed = processed;
        }

        private event ConflictProcessed ConflictProcessed;
        
        #endregion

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
            var conflictsvm = parameter as ConflictsViewModel;
            if (conflictsvm != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // Where is lazy, so each Selected flag is read as the background loop reaches
                    // it, not when Execute is called.
                    var conflicts = conflictsvm.Conflicts.Where(c => c.Selected);
                    foreach (var conflict in conflicts)
                    {
                        var resolutionHelper = new ConflictResolutionHelper();
                        resolutionHelper.DownloadServerVersion(conflict.Notification);
                        // Raised once per conflict, right after that conflict's download call, so
                        // a listener hears about each one in turn.
                        if (ConflictProcessed != null)
                            ConflictProcessed(conflict.ConflictId);
                    }
                });
                WindowManager.CloseAllBut();
                WindowManager.InvokeSettings();
            }
        }
        #endregion 
    }
}
