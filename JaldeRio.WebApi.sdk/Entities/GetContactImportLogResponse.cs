/*
 * Reply returning the importLogId of a contact import log.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetContactImportLogResponse : ResponseBase
    {
        public int importLogId { get; set; }
    }
}
