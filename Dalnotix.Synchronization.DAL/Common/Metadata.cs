using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.DAL.Resources;

namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// Where the application keeps its data: database kind, database files and their creation scripts.
    /// </summary>
    public static class Metadata
    {
        /// <summary>
        /// The database engine of the local databases.
        /// </summary>
        public static DatabaseType ApplicationDB
        {
            get { return DatabaseType.SQLite; }
        }

        /// <summary>
        /// AppId of the storage provider this application works with (appSetting 'appid').
        /// </summary>
        public static int CurrentApplication
        {
            // Convert.ToInt32 gives 0 when 'appid' is absent and throws FormatException on a
            // non-numeric value.
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["appid"]); }
        }

        /// <summary>
        /// %APPDATA%\[ApplicationNameShort]: the folder of the databases and the other local data files.
        /// (ApplicationData is created when missing, as it can be on Linux, where it is $XDG_CONFIG_HOME or ~/.config.)
        /// </summary>
        public static string DatabaseFolder
        {
            // Recomputed on every read. The Create option makes the ApplicationData folder but not
            // the ApplicationNameShort subfolder beneath it.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), Management.ApplicationNameShort); }
        }

        public static string ContainerDatabasePath
        {
            get { return getDatabasePath(Management.DatabaseNameContainer); }
        }

        public static string JobDatabasePath
        {
            get { return getDatabasePath(Management.DatabaseNameJob); }
        }

        public static string NotificationDatabasePath
        {
            get { return getDatabasePath(Management.DatabaseNameNotification); }
        }

        public static string ShellSyncDatabasePath
        {
            get { return getDatabasePath(Management.DatabaseNameShellSync); }
        }

        public static string SyncDatabasePath
        {
            // Unlike the other databases, this file name is prefixed with the short application
            // name: ApplicationNameShort + DatabaseNameSync + ".db".
            get { return getDatabasePath(Management.ApplicationNameShort + Management.DatabaseNameSync); }
        }

        /// <summary>
        /// Database file path -> script that creates its schema.
        /// </summary>
        public static Dictionary<string, string> Scripts
        {
            get
            {
                // A new dictionary on every read. Paths are the keys, so two databases resolving
                // to the same path would make this initializer throw ArgumentException.
                return new Dictionary<string, string>
                {
                    { ContainerDatabasePath, DBScripts.ContainerDatabase },
                    { JobDatabasePath, DBScripts.JobDatabase },
                    { NotificationDatabasePath, DBScripts.NotificationDatabase },
                    { ShellSyncDatabasePath, DBScripts.ShellSyncDatabase },
                    { SyncDatabasePath, DBScripts.SyncDatabase }
                };
            }
        }

        private static string getDatabasePath(string databaseName)
        {
            // Every database sits directly in DatabaseFolder with the .db extension.
            return Path.Combine(DatabaseFolder, databaseName + ".db");
        }
    }
}
