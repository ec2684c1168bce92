/*
 * Acts as the factory for database objects and repositories: GetDataBase turns a database path
 * into a DBbase for the configured vendor, and each repository property builds a new repository
 * bound to one Metadata database path and, for most, to a section of a static data cache. The
 * cache and the document-and-folder caching flag are static and shared by every instance;
 * properties that read _cache need initializeDataCache to have run, since _cache is null until
 * then. initializeDataCache fills the cache in order: jobs, users, user settings, notifications,
 * containers, optionally documents and folders, then application settings.
 */
using System;
using System.Collections.Concurrent;
using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Exceptions;
using Dalnotix.Synchronization.Common.Models;
using System.Configuration;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.DAL.Repositories;
using System.Collections.Generic;
using Log = Dalnotix.Synchronization.Common.Log;
using NotificationRepository = Dalnotix.Synchronization.DAL.Repositories.NotificationRepository;
using JobRepository = Dalnotix.Synchronization.DAL.Repositories.JobRepository;
using UserRepository = Dalnotix.Synchronization.DAL.Repositories.UserRepository;

namespace Dalnotix.Synchronization.DAL.Common
{
    public sealed class DataBaseIO : IDataBaseIO
    {
        /// <summary>
        /// Shared by all instances; created once in initializeDataCache and cleared on each later
        /// call.
        /// </summary>
        private static IDataCache _cache;
        private readonly DatabaseType _dbtype;
        /// <summary>
        /// Set from the UseCache app setting; when false, document and folder repositories receive
        /// a null cache.
        /// </summary>
        private static bool _useCacheForFolerAndDocuments;

        public DataBaseIO(DatabaseType dbtype)
        {
            _dbtype = dbtype;
        }


        /// <summary>
        /// Uses the sync database's instance only to reach UpgradeDb, which builds its own
        /// per-patch paths; a vendor without an implementation logs an error and returns false.
        /// </summary>
        public bool UpgradeDatabase(DatabasePatch[] relevantDatabasePatch)
        {
            var db = GetDataBase(Metadata.SyncDatabasePath);
            if (db != null)
                return db.UpgradeDb(relevantDatabasePatch);
            Log.WriteLog("selected Database is null.Not implemented yet!!", Severity.Error);
            return false;
        }

        /// <summary>
        /// False when the vendor has no back end, otherwise ClearDB's result; CreateDataBaseSchema
        /// below follows the same pattern.
        /// </summary>
        public bool ClearDataBase()
        {
            var db = GetDataBase(Metadata.SyncDatabasePath);
            return db != null && db.ClearDB();
        }

        public bool CreateDataBaseSchema()
        {
            var db = GetDataBase(Metadata.SyncDatabasePath);
            return db != null && db.InitDbSchema();
        }

        /// <summary>
        /// Builds a new DBbase on every call; functionalArea is a database file path. For SQLite a
        /// relative path resolves against the current directory, so "sync.db" becomes that
        /// directory plus "sync.db", and the password is added when AccessLock.LocalSecurity is
        /// set. mySQL, Oracle and any other type return null, which the repository properties pass
        /// straight to their repositories.
        /// </summary>
        public DBbase GetDataBase(string functionalArea)
        {
            switch (_dbtype)
            {
                case DatabaseType.SQLite:
                    functionalArea = Alphaleonis.Win32.Filesystem.Path.IsPathRooted(functionalArea) ? functionalArea : Alphaleonis.Win32.Filesystem.Path.Combine(System.Environment.CurrentDirectory, functionalArea);
                    var connectionString = !String.IsNullOrEmpty(AccessLock.LocalSecurity)
                                               ? string.Format("Data Source={0};Password={1};", functionalArea, Management.DbPassword)
                                               : string.Format("Data Source={0}", functionalArea);
                    var db = new DBSQLite(connectionString);
                    return db;

                case DatabaseType.mySQL:
                case DatabaseType.Oracle:
                default:
                    return null;
            }
        }


        /// <summary>
        /// Each get builds a new repository; passing ContainerRepository.GetById first evaluates
        /// the ContainerRepository property, which builds a container repository and a user
        /// repository and calls GetActiveUser.
        /// </summary>
        public IJobRepository JobRepository
        {
            get
            {
                return new JobRepository(_cache.Jobs, ContainerRepository.GetById,
                                             GetDataBase(Metadata.JobDatabasePath));
            }
        }

        /// <summary>
        /// Evaluating UserSettingRepository here builds a user setting repository and two user
        /// repositories, so the active user setting is looked up when this repository is
        /// constructed.
        /// </summary>
        public INotificationRepository NotificationRepository
        {
            get
            {
                return new NotificationRepository(_cache.Notifications,
                                                      GetDataBase(Metadata.NotificationDatabasePath),
                                                      UserSettingRepository.GetActiveUserSetting());
            }
        }

