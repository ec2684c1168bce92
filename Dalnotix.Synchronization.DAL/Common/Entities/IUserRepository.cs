/*
 * Extends IRepository<User> with lookups of the active user and updates to a user's PIN and last
 * sync context.
 */
namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    using Dalnotix.Synchronization.Common.Models;

    public interface IUserRepository : IRepository<User>
    {
        int DeleteAll();
        User GetActiveUser();
        long GetActiveUserIdNoCache();
        long UpdatePIN(string PIN, long userId);
        int UpdateLastSyncContext(string lastsynccontext, long userid);
    }
}
