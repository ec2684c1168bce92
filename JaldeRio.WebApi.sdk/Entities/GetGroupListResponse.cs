/*
 * A page of ContactGroup.GroupInfo entries, a type nested in ContactGroup, with its PageRange.
 * Both are set only within the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetGroupListResponse : ResponseBase
    {
        public ContactGroup.GroupInfo[] Groupdetails
        {
            get;
            internal set;
        }

        public PageRange PageRange
        {
            get;
            internal set;
        }
    }
}
