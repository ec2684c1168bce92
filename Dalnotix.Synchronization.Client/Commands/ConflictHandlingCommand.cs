/*
 * Resolves a single conflict, passed in as a ConflictViewModel. It either downloads the server
 * version or uploads the local version, depending on the flag fixed at construction. After that
 * call returns, it raises the optional ConflictProcessed callback with the conflict's id. It then
 * calls WindowManager.CloseAllBut and WindowManager.InvokeSettings. A parameter of any other type
 * makes Execute do nothing.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;


namespace Dalnotix.Synchronization.Commands
{
    public class ConflictHandlingCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// True sends Execute down the server-download path and false down the local-upload path;
        /// the choice cannot change after construction.
        /// </summary>
        private readonly bool revertOption;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ConflictHandlingCommand
        /// </summary>
        /// <param name="revert">The revert back to server version param.</param>
        internal ConflictHandlingCommand(bool revert, ConflictProcessed processed = null)
      {
            this.revertOption = revert;
            this.ConflictProcessed = processed;
        }

        /// <summary>
        /// Holds the callback passed to the constructor, which may be null, so Execute checks it
        /// before raising.
        /// </summary>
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
            var conflictViewModel = parameter as ConflictViewModel;
            if (conflictViewModel != null)
            {

                if (revertOption)
                {
                    var resolutionHelper = new ConflictResolutionHelper();
                    resolutionHelper.DownloadServerVersion(conflictViewModel.Notification);
                }
                else
                {
                    var resolutionHelper = new ConflictResolutionHelper();
                    resolutionHelper.UploadLocalVersion(conflictViewModel.Notification);
                }
                // Raised only after the helper call has returned, so a listener receives the
                // conflict id once its version has been chosen.
                if(ConflictProcessed != null)
                    ConflictProcessed(conflictViewModel.ConflictId);
                WindowManager.CloseAllBut();
                WindowManager.InvokeSettings();
            }           
        }
        #endregion 
    }
}
