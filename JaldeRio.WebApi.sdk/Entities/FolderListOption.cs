/*
 * Selects listing root folders at zero or child folders at one.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum FolderListOption
    {
        RootFolderList = 0,
        ChildFolderList = 1
    }
}
