using System;
using JaldeRio.WebApi.sdk.Entities;
namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Response class for annotation list
    /// </summary>
    [Serializable]
    public class AnnotationListResponse : ResponseBase
    {
        /// <summary>
        /// Gets the annotation list
        /// </summary>
        public DocumentAnnotation[] Annotations {get; internal set;}

        /// <summary>
        /// Gets the Pagerange
        /// </summary>
        public PageRange PageRange {get;internal set;}
 
    }
}
