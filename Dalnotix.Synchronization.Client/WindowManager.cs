/*
 * Central point for opening, locating, positioning and closing the application's WPF windows, plus
 * a relay that reports view-model busy changes. Most entry points marshal onto the UI dispatcher
 * with the synchronous Dispatcher.Invoke, so a caller on a worker thread waits until the UI work,
 * including any modal dialog, finishes. InvokeWindow either reuses the window cached per type in
 * currentWindows or creates one through CreateWindow, which closes other windows and shows the new
 * one modally. loadWindow hooks a window's Loaded event to subscribe its view model's
 * PropertyChanged and call InitializeData. IsBusy changes are then rebroadcast as
 * ViewModelBusyStateChanged until Unloaded removes the subscription.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using Dalnotix.Synchronization.Controls;
using Dalnotix.Synchronization.ViewModels;
using System.Diagnostics;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// Carries the view model whose IsBusy changed. IsBusy reads the model live on each access, so
    /// it gives the current state rather than the value at the moment the event was raised.
    /// </summary>
    sealed class ModelBusyStateEventArgs : EventArgs
    {
        private readonly BaseViewModel _model;
        internal ModelBusyStateEventArgs(BaseViewModel model)
        {
            _model = model;
        }
        internal BaseViewModel Model { get { return _model; } }
        internal bool IsBusy { get { return _model.IsBusy; } }
    }
    static class WindowManager
    {
        /// <summary>
        /// Last window created for each window type. An entry is replaced when a new window of that
        /// type is created and otherwise stays after the window closes, which is why InvokeWindow
        /// checks IsLoaded before reusing it.
        /// </summary>
        static IDictionary<Type, Window> currentWindows = new Dictionary<Type, Window>();
        /// <summary>
        /// Guards InvokeSync so the Loaded hook is attached to the sync window only once; without
        /// it, each call would add another handler.
        /// </summary>
        static bool _isSyncWindowInitialize = false;

        public static bool IsLastViewInvalidPasswordWithoutPIN = false;
        public static bool IsLastViewSettingsInvalidPin = false;

        /// <summary>
        /// Raised with the view model as sender; only view models of windows passed through
        /// loadWindow feed it.
        /// </summary>
        internal static event EventHandler<ModelBusyStateEventArgs> ViewModelBusyStateChanged;

        /// <summary>
        /// Shows an OK-only error dialog on the UI thread and blocks the caller until it is
        /// dismissed.
        /// </summary>
        internal static void ErrorDialog(string message)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                bool? retval;
                ModalWindow.ShowMessageDialog(
                    message,
                    out retval, ModalWindow.ModalButtons.Ok, false, "", ModalWindow.Severity.Error);
            }));
        }

        /// <summary>
        /// retval is assigned inside the dispatched delegate and read only after Invoke returns;
        /// because Invoke is synchronous, the value is ready by then. The method returns what
        /// ShowMessageDialog returns, and the nullable dialog result is discarded.
        /// </summary>
        internal static bool QuestionDialog(string message)
        {
            bool retval = false;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                bool? dialogresult;
                retval = ModalWindow.ShowMessageDialog(
                    message, 
                    out dialogresult, ModalWindow.ModalButtons.YesNo, false, "", ModalWindow.Severity.Question);
            }));
            return retval;
        }

        internal static void MessageDialog(string message)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                bool? retval;
                ModalWindow.ShowMessageDialog(
                    message, 
                    out retval, ModalWindow.ModalButtons.Ok, false, "", ModalWindow.Severity.Information);
            }));
        }


        /// <summary>
        /// The Invoke* window methods differ only in window type. Each goes through InvokeWindow on
        /// the UI thread with closeall true, and each except conflicts and failures uses
        /// containerId -1.
        /// </summary>
        internal static void InvokeInvalidPassword()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                InvokeWindow<InvalidPassword>();
            }));
        }


        internal static void InvokeSettings()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            { 
                InvokeWindow<SyncSettings>(); 
            }));
            
        }


        internal static void InvokeContainers()
        {
            Application.Current.Dispatcher.Invoke(new Action(() => 
            {
                InvokeWindow<SyncItems>();
            }));

        }

        internal static void InvokeActivities()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                InvokeWindow<ActivityWindow>();
            }));
        }

        /// <summary>
        /// containerId travels through InvokeWindow to CreateWindow as boxed context data and
        /// reaches the view model's InitializeData after the window loads. It is used only when a
        /// new window is created, not when a cached one is reused.
        /// </summary>
        internal static void InvokeConflicts(long containerId)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                InvokeWindow<ConflictWindow>(true, containerId);
            }));
        }

        internal static void InvokeFailure(long containerId)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                InvokeWindow<FailureWindow>(true, containerId);
            }));
        }

        /// <summary>
        /// Brings up each SyncWindow already open rather than creating one. The first call attaches
        /// the Loaded hook with the MainViewModel itself as context data. Every call then makes the
        /// view model visible, reloads the icon from the pack URI and activates the window.
        /// </summary>
        internal static void InvokeSync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    var syncwin = item as SyncWindow;
                    if (syncwin != null)
                    {
                        var viewmodel = syncwin.DataContext as MainViewModel;
                        if (!_isSyncWindowInitialize)
                        {
                            loadWindow(syncwin, viewmodel);
                            _isSyncWindowInitialize = true;
                        }

                        // Visibility is driven through the view model's Visible flag, the same
                        // flag CloseAllBut clears instead of closing this window.
                        viewmodel.Visible = true;

                        Uri iconUri = new Uri("pack://application:,,,/" + Framework.Helpers.UserSettingHelper.IconResourcepath);
                        syncwin.Icon = BitmapFrame.Create(iconUri);
                        syncwin.Activate();
                    }
                }
            }));
        }

        /// <summary>
        /// Marks each SyncWindow's MainViewModel busy or idle and picks the wait message: isUnsync
        /// true selects the unsync text, false the sync text. The message is replaced even when
        /// busy is false. If the view model announces the IsBusy change, the relay forwards it as
        /// ViewModelBusyStateChanged.
        /// </summary>
        internal static void EnableSync(bool busy, bool isUnsync)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    var syncwin = item as SyncWindow;
                    if (syncwin != null)
                    {
                        var vm = (syncwin.DataContext as MainViewModel);
                        vm.IsBusy = busy;
                        if (isUnsync)
                        {
                            vm.ReasonForBeingBusy = Resources.StringTable.UnsyncInProgress;
                        }
                        else 
                        {
                            vm.ReasonForBeingBusy = Resources.StringTable.SyncProgressWait;
                        }

                    }
                }
            }));
        }

        /// <summary>
        /// Center point shared across windows, so a new window opens where the previous one sat;
        /// (-1, -1) holds only until a window's position is recorded.
        /// </summary>
        static System.Windows.Point _centerPosition = new System.Windows.Point(-1, -1);
        static System.Windows.Forms.Screen curScreen = null;
        /// <summary>
        /// Places the window so its center matches the stored center, clamped to the last captured
        /// screen. On the first call no screen is known, so the window's own screen and current
        /// center are recorded first. Example on a screen spanning 0 to 1920: a stored center X of
        /// 100 with width 400 would put Left at -100, so Left becomes 0 and the stored center moves
        /// to 200. A center of 960 simply gives Left 760.
        /// </summary>
        internal static void GetPositionOfPreviousWindow(System.Windows.Window window)
        {
            if (curScreen == null)
            {
                curScreen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(window).Handle);
                SetPositionForNextWindow(window);
            }
            // Each axis is checked separately. When a window would cross an edge, the stored
            // center is shifted as well, so the next window inherits the clamped position.
            if (_centerPosition.X - window.Width / 2 < curScreen.Bounds.Left)
            {
                window.Left = curScreen.Bounds.Left;
                _centerPosition.X = curScreen.Bounds.Left + window.Width / 2;
            }
            else if (_centerPosition.X + window.Width / 2 > curScreen.Bounds.Right)
            {
                window.Left = curScreen.Bounds.Right - window.Width;
                _centerPosition.X = curScreen.Bounds.Right - window.Width / 2;
            }
            else
            {
                window.Left = _centerPosition.X - window.Width / 2;
            }
            if (_centerPosition.Y - window.Height / 2 < curScreen.Bounds.Top)
            {
                window.Top = curScreen.Bounds.Top;
                _centerPosition.Y = curScreen.Bounds.Top + window.Height / 2;
            }
            else if (_centerPosition.Y + window.Height / 2 > curScreen.Bounds.Bottom)
            {
                window.Top = curScreen.Bounds.Bottom - window.Height;
                _centerPosition.Y = curScreen.Bounds.Bottom - window.Height / 2;
            }
            else
            {
                window.Top = _centerPosition.Y - window.Height / 2;
            }
        }

        /// <summary>
        /// Records this window's center and the screen it is on, for the next
        /// GetPositionOfPreviousWindow call.
        /// </summary>
        internal static void SetPositionForNextWindow(Window window)
        {
            _centerPosition.X = window.Left + window.Width / 2;
            _centerPosition.Y = window.Top + window.Height / 2;
            curScreen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(window).Handle);
        }

        /// <summary>
        /// Closes each open window of this type and leaves other windows untouched; the two methods
        /// below do the same for their own types.
        /// </summary>
        internal static void CloseContainers()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item is SyncItems)
                    {
                        ((Window)item).Close();
                    }
                }
            }));
        }

        internal static void CloseFailuresView()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item is FailureWindow)
                    {
                        ((Window)item).Close();
                    }
                }
            }));
        }

        internal static void CloseConflictsView()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item is ConflictWindow)
                    {
                        ((Window)item).Close();
                    }
                }
            }));
        }

        /// <summary>
        /// With no argument, closes every window except two: the main sync window, which is only
        /// hidden through its view model, and the taskbar notifier, which is left alone. Passing a
        /// window spares that one as well.
        /// </summary>
        internal static void CloseAllBut(Window window = null)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    // Relies on each SyncWindow having a MainViewModel as its DataContext.
                    if (item is SyncWindow)
                    {
                        ((item as SyncWindow).DataContext as MainViewModel).Visible = false;
                    }
                    else if (!(item is Dalnotix.Synchronization.Notification.Controls.AppTaskbarNotifier))
                    {
                        if ((window == null) || (item != window))
                        {
                            item.Close();
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Activates each visible window in turn and returns true when at least one was visible.
        /// With no visible windows, nothing is activated and false is returned.
        /// </summary>
        internal static bool HighlightVisibleWindow(Window window = null)
        {
            bool activated = false;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.IsVisible)
                    {
                        item.Activate();
                        activated = true;
                    }
                }
            }));
            return activated;
        }

        /// <summary>
        /// Returns true as soon as one window's DataContext is a BaseViewModel with IsBusy set. The
        /// loop stops at the first match, so the count is only ever 0 or 1.
        /// </summary>
        internal static bool IsThereAnyBusyWindow()
        {
            int busyWindowCount = 0;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (Window item in Application.Current.Windows)
                {
                    BaseViewModel bvm = item.DataContext as BaseViewModel;
                    if ( (bvm != null) && (bvm.IsBusy) )
                    {
                        busyWindowCount++;
                        break;
                    }
                }
            }));

            return (busyWindowCount > 0);
        }

        /// <summary>
        /// Lists each window whose view model is busy, in Application.Current.Windows order. It
        /// returns null rather than an empty array when none is busy, so callers must check for
        /// null.
        /// </summary>
        internal static Window[] BusyWindows
        {
            get
            {
                List<Window> busyWindowCol = new List<Window>();

                foreach (Window item in Application.Current.Windows)
                {
                    BaseViewModel bvm = item.DataContext as BaseViewModel;
                    if ((bvm != null) && (bvm.IsBusy))
                    {
                        busyWindowCol.Add(item);
                    }
                }

                if (busyWindowCol.Count > 0)
                {
                    return busyWindowCol.ToArray();
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Returns the view model of the first open window of type T and sets w to that window. w
        /// is still set when the DataContext is not a BaseViewModel, in which case null is
        /// returned. When no such window exists, both results are null.
        /// </summary>
        internal static BaseViewModel GetViewModelFromActiveWindows<T>(out Window w) where T : Window
        {
            w = null;

            if (Application.Current.Windows != null)
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item is T)
                    {
                        w = item;
                        return item.DataContext as BaseViewModel;
                    }
                }
            }
            return null;
        }
        internal static BaseViewModel GetViewModelFromActiveWindows<T>() where T : Window
        {
            Window w;
            return GetViewModelFromActiveWindows<T>(out w);
        }


        #region private methods

        /// <summary>
        /// A busy settings window blocks all navigation: it is activated and nothing else opens.
        /// Otherwise a cached, still-loaded window of type T is activated and, if closeall is true,
        /// every other window is closed or hidden. A cached but unloaded window, or no cached
        /// window at all, leads to a new one. Example: InvokeSettings while a SyncItems window is
        /// open creates a SyncSettings window after closing SyncItems.
        /// </summary>
        private static void InvokeWindow<T>(bool closeall = true, long containerId = -1) where T : Window, new()
        {
            Window win;
            var vm = GetViewModelFromActiveWindows<SyncSettings>(out win);
            if ((vm != null) && (vm is SettingsViewModel) && (vm.IsBusy))
            {
                win.Activate();
                return;
            }

            if (currentWindows.ContainsKey(typeof(T)))
            {
                var w = currentWindows[typeof(T)];

                var viewmodel = w.DataContext as BaseViewModel;

                // Repeats the busy-settings check on the cached window itself; it applies only
                // when that window's view model is a SettingsViewModel.
                if ((viewmodel != null) && (viewmodel is SettingsViewModel) && (viewmodel.IsBusy))
                {
                    w.Activate();
                    return;
                }

                if (w.IsLoaded)
                {
                    w.Activate();

                    if (closeall)
                        CloseAllBut(w);
                }
                else
                {
                    CreateWindow<T>(containerId);
                }
            }
            else
            {
                CreateWindow<T>(containerId);
            }
        }

        /// <summary>
        /// Closes all other windows first, then builds T, attaches the Loaded hook with contextData
        /// and the Unloaded unhook, and records the window in currentWindows before showing it.
        /// ShowDialog is modal, so this call, and the Dispatcher.Invoke that led here, return only
        /// after the window closes.
        /// </summary>
        private static void CreateWindow<T>(object contextData) where T : Window, new()
        {
            CloseAllBut();

            T tt = new T();
            loadWindow(tt, contextData);

            tt.Unloaded += onWindowUnloaded;

            // Removing first avoids the exception Dictionary.Add throws when a stale window of the
            // same type is still registered.
            if (currentWindows.ContainsKey(typeof(T)))
                currentWindows.Remove(typeof(T));

            currentWindows.Add(typeof(T), tt);

            if (tt != null)
            {
                Trace.TraceWarning("Trying to Show Window while the Window is not alive!");
                tt.ShowDialog();
            }
        }

        /// <summary>
        /// Detaches the busy relay from the window's view model when the window unloads, so view
        /// models of closed windows stop raising ViewModelBusyStateChanged. It does nothing when
        /// e.Source is not a Window or has no BaseViewModel.
        /// </summary>
        private static void onWindowUnloaded(object sender, RoutedEventArgs e)
        {
            Window w = e.Source as Window;
            if (w == null)
            {
                return;
            }

            var vm = w.DataContext as BaseViewModel;
            if (vm == null)
            {
                return;
            }

            vm.PropertyChanged -= onViewModelPropertyChanged;
        }

        /// <summary>
        /// Defers work until the window has loaded, then subscribes the relay and passes
        /// contextData to InitializeData. Subscribing first means busy changes made during
        /// initialization are forwarded too.
        /// </summary>
        private static void loadWindow<T>(T window, object contextData) where T : Window, new()
        {
            window.Loaded += delegate(object x, RoutedEventArgs e)
            {
                Window w = e.Source as Window;
                if (w == null)
                {
                    return;
                }

                var vm = w.DataContext as BaseViewModel;
                if (vm == null)
                {
                    return;
                }

                vm.PropertyChanged += onViewModelPropertyChanged;
                vm.InitializeData(contextData);
            };

        }

        /// <summary>
        /// Filters PropertyChanged to IsBusy only and re-raises it as ViewModelBusyStateChanged
        /// with the view model as sender. It returns early when nobody is subscribed, since
        /// invoking a null event would throw.
        /// </summary>
        private static void onViewModelPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ViewModelBusyStateChanged == null)
            {
                return;
            }

            if ((e.PropertyName) != "IsBusy")
            {
                return;
            }

            BaseViewModel vm = sender as BaseViewModel;
            if (vm == null)
            {
                return;
            }

            ModelBusyStateEventArgs args = new ModelBusyStateEventArgs(vm);
            ViewModelBusyStateChanged(vm, args);
        }

        #endregion
    }
}
