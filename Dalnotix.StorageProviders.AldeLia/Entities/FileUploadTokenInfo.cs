/*
 * Pairs a local file path with the upload token issued for that file. The pair comes either from
 * an SDK UploadFile or from values passed in directly.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using Alphaleonis.Win32.Filesystem;

namespace Dalnotix.StorageProviders.AldeLia.Entities
{
    using sdkentities = JaldeRio.WebApi.sdk;
    public class FileUploadTokenInfo : IFileUploadTokenInfo
    {
        public string path { get; set; }
        public string filetoken { get; set; }

        internal FileUploadTokenInfo(sdkentities.UploadFile uploadfile)
        {
            // Uses the file's full path, not just its name.
            path = uploadfile.File.FullName;
            filetoken = uploadfile.FileToken;
        }

        internal FileUploadTokenInfo(string Path,string Filetoken)
        {
            path = Path;
            filetoken = Filetoken;
        }
    }
}
