/*
 * Describes one zip package for a group or task in a project: IDs and their encrypted forms,
 * object and zip sizes, name, storage, status, URLs and an error code for download failures. The
 * encrypted IDs are separate strings set beside the plain ones and are not derived here.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ZipEntity
    {
        public int RENTANOObjectZipID { get; set; }
        public int PinProjectID { get; set; }
        public string EncryptedPinProjectID { get; set; }
        //Group Or Task ID
        public int ObjectID { get; set; }
        //Group or Task
        public int ObjectType { get; set; }
        //Objectsize in kb
        public Double ObjectSize { get; set; }
        /// <summary>
        /// ObjectSize is noted as kilobytes, but ZipSize has no stated unit, so confirm it before
        /// comparing the two.
        /// </summary>
        public Double ZipSize { get; set; }
        public string ZipName { get; set; }
        public int StorageID { get; set; }
        public int ZipStatus { get; set; }
        public int FolderType { get; set; }
        public bool HasPublishedDocOnly { get; set; }

        public string ObjectName { get; set; }
        public int ObjectItemCount { get; set; }
        public string EncryptedRENTANOObjectZipID { get; set; }
        public string ZipURL { get; set; }
        public bool AnnotationReq { get; set;}
        #region File Location Details
        public Int32 isPhotosFolder { get; set; }
        #endregion

        public string DownloadUrl { get; set; }
        public int LinkGroupId { get; set; }
        
        
        #region Download Errors
        public int ErrorCode { get; set; }   //0->No Error, 1-> No Documents in the Folder, 2->Folder Name Not Found, 3-> Entire Set is Not Published
        #endregion

        public string RFINumber { get; set; }
    }

}
