/*
 * Reply carrying a ProjectCount object through an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetProjectCountResponse : ResponseBase
    {
        public ProjectCount objProjectCount
        {
            get;
            internal set;
        }
    }
}
