/*
 * Wraps a workflow web service. Each public method packs its arguments into a string dictionary of
 * form parameters and adds a ClientIdentifier header carrying the identifier given at
 * construction. It then POSTs to a path under the WorkflowService address read from app settings
 * and turns the reply text into a typed response or a bool. Every call sits in a try/catch that
 * logs the exception through LogManager and returns a Failed response or false, so callers see
 * failure in the returned value rather than as an exception.
 */
using CustomWorkflow.Models;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Interfaces;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;

namespace JaldeRio.WebApi.sdk.Business
{
    /// <summary>
    /// Holds no per-call state beyond the base address and client identifier fixed in the
    /// constructor, so one instance can be reused for repeated calls.
    /// </summary>
    public class WorkflowWebApi : IWorkflowWebApi
    {
        #region PRIVATE VARIABLE
        /// <summary>
        /// Base address of the workflow service; each method appends a path such as
        /// /GetData/GetWorkflows to it by plain string concatenation.
        /// </summary>
        string _targetUri = string.Empty;
        /// <summary>
        /// Sent with every request as the ClientIdentifier header.
        /// </summary>
        string _appIdentifier = string.Empty;

        #endregion

        #region PRIVATE FIELDS
        const string GetWorkflowsResource = "/GetData";
        const string GetWorkflowClientResource = "/Workflow";
        #endregion

        #region CONSTRUCTOR
        public WorkflowWebApi(string appIdentifier)
        {
            // ConfigurationManager.AppSettings returns null for a missing key, so without a
            // WorkflowService entry this ToString call throws NullReferenceException and no
            // instance is created.
            _targetUri = ConfigurationManager.AppSettings["WorkflowService"].ToString();
            _appIdentifier = appIdentifier;
        }
        #endregion

        #region IWorkflowWebApi INTERFACE IMPLEMENTATION

