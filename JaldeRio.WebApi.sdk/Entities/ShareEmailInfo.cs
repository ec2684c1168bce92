/*
 * Holds an email address with its billing option, profile logo path and integer disabled flag.
 */
using JaldeRio.WebApi.sdk.Entities;
namespace JaldeRio.WebApi.sdk.Entities
{
  public class ShareEmailInfo
  {
    public string Email { get; set; }

    public BillingOption BillingOption { get; set; }

    public string ProfileLogoPath { get; set; }

    public int IsDisabled { get; set; }
  }
}
