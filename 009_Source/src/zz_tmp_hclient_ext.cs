namespace Dalnotix.Synchronization.ViewModels
{
    static class TmpExt
    {
        public static Dalnotix.Synchronization.Framework.Helpers.NotificationProxy[] GetAllConflictNotifications(this Dalnotix.Synchronization.Framework.Helpers.NotificationHelper h) { return null; }
        public static Dalnotix.Synchronization.Framework.Helpers.NotificationProxy[] GetConflictNotificationsByContainerId(this Dalnotix.Synchronization.Framework.Helpers.NotificationHelper h, long id) { return null; }
    }
}
