/*
 * Reply carrying a merge annotation entity, with a public setter unlike most replies.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class CreateMergeAnnotationResponse : ResponseBase
    {
        public MergeAnnotationEntity MergeEntity { get; set; }
    }
}
