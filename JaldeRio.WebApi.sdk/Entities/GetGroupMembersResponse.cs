/*
 * A page of group members, typed as the nested ContactGroup.GroupMemberInfo, with its PageRange.
 * Both have internal setters.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetGroupMembersResponse : ResponseBase
    {
        public ContactGroup.GroupMemberInfo[] GroupMemberDetails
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
