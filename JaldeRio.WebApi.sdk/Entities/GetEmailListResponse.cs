/*
 * Reply exposing contact details as an IEnumerable, which has an internal setter.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetEmailListResponse : ResponseBase
    {
        public IEnumerable<ContactDetails> contactdetails
        {
            get;
            internal set;
        }
    }
}
