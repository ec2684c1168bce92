/*
 * Declares the workflow client operations: listing workflows by numeric type with optional
 * account, project and user filters, reading creators and approvers, deleting a workflow, and
 * sending a client object id.
 */
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace JaldeRio.WebApi.sdk.Interfaces
{
    public interface IWorkflowWebApi
	{
		WorkflowResponse GetAllWorkflows(int workflowType, string accountId = null, string projectId = null, string userId = null, Boolean onlySampleTemplates = false);
		WorkflowCreatorApproversResponse GetAllWorkflowCreatorApprovers(int workflowId, int flowByAction, int revflowByAction, List<Int32> exclude);
		bool DeleteWorkflow(int workflowId);
		bool SendWorkflowClientObjectID(string clientObjectID, int workflowType, int workflowID);
	}
}
