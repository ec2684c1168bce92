/*
 * Punch update reply: an int Success with an internal setter, and a public PunchResponseID.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class UpdatePunchResponse : ResponseBase
    {
        public int Success
        {
            get;
            internal set;
        }

        public int PunchResponseID { get; set; }
      }
}
