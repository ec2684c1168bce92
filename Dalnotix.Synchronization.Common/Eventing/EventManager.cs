/*
 * Static hub of application-wide events. Producers call a Notify, Changed or similarly named
 * method with plain values, which builds the matching EventArgs and raises one event through the
 * raise helpers. Several events use the untyped EventHandler, so their handlers must cast the
 * EventArgs to the type named in the event's comment, as ConflictsViewModel does for
 * NotificationAdded. Raising is synchronous on the caller's thread: handlers that touch UI objects
 * must use a dispatcher themselves, and an exception from a handler propagates to whoever called
 * the notify method.
 */
using System;
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Application wide events: the Notify*/Changed methods raise the matching event.
  /// </summary>
  public static class EventManager
  {
    #region Events

    /// <summary>
    /// The generic events carry a typed EventArgs and are raised through raise&lt;T&gt;.
    /// </summary>
    public static event EventHandler<FrameWorkInitProgressEventArgs> FrameWorkInitProgressChanged;
    public static event EventHandler<UserStatusChangedEventArgs> UserStatusChanged;
    public static event EventHandler<ContainerStatusChangedEventArgs> ContainerStatusChanged;
    public static event EventHandler<ContainerNameSetEventArgs> OnContainerNameSet;

    /// <summary>raised with <see cref="QueueItemEventArgs"/></summary>
    public static event EventHandler JobAdded;
    /// <summary>raised with <see cref="QueueItemEventArgs"/></summary>
    public static event EventHandler JobUpdated;
    /// <summary>raised with <see cref="QueueItemEventArgs"/></summary>
    public static event EventHandler JobDeleted;

    public static event EventHandler<SyncRootFolderChangeEventArgs> OnSyncRootFolderChanged;
    public static event EventHandler<SyncRootFolderResetFailedEventArgs> OnSyncRootFolderResetFailed;
    public static event EventHandler<SyncRootAvailabilityChangedEventArgs> OnSyncRootAvailabilityChanged;
    public static event EventHandler<InternalFileSystemActivityEventArgs> InternalFileSystemActivity;
    public static event EventHandler LocalPathIsSet;
    /// <summary>
    /// Raised by NotifyAutoUpdateUrlChanged with the new URL in AutoUpdateUrlChangedEventArgs.
    /// </summary>
    public static event EventHandler<AutoUpdateUrlChangedEventArgs> onAutoUpdateUrlChanged;
    public static event EventHandler<ProxyEventArgs> ProxyAdded;
    public static event EventHandler PreferenceSettingsChanged;
    public static event EventHandler DatabaseUpgradationFailed;
    public static event EventHandler<UploadCompletionEventArgs> FileUploadCompleted;

    /// <summary>
    /// a delegate (not an event) so that subscribers can check whether one is attached already
    /// </summary>
    public static EventHandler<UploadJobFilePathChangedEventArgs> OnUploadJobFilePathChanged;

    /// <summary>raised with <see cref="NotificationEventArgs"/></summary>
    public static event EventHandler NotificationAdded;
    /// <summary>raised with <see cref="NotificationEventArgs"/></summary>
    public static event EventHandler PermissionNotificationAdded;
    /// <summary>raised with <see cref="NotificationEventArgs"/></summary>
    public static event EventHandler NotificationDeleted;
    /// <summary>
    /// Raised by NotificationsRemoved with EventArgs.Empty, so it says only that notifications went
    /// away, not which ones.
    /// </summary>
    public static event EventHandler NotificationsDeleted;
    /// <summary>raised with <see cref="IgnoreAllNotificationEventArgs"/></summary>
    public static event EventHandler NotificationsIgnored;
    public static event EventHandler OnDiskSpacefull;
    public static event EventHandler NetworkPathAndAdminDetectedOnStartHandler;
    /// <summary>
    /// Raised by ApplicationClosed with a null sender.
    /// </summary>
    public static event EventHandler OnApplicationClosed;

    #endregion

    #region Framework and user

    public static void NotifyFrameWorkInitProgressChange(object sender, int percentage, string message)
    {
      // Percentage and message pass straight into the event data; no range is checked here.
      raise(FrameWorkInitProgressChanged, sender, new FrameWorkInitProgressEventArgs(percentage, message));
    }

    /// <summary>
    /// Raises UserStatusChanged with the user id and its LoginState.
    /// </summary>
    public static void UserChanged(object sender, long userId, LoginState status)
    {
      raise(UserStatusChanged, sender, new UserStatusChangedEventArgs(userId, status));
    }

    public static void NotifyPreferenceSettingsChange(object sender)
    {
      raise(PreferenceSettingsChanged, sender, EventArgs.Empty);
    }

    /// <summary>
    /// Raises DatabaseUpgradationFailed only when isUpgraded is false; a successful upgrade raises
    /// nothing.
    /// </summary>
    public static void DatabaseUpgrdationFailure(object sender, bool isUpgraded)
    {
      if (!isUpgraded)
        raise(DatabaseUpgradationFailed, sender, EventArgs.Empty);
    }

    public static void NotifyAutoUpdateUrlChanged(object sender, string newUrl)
    {
      raise(onAutoUpdateUrlChanged, sender, new AutoUpdateUrlChangedEventArgs(newUrl));
    }

    public static void ProxySettingsChanged(object sender, bool useDefault, string proxyType, string proxyServer, string proxyPort, bool proxyBypassLocal, string proxyUsername, string proxyPassword, string proxyDomain)
    {
      // All proxy values, the password included, reach every ProxyAdded subscriber as given.
      raise(ProxyAdded, sender, new ProxyEventArgs(useDefault, proxyType, proxyServer, proxyPort, proxyBypassLocal, proxyUsername, proxyPassword, proxyDomain));
    }

    public static void ApplicationClosed()
    {
      raise(OnApplicationClosed, null, EventArgs.Empty);
    }

    #endregion

    #region Containers and jobs

    /// <summary>
    /// a container is added to sync
    /// </summary>
    public static void ContainerChanged(object sender, long containerId, string containerName)
    {
      // Marks the container as added: status ReadyToSync, progress 0 and IsContainerAdded true.
      raise(ContainerStatusChanged, sender, new ContainerStatusChangedEventArgs(containerId, containerName, ContainerStatusUpdateType.SyncStatus, (int)ContainerSyncStatus.ReadyToSync, 0, true));
    }

    /// <summary>
    /// the sync status (and progress) of a container changed; <see cref="ContainerStatusChangedEventArgs.DeletedStatus"/> when removed from sync
    /// </summary>
    public static void ContainerChanged(object sender, long containerId, string containerName, int status, int percentage = 0)
    {
      // Passing ContainerStatusChangedEventArgs.DeletedStatus (-2) as status makes
      // IsContainerDeleted true for subscribers; e.g. status -2 with percentage 0 announces a
      // removal.
      raise(ContainerStatusChanged, sender, new ContainerStatusChangedEventArgs(containerId, containerName, ContainerStatusUpdateType.SyncStatus, status, percentage, false));
    }

    /// <summary>
    /// the job execution of a container is paused or resumed (the queue manager tells which)
    /// </summary>
    public static void ContainerChanged(object sender, long containerId, string containerName, bool isPaused)
    {
      // Reported as a JobExecState change with status and percentage 0, so IsContainerDeleted
      // stays false.
      raise(ContainerStatusChanged, sender, new ContainerStatusChangedEventArgs(containerId, containerName, ContainerStatusUpdateType.JobExecState, 0, 0, false));
    }

    public static void NotifyChangeInContainerName(object sender, long containerId, string containerName)
    {
      // Uses the same ContainerStatusChanged event; subscribers tell this case apart by ChangeType
      // ContainerNameChanged.
      raise(ContainerStatusChanged, sender, new ContainerStatusChangedEventArgs(containerId, containerName, ContainerStatusUpdateType.ContainerNameChanged, 0, 0, false));
    }

    public static void ContainerNameSet(object sender, string containerName, string containerNamePlural)
    {
      raise(OnContainerNameSet, sender, new ContainerNameSetEventArgs(containerName, containerNamePlural));
    }

    /// <summary>
    /// a job is added to (Create), updated in (Update) or removed from (Delete) the queue
    /// </summary>
    public static void JobStatusChanged(object sender, Job job, ChangeType changeType)
    {
      // A single args object goes to whichever job event is chosen.
      var args = new QueueItemEventArgs(job, changeType);
      // Create goes to JobAdded, Delete to JobDeleted, and every other ChangeType value to
      // JobUpdated.
      if (changeType == ChangeType.Create)
        raise(JobAdded, sender, args);
      else if (changeType == ChangeType.Delete)
        raise(JobDeleted, sender, args);
      else
        raise(JobUpdated, sender, args);
    }

    public static void NotifyFileUploadCompletion(object sender, int containerId, int folderId, int fileId, int version, string filePath)
    {
      raise(FileUploadCompleted, sender, new UploadCompletionEventArgs(containerId, folderId, fileId, version, filePath));
    }

    public static void UploadJobFilePathChanged(object sender, string newFilePath, string oldFilePath)
    {
      // OnUploadJobFilePathChanged is a public field, so any assignment to it replaces every
      // handler; raise uses whatever delegate it holds at this moment.
      raise(OnUploadJobFilePathChanged, sender, new UploadJobFilePathChangedEventArgs(newFilePath, oldFilePath));
    }

    #endregion

    #region Local file system

    public static void NotifySyncRootFolderChange(object sender, string lastSyncRootFolder, string newlySetSyncRootFolder)
    {
      // Subscribers receive both the previous and the new root folder path.
      raise(OnSyncRootFolderChanged, sender, new SyncRootFolderChangeEventArgs(lastSyncRootFolder, newlySetSyncRootFolder));
    }

    public static void NotifySyncRootFolderResetFailed(object sender, string lastSyncRootFolder)
    {
      raise(OnSyncRootFolderResetFailed, sender, new SyncRootFolderResetFailedEventArgs(lastSyncRootFolder));
    }

    public static void NotifySyncRootAvailabilityChange(bool isAvailable)
    {
      // The sender is null; only the availability flag is passed.
      raise(OnSyncRootAvailabilityChanged, null, new SyncRootAvailabilityChangedEventArgs(isAvailable));
    }

    /// <summary>
    /// the sync root folder is being moved (<paramref name="isStarting"/>) or has been moved
    /// </summary>
    public static void NotifySyncRootFolderActivity(object sender, string syncRootFolder, bool isStarting)
    {
      // Not tied to a container: id 0, no new path, activity SyncRootFolderChanging.
      raise(InternalFileSystemActivity, sender, new InternalFileSystemActivityEventArgs(0, syncRootFolder, null, FileSystemActivity.SyncRootFolderChanging, isStarting));
    }

    public static void NotifyInternalFileSystemActivity(object sender, long containerId, string path, FileSystemActivity activity, bool isStarting)
    {
      // Forwards with a null new path to the overload that raises the event.
      NotifyInternalFileSystemActivity(sender, containerId, path, null, activity, isStarting);
    }

    public static void NotifyInternalFileSystemActivity(object sender, long containerId, string path, string newPath, FileSystemActivity activity, bool isStarting)
    {
      raise(InternalFileSystemActivity, sender, new InternalFileSystemActivityEventArgs(containerId, path, newPath, activity, isStarting));
    }

    public static void LocalPathSet(object sender, string localPath)
    {
      raise(LocalPathIsSet, sender, EventArgs.Empty);
    }

    #endregion

    #region Notifications

    public static void NotificationPermissionRestricted(object sender, long notificationId, long jobId, long containerId, string notificationMessage, int notificationType, string reasonPhrase,
      string fileName, string sourcePath, string destinationPath, string messageSuffix, bool showNotification, long retryCount)
    {
      // Always raised as an addition, with the removed flag false, on PermissionNotificationAdded
      // rather than on NotificationAdded.
      raise(PermissionNotificationAdded, sender, new NotificationEventArgs(notificationId, jobId, containerId, notificationMessage, notificationType, reasonPhrase,
        fileName, sourcePath, destinationPath, messageSuffix, showNotification, retryCount, false));
    }

    public static void NotificationChanged(object sender, Notification item, bool isRemoved, bool showNotification)
    {
      // isRemoved chooses between NotificationDeleted and NotificationAdded and is also passed
      // into the args; item must not be null, because its fields are read before raising.
      raise(isRemoved ? NotificationDeleted : NotificationAdded, sender, new NotificationEventArgs(item.NotificationId, item.JobId, item.ContainerId, item.Message, (int)item.Status,
        item.ReasonPhrase, item.FileName, item.SourcePath, item.DestinationPath, item.MessageSuffix, showNotification, item.RetryCount, isRemoved));
    }

    public static void NotificationsRemoved(object sender)
    {
      raise(NotificationsDeleted, sender, EventArgs.Empty);
    }

    public static void NotificationsIgnoredInContainers(object sender, IEnumerable<long> containerIdList)
    {
      // Passes the container id sequence into IgnoreAllNotificationEventArgs for
      // NotificationsIgnored subscribers.
      raise(NotificationsIgnored, sender, new IgnoreAllNotificationEventArgs(containerIdList));
    }

    #endregion

    /// <summary>
    /// The handler argument is a copy of the delegate taken at call time, so a subscriber removed
    /// after this point cannot make it null between the check and the call; with no subscribers
    /// nothing happens.
    /// </summary>
    private static void raise<T>(EventHandler<T> handler, object sender, T args)
    {
      if (handler != null)
        handler(sender, args);
    }

    /// <summary>
    /// Same as raise&lt;T&gt;, for the untyped EventHandler events, which accept any EventArgs
    /// subtype.
    /// </summary>
    private static void raise(EventHandler handler, object sender, EventArgs args)
    {
      if (handler != null)
        handler(sender, args);
    }
  }
}
