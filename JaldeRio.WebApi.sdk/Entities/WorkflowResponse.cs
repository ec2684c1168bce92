/*
 * Response wrappers that add a list of workflows, or of submittal workflow creators and approvers,
 * to the status inherited from ResponseBase.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class WorkflowInfo
    {
    }

    public class WorkflowResponse : ResponseBase
    {
        public List<WorkflowInfo> Workflows { get; set; }
    }

    public class WorkflowCreatorApproversResponse : ResponseBase
    {
        public List<SubmittalWorkflowCreatorApprovers> WorkflowCreatorApprovers { get; set; }
    }
}
