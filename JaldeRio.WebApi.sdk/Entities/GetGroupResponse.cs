/*
 * Reply carrying one ContactGroup.GroupInfo, assignable only within the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetGroupResponse : ResponseBase
    {
        public ContactGroup.GroupInfo Group
        {
            get;
            internal set;
        }
    }
}
