/*
 * Reply to a folder creation, carrying the new FolderID, which has an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class CreateFolderResponse : ResponseBase
    {
        public int FolderID { get; internal set; }
    }
}
