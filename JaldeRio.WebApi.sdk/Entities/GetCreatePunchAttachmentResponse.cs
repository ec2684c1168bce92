/*
 * Reply to creating a punch attachment, returning its id through an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetCreatePunchAttachmentResponse : ResponseBase
    {
        public int PunchAttachmentID
        {
            get;
            internal set;
        }

       
    }
}
