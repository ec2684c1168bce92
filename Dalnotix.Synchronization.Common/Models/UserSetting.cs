/*
 * Holds one user's sync preferences: local root path, upload and download limits, an exclusion
 * list, free-form other settings, notification and conflict options, and an optional extension
 * number. ExcludeExtensions turns the comma-separated ExcludeList into a new array on every read.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
    public sealed class UserSetting
    {
        public UserSetting()
        {
        }

        public UserSetting(UserSetting u)
        {
            this.UserId = u.UserId;
            this.LocalPath = u.LocalPath;
            this.UploadLimit = u.UploadLimit;
            this.DownloadLimit = u.DownloadLimit;
            this.ExcludeList = u.ExcludeList;
            this.OtherSettings = u.OtherSettings;
            this.Notification = u.Notification;
            this.Conflict = u.Conflict;
            this.Ext_Number_1 = u.Ext_Number_1;
        }

        public long UserId { get; set; }
        public string LocalPath { get; set; }
        public long UploadLimit { get; set; }
        public long DownloadLimit { get; set; }
        public string ExcludeList { get; set; }
        public string OtherSettings { get; set; }
        public long Notification { get; set; }
        public long Conflict { get; set; }
        public long? Ext_Number_1 { get; set; }

        public string[] ExcludeExtensions
        {
            get
            {
                // A null or empty list gives an empty array rather than null. Split drops empty
                // pieces but does not trim, so ".tmp,,.bak" gives [".tmp", ".bak"] while ".tmp,
                // .bak" keeps " .bak" with its leading space.
                if (ExcludeList == null || string.IsNullOrEmpty(ExcludeList))
                    return new string[] { };
                return ExcludeList.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }
}
