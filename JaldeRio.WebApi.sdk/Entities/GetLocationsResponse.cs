/*
 * Reply whose ResultSet is typed only as object, so callers must cast it.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetLocationsResponse : ResponseBase
    {
        public object ResultSet { get; internal set; }
    }
}
