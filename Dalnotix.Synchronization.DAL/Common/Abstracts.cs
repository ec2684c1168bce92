/*
 * Declares the data-access contracts. There is a database-type selector and a facade that exposes
 * one repository per entity, along with schema creation, clearing, upgrade and data-cache
 * initialization. There is also a generic id-keyed CRUD contract and a transaction contract.
 */
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common.Entities;

namespace Dalnotix.Synchronization.DAL.Common
{
    public enum DatabaseType
    {
        SQLite = 0,
        mySQL = 1,
        Oracle = 2
    }

    public interface IDataBaseIO
    {
        bool ClearDataBase();

        bool CreateDataBaseSchema();

        DBbase GetDataBase(string functionalArea);

        IJobRepository JobRepository { get; }

        INotificationRepository NotificationRepository { get; }

        IDocumentRepository DocumentRepository { get; }

        IFolderRepository FolderRepository { get; }

        IUserRepository UserRepository { get; }

        IUserSettingRepository UserSettingRepository { get; }

        IContainerRepository ContainerRepository { get; }

        ISyncRepository ShellSyncRepository { get; }

        IUpdateBucketRepository UpdateBucketRepository { get; }

        IProxySettingRepository ProxySettingRepository { get; }

        IApplicationSettingsRepository ApplicationSettingsRepository { get; }

        void initializeDataCache();

        bool UpgradeDatabase(DatabasePatch[] relevantDatabasePatch);
    }

    /// <summary>
    /// TItem must be a reference type with a public parameterless constructor. In the repositories
    /// shown, Create, Update and Delete return the affected-row count from ExecuteNonQuery.
    /// </summary>
    public interface IRepository<TItem> where TItem : class, new()
    {
        TItem GetById(long id);

        int Create(TItem item);

        int Update(TItem item);

        int Delete(long id);
    }

    public interface ITransaction
    {
		/// <summary>
		/// Exposes the underlying ADO.NET transaction object.
		/// </summary>
		System.Data.Common.DbTransaction Transaction { get; }

        void BeginTransaction();

        void Commit();

        void RollBack();
    }
}