        /// <summary>
        /// DocumentRepository and DocumentExtRepository return the same class built the same way,
        /// exposed through two interfaces.
        /// </summary>
        public IDocumentRepository DocumentRepository
        {
            get
            {
                return new DocumentRepository(_useCacheForFolerAndDocuments?_cache.Documents:null, GetDataBase(Metadata.SyncDatabasePath));
            }
        }

        /// <summary>
        /// The folder repository receives a separately built document repository through the
        /// DocumentExtRepository property.
        /// </summary>
        public IFolderRepository FolderRepository
        {
            get
            {
                return new FolderRepository(_useCacheForFolerAndDocuments?_cache.Folders:null, GetDataBase(Metadata.SyncDatabasePath), DocumentExtRepository);
            }
        }


        public IUserRepository UserRepository
        {
            get
            {
                return new UserRepository(_cache.Users,  GetDataBase(Metadata.SyncDatabasePath));                                     
            }
        }


        /// <summary>
        /// Reads the UserRepository property twice, creating two user repositories: one supplies
        /// the active user now, the other supplies the method used for uncached active-user id
        /// lookups.
        /// </summary>
        public IUserSettingRepository UserSettingRepository
        {
            get
            {
                return new UserSettingRepository(_cache.UserSettings,
                                                     GetDataBase(Metadata.SyncDatabasePath),
                                                     UserRepository.GetActiveUser(),
                                                     UserRepository.GetActiveUserIdNoCache);
            }
        }

     
        public IContainerRepository ContainerRepository
        {
            get
            {
                // Container data lives at its own database path; the active user is fixed when the
                // repository is built.
                return new ContainerRepository(_cache.Containers, GetDataBase(Metadata.ContainerDatabasePath), UserRepository.GetActiveUser());
            }
        }

        public IDocumentExtRepository DocumentExtRepository
        {
            get
            {
                return new DocumentRepository(_useCacheForFolerAndDocuments ? _cache.Documents : null, GetDataBase(Metadata.SyncDatabasePath));
            }
        }


        public ISyncRepository ShellSyncRepository
        {
            get
            {
                // Works only on the ShellSync section of the cache, with no database.
                return new ShellSyncRepository(_cache.ShellSync);
            }
        }

        public IUpdateBucketRepository UpdateBucketRepository
        {
            get
            {
                return new UpdateBucketRepository(GetDataBase(Metadata.SyncDatabasePath));
            }
        }



        public IProxySettingRepository ProxySettingRepository
        {
            get
            {
                // Built without cache or database arguments.
                return new ProxySettingRepository();
            }
        }

        public IApplicationSettingsRepository ApplicationSettingsRepository
        {
            get
            {
                // Reads and writes settings through the sync database and the Settings cache;
                // DBSQLite.UpgradeDb uses this to store DbVersion.
                return new ApplicationSettingsRepository(_cache.Settings, GetDataBase(Metadata.SyncDatabasePath));
            }
        }

