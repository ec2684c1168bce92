/*
 * Resolves a single conflict. Execute takes a ConflictViewModel, and the flag fixed at
 * construction picks the action on its Notification: ConflictResolutionHelper downloads the server
 * version when the flag is true, and uploads the local version when it is false. Afterwards the
 * optional ConflictProcessed callback receives the conflict's ConflictId, so a caller can react,
 * for example by dropping it from a list.
 */
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    public class ConflictHandlingCommand : ICommand
    {
        /// <summary>
        /// True means keep the server version and false means keep the local one. It is set only in
        /// the constructor.
        /// </summary>
        private bool revertOption;
        private event ConflictProcessed ConflictProcessed;

        internal ConflictHandlingCommand(bool revert, ConflictProcessed processed = null)
        {
            this.revertOption = revert;
            this.ConflictProcessed = processed;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ConflictViewModel conflictViewModel = parameter as ConflictViewModel;
            if (conflictViewModel != null)
            {
                if (this.revertOption)
                {
                    ConflictResolutionHelper conflictResHelper = new ConflictResolutionHelper();
                    conflictResHelper.DownloadServerVersion(conflictViewModel.Notification);
                }
                else
                {
                    ConflictResolutionHelper conflictResHelper = new ConflictResolutionHelper();
                    conflictResHelper.UploadLocalVersion(conflictViewModel.Notification);
                }

                // The callback is optional and runs synchronously, after the download or upload
                // call has returned.
                if (this.ConflictProcessed != null)
                {
                    this.ConflictProcessed(conflictViewModel.ConflictId);
                }
            }
        }        
    }
}
