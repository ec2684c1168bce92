/*
 * Holds the addresses of the SDK's remote services. Five properties join a base address, fixed
 * when the object is made, with a relative part set later inside the assembly. The other
 * properties return their stored value unchanged, so those values must be complete addresses. Only
 * code in the same assembly can create the object or set most values.
 */
using System;

namespace JaldeRio.WebApi.sdk
{
    public class HostMap
    {
        /// <summary>
        /// Set once by the constructor and placed in front of the relative parts read by
        /// ServiceUri, SelviVanApiUri, UploadUri, AutoLoginUri and AutoVueUri.
        /// </summary>
        private readonly string baseUri;
        private string serviceUri;
        private string selviVanApiUri;
        private string uploadUri;
        private string autoLoginUri;
        private string autoVueUri;
        private string skysiteInfoLinkApiIUri;
        private string _workflowUri;
        private string openSourceUri;
        private string _WOPIHostServiceURI;
        private String _UploadServiceURI;
        private string _webLogUri;
    /// <summary>
    /// Returned exactly as stored; its setter is public, so code outside the assembly can replace
    /// it.
    /// </summary>
    public String WOPIHostServiceURI
        {
            get
            {
                return _WOPIHostServiceURI;
            }
            set
            {
                _WOPIHostServiceURI = value;
            }
        }
        public String UploadServiceURI
        {
            get
            {
                return _UploadServiceURI;
            }
            set
            {
                _UploadServiceURI = value;
            }
        }

        /// <summary>
        /// Stores only the base address; every other field stays null until it is set.
        /// </summary>
        internal HostMap(string baseUri)
        {
            this.baseUri = baseUri;
        }


        public string WorkflowUri
        {
            get { return _workflowUri; }
            internal set { _workflowUri = value; }
        }

        /// <summary>
        /// The result is built on each read, so changing the relative part takes effect at once.
        /// With base "a/" and part "b" it returns "a/b". If the part is unset, C# treats the null
        /// as empty, so the base alone comes back.
        /// </summary>
        public string ServiceUri
        {
            get
            {
                return baseUri + serviceUri;
            }
            internal set
            {
                serviceUri = value;
            }
        }

        public string SelviVanApiUri
        {
            get
            {
                return baseUri + selviVanApiUri;
            }
            internal set
            {
                selviVanApiUri = value;
            }
        }

        public string UploadUri
        {
            get
            {
                return baseUri + uploadUri;
            }
            internal set
            {
                uploadUri = value;
            }
        }

        public string AutoLoginUri
        {
            get
            {
                return baseUri + autoLoginUri;
            }
            internal set
            {
                autoLoginUri = value;
            }
        }

        public string AutoVueUri
        {
            get
            {
                return baseUri + autoVueUri;
            }
            internal set
            {
                autoVueUri = value;
            }
        }

        /// <summary>
        /// Unlike the five joined properties, this returns the stored value with no base address in
        /// front.
        /// </summary>
        public string SkysiteInfoLinkApiUri
        {
            get { return skysiteInfoLinkApiIUri; }
            internal set { skysiteInfoLinkApiIUri = value; }
        }

        public string OpenSourceUri
        {
            get { return openSourceUri;}
            set { openSourceUri = value; }
        }

        public string WebLogUri
        {
            get { return _webLogUri; }
            set { _webLogUri = value; }
        }
    }
}
