using System;
using System.Windows.Forms;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// Single sign-on: shows the identity provider's sign-in page; when the provider posts its SAML
    /// response to the service's SAML address, the response is kept (SAMLValue) and the form closes.
    /// </summary>
    public class IDPWindow : Form
    {
        private readonly WebBrowser browser;
        private readonly Uri samlResponseUri;

        public IDPWindow(string signinRequestUrl, string samlResponseUrl, UriKind uriKind)
        {
            Text = "Sign in";
            Width = 800;
            Height = 640;
            // The same uriKind applies to both addresses.
            samlResponseUri = new Uri(samlResponseUrl, uriKind);

            browser = new WebBrowser();
            browser.Dock = DockStyle.Fill;
            browser.ScriptErrorsSuppressed = true;
            browser.Navigating += onNavigating;
            Controls.Add(browser);
            browser.Navigate(new Uri(signinRequestUrl, uriKind));
        }

        /// <summary>
        /// True once the identity provider has answered with a SAML response.
        /// </summary>
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// The SAML response (base64) that the identity provider posted.
        /// </summary>
        public string SAMLValue { get; private set; }

        private void onNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // This is a case-insensitive prefix match, so a query or subpath after the SAML
            // address still counts. Every other navigation goes ahead.
            if (e.Url == null || !e.Url.ToString().StartsWith(samlResponseUri.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // the provider's page posts a form with the SAMLResponse field to the service's address
            HtmlElement response = browser.Document == null ? null : browser.Document.All["SAMLResponse"];
            // Navigating fires before the page changes, so the document is still the provider's
            // page that holds the posted field. An empty value leaves IsAuthenticated false.
            if (response != null)
            {
                SAMLValue = response.GetAttribute("value");
                IsAuthenticated = !string.IsNullOrEmpty(SAMLValue);
            }

            // The navigation is cancelled and the form closes even when no SAMLResponse field was
            // found.
            e.Cancel = true;
            Close();
        }
    }
}
