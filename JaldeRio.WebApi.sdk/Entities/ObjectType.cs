/*
 * Kind of object an operation targets, from Team to AccountManagement, with None at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum ObjectType
    {
        None = 0,
        Team = 1,
        TeamMember = 2,
        Folder = 3,
        File = 4,
        Cabinet = 5,
        Account = 6,
        User = 7,
        AccountManagement = 8
    }
}
