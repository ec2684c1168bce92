using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side Document.cs
    /// </summary>
    [Serializable]
    public class DocumentRevision
    {
        /// <summary>
        /// Gets or sets the Revision Id
        /// </summary>
        public int DocumentRevisionID { get; set; }

        /// <summary>
        /// Gets or sets the revision Number
        /// </summary>
        public int RevisionNumber { get; set; }

        /// <summary>
        /// Gets or sets the revision Date
        /// </summary>
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Gets or sets the revision Activity
        /// </summary>
        public DocumentActivity DocumentActivity { get; set; }

        /// <summary>
        /// Gets or sets the DownLoad Url
        /// </summary>
        public string DownLoadUrl { get; set; }

        /// <summary>
        /// Gets or sets the change set
        /// </summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>
        /// Gets or sets the Original File Name
        /// </summary>
        public string OriginalFileName { get; set; }


        /// <summary>
        /// Gets or sets the Original File Extension
        /// </summary>
        public string OriginalExtension { get; set; }

         

        /// <summary>
        /// Gets or sets the File Size
        /// </summary>
        public string Filesize { get; set; }

        /// <summary>
        /// Gets or sets the PinProject Id
        /// </summary>
        public int PINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the Revision Name #R-5127
        /// </summary>
        public string RevisionName { get; set; }

        /// <summary>
        /// Gets or sets the Sheet Description 
        /// </summary>
        public string SheetDescription { get; set; }


        /// <summary>
        /// This name pair is separate from CreateByFirstName and CreateByLastName. Nothing in this
        /// class ties it to the creator.
        /// </summary>
        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Name of the revision's creator, matching the CreateBy id below.
        /// </summary>
        public string CreateByFirstName { get; set; }

        public string CreateByLastName { get; set; }
        public string DocumentName { get; set; }
        /// <summary>
        /// Creator as an int id; the names above are filled separately and may be missing.
        /// </summary>
        public int CreateBy { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime ModifyDate { get; set; }
        /// <summary>
        /// A bool here, while Folder and ProjectFolderOpt carry the same flag under the same name.
        /// </summary>
        public bool IncludeInLatestSet { get; set; }
        /// <summary>
        /// An int here, a bool on DocumentMarkup and a byte on Folder; convert when copying between
        /// them.
        /// </summary>
        public int IsDeleted { get; set; }
        /// <summary>
        /// Typed as the RENTANOViewerType enum, so only its defined values bind cleanly.
        /// </summary>
        public RENTANOViewerType ViewerFlag { get; set; }
        /// <summary>
        /// Keep the spelling as it stands; the member is matched to its server-side counterpart by
        /// name.
        /// </summary>
        public bool IsCollingFromViewer { get; set; }
        /// <summary>
        /// Reads 0 when not set, since the type is a non-nullable int.
        /// </summary>
        public int ProjectFolderID { get; set; }
        public string PathName { get; set; }
    }

    /// <summary>
    /// Mirrored from server side ProjectDocumentActivity.cs
    /// </summary>
    [Serializable]
    public class DocumentActivity
    {
        /// <summary>
        /// Gets or sets the DocumentActivity Id
        /// </summary>
        public int DocumentActivityID { get; set; }

        /// <summary>
        /// Gets or sets the Activity Type
        /// </summary>
        public ActivityType ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the user who Modified the revision
        /// </summary>
        public RevisedByInfo ModifiedBy { get; set; }

    }

    /// <summary>
    /// Mirrored from server side ChangeSet.cs
    /// </summary>
    [Serializable]
    public class ChangeSet
    {
        /// <summary>
        /// Gets or sets the Change Set id
        /// </summary>
        public int ChangeSetID { get; set; }

        /// <summary>
        /// Gets or sets the Change set name
        /// </summary>
        public string ChangeSetName { get; set; }

        /// <summary>
        /// Gets or sets the Comments
        /// </summary>
        public string Comments { get; set; }
    }

    /// <summary>
    /// Mirrored From DocumentMarkup.cs
    /// </summary>
    [Serializable]
    public class ProjectItems
    {
        /// <summary>
        /// Folders and Documents are both null unless the sender fills them; check before
        /// enumerating.
        /// </summary>
        public IEnumerable<Folder> Folders { get; set; }
        public IEnumerable<Document> Documents { get; set; }

    }
}
