using System.Collections.Generic;

namespace CustomWorkflow.Models
{
    /// <summary>
    /// What a workflow call hands on to the service it invokes: the client's identifier and headers.
    /// </summary>
    public class ClientInvokeData
    {
        public string ClientIdentifier { get; set; }

        /// <summary>
        /// A list of pairs rather than a dictionary, so a header name may repeat and the order of
        /// the headers is kept.
        /// </summary>
        public List<KeyValuePair<string, string>> ClientInvokeHeader { get; set; }
    }

    /// <summary>
    /// The workflow designer's data for a workflow type.
    /// </summary>
    public class WorkflowData
    {
    }
}
