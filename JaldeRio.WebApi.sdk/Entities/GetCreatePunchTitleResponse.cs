/*
 * Reply returning a PunchTitleID, which can be set only within the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetCreatePunchTitleResponse : ResponseBase
    {
        public int PunchTitleID
        {
            get;
            internal set;
        }

       
    }
}
