/*
 * Names the kind of object an alert concerns, with None at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AlertObjectType
    {
        None = 0,
        File = 1,
        Folder = 2,
        Project = 3,
        Cabinet = 4,
        Account = 5,
    }
}
