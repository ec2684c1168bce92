/*
 * A single object link reply with an internal setter, plus a list variant with a public setter
 * that is not marked Serializable.
 */
using System.Collections.Generic;
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetRENTANOObjectLinkResponse : ResponseBase
    {
        public RENTANOObjectLink rentanoObjectLink
        {
            get;
            internal set;
        }

       
    }

    public class GetRENTANOObjectLinkListResponse : ResponseBase
    {
        public List<RENTANOObjectLink> rentanoObjectLinkList { get; set; }
    }
}
