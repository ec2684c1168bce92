/*
 * Serializable record with no logic. It holds integer IDs, type codes and status codes for a
 * project object and its zip, sizes as doubles, Encrypted* string forms of some IDs, and a
 * sequence of annotation strings.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class MergeAnnotationEntity 
    {
        public int RENTANOObjectZipID { get; set; }
        public int PinProjectID { get; set; }
        public int ObjectID { get; set; }
        public int ObjectType { get; set; }
        public double ObjectSize { get; set; }
        public double ZipSize { get; set; }
        public string ZipName { get; set; }
        public int StorageID { get; set; }
        public int ZipStatus { get; set; }
        public int FolderType { get; set; }
        public Boolean HasPublishedDocOnly { get; set; }
        public string ObjectName { get; set; }
        public int ObjectItemCount { get; set; }
        public string EncryptedRENTANOObjectZipID { get; set; }
        public string ZipURL { get; set; }
        public int MergeType { get; set; }
        /// <summary>
        /// Annotations is null on a new instance, and any IEnumerable&lt;String&gt; may be
        /// assigned, including a lazily evaluated query.
        /// </summary>
        public System.Collections.Generic.IEnumerable<String> Annotations { get; set; }
        public string RevisionID { get; set; }
        public string DocumentID { get; set; }
        public string EncryptedAccountID { get; set; }
        public string EncryptedUserID { get; set; }
    }
}
