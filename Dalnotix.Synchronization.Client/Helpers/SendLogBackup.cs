/*
 * SendMail calls zipLogs to copy the .txt and .log files from the application data folder into a
 * timestamped zip under the temp folder. It then marshals one MapiFileDesc into unmanaged memory
 * and passes a MapiMessage pointing at it to MAPISendMail. The dialog flag makes the mail client
 * open a draft with the zip attached. Any exception, including one from zipping, is logged and
 * shown as an error dialog.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using Dalnotix.Synchronization.Common;

namespace Dalnotix.Synchronization.Helpers
{
    /// <summary>
    /// Feedback: zips the application's logs and opens a new mail (Simple MAPI) with the zip attached.
    /// </summary>
    public class SendLogBackup
    {
        /// <summary>
        /// Runs on its own STA thread (MAPI shows the mail client's window).
        /// </summary>
        public void SendMail()
        {
            try
            {
                // If zipping throws, the catch below handles it and no mail is started.
                string zip = zipLogs();
                // In Simple MAPI, a position of -1 attaches the file without placing it in the
                // body text.
                var file = new MapiFileDesc { position = -1, path = zip, name = Path.GetFileName(zip) };
                // The block must stay allocated until MAPISendMail returns, which is why it is
                // freed in the finally.
                IntPtr files = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
                try
                {
                    // fDeleteOld is false because the block is freshly allocated and holds no
                    // earlier strings to free.
                    Marshal.StructureToPtr(file, files, false);
                    var message = new MapiMessage
                    {
                        subject = Management.ApplicationNameFull + " - Feedback",
                        noteText = "Please describe the problem here. The logs of the application are attached.",
                        fileCount = 1,
                        files = files
                    };
                    // A session and window handle of zero let MAPI log on itself. MapiLogonUI
                    // allows a sign-in prompt, and MapiDialog shows the compose window.
                    int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MapiDialog | MapiLogonUI, 0);
                    // Zero means the mail was handed over.
                    if (result > 1)
                    {
                        // 1 is "user abort"
                        WindowManager.ErrorDialog(Management.MapiErrorMessage + ": " + result);
                    }
                }
                finally
                {
                    // DestroyStructure frees the ANSI strings that StructureToPtr allocated;
                    // FreeHGlobal alone would free only the block itself.
                    Marshal.DestroyStructure(files, typeof(MapiFileDesc));
                    Marshal.FreeHGlobal(files);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("SendMail failed: " + ex, Severity.Error);
                WindowManager.ErrorDialog(Management.MapiErrorMessage);
            }
        }

        /// <summary>
        /// The log files of the application data folder in %TEMP%\SyncLogs\SyncLog_yyyyMMddHHmmss.zip
        /// </summary>
        private static string zipLogs()
        {
            string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Management.ApplicationNameShort);
            // The leading and trailing backslashes are trimmed because Path.Combine returns its
            // second argument unchanged when that argument is rooted. For example, "\SyncLogs\"
            // becomes "SyncLogs".
            string tempPath = Path.Combine(Path.GetTempPath(), Management.SyncLogTempPath.Trim('\\').Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(tempPath);
            // The name has one-second resolution. Two calls in the same second give the same name,
            // and ZipArchiveMode.Create then throws because the file exists.
            string zip = Path.Combine(tempPath, Management.SyncLogZipFileNameInitials + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // When the folder is missing, an empty zip is still created and attached.
                if (Directory.Exists(dataPath))
                {
                    // Only files directly in the folder are taken; subfolders are not searched.
                    foreach (string log in Directory.GetFiles(dataPath))
                    {
                        // The extension is lowered first, so ".LOG" and ".Txt" also match.
                        string extension = Path.GetExtension(log).ToLowerInvariant();
                        if (extension == ".txt" || extension == ".log")
                        {
                            // the running program keeps its own log open for writing
                            using (var source = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            using (Stream entry = archive.CreateEntry(Path.GetFileName(log)).Open())
                            {
                                source.CopyTo(entry);
                            }
                        }
                    }
                }
            }

            return zip;
        }

        #region Simple MAPI

        private const int MapiLogonUI = 0x1;
        private const int MapiDialog = 0x8;

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// A class is marshaled by reference, so MAPISendMail receives a pointer. The field order
        /// must match the native MapiMessage layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        /// <summary>
        /// Its fields follow the native MapiFileDesc order; SendMail copies it into unmanaged
        /// memory with StructureToPtr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            /// <summary>
            /// Left as IntPtr.Zero, so no file type is given.
            /// </summary>
            public IntPtr type;
        }

        #endregion
    }
}
