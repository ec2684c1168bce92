/*
 * Resolves a conflict that is identified only by its job. Execute expects a NotifyObject and
 * passes its JobId to ConflictResolutionHelper. It downloads the server version when constructed
 * with revert true and uploads the local version otherwise. Unlike the view-model-based conflict
 * command, it reports nothing back to a caller.
 */
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Notification.Controls;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    /// <summary>
    /// This command is used to resolve merge conflicts.
    /// </summary>
    public class ConflictManagementCommand : ICommand
    {
        private bool revertOption;

        internal ConflictManagementCommand(bool revert)
        {
            this.revertOption = revert;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            NotifyObject notification = parameter as NotifyObject;
            // Any other parameter type, or null, is ignored without an error.
            if (notification != null)
            {
                if (this.revertOption)
                {
                    ConflictResolutionHelper conflictResHelper = new ConflictResolutionHelper();
                    conflictResHelper.DownloadServerVersionByJobId(notification.JobId);
                }
                else
                {
                    ConflictResolutionHelper conflictResHelper = new ConflictResolutionHelper();
                    conflictResHelper.UploadLocalVersionByJobId(notification.JobId);
                }
            }
        }
    }
}
