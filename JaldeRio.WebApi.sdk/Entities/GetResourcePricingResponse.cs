/*
 * Result carrying the ResourcePricing rows defined in SessionEntities, set only inside this
 * assembly.
 */
using System;
using System.Collections.Generic;


namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetResourcePricingResponse : ResponseBase
    {
        public List<ResourcePricing> resourcePricing { get; internal set; }
    }
}
