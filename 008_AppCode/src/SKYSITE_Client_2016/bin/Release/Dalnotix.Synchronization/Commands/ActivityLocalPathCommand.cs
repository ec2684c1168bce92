/*
 * Opens an activity's folder through Process.Start when the parameter is an ActivityViewModel
 * whose DirectoryPath exists; otherwise nothing happens. CanExecute always returns true.
 */
namespace Dalnotix.Synchronization.Commands
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Windows.Input;
	using Dalnotix.Synchronization.ViewModels;

	public class ActivityLocalPathCommand : ICommand
	{
		public bool CanExecute(object parameter)
		{
      return true;
		}

		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			ActivityViewModel activityViewModel = parameter as ActivityViewModel;
			if (activityViewModel != null && Alphaleonis.Win32.Filesystem.Directory.Exists(activityViewModel.DirectoryPath))
			{
				Process.Start(activityViewModel.DirectoryPath);
			}
		}
	}
}
