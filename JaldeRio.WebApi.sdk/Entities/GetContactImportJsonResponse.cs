/*
 * Reply carrying the progress state of a contact import.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetContactImportJsonResponse : ResponseBase
    {
        public ContactImportProgress contactimportprogress { get; set; }
    }
}
