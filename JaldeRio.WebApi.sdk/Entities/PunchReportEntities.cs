/*
 * Holds report data for a punch item, shaped for XmlSerializer. PunchReportgenerate carries the
 * flat report fields plus lists of property, recipient, comment and attachment rows. Its
 * identifiers and internal flags carry XmlIgnore, so the XML keeps only names, descriptions, dates
 * and the visible child values. PunchPropertiesReportxml and PunchAttachmentReportxml copy from
 * PunchProperties and PunchAttachment. They keep the ignored ids available to code while leaving
 * them out of the XML.
 */
using System;
using System.Collections.Generic;
namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]

    public class PunchReportgenerate
    {

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object when
        /// reading XML back.
        /// </summary>
        public PunchReportgenerate() { }
        /// <summary>
        /// Ignored members such as this id are still set and read in code; only the XML output
        /// leaves them out.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int PunchID { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int PINProjectID { get; set; }
        public string ProjectName { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int ProjectDocumentID { get; set; }
        public string ShortDescription { get; set; }
        public string TitleDescription { get; set; }
        public string PunchDescription { get; set; }
        public string Location { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int AssigneePWContactID { get; set; }
        /// <summary>
        /// The full contact object stays out of the XML. Only AssigneeFirstName and
        /// AssigneeLirstName carry the assignee into the report.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public ContactDetails AssigneeContactDetails { get; set; }
        public string AssigneeFirstName { get; set; }
        public string AssigneeLirstName { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int? RefDocumentRevisionID { get; set; }
        /// <summary>
        /// XmlSerializer writes an enum by its member name, so the report shows the status name
        /// rather than its number.
        /// </summary>
        public PunchStatus Status { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Non-nullable dates are always written. One that was never set serializes as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }


        public string Subject { get; set; }

        public DateTime? DueDate { get; set; }

        public DateTime CompletionDate { get; set; }

        /// <summary>
        /// Child lists use the …Reportxml row types, so the rows' own ids are hidden as well.
        /// </summary>
        public List<PunchPropertiesReportxml> PunchProperties { get; set; }

        public List<PunchRecipientReportxml> PunchRecipientList { get; set; }

        public string CreateByFirstName { get; set; }

        public string CreateByLastName { get; set; }
        public string CreateByEmail { get; set; }


        public List<PunchCommentReportxml> PunchComments { get; set; }


        public List<PunchAttachmentReportxml> PunchAttachments { get; set; }

        public string CommentByFirstName { get; set; }
        public string CommentByLastName { get; set; }

        public DateTime CommentDate { get; set; }

        public DateTime StatusChangedDate { get; set; }

        public string Email { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        public string CompanyName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
        /// <summary>
        /// Error details stay available to code but are never written into the report XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public ErrorInfo ErrorInfo { get; set; }

        public string DocumentName { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int? PageNo { get; set; }

        public string PunchReportAnnotations { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int? DocumentRevisionID { get; set; }
        public bool PunchAnnotation { get; set; }
        public String PreparedBy { get; set; }
        public String LogoPath { get; set; }
        public String StatusIdentification { get; set; }

    }

    /// <summary>
    /// Property row for the report. Its three ids are left out of the XML; Value and PropertyName
    /// are written.
    /// </summary>
    [Serializable]
    public class PunchPropertiesReportxml
    {
        [System.Xml.Serialization.XmlIgnore()]
        public int PunchPropertyID { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int PunchID { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int RENTANOProjectCustomPropertyID { get; set; }
        public string Value { get; set; }
        public string PropertyName { get; set; }

        /// <summary>
        /// Copies all five values from a PunchProperties. The ids are kept so code can still match
        /// rows, even though the XML omits them.
        /// </summary>
        public PunchPropertiesReportxml(PunchProperties pprop)
        {
            this.PunchID = pprop.PunchID;
            this.PunchPropertyID = pprop.PunchPropertyID;
            this.RENTANOProjectCustomPropertyID = pprop.RENTANOProjectCustomPropertyID;
            this.Value = pprop.Value;
            this.PropertyName = pprop.PropertyName;
        }

        /// <summary>
        /// Required by XmlSerializer, which creates rows through a public parameterless constructor
        /// when reading.
        /// </summary>
        public PunchPropertiesReportxml()
        {

        }
    }

    /// <summary>
    /// Attachment row for the report. Document name, extension, download URL, file size and the
    /// three type and object numbers are written; storage, comment and deletion details are not.
    /// </summary>
    [Serializable]
    public class PunchAttachmentReportxml
    {
        [System.Xml.Serialization.XmlIgnore()]
        public int PunchAttachmentID { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int PunchID { get; set; }
        public string DocumentName { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int StorageID { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        public string DownloadUrl { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int? PunchCommentID { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsCommentAttachment { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public int IsDeleted { get; set; }
        public string FileSize { get; set; }
        public Int32 AttachmentType { get; set; }
        public Int32 ObjectID { get; set; }
        public Int32 ObjectType { get; set; }

        /// <summary>
        /// Copies the source attachment value by value. The ignored ids and flags are set too, so
        /// code can still use them after conversion.
        /// </summary>
        public PunchAttachmentReportxml(PunchAttachment prAttachment)
        {
            this.PunchAttachmentID = prAttachment.PunchAttachmentID;
            this.PunchID = prAttachment.PunchID;
            this.DocumentName = prAttachment.DocumentName;
            this.StorageID = prAttachment.StorageID;
            this.OriginalFileName = prAttachment.OriginalFileName;
            this.OriginalExtension = prAttachment.OriginalExtension;
            this.DownloadUrl = prAttachment.DownloadUrl;
            this.PunchCommentID = prAttachment.PunchCommentID;
            this.IsCommentAttachment = prAttachment.IsCommentAttachment;
            this.IsDeleted = prAttachment.IsDeleted;
            this.AttachmentType = prAttachment.AttachmentType;
            this.ObjectID = prAttachment.ObjectID;
            this.ObjectType = prAttachment.ObjectType;
        }

        /// <summary>
        /// Required by XmlSerializer for reading rows back from XML.
        /// </summary>
        public PunchAttachmentReportxml()
        {

        }
    }

}
