/*
 * Holds one concurrent collection per cached table: jobs, users, user settings, notifications,
 * containers, documents, folders, shell-sync entries and plain string settings. Each is exposed
 * through a read-only property that returns the same instance every time. Repositories are handed
 * these instances and both read and write through them. Clear empties them all.
 */
using System.Collections.Concurrent;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.DAL
{
    /// <summary>
    /// The in-memory copy of the databases that the repositories read from and keep up to date.
    /// The collections hand out and keep clones, so callers never share an instance with the cache.
    /// </summary>
    internal sealed class DataCache : IDataCache
    {
        /// <summary>
        /// The lambda given to each collection builds a copy of an element through the model's copy
        /// constructor, e.g. new Job(x).
        /// </summary>
        private readonly ConcurrentMappedCollection<long, Job> _jobs = new ConcurrentMappedCollection<long, Job>(x => new Job(x));
        private readonly ConcurrentDictionaryEx<long, User> _users = new ConcurrentDictionaryEx<long, User>(x => new User(x));
        private readonly ConcurrentDictionaryEx<long, UserSetting> _userSettings = new ConcurrentDictionaryEx<long, UserSetting>(x => new UserSetting(x));
        /// <summary>
        /// Notifications are keyed by status, then container id, then notification id, as
        /// NotificationRepository adds them. A status change therefore means removing the entry and
        /// adding it again under the new key.
        /// </summary>
        private readonly ConcurrentMappedCollectionL3<NotificationStatus, long, long, Notification> _notifications = new ConcurrentMappedCollectionL3<NotificationStatus, long, long, Notification>(x => new Notification(x));
        private readonly ConcurrentDictionaryEx<long, Container> _containers = new ConcurrentDictionaryEx<long, Container>(x => new Container(x));
        private readonly ConcurrentMappedCollectionL2<long, long, Document> _documents = new ConcurrentMappedCollectionL2<long, long, Document>(x => new Document(x));
        private readonly ConcurrentMappedCollectionL2<long, long, Folder> _folders = new ConcurrentMappedCollectionL2<long, long, Folder>(x => new Folder(x));
        private readonly ConcurrentMappedCollection<string, Synced> _shellSync = new ConcurrentMappedCollection<string, Synced>(x => new Synced(x));
        /// <summary>
        /// A plain ConcurrentDictionary with no copy factory, since its string values are
        /// immutable.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _settings = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// The collections are emptied one after another, not as one atomic step, so a concurrent
        /// reader can see some already empty and others still filled.
        /// </summary>
        public void Clear()
        {
            _jobs.Clear();
            _users.Clear();
            _userSettings.Clear();
            _notifications.Clear();
            _containers.Clear();
            _documents.Clear();
            _folders.Clear();
            _shellSync.Clear();
            _settings.Clear();
        }

        /// <summary>
        /// Each getter hands out the shared instance itself, so anything written through it changes
        /// the cache for every repository that holds it.
        /// </summary>
        public ConcurrentMappedCollection<long, Job> Jobs
        {
            get { return _jobs; }
        }

        public ConcurrentDictionaryEx<long, User> Users
        {
            get { return _users; }
        }

        public ConcurrentDictionaryEx<long, UserSetting> UserSettings
        {
            get { return _userSettings; }
        }

        public ConcurrentMappedCollectionL3<NotificationStatus, long, long, Notification> Notifications
        {
            get { return _notifications; }
        }

        public ConcurrentDictionaryEx<long, Container> Containers
        {
            get { return _containers; }
        }

        public ConcurrentMappedCollectionL2<long, long, Document> Documents
        {
            get { return _documents; }
        }

        public ConcurrentMappedCollectionL2<long, long, Folder> Folders
        {
            get { return _folders; }
        }

        public ConcurrentMappedCollection<string, Synced> ShellSync
        {
            get { return _shellSync; }
        }

        public ConcurrentDictionary<string, string> Settings
        {
            get { return _settings; }
        }
    }
}
