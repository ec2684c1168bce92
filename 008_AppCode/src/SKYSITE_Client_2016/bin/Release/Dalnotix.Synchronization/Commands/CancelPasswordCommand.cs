namespace Dalnotix.Synchronization.Commands
{
    using System;
    using System.Windows.Input;
    using Dalnotix.Synchronization.ViewModels;

	/// <summary>
	/// Command for canceling the requested Password
	/// </summary>
	public class CancelPasswordCommand : ICommand
    {
        public static EventHandler ContainerSelected;

        /// <summary>
        /// (interface impl) Signals to UI if CanExecute is true
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Non-ContainerViewModel parameters are ignored. Only one sync flag is cleared, with
        /// all-folders taking priority over latest-folder. Then the container is marked not local,
        /// the panel is closed, and the password state is reset.
        /// </summary>
        public void Execute(object parameter)
		{
			ContainerViewModel model = parameter as ContainerViewModel;
			if (model != null)
			{
				if (model.IsSyncingAllFolders)
				{
					model.IsSyncingAllFolders = false;
				}
				else if (model.IsSyncingLatestFolder)
				{
					model.IsSyncingLatestFolder = false;
				}
                model.IsLocal = false;

                //close the panel
                if (ContainerSelected != null)
				{
					// Raised with null event args; subscribers must not read them.
					ContainerSelected(this, null);
				}
                
                model.ShowIncorrectPasswordMsg = false;

                model.EnablePassword = false;
                model.ProjectPassword = string.Empty;
			}
		}
	}
}
