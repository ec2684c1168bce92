/*
 * Serializable data for sharing a project item with recipients. ProjectItemShare describes one
 * share and holds a list of ProjectItemShareRecipient entries, each with its own expiry,
 * permission code, and upload and read tracking. Two response types wrap a ProjectItemShare for
 * callers. No member has logic, and every value is stored exactly as assigned.
 */
using System;
using System.Collections.Generic;
namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectItemShare
    {
        public int ProjectItemShareID{get;set;}

        public int ProjectItemID{get;set;}

        public ProjectItemType ProjectItemType{get;set;}

        public int PinProjectID{get;set;}

        public string Subject{get;set;}

        public string Message{get;set;}

        public string AdditionalData{get;set;}

        public int CreateBy{get;set;}

        public DateTime CreateDate{get;set;}

        /// <summary>
        /// ShareRecipients is null on a new instance, so a list must be assigned before recipients
        /// can be added.
        /// </summary>
        public List<ProjectItemShareRecipient> ShareRecipients{ get; set; }
        public string EncryptedProjectItemID { get; set; }
        /// <summary>
        /// ExpiryDate and ExpiryDateString are stored separately and nothing here keeps them in
        /// step. An ExpiryDate that was never set reads as DateTime.MinValue.
        /// </summary>
        public DateTime ExpiryDate { get; set; }
        public string ExpiryDateString { get; set; }

        public int Status { get; set; }
    }

    [Serializable]
    public class ProjectItemShareRecipient
    {
        public int ProjectItemShareRecipientID{get;set;}

        /// <summary>
        /// A recipient refers back to its share only through this ID and holds no reference to the
        /// parent ProjectItemShare object.
        /// </summary>
        public int ProjectItemShareID { get; set; }

        public string Email{get;set;}

        public int PWContactID{get;set;}

        public DateTime ExpiryDate{get;set;}

        public int UploadFileCount{get;set;}

        public DateTime LastUploadDate{get;set;}

        public DateTime CreateDate{get;set;}

        public int PermissionCode { get; set; }       

        public string Password { get; set; }    

        public int PWAccountID { get; set; }

        public int ResponseStatus { get; set; }

        public string ResponseMessage { get; set; }

        public DateTime ResponseDate { get; set; }

        public int SharedByPWUserID { get; set; }

        public Boolean ReadFlag { get; set; }

        public DateTime ReadDate { get; set; }
        public int SharedItemID { get; set; }
        public string EncryptedSharedItemID { get; set; }
        public string ExpiryDateString { get; set; }
    }

    [Serializable]
    public class GetProjectItemShareResponse : ResponseBase
    {
        /// <summary>
        /// Both response types wrap a ProjectItemShare, one under the name shareDetails and the
        /// other under projectItemShare.
        /// </summary>
        public ProjectItemShare shareDetails { get; set; }        
    }

    [Serializable]
    public class GetFolderItemShareResponse : ResponseBase
    {
        public ProjectItemShare projectItemShare { get; set; }
       
    }
}
