/*
 * Whether a share applies at project level or at folder level.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum FolderShareLevel
    {
        ProjectLevel = 1,
        FolderLevel = 2
    }
}
