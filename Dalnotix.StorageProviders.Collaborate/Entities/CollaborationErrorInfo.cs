using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborationErrorInfo : IErrorDetails
    {
        #region Private members

        /// <summary>
        /// Copies the SDK error's code and message once, so later changes to that SDK object do not
        /// show up here.
        /// </summary>
        internal CollaborationErrorInfo(ErrorInfo error)
        {
            ErrorCode = error.ErrorCode;
            ErrorMessage = error.ErrorMessage;
        }
        #endregion

        #region IErrorInfo Members

        /// <summary>
        /// Error Code. For the list of error code, see Error Code In WebApi.
        /// </summary>
        public int ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// Short description of the error
        /// </summary>
        public string ErrorMessage
        {
            get;
            set;
        }

        #endregion
    }
}

namespace Dalnotix.Synchronization.Collaborate
{
    /// <summary>
    /// Members carry explicit numbers, so changing PermissionDenied away from 18 changes every int
    /// it is cast to or from.
    /// </summary>
    public enum CustomErrorCode
    {
        /// <summary>
        /// Error code for issues occure due to user permision.
        /// </summary>
        PermissionDenied=18,
         
    }
}
