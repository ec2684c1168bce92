/*
 * Carries the object, project, user, status and recipient data that tie an object to an
 * RFIDetailID.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PunchRFi
    {
        public int ObjectID { get; set; }
        public int ObjectType { get; set; }
        public string EncryptedObjectID { get; set; }
        public int PINProjectID { get; set; }
        public int PWUserID { get; set; }
        public int PunchRFICreatedBy { get; set; }
        public int PunchStatus { get; set; }
        /// <summary>
        /// Recipients held as a single string, not a list.
        /// </summary>
        public string PunchCCRecipientList { get; set; }
        public int RFIDetailID { get; set; }
        public int punchassigneePWUserID { get; set; }
        public int RFISubject { get; set; }
    }
}
