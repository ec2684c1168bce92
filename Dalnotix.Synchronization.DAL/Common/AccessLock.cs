namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// Guards the access to the local databases.
    /// </summary>
    public static class AccessLock
    {
        /// <summary>
        /// Serializes the database operations of every repository.
        /// </summary>
        public static readonly object LockObject = new object();

        /// <summary>
        /// Non-empty when the local databases are opened with Management.DbPassword.
        /// The e_sqlite3 engine has no encryption, so the databases are opened without password.
        /// </summary>
        public static readonly string LocalSecurity = string.Empty;
    }
}
