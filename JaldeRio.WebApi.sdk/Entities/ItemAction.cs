/*
 * Action on an item, pairing requested forms Add, Update and Remove with their past-tense results
 * Added, Updated and Removed.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum ItemAction
    {
        None = 0,
        Add = 1,
        Update = 2,
        Remove = 3,
        Added = 4,
        Updated = 5,
        Removed = 6,
        ActionFail = 7,
        NoAction = 8,
        DownloadNotification = 9
    }
}
