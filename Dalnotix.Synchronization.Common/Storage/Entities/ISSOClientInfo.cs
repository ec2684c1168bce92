/*
 * Sign-in request URL and SAML response URL for single sign-on.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface ISSOClientInfo
  {
    string SigninRequestURL { get; }
    string SamlResponseURL { get; }
  }
}
