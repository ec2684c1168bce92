/*
 * Wraps one DbConnection so each call opens it, runs a statement, query or scalar, and disposes it
 * in a finally block whatever the outcome. Non-query statements run in a transaction and report
 * whether any row changed, together with the SQLite last insert row id. Queries hand an open
 * reader to a caller's processor, which can map rows with deserialize and the property map from
 * getObjectProperties. Database errors go to the optional handler before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Reflection;

namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// Runs statements and queries on one database connection and maps the rows read to objects.
    /// </summary>
    internal sealed class DBUtility
    {
        private readonly DbConnection _connection;
        /// <summary>
        /// Optional callback that sees each DbException before it is rethrown; when it is null, the
        /// exception simply passes.
        /// </summary>
        private readonly Action<DbException> _exceptionHandler;

        internal DBUtility(DbConnection connection, Action<DbException> exceptionHandler)
        {
            _connection = connection;
            _exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// Writable properties of the type by name (case insensitive), to match the columns of a query.
        /// </summary>
        internal static Dictionary<string, PropertyInfo> getObjectProperties(Type type)
        {
            var properties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // GetSetMethod(true) also accepts private setters, so properties declared with
                // private set are filled too. Indexers are skipped, since they cannot match a
                // column, and names that differ only by case overwrite each other.
                if (property.GetSetMethod(true) != null && property.GetIndexParameters().Length == 0)
                {
                    properties[property.Name] = property;
                }
            }
            return properties;
        }

        /// <summary>
        /// Runs one statement; true when it changed at least one row.
        /// </summary>
        internal bool ExecuteNonQuery(string statement, CommandType commandType, out long lastInsertRowId, params object[] parameters)
        {
            return ExecuteMultipleNonQuery(new[] { statement }, commandType, out lastInsertRowId, parameters);
        }

        /// <summary>
        /// Runs the statements in one transaction; true when they changed at least one row.
        /// </summary>
        internal bool ExecuteMultipleNonQuery(IList<string> statements, CommandType commandType, out long lastInsertRowId, params object[] parameters)
        {
            // The row id stays -1 when nothing runs; a null or empty statement list returns false
            // without touching the connection.
            lastInsertRowId = -1;
            int rowsAffected = 0;
            if (statements == null || statements.Count <= 0)
                return false;

            return execute(() =>
            {
                using (DbTransaction transaction = _connection.BeginTransaction())
                {
                    // Every statement gets the same parameter list. If any statement throws,
                    // Commit is not reached and disposing the transaction rolls all of them back.
                    foreach (var statement in statements)
                    {
                        using (DbCommand command = createCommand(statement, commandType, parameters))
                        {
                            command.Transaction = transaction;
                            rowsAffected += command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                // Counts add up across statements, so two updates changing 0 and 3 rows give true.
                return rowsAffected > 0;
            }, out lastInsertRowId);
        }

        internal IEnumerable<X> ExecuteQueryNProcessDataReader<X>(Func<IDataReader, IEnumerable<X>> processor, string query, CommandType commandType = CommandType.Text, params object[] parameters)
        {
            IEnumerable<X> result = null;
            // The processor runs while the reader is open, and the connection is disposed right
            // after. It must therefore read its whole result, as the List built by deserialize
            // does, and not return a lazy sequence.
            executeQueryNProcessDataReader(reader => result = processor(reader), query, commandType, parameters);
            return result;
        }

        internal void executeQueryNProcessDataReader(Action<IDataReader> processor, string query, CommandType commandType = CommandType.Text, params object[] parameters)
        {
            long rowId;
            execute(() =>
            {
                using (DbCommand command = createCommand(query, commandType, parameters))
                using (DbDataReader reader = command.ExecuteReader())
                {
                    processor(reader);
                }
                return true;
            }, out rowId);
        }

        internal object ExecuteScalar(string statement, CommandType commandType = CommandType.Text, params object[] parameters)
        {
            object result = null;
            long rowId;
            execute(() =>
            {
                using (DbCommand command = createCommand(statement, commandType, parameters))
                {
                    result = command.ExecuteScalar();
                }
                return true;
            }, out rowId);
            // A SQL NULL arrives as DBNull and becomes null, the same value ExecuteScalar gives
            // when the query returns no row.
            return result is DBNull ? null : result;
        }

        /// <summary>
        /// Reads every row of the reader into a new X, setting the properties named like the columns.
        /// </summary>
        /// <param name="properties">properties of X from getObjectProperties</param>
        /// <param name="dataRows">column names of the reader, read once</param>
        /// <param name="reader">the open reader</param>
        internal IEnumerable<X> deserialize<X>(Dictionary<string, PropertyInfo> properties, ref List<string> dataRows, IDataReader reader) where X : class, new()
        {
            var items = new List<X>();
            // Column names are read only when the caller passes null and are handed back through
            // ref, so the caller can reuse them for later readers with the same columns.
            if (dataRows == null)
            {
                dataRows = new List<string>();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    dataRows.Add(reader.GetName(i));
                }
            }

            while (reader.Read())
            {
                var item = new X();
                for (int i = 0; i < dataRows.Count; i++)
                {
                    PropertyInfo property;
                    // Columns match properties by name, ignoring case. A column with no writable
                    // property, or one holding NULL, is skipped and leaves the property's default.
                    if (!properties.TryGetValue(dataRows[i], out property) || reader.IsDBNull(i))
                        continue;
                    property.SetValue(item, convertValue(reader.GetValue(i), property.PropertyType));
                }
                items.Add(item);
            }
            return items;
        }

        #region private
        private bool execute(Func<bool> operation, out long lastInsertRowId)
        {
            lastInsertRowId = -1;
            try
            {
                _connection.Open();
                bool result = operation();
                // LastInsertRowId is read before the finally block disposes the connection; with
                // any other provider the id stays -1.
                var sqliteConnection = _connection as SQLiteConnection;
                if (sqliteConnection != null)
                {
                    lastInsertRowId = sqliteConnection.LastInsertRowId;
                }
                return result;
            }
            catch (DbException e)
            {
                // Only a DbException reaches the handler; the bare throw keeps its stack trace.
                if (_exceptionHandler != null)
                {
                    _exceptionHandler(e);
                }
                throw;
            }
            finally
            {
                _connection.Dispose();
            }
        }

        private DbCommand createCommand(string statement, CommandType commandType, object[] parameters)
        {
            DbCommand command = _connection.CreateCommand();
            command.CommandText = statement;
            command.CommandType = commandType;
            if (parameters != null)
            {
                foreach (var value in parameters)
                {
                    // A ready DbParameter is added as is. Any other value becomes an unnamed
                    // parameter in the given order, with null sent as DBNull.
                    var parameter = value as DbParameter;
                    if (parameter == null)
                    {
                        parameter = command.CreateParameter();
                        parameter.Value = value ?? DBNull.Value;
                    }
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }

        private static object convertValue(object value, Type propertyType)
        {
            // Nullable property types convert to their underlying type, and a value already of
            // that type is returned unchanged.
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(bool))
            {
                // Booleans stored as a number or as text: 1 or any case of True gives true, while
                // 0, 2 or False gives false.
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                return text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            if (type == typeof(DateTime))
                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            // Enums are built from the stored integer, so a column value of 2 yields the member
            // numbered 2 even if no such member is defined.
            if (type.IsEnum)
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            // Other types go through Convert.ChangeType, so an Int64 column feeding an int
            // property converts, and it throws OverflowException when the value does not fit.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
