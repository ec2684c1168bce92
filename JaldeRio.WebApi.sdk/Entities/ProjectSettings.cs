/*
 * Serializable record of a named custom project property for an account and project, with its
 * module type, creator ID, and both plain and Encrypted* IDs.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
   public class ProjectSettings
    {
        public int PWAccountID{get;set;}

        public int PINProjectID{get;set;}

        public string PropertyName{get;set;}

        public int RENTANOProjectModuleType{get;set;}

        public int CreateBy{get;set;}
        public int RENTANOProjectCustomPropertyID { get; set; }   
        public string EncryptedCustomPropertyID { get; set; }
    }
}
