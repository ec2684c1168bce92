/*
 * Two punch replies: one carrying a single PunchComment and one carrying a PunchTrack array. Each
 * member is assignable only from inside the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetPunchCommentResponse : ResponseBase
    {
        public PunchComment PunchComment
        {
            get;
            internal set;
        }

       

		

	  }

    [System.Serializable]
    public class GetPunchTrackResponse : ResponseBase
    {
        public PunchTrack[] PunchTrackList
        {
            get;
            internal set;
        }


    }
}
