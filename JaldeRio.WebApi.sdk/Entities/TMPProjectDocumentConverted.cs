/*
 * Records one converted output of a temporary document, with its source name and extension, size,
 * dimensions, status fields and audit stamps. TMPDocumentID links it back to its
 * TMPProjectDocument, which lists these items in convertedDocs.
 */
using System;

using System.Xml.Serialization;
using System.Xml.Schema;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class TMPProjectDocumentConverted
    {
        #region Public Properties

        public Int32 DocumentConvertedID { get; set; }
        public Int32 DocumentRevisionID { get; set; }
        ///<summary>
        ///Property ProjectDocumentID of the object TMPProjectDocument.
        ///Gets or Sets the ProjectDocumentID of the object TMPProjectDocument.
        ///</summary>
        public Int32 ProjectDocumentID { get; set; }
        public Int32 PINProjectID { get; set; }
        public Int32 StorageID { get; set; }
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        /// <summary>
        /// Kept as a 64-bit number here, unlike the string FileSize on TMPProjectDocument and the
        /// upload classes, so values need converting when copied between them.
        /// </summary>
        public Int64 FileSize { get; set; }
        public Int32 UploadStatus { get; set; }
        public Int32 InvertionStatus { get; set; }
        public Int32 SourceOfConversion { get; set; }
        public Int32 Status { get; set; }
        public string Remarks { get; set; }
        public Int32 CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public Int32 ModifyBy { get; set; }
        /// <summary>
        /// Height and width are strings with a separate DimensionUnit, so any numeric comparison
        /// needs parsing first.
        /// </summary>
        public string OriginalFileHeight { get; set; }
        public string OriginalFileWidth { get; set; }
        public string DimensionUnit { get; set; }
        public string FileProperties { get; set; }
        public string ConversionStatus { get; set; }
        public int ConvertedFileType { get; set; }
        public int TMPDocumentID { get; set; }
        #endregion
    }
}
