/*
 * Holds the state for a project-password prompt tied to one container: the typed password, a flag
 * for showing an incorrect-password message, and the two commands the view binds to. The
 * constructor creates the commands. InitializeData must then receive the owning
 * ContainerViewModel, which it keeps and whose ContainerId it copies.
 */
using Dalnotix.Synchronization.Commands;
using System.Windows.Input;

namespace Dalnotix.Synchronization.ViewModels
{
    public class PasswordViewModel : BaseViewModel
    {
        #region properties

        private ICommand cancelProjectPasswordCommand;

        private ICommand executeProjectPasswordCommand;

        /// <summary>
        /// Public field set by InitializeData, giving other code access to the owning container
        /// view model.
        /// </summary>
        public ContainerViewModel parentViewModel;

        private string projectPassword;

        /// <summary>
        /// Starts false, so the error message stays hidden until something sets it.
        /// </summary>
        private bool showIncorrectPasswordMsg = false;

        private long containerId;

        #endregion properties

        #region constructor

        public PasswordViewModel()
        {
            ExecuteProjectPasswordCommand = new ExecutePasswordCommand();
            CancelProjectPasswordCommand = new CancelPasswordCommand();
        }

        #endregion constructor

        #region bind properties

        /// <summary>
        /// contextData must be a ContainerViewModel: another type throws InvalidCastException on
        /// the cast, and null leaves parentViewModel null and fails on the ContainerId read. The Id
        /// is copied once, so later changes to the parent's ContainerId are not followed.
        /// </summary>
        public override void InitializeData(object contextData)
        {
            parentViewModel = (ContainerViewModel)contextData;
            containerId = parentViewModel.ContainerId;
        }

        public ICommand CancelProjectPasswordCommand
        {
            get
            {
                return cancelProjectPasswordCommand;
            }
            set
            {
                cancelProjectPasswordCommand = value;
                OnPropertyChanged("CancelProjectPasswordCommand");
            }
        }  

        public ICommand ExecuteProjectPasswordCommand
        {
            get
            {
                return executeProjectPasswordCommand;
            }
            set
            {
                executeProjectPasswordCommand = value;
                OnPropertyChanged("ExecuteProjectPasswordCommand");
            }
        }

        public string ProjectPassword
        {
            get
            {
                return projectPassword;
            }
            set
            {
                projectPassword = value;
                OnPropertyChanged("ProjectPassword");
            }
        }

        public bool ShowIncorrectPasswordMsg
        {
            get
            {
                return showIncorrectPasswordMsg;
            }
            set
            {
                showIncorrectPasswordMsg = value;
                OnPropertyChanged("ShowIncorrectPasswordMsg");
            }
        }

        public long ContainerId
        {
            get
            {
                return containerId;
            }
            set
            {
                containerId = value;
                OnPropertyChanged("ContainerId");
            }
        } 

        #endregion bind properties
    }
}
