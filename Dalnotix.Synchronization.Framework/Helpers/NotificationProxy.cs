namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System;
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// A notification (outcome of an executed job) as the user interface shows it.
    /// </summary>
    public sealed class NotificationProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationProxy" /> class.
        /// </summary>
        /// <param name="notification">The stored notification.</param>
        public NotificationProxy(Notification notification)
        {
            this.Notification = notification;
        }

        /// <summary>
        /// The stored notification behind this proxy.
        /// </summary>
        internal Notification Notification { get; private set; }

        /// <summary>
        /// Every property reads through Notification on each access. A null passed to the
        /// constructor fails at the first read, not at construction.
        /// </summary>
        public long NotificationId
        {
            get { return Notification.NotificationId; }
        }

        public long JobId
        {
            get { return Notification.JobId; }
        }

        public long ContainerId
        {
            get { return Notification.ContainerId; }
        }

        /// <summary>
        /// The <see cref="NotificationStatus"/> of the notification.
        /// </summary>
        public long Status
        {
            // Raw stored value. Cast it to NotificationStatus before comparing, as
            // NotificationManager does.
            get { return Notification.Status; }
        }

        public string ReasonPhrase
        {
            get { return Notification.ReasonPhrase; }
        }

        /// <summary>
        /// What the user can do about a failure (the job's resolution).
        /// </summary>
        public string Resolution
        {
            // The resolution has no column of its own. It lives in the notification's generic
            // Ext_Text_1 field.
            get { return Notification.Ext_Text_1; }
        }

        public string FileName
        {
            get { return Notification.FileName; }
        }

        public DateTime CreateDate
        {
            get { return Notification.CreateDate; }
        }
    }
}
