/*
 * Copies the fields of a UserSetting into a read-only object for the user interface. The
 * constructor reads each value once, so later changes to that UserSetting do not show through this
 * proxy. DownloadSetting gives back Ext_Number_1 under another name.
 */
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// The active user's settings as the UI reads them
    /// </summary>
    public sealed class UserSettingsProxy
    {
        /// <summary>
        /// The setting must not be null, because every value is read from it without a check.
        /// </summary>
        public UserSettingsProxy(UserSetting setting)
        {
            UserId = setting.UserId;
            LocalPath = setting.LocalPath;
            UploadLimit = setting.UploadLimit;
            DownloadLimit = setting.DownloadLimit;
            ExcludeList = setting.ExcludeList;
            OtherSettings = setting.OtherSettings;
            Notification = setting.Notification;
            Conflict = setting.Conflict;
            Ext_Number_1 = setting.Ext_Number_1;
        }

        public long UserId { get; private set; }

        public string LocalPath { get; private set; }

        public long UploadLimit { get; private set; }

        public long DownloadLimit { get; private set; }

        public string ExcludeList { get; private set; }

        public string OtherSettings { get; private set; }

        public long Notification { get; private set; }

        public long Conflict { get; private set; }

        /// <summary>
        /// This value is nullable, so DownloadSetting is null whenever it is.
        /// </summary>
        public long? Ext_Number_1 { get; private set; }

        /// <summary>
        /// The download setting (DownloadSetting) is kept in Ext_Number_1
        /// </summary>
        public long? DownloadSetting
        {
            get { return Ext_Number_1; }
        }
    }
}
