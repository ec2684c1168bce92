/*
 * Contact deletion reply that adds no members to ResponseBase.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class DeleteContactResponse : ResponseBase
    {
        
    }
}
