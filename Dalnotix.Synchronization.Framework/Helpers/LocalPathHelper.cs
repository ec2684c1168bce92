namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System;
    using System.IO;
    using Dalnotix.Synchronization.Common;

    /// <summary>
    /// The default local sync folder, for a user who signs in before choosing one.
    /// </summary>
    public sealed class LocalPathHelper
    {
        /// <summary>
        /// Creates (when missing) the default sync folder in the user's profile folder.
        /// </summary>
        /// <returns>Full path of the default sync folder.</returns>
        public string settingLocalPath()
        {
            string userProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string localPath = Path.Combine(userProfilePath, Management.ApplicationNameSyncDirectory);

            // The existence check keeps the log entry to the call that actually creates the
            // folder. CreateDirectory would also succeed without a message when the folder is
            // already there.
            if (!Directory.Exists(localPath))
            {
                Directory.CreateDirectory(localPath);
                Log.WriteLog(string.Format("Default sync folder {0} created.", localPath), Severity.Info);
            }

            return localPath;
        }
    }
}
