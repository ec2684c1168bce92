/*
 * Copies the sign-in request URL and the SAML response URL from an SDK SSO client details
 * response.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using system = System;
using sdkentities = JaldeRio.WebApi.sdk.Entities;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class SSOClientInfo : ISSOClientInfo
	{
		public string SigninRequestURL { get; private set; }
		public string SamlResponseURL { get; private set; }

		internal SSOClientInfo(sdkentities.SSOClientDetailsResponse ssoClientDetailsResponse)
		{
			// A null response leaves both URLs null instead of throwing.
			if (ssoClientDetailsResponse != null)
			{
				SigninRequestURL = ssoClientDetailsResponse.SigninRequestURL;
				SamlResponseURL = ssoClientDetailsResponse.SamlResponseURL;
			}
		}
	}
}
