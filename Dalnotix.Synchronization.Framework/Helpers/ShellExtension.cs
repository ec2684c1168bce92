using System;
using System.Runtime.InteropServices;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// Tells the Windows shell (Explorer) that items changed, so it asks again for their icon overlays
    /// </summary>
    internal static class ShellExtension
    {
        private const int SHCNE_UPDATEITEM = 0x00002000;
        private const int SHCNE_UPDATEDIR = 0x00001000;
        private const uint SHCNF_PATHW = 0x0005;
        private const uint SHCNF_FLUSHNOWAIT = 0x3000;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, string dwItem1, IntPtr dwItem2);

        /// <summary>
        /// Notifies the shell of the update of the given files / folders (no shell to notify outside Windows)
        /// </summary>
        public static void ShellUpdateFile(string[] paths)
        {
            // shell32 exists only on Windows, so elsewhere this returns before the P/Invoke is
            // ever resolved.
            if (!OperatingSystem.IsWindows())
            {
                return;
            }

            foreach (string path in paths)
            {
                // A path that no longer exists is not a directory, so it is reported as an item
                // update.
                int eventId = System.IO.Directory.Exists(path) ? SHCNE_UPDATEDIR : SHCNE_UPDATEITEM;
                // PATHW means dwItem1 is a UTF-16 path, which matches CharSet.Unicode. FLUSHNOWAIT
                // delivers the notification without waiting for Explorer to handle it.
                SHChangeNotify(eventId, SHCNF_PATHW | SHCNF_FLUSHNOWAIT, path, IntPtr.Zero);
            }
        }
    }
}
