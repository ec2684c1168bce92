/*
 * Carries a list of SubmittalWorkflow objects, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetSubmittalWorkflowsResponse : ResponseBase
    {

        /// <summary>
        /// Creating the list here makes a fresh response hold zero workflows instead of null.
        /// </summary>
        public GetSubmittalWorkflowsResponse()
        {
            this.ObjSubmittalWorkflows = new List<SubmittalWorkflow>();
        }

        public List<SubmittalWorkflow> ObjSubmittalWorkflows { get; set; }
    }
}
