/*
 * Builds the tray icon with a menu whose entries run the TaskBarViewModel's commands, and shows
 * this window above the work area's bottom right corner for each notification. The popup hides
 * eight seconds after the latest notification or on close. Conflict notifications show two buttons
 * whose commands are fixed at construction and whose parameter is the shown NotifyObject. The
 * menu's texts and enabled states are refreshed from the model each time it opens. The icon is
 * disposed when the window closes or the application exits.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.ViewModels;
using Forms = System.Windows.Forms;

namespace Dalnotix.Synchronization.Notification.Controls
{
  /// <summary>
  /// The tray icon of the application (with its menu from the TaskBarViewModel) and the small window
  /// that pops up above it for each notification.
  /// </summary>
  public partial class AppTaskbarNotifier : Window
  {
    private readonly Forms.NotifyIcon notifyIcon;
    /// <summary>
    /// Each Notify restarts this timer, and its Tick stops it, so it fires once per notification.
    /// </summary>
    private readonly DispatcherTimer hideTimer;

    public AppTaskbarNotifier()
    {
      InitializeComponent();

      KeepLocal.Command = new ConflictManagementCommand(false);
      KeepServer.Command = new ConflictManagementCommand(true);

      hideTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(8) };
      hideTimer.Tick += (o, e) =>
      {
        hideTimer.Stop();
        Hide();
      };

      notifyIcon = new Forms.NotifyIcon();
      notifyIcon.Text = Management.ApplicationNameShort;
      try
      {
        // If loading the icon from the pack resource at the user-settings path fails for any
        // reason, a warning is logged and the executable's own icon is used.
        notifyIcon.Icon = new System.Drawing.Icon(Application.GetResourceStream(new Uri("pack://application:,,,/" + Framework.Helpers.UserSettingHelper.IconResourcepath)).Stream);
      }
      catch (Exception ex)
      {
        Log.WriteLog("Tray icon not loaded: " + ex.Message, Severity.Warn);
        notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Environment.ProcessPath);
      }
      // DataContext must already be a TaskBarViewModel after InitializeComponent; otherwise model
      // is null and the menu building throws.
      var model = DataContext as TaskBarViewModel;
      var menu = new Forms.ContextMenuStrip();
      addMenuItem(menu, "Open", model.ShowCommand, null);
      addMenuItem(menu, "Recent activities", model.ActivityCommand, null);
      addMenuItem(menu, "Conflicts", model.ConflictCommand, model);
      addMenuItem(menu, "Failures", model.FailureCommand, model);
      addMenuItem(menu, "Send feedback", model.FeedbackCommand, null);
      addMenuItem(menu, "About", model.AboutCommand, null);
      addMenuItem(menu, "Exit", model.ExitCommand, null);
      notifyIcon.ContextMenuStrip = menu;
      // the counts and the availability of the entries as the TaskBarViewModel keeps them
      menu.Opening += (o, e) =>
      {
        // The indexes follow the add order above (1 Recent activities, 2 Conflicts, 3 Failures),
        // so reordering the addMenuItem calls breaks this.
        menu.Items[1].Enabled = model.ActivityAvailable && model.EnableRecentActivitiesCmd;
        menu.Items[2].Text = model.ConflictHeader;
        menu.Items[2].Enabled = model.ConflictAvailable;
        menu.Items[3].Text = model.FailureHeader;
        menu.Items[3].Enabled = model.FailureAvailable;
      };
      notifyIcon.DoubleClick += (o, e) => model.ShowCommand.Execute(null);
      notifyIcon.Visible = true;

      Closed += (o, e) => notifyIcon.Dispose();
      Application.Current.Exit += (o, e) => notifyIcon.Dispose();
    }

    /// <summary>
    /// Shows the notification above the tray icon for a few seconds.
    /// </summary>
    public void Notify(NotifyObject notifyObject)
    {
      // BeginInvoke lets Notify be called from any thread; the UI work runs later on the window's
      // dispatcher.
      Dispatcher.BeginInvoke(new Action(() =>
      {
        Header.Text = notifyObject.IsConflict ? "Conflict" : Management.ApplicationNameShort;
        Message.Text = notifyObject.Text;
        ConflictButtons.Visibility = notifyObject.IsConflict ? Visibility.Visible : Visibility.Collapsed;
        KeepLocal.CommandParameter = notifyObject;
        KeepServer.CommandParameter = notifyObject;

        Show();
        Rect workArea = SystemParameters.WorkArea;
        // The popup sits flush with the work area's corner: with a 1920x1040 work area and a
        // 300x120 popup, Left is 1620 and Top is 920.
        Left = workArea.Right - ActualWidth;
        Top = workArea.Bottom - ActualHeight;
        // Stopping before starting resets the countdown, so a new notification gets the full eight
        // seconds.
        hideTimer.Stop();
        hideTimer.Start();
      }));
    }

    private void addMenuItem(Forms.ContextMenuStrip menu, string text, ICommand command, object parameter)
    {
      var item = new Forms.ToolStripMenuItem(text);
      item.Click += (o, e) =>
      {
        // CanExecute is checked at click time, so a command that cannot run does nothing even when
        // its entry is enabled.
        if (command.CanExecute(parameter))
        {
          command.Execute(parameter);
        }
      };
      menu.Items.Add(item);
    }

    private void CloseClick(object sender, RoutedEventArgs e)
    {
      hideTimer.Stop();
      Hide();
    }
  }
}
