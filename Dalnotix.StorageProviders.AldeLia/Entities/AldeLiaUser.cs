/*
 * Copies the user ID and name from an SDK User into IUser.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using system = System;
using sdkentities = JaldeRio.WebApi.sdk.Entities;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
    public class AldeLiaUser : IUser
    {
        public int UserId { get; private set; }
        public string UserName { get; private set; }

        internal AldeLiaUser(sdkentities.User user)
        {
            // A null user gives an instance with UserId 0 and UserName null instead of throwing.
            if (user != null)
            {
                UserId = user.PWUserID;
                UserName = user.UserName;
            }
        }
    }
}
