/*
 * Polls a directory every two seconds and raises an availability event only when its existence
 * differs from the last known state. StartObserving sets the path and starting state and turns
 * polling on, StopObserving turns it off, and check can also be called directly.
 */
using System.Timers;
using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    sealed class NetworkPathAvailabilityMonitor
    {
        private bool rootAvailability;
        private Timer timer;
        private string rootPath = string.Empty; //major root path of synced service(usually, synchronzation root path)
        

        public NetworkPathAvailabilityMonitor()
        {
            // The interval is in milliseconds, and Elapsed is raised on a thread-pool thread.
            timer = new Timer(2000);
            timer.Enabled = false;
            timer.Elapsed += (o, e) => check() ;
        }

        /// <summary>
        /// check the current availability of the root path and notify when it changes
        /// </summary>
        public void check()
        {
            // An empty path never notifies. Example: the state is false and the directory now
            // exists, so the state becomes true and true is sent; on later ticks with it still
            // present, no branch matches.
            if (!string.IsNullOrEmpty(rootPath) && !rootAvailability && Directory.Exists(rootPath))
            {
                rootAvailability = true; 
                //notify
                EventManager.NotifySyncRootAvailabilityChange(true);
            }
            else if ((!string.IsNullOrEmpty(rootPath) && rootAvailability && !Directory.Exists(rootPath)))
            {
                rootAvailability = false;
                //notify
                EventManager.NotifySyncRootAvailabilityChange(false);
            }
        }

        public void StartObserving(string path , bool availability)
        {
            this.rootPath = path;
            // The starting state is the baseline; if it differs from the real one, the first tick
            // reports a change.
            this.rootAvailability = availability;
            timer.Enabled = true;
        }

        public void StopObserving()
        {
            timer.Enabled = false;
        }

    }
}
