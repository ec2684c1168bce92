namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// The proxy settings of the application, kept in the database folder.
    /// </summary>
    public interface IProxySettingRepository : IRepository<ProxySetting>
    {
    }
}
