/*
 * Reply to creating a punch, returning the PunchID through an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetCreatePunchResponse : ResponseBase
    {
        public int PunchID
        {
            get;
            internal set;
        }

       
    }
}
