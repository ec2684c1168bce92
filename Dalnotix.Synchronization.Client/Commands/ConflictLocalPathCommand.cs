namespace Dalnotix.Synchronization.Commands
{
    using System;
    using System.Windows.Input;
    using System.Diagnostics;

    using Dalnotix.Synchronization.ViewModels;
    using Alphaleonis.Win32.Filesystem;
    using Dalnotix.Synchronization.Common;
    
    /// <summary>
    /// Opens the local path of a conflict item
    /// </summary>
    public class ConflictLocalPathCommand : ICommand
    {
        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>Always true, this command is always allowed to be executed</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // The folder opens only for a ConflictViewModel whose directory exists. Otherwise
            // nothing happens and no folder is created.
            var cvm = parameter as ConflictViewModel;
            if (cvm != null && Directory.Exists(cvm.DirectoryPath))
            {
                // UseShellExecute opens the folder through the shell rather than trying to run the
                // path as a program.
                Process.Start(new ProcessStartInfo(cvm.DirectoryPath) { UseShellExecute = true });
            }
        }
    }
}
