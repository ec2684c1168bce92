/*
 * Holds the sign-in request URL and the SAML response URL from an SSO client details response as
 * read-only strings.
 */
using JaldeRio.WebApi.sdk.Entities;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class SSOClientInfo : ISSOClientInfo
    {
        internal SSOClientInfo(SSOClientDetailsResponse ssoClientDetailsResponse)
        {
            // A null response is accepted and leaves both URLs null, so callers must check them
            // before using them.
            if (ssoClientDetailsResponse != null)
            {
                this.SigninRequestURL = ssoClientDetailsResponse.SigninRequestURL;
                this.SamlResponseURL = ssoClientDetailsResponse.SamlResponseURL;
            }
        }

        public string SigninRequestURL
        {
            get;
            private set;
        }

        public string SamlResponseURL
        {
            get;
            private set;
        }
    }
}
