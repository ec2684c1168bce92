namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// Storage contract for UserSetting records; the generic members come from
    /// IRepository&lt;UserSetting&gt;.
    /// </summary>
    public interface IUserSettingRepository : IRepository<UserSetting>
    {
        UserSetting GetActiveUserSetting();
            int DeleteAll();
        /// <summary>
        /// Read counterpart of SetSyncPathForActiveUser, which takes an explicit userId despite its
        /// name.
        /// </summary>
        string GetSyncPathForActiveUser();

        /// <summary>
        /// Updates sync path in UserSetting
        /// </summary>
        /// <param name="userId">UserId</param>
        /// <param name="targetSyncRootFolder">Path to user's sync folder</param>
        /// <returns>True/False depending upon whether update was successful</returns>
        bool SetSyncPathForActiveUser(long userId, string targetSyncRootFolder);
    }
}
