/*
 * Keeps the endpoint addresses of the web services. ServiceUri, UploadUri, AutoLoginUri and
 * AutoVueUri are stored as paths and read back prefixed with the base URI passed in. WorkflowUri,
 * SkysiteInfoLinkApiUri and OpenSourceUri are returned exactly as stored.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    public class NodeHostMap
    {
        string baseUri;
        string serviceUri;
        string uploadUri;
        string autoLoginUri;
		string autoVueUri;
        string skysiteInfoLinkApiIUri;
        string _workflowUri;
        string openSourceUri;
        /// <summary>
        /// Only code in this assembly can create an instance or set the paths, except
        /// OpenSourceUri, whose setter is public.
        /// </summary>
        internal NodeHostMap(string baseUri) 
        {
            this.baseUri = baseUri;
        }

        public string WorkflowUri
        {
            get
            {
                return _workflowUri;
            }
            internal set
            {
                _workflowUri = value;
            }
        }

        public string ServiceUri
        {
            get
            {
                // Prefixing is plain concatenation: base "A" and path "/B" read as "A/B". An unset
                // path reads as the base URI alone, since adding a null string yields the other
                // operand.
                return baseUri + serviceUri;
            }
            internal set
            {
                serviceUri = value;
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


        public string SkysiteInfoLinkApiUri
        {
            get
            {
                return skysiteInfoLinkApiIUri;
            }
            internal set
            {
                skysiteInfoLinkApiIUri = value;
            }
        }

        public string OpenSourceUri
        {
            get
            {
                return openSourceUri;
            }
            set
            {
                openSourceUri = value;
            }
        }
    }

}
