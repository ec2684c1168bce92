/*
 * Serializable billing and pricing classes with no members, and the responses that carry them.
 * Each response adds one payload to the status and error it inherits from ResponseBase.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class BillingDetails
    {
    }

    [Serializable]
    public class RENTANOBillingInfo
    {
    }

    [Serializable]
    public class RENTANOUserBillingInfo
    {
    }

    [Serializable]
    public class PreviousBillingOption
    {
    }

    [Serializable]
    public class PricingProduct
    {
    }

    [Serializable]
    public class PricingUserBreakup
    {
    }

    [Serializable]
    public class PackagePricingDetails
    {
    }

    [Serializable]
    public class ProductBillingHeader
    {
    }

    [Serializable]
    public class BusinessPackages
    {
    }

    [Serializable]
    public class AcceptedSharedProjBilling
    {
    }

    public class PricingUserBreakupResponse : ResponseBase
    {
        public PricingUserBreakup PricingUserBreakup { get; set; }
    }

    public class PricingDetailsResponse : ResponseBase
    {
        public PackagePricingDetails PackagePricingDetails { get; set; }
    }

    public class PricingBillingHeaderResponse : ResponseBase
    {
        /// <summary>
        /// Nothing initializes this list, so it stays null until set; ProductDetails below behaves
        /// the same.
        /// </summary>
        public List<ProductBillingHeader> listBillingHeader { get; set; }
    }

    public class ProductDetailsResponse : ResponseBase
    {
        public List<BusinessPackages> ProductDetails { get; set; }
    }

    /// <summary>
    /// Carries only the status and error inherited from ResponseBase.
    /// </summary>
    public class CreatePricingProductResponse : ResponseBase
    {
    }

    /// <summary>
    /// Carries a single AcceptedSharedProjBilling, while AcceptedSharedProjBillingResponse below
    /// carries a list of them.
    /// </summary>
    public class TotalAcceptedSharedProjBillingResponse : ResponseBase
    {
        public AcceptedSharedProjBilling AcceptedSharedProjBilling { get; set; }
    }

    public class AcceptedSharedProjBillingResponse : ResponseBase
    {
        public List<AcceptedSharedProjBilling> AcceptedSharedProjBillings { get; set; }
    }
}