        /// <summary>
        /// Prepares the shared cache from the databases; calling it again clears and reloads
        /// everything. Each section is filled from its repository's GetDefaultDataForCache, and a
        /// null result leaves that section empty. Repositories are built directly rather than
        /// through the properties, and users are added before the repositories that take
        /// GetActiveUser() at construction, so that call happens only after user rows are cached.
        /// </summary>
        public void initializeDataCache()
        {
            if (_cache == null)
            {
                _cache = new DataCache();
            }

            //gets the cache ready from the database if there is any previous state on cache
            _cache.Clear();

            //should we cache every folder and documents?
            if (ConfigurationManager.AppSettings["UseCache"] != null)
            {
                // A missing UseCache key keeps the static flag's previous value (false on first
                // run); a value other than true or false makes Convert.ToBoolean throw
                // FormatException and stops initialization.
                _useCacheForFolerAndDocuments =
                    Convert.ToBoolean(ConfigurationManager.AppSettings["UseCache"].ToString());
            }


            //jobs
            JobRepository jobRepo = new JobRepository(_cache.Jobs, ContainerRepository.GetById,
                                             GetDataBase(Metadata.JobDatabasePath));

            var defaultDataForCache = jobRepo.GetDefaultDataForCache();
            if (defaultDataForCache != null)
            {
                // Job entries are stored under their ContainerId.
                _cache.Jobs.Add(defaultDataForCache, x => x.ContainerId);
            }

            //user 1 : user for default data so that we can have valid user set for containers fetch 
            //Repos
            var user1Repo = new UserRepository(_cache.Users, GetDataBase(Metadata.SyncDatabasePath));
          
            var defaultDataForUsers = user1Repo.GetDefaultDataForCache();
            if (defaultDataForUsers != null)
            {
                _cache.Users.Add(defaultDataForUsers, x =>x.UserId);
            }

            //user 2 : user for which data shoud be loaded
            //repositories
            var user2Repo = new UserRepository(_cache.Users, GetDataBase(Metadata.SyncDatabasePath));

            
            // A fresh user repository supplies the active user and the uncached id lookup for the
            // settings repository.
            var userSettingRepo = new UserSettingRepository(_cache.UserSettings,
                                                 GetDataBase(Metadata.SyncDatabasePath),
                                                 user2Repo.GetActiveUser(),
                                                 user2Repo.GetActiveUserIdNoCache);

            var defaultDataForUserSettings = userSettingRepo.GetDefaultDataForCache();
            if (defaultDataForUserSettings != null)
            {
                _cache.UserSettings.Add(defaultDataForUserSettings, x => x.UserId);
            }


            //user3: user and user setting repositories for notifications
            //repositories
            var user3Repo = new UserRepository(_cache.Users, GetDataBase(Metadata.SyncDatabasePath));
            var userSetting3Repo = new UserSettingRepository(_cache.UserSettings,
                                                 GetDataBase(Metadata.SyncDatabasePath),
                                                 user3Repo.GetActiveUser(),
                                                 user3Repo.GetActiveUserIdNoCache);
            // The notification repository is bound to the active user setting read through yet
            // another user and settings repository pair.
            var notificationRepo = new NotificationRepository(_cache.Notifications,
                                                      GetDataBase(Metadata.NotificationDatabasePath),userSetting3Repo.GetActiveUserSetting());
            var defaultDataForNotifications = notificationRepo.GetDefaultDataForCache();
            if (defaultDataForNotifications != null)
            {
                foreach (var notification in defaultDataForNotifications)
                {
                    // Notifications are indexed by status, container id and notification id, with
                    // the stored status cast to NotificationStatus.
                    _cache.Notifications.Add((NotificationStatus)notification.Status, notification.ContainerId, notification.NotificationId, notification);
                }
            }


            //user4: user repository for containerRepo
            //repositories
            var user4Repo = new UserRepository(_cache.Users, GetDataBase(Metadata.SyncDatabasePath));
            var containerRepo = new ContainerRepository(_cache.Containers, GetDataBase(Metadata.ContainerDatabasePath), user4Repo.GetActiveUser());

            //containers
            var defaultDataForContainers = containerRepo.GetDefaultDataForCache();
            //local containers
            if (defaultDataForContainers != null)
            {
                _cache.Containers.Add(defaultDataForContainers, x => x.ContainerId);
            }


            //documents and folders
            var documentsRepo =new DocumentRepository(_useCacheForFolerAndDocuments ? _cache.Documents : null, GetDataBase(Metadata.SyncDatabasePath));
            // The document repository is always built but only queried when caching is enabled;
            // each document is stored under its container id and document id.
            if (_useCacheForFolerAndDocuments)
            {
                //local documents and folders
                Document[] defaultData1ForCache = documentsRepo.GetDefaultDataForCache();
                if (defaultData1ForCache != null)
                {
                    foreach (var doc in defaultData1ForCache)
                    {
                        _cache.Documents.Add(doc.ContainerId, doc.DocumentId, doc);
                    }
                }
            }

            // The folder repository gets DocumentExtRepository, which builds another document
            // repository; folders are stored by container id and folder id.
            var folderRepo = new FolderRepository(_useCacheForFolerAndDocuments?_cache.Folders:null, GetDataBase(Metadata.SyncDatabasePath), DocumentExtRepository);
            if (_useCacheForFolerAndDocuments)
            {
                Folder[] defaultDataFoldersForCache = folderRepo.GetDefaultDataForCache();
                if (defaultDataFoldersForCache != null)
                {
                    foreach (var fldr in defaultDataFoldersForCache)
                    {
                        _cache.Folders.Add(fldr.ContainerId, fldr.FolderId, fldr);
                    }
                }
            }

            //settings from database
            var settinsRepo = new ApplicationSettingsRepository(_cache.Settings, GetDataBase(Metadata.SyncDatabasePath));
            //local 
            IDictionary<string, string> defaultDataForLocalInfoCache = settinsRepo.GetDefaultDataForCache();
            if (defaultDataForLocalInfoCache != null)
            {
                foreach (var setting in defaultDataForLocalInfoCache)
                {
                    // Settings are copied into the cache one key at a time.
                    _cache.Settings.AddOrUpdate(setting.Key, setting.Value, (k, v) => v);
                }
            }
        }
    }
}
