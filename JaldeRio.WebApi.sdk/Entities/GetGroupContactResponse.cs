/*
 * A page of GroupContact entries. The array has a public setter and the PageRange an internal one.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetGroupContactResponse : ResponseBase
    {
        public GroupContact[] GroupContacts { get; set; }

        public PageRange PageRange
        {
            get;
            internal set;
        }
    }
}
