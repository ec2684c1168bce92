/*
 * Pairs a local file path with the upload token issued for that file. It is built either from an
 * SDK UploadFile or directly from the two strings.
 */
using JaldeRio.WebApi.sdk;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class FileUploadTokenInfo : IFileUploadTokenInfo
    {

        #region Private methods

        internal FileUploadTokenInfo(UploadFile uploadfile)
        {
            // Takes the full path of uploadfile.File, so both uploadfile and its File must be
            // non-null.
            path = uploadfile.File.FullName;
            filetoken = uploadfile.FileToken;
        }

        internal FileUploadTokenInfo(string Path, string Filetoken)
        {
            path = Path;
            filetoken = Filetoken;
        }
        #endregion


        #region IFileUploadTokenInfo members
        public string path
        {
            get;
            set;
        }

        public string filetoken
        {
            get;
            set;
        }
        #endregion

    }
}
