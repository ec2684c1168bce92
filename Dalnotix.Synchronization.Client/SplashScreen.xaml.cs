using System;
using System.Windows;
using System.Windows.Threading;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// Shown while the sync framework starts; tells the framework's init progress.
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
            ProductName.Text = Management.ApplicationNameFull;
            Common.Eventing.EventManager.FrameWorkInitProgressChanged += onProgressChanged;
            // Unsubscribe when the window closes, so the static event neither keeps this window
            // alive nor updates a closed window.
            Closed += (o, e) => Common.Eventing.EventManager.FrameWorkInitProgressChanged -= onProgressChanged;
        }

        /// <summary>
        /// Lets the window draw now: the start runs on the UI thread until the main window shows.
        /// </summary>
        public void Refresh()
        {
            // An empty action invoked at Render priority returns only after queued work of higher
            // priority has run, and that work includes layout and drawing.
            Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }

        private void onProgressChanged(object sender, FrameWorkInitProgressEventArgs e)
        {
            // Progress may be raised on any thread, so the text is set on this window's
            // dispatcher.
            Dispatcher.Invoke(new Action(() =>
            {
                Progress.Text = e.Message;
                Refresh();
            }));
        }
    }
}
