/*
 * Holds a local path and its upload token as one settable object, the form the upload tracker
 * accepts when it starts tracking.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Framework.Common
{
    public class UploadTokenForTracking : IFileUploadTokenInfo
    {
        public UploadTokenForTracking(string Path, string Filetoken)
        {
            path = Path;
            filetoken = Filetoken;
        }
        public string path { get; set; }
        public string filetoken { get; set; }
    }
}
