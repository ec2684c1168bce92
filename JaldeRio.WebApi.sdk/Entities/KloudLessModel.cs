/*
 * Plain data holder for one file entry: account, folder, name, type, size and path, all as
 * strings, so the size must be parsed before any arithmetic.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class KloudlessModel
    {
        #region Public Properties

        public string KloudAccount { get; set; }
        public string FolderName { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FileSize { get; set; }
        public string FilePath { get; set; }
       
        #endregion
    }
}
