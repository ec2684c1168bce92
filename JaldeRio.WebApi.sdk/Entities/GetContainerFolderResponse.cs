/*
 * Reply carrying a containing Folder, with a public setter unlike most replies.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    
    [System.Serializable]
    public class GetContainerFolderResponse : ResponseBase
    {
        public Folder ContainerFolder
        {
            get;
            set;
        }
    }
}
