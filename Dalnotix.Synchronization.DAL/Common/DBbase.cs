/*
 * Defines the shared base for database back ends: a subclass supplies fresh connections, the error
 * handler and the schema, clearing and upgrade operations, while the base runs statements and
 * queries through a new DBUtility per call. Writes and reads serialize on the process-wide
 * AccessLock.LockObject; the write methods wait at most 60 seconds and throw
 * DBConcurrencyException if the lock is not obtained, the GetData overloads wait indefinitely, and
 * ExecuteScalar runs without the lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Xml.XPath;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.DAL.Common
{
    public abstract class DBbase
    {
        protected readonly string _connectionString;
        
        #region protected
        /// <summary>
        /// abstract data connection
        /// </summary>
        /// <returns></returns>
        protected abstract DbConnection createConnection();

        protected DBbase(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Virtual so a subclass can supply a different string; DBSQLite's createConnection reads
        /// this property.
        /// </summary>
        protected virtual string ConnectionString
        {
            get { return _connectionString; }
        }
        #endregion

        #region public
        /// <summary>
        /// Overload that discards the last inserted row id.
        /// </summary>
        public int ExecuteNonQuery(string statementOrSP, CommandType commandType = CommandType.Text, params Object[] parameters)
        {
            long rowId;
            return ExecuteNonQuery(statementOrSP, out rowId, commandType, parameters);
        }

        /// <summary>
        /// Runs a batch of statements under the shared lock and maps DBUtility's boolean result to
        /// 1 or -1; lastInsertRowId stays -1 unless DBUtility sets it. The lock is released in
        /// finally even when execution throws. A timeout throws DBConcurrencyException, which the
        /// outer catch logs and rethrows like any other error.
        /// </summary>
        public int ExecuteMultipleNonQuery(IList<string> Statements, out long lastInsertRowId, CommandType commandType = System.Data.CommandType.Text, params Object[] parameters)
        {
            int retValue = -1;
            lastInsertRowId = -1;
            var dbutil = new DBUtility(createConnection(), handleSQLiteExceptions);
            try
            {
                if (Monitor.TryEnter(AccessLock.LockObject, 60000))
                {
                    try
                    {
                        retValue = dbutil.ExecuteMultipleNonQuery(Statements, commandType,out lastInsertRowId, parameters) ? 1 : -1;
                    }
                    finally
                    {
                        Monitor.Exit(AccessLock.LockObject);
                    }
                }
                else
                {
                    throw new DBConcurrencyException("DataBase is too busy. Cannot process request - ");
                }
            }
            catch (Exception)
            {
                Log.WriteLog("Exception while executing - ", Severity.Error);
                throw;
            }

            return retValue;
        }


        /// <summary>
        /// Same locking and result mapping as the batch form; the statement text is appended to the
        /// busy and error messages.
        /// </summary>
        public int ExecuteNonQuery(string statementOrSP, out long lastInsertRowId, CommandType commandType = CommandType.Text, params Object[] parameters)
        {
            int retValue = -1;
            lastInsertRowId = -1;
            var dbutil = new DBUtility(createConnection(), handleSQLiteExceptions);
            try
            {
                if (Monitor.TryEnter(AccessLock.LockObject, 60000))
                {
                    try
                    {
                        retValue = dbutil.ExecuteNonQuery(statementOrSP, commandType,out lastInsertRowId, parameters) ? 1 : -1;
                    }
                    finally
                    {
                        Monitor.Exit(AccessLock.LockObject);
                    }
                }
                else
                {
                    throw new DBConcurrencyException("DataBase is too busy. Cannot process request - " + statementOrSP);
                }
            }
            catch (Exception)
            {
                Log.WriteLog("Exception while executing - " + statementOrSP, Severity.Error);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Reads rows into new X instances. The properties of X are looked up once and reused for
        /// every row, and dataRows is shared across rows by reference. The query runs inside lock,
        /// with no timeout.
        /// </summary>
        public IEnumerable<X> GetData<X>(string query) where X : class, new()
        {
            IEnumerable<X> users = null;
            var dbutil = new DBUtility(createConnection(), handleSQLiteExceptions);
            var properties = DBUtility.getObjectProperties(typeof(X));

            List<string> dataRows = null;
            lock (AccessLock.LockObject)
            {
                users = dbutil.ExecuteQueryNProcessDataReader(reader => dbutil.deserialize<X>(properties, ref dataRows, reader),
                                                       query);
            }
            return users;
        }

        /// <summary>
        /// Lets the caller consume the reader directly; the DBUtility and its connection are
        /// created inside the lock.
        /// </summary>
        public void GetData(string query, Action<IDataReader> deserializer, CommandType commandType = CommandType.Text, params Object[] parameters)
        {
            lock (AccessLock.LockObject)
            {
                var dbutil = new DBUtility(createConnection(), handleSQLiteExceptions);
                dbutil.executeQueryNProcessDataReader(deserializer,query,commandType, parameters);
            }
        }

        public string ExecuteScalar(string statementOrSP, CommandType commandType = CommandType.Text, params Object[] parameters)
        {
            var util = new DBUtility(createConnection(), handleSQLiteExceptions);
            var result = util.ExecuteScalar(statementOrSP, commandType, parameters);
            // A null scalar becomes an empty string; a DBNull result also yields an empty string
            // through ToString.
            return result != null ? result.ToString() : string.Empty;
        }

        /// <summary>
        /// Passed to every DBUtility as its error callback.
        /// </summary>
        public abstract void handleSQLiteExceptions(DbException e);

        public abstract bool InitDbSchema();

        public abstract bool ClearDB();

        public abstract bool UpgradeDb(DatabasePatch[] relevantDatabasePatch);
        #endregion
    }
}
