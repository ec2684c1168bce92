/*
 * Lists the in-memory collections that the data layer keeps per entity. For example,
 * UserSettingRepository receives the UserSettings dictionary keyed by UserId and keeps it in step
 * with its table.
 */
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Models;
using System.Collections.Concurrent;

namespace Dalnotix.Synchronization.DAL
{
    internal interface IDataCache
    {
        void Clear();

        ConcurrentMappedCollection<long, Job> Jobs { get; }

        ConcurrentDictionaryEx<long, User> Users { get; }

        ConcurrentDictionaryEx<long, UserSetting> UserSettings { get; }

        ConcurrentMappedCollectionL3<NotificationStatus, long, long, Notification> Notifications { get; }

        ConcurrentDictionaryEx<long, Container> Containers { get; }

        ConcurrentMappedCollectionL2<long, long, Document> Documents { get; }

        ConcurrentMappedCollectionL2<long, long, Folder> Folders { get; }

        ConcurrentMappedCollection<string, Synced> ShellSync { get; }

        /// <summary>
        /// Unlike the other members, Settings is a plain string-to-string ConcurrentDictionary
        /// rather than a typed entity collection.
        /// </summary>
        ConcurrentDictionary<string, string> Settings { get; }	
    }
}
