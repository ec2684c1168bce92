/*
 * Describes a shared link to a project object, with expiry and creation data plus display names
 * for the folder, document, revision, image or album involved; DownloadItems inherits it.
 */
using System;

// ReSharper disable once CheckNamespace
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class RENTANOObjectLink
    {
        public int ObjectLinkID { get; set; }
        public int PINProjectID { get; set; }
        public int ObjectID { get; set; }
        /// <summary>
        /// A byte here, whereas PunchAttachment.ObjectType is an int.
        /// </summary>
        public byte ObjectType { get; set; }
        public string ObjectLink { get; set; }
        /// <summary>
        /// ExpiryDate is nullable and IsExpired is stored separately; nothing here computes
        /// IsExpired from the date.
        /// </summary>
        public DateTime? ExpiryDate { get; set; }
        public int CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsExpired { get; set; }
        public string ObjectLinkKey { get; set; }
        public int LinkGroupID { get; set; }
        public int RENTANOObjectLinkID { get; set; }
        public string FolderName { get; set; }
        public string DocumentName { get; set; }
        public string RevisionName { get; set; }
        public string ImageName { get; set; }
        public string AlbumName { get; set; }
        public string UserEmailId { get; set; }

    }
}
