/*
 * Wraps a web API user as an IUser that exposes the user's ID and name.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateUser : IUser
    {
        #region Private methods

        internal CollaborateUser(User user)
        {
            // A null user produces an object with UserId 0 and UserName null instead of an
            // exception.
            if (user!=null)
            {
                UserId = user.PWUserID;
                UserName = user.UserName;
            }
        }
        #endregion



        #region IUser Members

        public int UserId
        {
            get;
            private set;
        }

        public string UserName
        {
            get;
            private set;
        }

        #endregion


    }
}
