/*
 * Serializable record of one failed upload, with its account, project, folder, session, file path
 * and error text.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
   [Serializable]
   public class UploadFailure
    {
        public int AccountID { get; set; }
        public string DocumentPath { get; set; }
        public int SessionId { get; set; }
        public int PinProjectid { get; set; }
        public int FolderID { get; set; }
        public string ErrorThrown { get; set; }
    }
}
