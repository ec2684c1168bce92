/*
 * Resolves every conflict of a container in favour of the local copy by uploading all local
 * versions, then closes the conflicts window. Both steps run in order on one background task, so
 * Execute returns at once.
 */
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Commands
{
    using System;
    using System.Windows.Input;
    using System.Threading.Tasks;

    public class KeepAllLocalVersionCommand : ICommand
    {
        private ConflictProcessed _ConflictProcessed;
        /// <summary>
        /// The callback is optional and defaults to null; it is only stored here.
        /// </summary>
        internal KeepAllLocalVersionCommand(ConflictProcessed processed = null)
        {
            this._ConflictProcessed = processed;
        }

        private event ConflictProcessed ConflictProcessed;
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            ConflictsViewModel viewModel = parameter as ConflictsViewModel;
            if (viewModel != null)
            {
                Task.Factory.StartNew(() =>
                {
                    new ConflictResolutionHelper().UploadAllLocalVersion(viewModel.ContainerId);
                    // Runs only after the upload call returns, and the close is issued from the
                    // worker thread rather than the caller's thread.
                    WindowManager.CloseConflictsView();
                });
            }
        }
        #endregion
    }
}