        /// <summary>
        /// Returns the workflows of the given type. accountId, projectId and userId are sent under
        /// the keys key1, key2 and key3, and the bool flag is sent in its ToString form, True or
        /// False.
        /// </summary>
        public WorkflowResponse GetAllWorkflows(int workflowType,string accountId = null, string projectId = null, string userId = null ,bool onlySampleTemplates = false)
        {
            WorkflowResponse response = null;
            string error;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            try
            {
                parameters.Add("workflowType", workflowType.ToString());
                // A null optional id is still added, because Dictionary accepts null values; the
                // key stays in the dictionary and how it goes out is left to HttpHelper.
                parameters.Add("key1", accountId);
                parameters.Add("key2", projectId);
                parameters.Add("key3", userId);
                parameters.Add("onlySampleTemplates", onlySampleTemplates.ToString());
                headers.Add("ClientIdentifier", _appIdentifier);

                // Success here means only that no step threw: the response is disposed by the
                // using block after its text is read and parsed as a JSON array of WorkflowInfo.
                using (HttpWebResponse httpResponse = new HttpHelper(3, "")
                                  .InvokeServiceWorkflow(_targetUri + "/GetData/GetWorkflows", "POST", null, parameters, headers, out error, 2))
                {
                    var jsonResponse = HttpHelper.GetText(httpResponse);
                    List<WorkflowInfo> workflows = JsonConvert.DeserializeObject<List<WorkflowInfo>>(jsonResponse);
                    response = new WorkflowResponse
                    {
                        Workflows = workflows,
                        Status = ResponseStatus.Successful
                    };
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a throw from HttpHelper or malformed JSON, is logged with
                // the full exception text and turned into a Failed response with null Workflows.
                LogManager.Trace("WorkflowWebApi.GetAllWorkflows", TraceCategoryType.Error, new[] { ex.ToString() });
                response = new WorkflowResponse
                {
                    Workflows = null,
                    Status = ResponseStatus.Failed
                };
            }

            return response;
        }

        /// <summary>
        /// Asks the service to copy workflow workflowIdToDuplicate under a new name and
        /// description. The reply is a single WorkflowInfo, wrapped in a one-item list so callers
        /// read it through the same Workflows property as GetAllWorkflows.
        /// </summary>
        public WorkflowResponse DuplicateWorkflow(string newWorkflowName, string newWorkflowDescription, int workflowIdToDuplicate, string accountId = null, string projectId = null, string userId = null, bool isTemplate = false)
        {
            WorkflowResponse response = null;
            string error;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            try
            {               parameters.Add("newWorkflowName", newWorkflowName);
                parameters.Add("newWorkflowDescription", newWorkflowDescription);
                parameters.Add("workflowIdToDuplicate", workflowIdToDuplicate.ToString());
                parameters.Add("key1", accountId);
                parameters.Add("key2", projectId);
                parameters.Add("key3", userId);
                parameters.Add("isTemplate", isTemplate.ToString());
                headers.Add("ClientIdentifier", _appIdentifier);

                using (HttpWebResponse httpResponse = new HttpHelper(3, "")
                                  .InvokeServiceWorkflow(_targetUri + "/GetData/DuplicateWorkflow", "POST", null, parameters, headers, out error, 2))
                {
                    var jsonResponse = HttpHelper.GetText(httpResponse);
                    WorkflowInfo workflow = JsonConvert.DeserializeObject<WorkflowInfo>(jsonResponse);
                    response = new WorkflowResponse();
                    // A null deserialization result leaves Workflows null while Status is still
                    // Successful.
                    if (workflow != null)
                    {
                        response.Workflows = new List<WorkflowInfo>();
                        response.Workflows.Add(workflow);
                    }
                    response.Status = ResponseStatus.Successful;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("WorkflowWebApi.GetAllWorkflows", TraceCategoryType.Error, new[] { ex.ToString() });
                response = new WorkflowResponse
                {
                    Workflows = null,
                    Status = ResponseStatus.Failed
                };
            }

            return response;
        }

        /// <summary>
        /// Fetches the creator and approver data of one workflow. The exclude list is joined with
        /// commas, so [2, 5] is sent as "2,5" and an empty list as an empty string. A null list
        /// makes Select throw, which lands in the catch and yields a Failed response.
        /// </summary>
        public WorkflowCreatorApproversResponse GetAllWorkflowCreatorApprovers(int workflowId, int flowByAction, int revflowByAction, List<int> exclude)
        {
            WorkflowCreatorApproversResponse response = null;
            string error;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            try
            {
                parameters.Add("workflowID", workflowId.ToString());
                parameters.Add("flowBy", flowByAction.ToString());
                parameters.Add("revflowBy", revflowByAction.ToString());
                parameters.Add("exlcudeNodeTypes", String.Join(",", exclude.Select(n => n.ToString()).ToArray()));
                headers.Add("ClientIdentifier", _appIdentifier);

                using (HttpWebResponse httpResponse = new HttpHelper(3, "")
                                  .InvokeServiceWorkflow(_targetUri + "/GetData/GetWorkflowDataRequirement", "POST", null, parameters, headers, out error, 2))
                {
                    var jsonResponse = HttpHelper.GetText(httpResponse);
                    List<SubmittalWorkflowCreatorApprovers> workflowCreatorApprovers = JsonConvert.DeserializeObject<List<SubmittalWorkflowCreatorApprovers>>(jsonResponse);
                    response = new WorkflowCreatorApproversResponse()
                    {
                        WorkflowCreatorApprovers = workflowCreatorApprovers,
                        Status = ResponseStatus.Successful
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("WorkflowWebApi.GetAllWorkflowCreatorApprovers", TraceCategoryType.Error, new[] { ex.ToString() });
                response = new WorkflowCreatorApproversResponse()
                {
                    WorkflowCreatorApprovers = null,
                    Status = ResponseStatus.Failed
                };
            }

            return response;
        }

        /// <summary>
        /// Deletes one workflow by id and reports the service's answer as a bool.
        /// </summary>
        public bool DeleteWorkflow(int workflowId)
        {
            bool bSuccess = false;
            string error;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            try
            {
                parameters.Add("workflowId", workflowId.ToString());
                headers.Add("ClientIdentifier", _appIdentifier);
                using (HttpWebResponse response = new HttpHelper(3, "")
                                    .InvokeServiceWorkflow(_targetUri + "/GetData/DeleteWorkflowById", "POST", null, parameters, headers, out error, 2))
                {
                    string jsonResult = HttpHelper.GetText(response);
                    // Convert.ToBoolean accepts only True or False text, ignoring case and
                    // surrounding whitespace. Any other reply throws FormatException, which the
                    // catch turns into false, and a null string yields false.
                    bSuccess = Convert.ToBoolean(jsonResult);
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("WorkflowWebApi.DeleteWorkflow", TraceCategoryType.Error, new[] { ex.ToString() });
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Maps a client-side object id to a workflow of the given type on the service; the reply
        /// is parsed into a bool the same way as in DeleteWorkflow.
        /// </summary>
        public bool SendWorkflowClientObjectID(string clientObjectID, int workflowType, int workflowID)
        {
            bool bSuccess = false;
            string error;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            try
            {
                // A null clientObjectID throws NullReferenceException here, so the method logs and
                // returns false without calling the service.
                parameters.Add("clientObjectID", clientObjectID.ToString());
                parameters.Add("workflowType", workflowType.ToString());
                parameters.Add("workflowID", workflowID.ToString());
                headers.Add("ClientIdentifier", _appIdentifier);
                using (HttpWebResponse response = new HttpHelper(3, "")
                                    .InvokeServiceWorkflow(_targetUri + "/GetData/SetWorkflowClientObjectMap", "POST", null, parameters, headers, out error, 2))
                {
                    string jsonResult = HttpHelper.GetText(response);
                    bSuccess = Convert.ToBoolean(jsonResult);
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("WorkflowWebApi.SendWorkflowClientObjectID", TraceCategoryType.Error, new[] { ex.ToString() });
                bSuccess = false;
            }

            return bSuccess;
        }
        #endregion
    }
}
