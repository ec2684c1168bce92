using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Defines the Viewer Data - APi Calls from PWC viewer , During Pin
    /// </summary>
    [Serializable]
    public class ViewerData
    {
        /// <summary>
        /// Gets or sets Dictionary PWC viewer Params
        /// </summary>
        public Dictionary<string, string> GetParam { get; set; }

        /// <summary>
        /// Gets or sets Dictionary PWC viewer Header Params
        /// </summary>
        public Dictionary<string, string> HeaderParam { get; set; }


        /// <summary>
        /// Gets or sets the APIName From viewer
        /// </summary>
        public string APIName { get; set; }

        /// <summary>
        /// Gets or sets the RequestType
        /// </summary>
        public string RequestType { get; set; }
        /// <summary>
        /// Gets or sets the JsonBody
        /// </summary>
        public string JsonBody { get; set; }
    }
}
