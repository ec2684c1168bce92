/*
 * Reply listing FolderTree entries, assignable only from the SDK's own assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class CreateFolderTreeResponse : ResponseBase
    {
        public FolderTree[] FolderTree { get; internal set; }
    }
}
