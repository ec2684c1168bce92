/*
 * Carries one uploaded file's identifiers for account, user, project key and cid, with its stored
 * name, original name and size, the size kept as a string.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class KloudlessFileUploads
    {
        #region Public Properties

        public int AccountId { get; set; }
        public int UserId { get; set; }
        public int ProjectkeyID { get; set; }
        public int cid { get; set; }
        public string S3fileName { get; set; }
        public string FileSize { get; set; }
        public string FileName { get; set; }
        
        #endregion
    }
}
