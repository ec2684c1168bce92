using System;
using System.Windows.Input;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Notification.Controls;


namespace Dalnotix.Synchronization.Commands
{
    /// <summary>
    /// Same resolution as ConflictHandlingCommand, but it resolves by the job id of a NotifyObject
    /// and has no processed callback.
    /// </summary>
    public class ConflictManagementCommand : ICommand
    {
        #region Fields

        private readonly bool revertOption;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ConflictManagementCommand
        /// </summary>
        /// <param name="revert">The revert back to server version param.</param>
        internal ConflictManagementCommand(bool revert)
      {
            this.revertOption = revert;
        }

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
            // Any parameter that is not a NotifyObject, including null, is ignored.
            var notifyObject = parameter as NotifyObject;
            if (notifyObject != null)
            {

                if (revertOption)
                {
                    var resolutionHelper = new ConflictResolutionHelper();
                    resolutionHelper.DownloadServerVersionByJobId(notifyObject.JobId);
                }
                else
                {
                    var resolutionHelper = new ConflictResolutionHelper();
                    resolutionHelper.UploadLocalVersionByJobId(notifyObject.JobId);
                }
                // The resolution above runs on the calling thread, so the windows change only
                // after the chosen version has been applied.
                WindowManager.CloseAllBut();
                WindowManager.InvokeSettings();
            }           
        }
        #endregion 
    }
}
