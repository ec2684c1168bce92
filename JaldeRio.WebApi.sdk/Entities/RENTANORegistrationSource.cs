/*
 * How an account was registered, numbered one to nine; every Description repeats its member name
 * exactly, so the label and ToString give the same text. Any value outside one to nine, including
 * zero, the enum's default, names no member.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANORegistrationSource
    {
        [Description("GeneralRegistration")]
        GeneralRegistration=1,
        [Description("ShareRegistration")]
        ShareRegistration=2,
        [Description("CreatedByResellerSales")]
        CreatedByResellerSales = 3,
        [Description("CreatedByResellerOps")]
        CreatedByResellerOps = 4,
        [Description("CreatedBySkysiteMarketingWebsite")]
        CreatedBySkysiteMarketingWebsite = 5,
        [Description("CreatedByDevice")]
        CreatedByDevice = 6,
        [Description("Abacus")]
        Abacus = 7,
        [Description("CreatedByARCMarketingWebsite")]
        CreatedByARCMarketingWebsite = 8,
         [Description("CreatedByARCINMarketingWebsite")]
        CreatedByARCINMarketingWebsite = 9
        
    }
}
