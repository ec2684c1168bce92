/*
 * Response carrying a folder array plus its PageRange, both settable only inside this assembly.
 */
namespace PELDERIX.WebApi.sdk.Entities
{
    public class GetFolderListResponse : ResponseBase
    {
        public Folder[] folders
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
