/*
 * Provides the SQLite implementation of DBbase. It hands out unopened SQLite connections for the
 * base class's locked query helpers, creates database files from schema scripts, deletes them,
 * applies version patches and turns a disk-full error into a dedicated exception. Schema creation
 * and patching build their own per-file connection strings, adding the configured password
 * whenever AccessLock.LocalSecurity is set, rather than using the string this instance was built
 * with. Patching runs each patch's statements in order and records progress as a DbVersion setting
 * through a DataBaseIO built from Metadata.ApplicationDB.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Exceptions;
using Newtonsoft.Json;
namespace Dalnotix.Synchronization.DAL.Common
{
    internal class DBSQLite : DBbase
    {
        private readonly DbProviderFactory _factory;
        

        /// <summary>
        /// Used only to write the DbVersion setting during upgrades. It is a fresh DataBaseIO per
        /// DBSQLite instance, and its settings repository reads DataBaseIO's static cache, so
        /// initializeDataCache must have run before UpgradeDb.
        /// </summary>
        private readonly IDataBaseIO _db;
        /// <summary>
        /// Folder under the user's roaming application data, named by
        /// Management.ApplicationNameShort; UpgradeDb places patch databases named by DbName here.
        /// </summary>
        private readonly String _databaseFolder;

        public DBSQLite(string connectionString)
            : base(connectionString)
        {
            try
            {

                _db = new DataBaseIO(Metadata.ApplicationDB);
                _factory = SQLiteFactory.Instance;
                _databaseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Management.ApplicationNameShort);
            }
            catch (Exception E)
            { 
                // Construction failures are traced with message and stack, plus one level of inner
                // exception, then rethrown with throw; so callers still receive the original
                // exception.
                Trace.TraceError("{0}\n{1}", E.Message, E.StackTrace);
                if (E.InnerException != null)
                {
                    Trace.TraceError("{0}\n{1}", E.InnerException.Message, E.InnerException.StackTrace);
                }
                throw;
            }
        }


        #region DBbase
        /// <summary>
        /// Returns a new, unopened connection on each call, built from the SQLite provider factory
        /// and the constructor's string; DBbase wraps it in a new DBUtility per operation.
        /// </summary>
        protected override DbConnection createConnection()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        /// <summary>
        /// Creates each database file listed in Metadata.Scripts that does not exist yet and runs
        /// that entry's script on it; files already on disk are left untouched, so a script runs
        /// only when its file is first created. Any exception, including a null Scripts collection,
        /// is logged as fatal and makes the result false, and entries after the failing one are not
        /// processed.
        /// </summary>
        public override bool InitDbSchema()
        {
            bool retValue = true;
            string dbFile=String.Empty;
            try
            {
                foreach (var script in Metadata.Scripts)
                {
                    // An empty key keeps the path from the previous entry; since that file was
                    // just created, its script is then skipped by the existence check below.
                    if (!String.IsNullOrEmpty(script.Key))
                    {
                        dbFile = script.Key;
                    }
                    // Relative keys resolve against the process current directory, not the
                    // application data folder.
                    dbFile = Alphaleonis.Win32.Filesystem.Path.IsPathRooted(dbFile) ? dbFile : Alphaleonis.Win32.Filesystem.Path.Combine(System.Environment.CurrentDirectory, dbFile);
                    string dbConnection = !String.IsNullOrEmpty(AccessLock.LocalSecurity)
                                              ? string.Format("Data Source={0};Password={1};", dbFile,
                                                              Management.DbPassword)
                                              : string.Format("Data Source={0}", dbFile);

                    if (!File.Exists(dbFile))
                    {
                        // Missing parent folders are created first so that creating the file does
                        // not fail on a missing directory.
                        if (!Directory.Exists(Path.GetDirectoryName(dbFile)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(dbFile));
                        }
                        SQLiteConnection.CreateFile(dbFile);
                        using (var cnn = new SQLiteConnection(dbConnection))
                        {
                            cnn.Open();
                            using (var cmd = new SQLiteCommand(script.Value, cnn))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.WriteLog(e, Severity.Fatal);
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Deletes every existing file whose path is a key of Metadata.Scripts, using the paths as
        /// given. A null Scripts collection deletes nothing and still returns true; a failed delete
        /// is logged as fatal and returns false, leaving later files in place.
        /// </summary>
        public override bool ClearDB()
        {
            try
            {
                if (Metadata.Scripts != null)
                {
                    //Call file delete method
                    foreach (var dbPath in Metadata.Scripts.Keys)
                    {
                        if (File.Exists(dbPath))
                        {
                            File.Delete(dbPath);
                        }
                    }
                }
          
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog(e, Severity.Fatal);
                return false;
            }
        }        

        /// <summary>
        /// Applies patches in array order and stores the reached version as DbVersion.
        /// currentVersion starts as the executing assembly's file version and then tracks the
        /// AppVersion of the last applied patch; when the next patch has a different version, the
        /// previous one is written first. Example: patches 1.2, 1.2, 1.3 write 1.2 on reaching the
        /// 1.3 patch and 1.3 after the loop. An empty array writes the assembly version. Any
        /// failure is logged, stops further patches and returns false.
        /// </summary>
        public override bool UpgradeDb(DatabasePatch[] relevantDatabasePatch)
        {
            //get app version
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            string currentVersion = fileVersionInfo.FileVersion;

            var retValue = true;
            string dbConnection = string.Empty;
            bool patchApplied = false;

            try
            {
                foreach (var singlePatch in relevantDatabasePatch)
                {
                    //udpate app version so that we know what version we have updated database to(this we can trach even if the App dies after a build)
                    if (patchApplied && string.CompareOrdinal(singlePatch.AppVersion.ToString(), currentVersion) != 0)
                    {
                        _db.ApplicationSettingsRepository.Update("DbVersion", currentVersion);
                        Log.WriteLog(string.Format("Updated Database to v{0}", currentVersion), Severity.Info);
                    }

                    // An empty DbName reuses the previous patch's file; otherwise the name is
                    // joined to the application data folder, and a rooted DbName replaces that
                    // folder in Path.Combine.
                    if (!String.IsNullOrEmpty(singlePatch.DbName))
                    {
                        dbConnection = Alphaleonis.Win32.Filesystem.Path.Combine(_databaseFolder, singlePatch.DbName);
                    }
                    dbConnection = Alphaleonis.Win32.Filesystem.Path.IsPathRooted(dbConnection) ? dbConnection : Alphaleonis.Win32.Filesystem.Path.Combine(System.Environment.CurrentDirectory, dbConnection);
                    string connectionString = !String.IsNullOrEmpty(AccessLock.LocalSecurity)
                                              ? string.Format("Data Source={0};Password={1};", dbConnection,
                                                              Management.DbPassword)
                                              : string.Format("Data Source={0}", dbConnection);

                    // Both branches apply the patch the same way; a missing file is first created
                    // empty, and only the log message differs.
                    if (!File.Exists(dbConnection))
                    {
                        SQLiteConnection.CreateFile(dbConnection);
                        ApplySinglePatch(connectionString, singlePatch);
                        Log.WriteLog(string.Format("New Database created : {0}. {1} # of changes made; for v{2}", singlePatch.DbName, singlePatch.DMLs.Count, singlePatch.AppVersion), Severity.Info);
                    }
                    else
                    {
                        ApplySinglePatch(connectionString, singlePatch);
                        Log.WriteLog(string.Format("Existing Database {0} updated. {1} # of changes made; for v{2}", singlePatch.DbName, singlePatch.DMLs.Count, singlePatch.AppVersion), Severity.Info);
                    }
                    // Set only after every statement of the patch succeeded, so a failing patch
                    // never becomes the stored version.
                    currentVersion = singlePatch.AppVersion.ToString();
                    patchApplied = true;
                }
                //mark this version as latest release in db
                _db.ApplicationSettingsRepository.Update("DbVersion", currentVersion);
                Log.WriteLog(string.Format("Updated Database to v{0}", currentVersion), Severity.Info);
            }
            catch (Exception e)
            {
                Log.WriteLog("Error : Database upgrade not completed!!", Severity.Error);
                Log.WriteLog(e, Severity.Fatal);
                retValue = false;
            }
            return retValue;
        }
        
        /// <summary>
        /// Opens one connection per patch and runs its DML strings in list order with no enclosing
        /// transaction, so statements that ran before a failing one stay applied. The exception
        /// ends the loop and reaches UpgradeDb.
        /// </summary>
        private void ApplySinglePatch(string dbConnection, DatabasePatch patch)
        {
            using (var cnn = new SQLiteConnection(dbConnection))
            {
                cnn.Open();
                List<string> statements = patch.DMLs;
                foreach (var query in statements)
                {
                    ExecuteSingleDml(query, cnn);
                }
            }
        }

        /// <summary>
        /// Runs one statement on the caller's open connection. Success is logged only when rows
        /// were affected, so a statement changing no rows leaves no entry; a failure is logged with
        /// the statement and data source, then rethrown.
        /// </summary>
        private void ExecuteSingleDml(string query, SQLiteConnection cnn)
        {
            var rowsAffected = 0;
            try
            {

                using (var command = new SQLiteCommand(query, cnn))
                {
                    rowsAffected = command.ExecuteNonQuery();
                }
                if (rowsAffected > 0)
                {
                    Log.WriteLog(string.Format("SQL: {0} ran successfully against {1} database", query, cnn.DataSource), Severity.Info);
                }
            }
            catch (Exception E)
            {
                Log.WriteLog(string.Format("SQL Error: {0} failed against {1} database", query, cnn.DataSource), Severity.Info);
                throw E;
            }
        }

        /// <summary>
        /// Invoked by DBUtility with provider errors. Error code 13 is logged and converted into
        /// DiskFullExeption, matching its low-disk-space message; any other code returns without
        /// action here.
        /// </summary>
        public override void handleSQLiteExceptions(DbException e)
        {
            if (e.ErrorCode == 13)
            {
                Log.WriteLog("Cannot complete database operation due to low disk space: " + e.Message, Severity.Error);
                throw new DiskFullExeption("Cannot complete database operation due to low disk space");
            }
        }
    }

    #endregion
}
