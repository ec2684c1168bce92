/*
 * Exposes the account ID and project ID of a log zip record as read-only strings.
 */
using JaldeRio.WebApi.sdk.Entities;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateLogZipInfo : ILogZipInfo
    {
        /// <summary>
        /// A null argument is accepted: it leaves both IDs null instead of throwing.
        /// </summary>
        internal CollaborateLogZipInfo(LogZipInfo getLogZipInfo)
        {
            if (getLogZipInfo != null)
            {
                this.AccountId = getLogZipInfo.PWAccountID;
                this.ProjectId = getLogZipInfo.PINProjectID;
            }
        }

        public string AccountId
        {
            get;
            private set;
        }

        public string ProjectId
        {
            get;
            private set;
        }
    }
}
