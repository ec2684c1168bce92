/*
 * Combines the link properties inherited from RENTANOObjectLink with one public field per kind of
 * item, plus recipient, account and count data; these are fields, not properties, so reflection
 * over properties alone will not see them.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class DownloadItems : RENTANOObjectLink
    {
        public Entities.Folder Folder;
        public Entities.DocumentRevision File;
        public Entities.PhotosAlbum Album;
        public Entities.Photo Image;
        public UserInfo CreatedBy;
        public ProjectItems ProjectItems;
        public ProjectAlbumItems ProjectAlbumItems;
        public string RecipientEmail;
        public int PWAccountID;
        public int totalRecords;

    }
}
