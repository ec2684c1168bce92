/*
 * Wraps submittal operations behind one node class, mostly by creating a new SubmittalWebApi(0) in
 * the shared objSubmittalWebApi field and passing the arguments through unchanged. Two members do
 * not delegate: they call the collaboration service directly through HttpHelper.InvokeService and
 * read the response body themselves. The methods handle failure in three ways. Some log the
 * exception and return a Failed response that carries it in Error, some log and return null or an
 * empty list, and the int and bool methods log and rethrow. Most methods run InvokeDisposer in a
 * finally block, so it runs after both successful and failed calls.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using JaldeRio.WebApi.sdk.Entities;
using ExternalParty.Entities;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json.Linq;
using Mirrorplus.FrameWork.LogManagement;

using CustomWorkflow.Models;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {

        #region Workflow Designer

        /// <summary>
        /// Posts workflowType as a form parameter to /Workflow/GetWorkflowDesignerData on the
        /// collaboration API and deserializes the response body into WorkflowData. Any exception,
        /// whether from the request, reading the body or JSON parsing, is logged and turned into a
        /// null return, so callers must check for null. This method does not touch
        /// objSubmittalWebApi or call InvokeDisposer.
        /// </summary>
        public WorkflowData GetWorkflowDesignerData(int workflowType)
        {
            string requestString = string.Empty;
            Dictionary<string, string> postParameters = new Dictionary<string, string>();
            try
            {
                // The type is sent as its decimal string, so workflowType 5 becomes the parameter
                // value "5".
                postParameters.Add("workflowType", workflowType.ToString());
                // The using block disposes the HttpWebResponse once the body has been read,
                // including when deserialization throws partway through.
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").InvokeService("/Workflow/GetWorkflowDesignerData", "POST", null, postParameters, null, out requestString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // A body that is not valid JSON for WorkflowData makes DeserializeObject
                    // throw, and the catch below then returns null.
                    return JsonConvert.DeserializeObject<WorkflowData>(HttpHelper.GetText(httpResponse));
                };

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsValidUserForProject", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return null;
            }
        }

        #endregion


        #region JaldeRioWebApiNode Members

        /// <summary>
        /// Delegates creation to a new SubmittalWebApi. A failure is reported as a
        /// CreateSubmittalResponse with Status Failed and the exception in Error, and is not thrown
        /// to the caller.
        /// </summary>
        public Entities.CreateSubmittalResponse CreateSubmittal(Entities.SubmittalCreation item)
        {
            try
            {
                // The field is overwritten on every call, so it only ever holds the instance made
                // by the most recent call on this node.
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittal(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittal", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new CreateSubmittalResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // The finally block runs after the return value has been computed, on success and
                // on failure alike, so InvokeDisposer runs for every call.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the workflow creator and approver list for a workflow within a project and
        /// account. Errors are logged and never thrown.
        /// </summary>
        public List<Entities.SubmittalWorkflowCreatorApprovers> GetWorkflowCompanies(int workflowId, int PINProjectID, int PWAccountID)
        {
            // The list is created empty up front. If the remote call throws, the assignment below
            // never happens and the caller gets this empty list with Count 0, not null.
            List<Entities.SubmittalWorkflowCreatorApprovers> objSubmittalWorkflow = new List<Entities.SubmittalWorkflowCreatorApprovers>();
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                objSubmittalWorkflow = objSubmittalWebApi.GetWorkflowCompanies(workflowId, PINProjectID, PWAccountID);
                return objSubmittalWorkflow;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetWorkflowCompanyes", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return objSubmittalWorkflow;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards the submittal to SubmittalWebApi for number validation. Any exception becomes a
        /// Failed response with the exception in Error.
        /// </summary>
        public ValidateSubmittalNumberResponse ValidateSubmittalNumber(Entities.SubmittalEntity item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.ValidateSubmittalNumber(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ValidateSubmittalNumber", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new ValidateSubmittalNumberResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Builds its own UpdateSubmittalResponse from the lower-level SubmittalUpdateResponse. The
        /// project id comes from the _pinprojectid field and not from a parameter or the item, so
        /// that field must already hold the intended project before this is called.
        /// </summary>
        public UpdateSubmittalResponse UpdateSubmittalEx(Entities.SubmittalEntity item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                SubmittalUpdateResponse UpdateResult = objSubmittalWebApi.UpdateSubmittalEx(_pinprojectid, item);

                // Status is derived from the Success count: 1 or 3 gives Successful, while 0 or
                // any negative value gives Failed. AlreadyExistCCUsers is passed through as
                // returned.
                return new UpdateSubmittalResponse
                {
                    Status = ((UpdateResult.Success > 0) ? ResponseStatus.Successful : ResponseStatus.Failed),
                    AlreadyExistCCUsers = UpdateResult.AlreadyExistCCUsers,
                    Error = null
                };

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSubmittalEx", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new UpdateSubmittalResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        

        /// <summary>
        /// Returns the int produced by SubmittalWebApi unchanged. Unlike the response-returning
        /// methods, a failure here is logged and then rethrown, so callers must catch exceptions
        /// themselves.
        /// </summary>
        public int CreateSubmittalComment(int PINProjectID, Entities.SubmittalComment item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittalComment(PINProjectID, item);

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalComment", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                // Rethrows after tracing. The finally block still runs InvokeDisposer before the
                // exception leaves the method.
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Same rethrowing pattern as CreateSubmittalComment: the returned int is passed through
        /// and exceptions are logged and propagate.
        /// </summary>
        public int CreateSubmittalTrack(int PINProjectID, Entities.SubmittalTrack item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittalTrack(PINProjectID, item);

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalTrack", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Passes through the bool from SubmittalWebApi.AddComment. A false result means the lower
        /// layer reported failure without throwing, while exceptions are logged and rethrown.
        /// </summary>
        public bool AddComment(int PINProjectId, Entities.SubmittalTrack submittalTrack)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.AddComment(PINProjectId, submittalTrack);

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.AddComment", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Creates a single attachment record and returns the lower layer's int unchanged. Errors
        /// are logged and rethrown.
        /// </summary>
        public int CreateSubmittalAttachment(Entities.SubmittalAttachment attachment)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittalAttachment(attachment);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalAttachment", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Pure pass-through of the latest set number for a submittal in a project. There is no
        /// fallback value, because failures propagate as exceptions after logging.
        /// </summary>
        public int GetLatestSetNoBySubmittalId(int pinProjectId,int submittalId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetLatestSetNoBySubmittalId(pinProjectId,submittalId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestSetNoBySubmittalId", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Like GetLatestSetNoBySubmittalId, but asks SubmittalWebApi for the set number from the
        /// attachment-merge data. Errors are logged and rethrown.
        /// </summary>
        public int GetLatestSetNoFromAttachmentMergeBySubmittalId(int pinProjectId, int submittalId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetLatestSetNoFromAttachmentMergeBySubmittalId(pinProjectId, submittalId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestSetNoFromAttachmentMergeBySubmittalId", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the latest ordinal number reported by SubmittalWebApi for the submittal.
        /// Exceptions are logged and rethrown.
        /// </summary>
        public int GetLatestOrdinalNumberBySubmittalId(int PINProjectId, int SubmittalId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetLatestOrdinalNumberBySubmittalId(PINProjectId, SubmittalId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestOrdinalNumberBySubmittalId", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

       

        /// <summary>
        /// Sends the whole attachment list to SubmittalWebApi in one call and returns its int
        /// result. Exceptions are logged and rethrown.
        /// </summary>
        public int CreateSubmittalAttachmentMultiple(IList<Entities.SubmittalAttachment> attachments)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittalAttachmentMultiple(attachments);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalAttachmentMultiple", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Adds a recipient to a submittal in the given project and returns the lower layer's int.
        /// Errors are logged and rethrown.
        /// </summary>
        public int CreateSubmittalRecipient(int PINProjectID, Entities.SubmittalRecipient item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittalRecipient(PINProjectID, item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalRecipient", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Turns the bool from SubmittalWebApi.ReassignSubmittal into a CreateSubmittalResponse
        /// that echoes the submittalID passed in, so true gives Successful and false gives Failed.
        /// This method has no finally block, so InvokeDisposer is not called after it.
        /// </summary>
        public CreateSubmittalResponse ReassignSubmittal(int pinProjectId, int submittalID, int userId, SubmittalRecipient item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                bool result = objSubmittalWebApi.ReassignSubmittal(pinProjectId,submittalID,userId, item); 

                return new CreateSubmittalResponse
                {
                    Error = null,
                    Status = result ? ResponseStatus.Successful : ResponseStatus.Failed,                   
                    SubmittalID = submittalID
                };
                
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ReassignSubmittal", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });

                // On an exception the response still has Error set to null. Callers can only
                // detect the failure through Status Failed, because the exception itself is only
                // written to the trace log.
                return new CreateSubmittalResponse
                {
                    Error = null,
                    Status = ResponseStatus.Failed,
                    SubmittalID = submittalID
                }; 
            }            
        }

        /// <summary>
        /// Same shape as ReassignSubmittal. The forward result maps to Successful or Failed,
        /// submittalID is echoed back, and InvokeDisposer is not called because there is no finally
        /// block.
        /// </summary>
        public CreateSubmittalResponse ForwardSubmittal(int pinProjectId, int submittalID, int userId, Entities.SubmittalEntity item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                bool result = objSubmittalWebApi.ForwardSubmittal(pinProjectId, submittalID, userId, item);
                
                return new CreateSubmittalResponse
                {
                    Error = null,
                    Status = result ? ResponseStatus.Successful : ResponseStatus.Failed,
                    SubmittalID = submittalID
                };

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ReassignSubmittal", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });

                // As in ReassignSubmittal, an exception yields Status Failed with Error null, and
                // the exception text is only in the trace.
                return new CreateSubmittalResponse
                {
                    Error = null,
                    Status = ResponseStatus.Failed,
                    SubmittalID = submittalID
                };
            } 
        }

        /// <summary>
        /// Returns the int from SubmittalWebApi.UpdateSubmittal and takes the project id as an
        /// explicit argument, unlike UpdateSubmittalEx. Exceptions are logged and rethrown.
        /// </summary>
        public int UpdateSubmittal(int PINProjectID, Entities.SubmittalEntity item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.UpdateSubmittal(PINProjectID, item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSubmittal", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Paging values are nullable and are forwarded unchanged along with the sort, criteria and
        /// filter values. Omitted optional arguments arrive as empty strings or 0.
        /// </summary>
        public Entities.GetSubmittalListResponse GetSubmittalList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", 
            string SortOrder = "", int criteria = 0, string FilterBy = "")
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                // The final argument is always string.Empty, so this method never passes a value
                // of its own in that position.
                return objSubmittalWebApi.GetSubmittalList(PWAccountID, pinProjectId, pageNo, pageSize, SortBy, SortOrder, criteria, FilterBy,string.Empty);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalList", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                // On failure the caller gets a GetSubmittalListResponse with Status Failed and the
                // exception in Error, instead of an exception.
                return new GetSubmittalListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards the account, project, submittal and nullable paging values to SubmittalWebApi.
        /// Failure becomes a Failed history response carrying the exception.
        /// </summary>
        public Entities.GetSubmittalHistoryListResponse GetSubmittalHistory(int PWAccountID, int pinProjectId, int SubmittalID,int? PageNo, int? PageSize)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalHistory(PWAccountID, pinProjectId, SubmittalID, PageNo,PageSize);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalHistory", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new GetSubmittalHistoryListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        //Begin Export Submittal
        public ExportProjectResponse ExportErroneousSubmittalList(int PWAccountID, int pinProjectId, string ProperFilename, string JsonPath)
        {
            // Passes the file name and JSON path straight through for the erroneous-submittal
            // export. Any exception becomes an ExportProjectResponse with Status Failed and the
            // exception in Error.
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.ExportErroneousSubmittalList(PWAccountID, pinProjectId, ProperFilename, JsonPath);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportErroneousSubmittalList", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new ExportProjectResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Takes the same paging, sort and filter parameters as GetSubmittalList, plus
        /// CustomFilterBy, which is forwarded as given instead of being fixed to string.Empty.
        /// </summary>
        public ExportProjectResponse ExportSubmittalList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0, string FilterBy = "", string CustomFilterBy = "")
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.ExportSubmittalList(PWAccountID, pinProjectId, pageNo, pageSize, SortBy, SortOrder, criteria, FilterBy, CustomFilterBy);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportSubmittalList", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new ExportProjectResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// SetNo defaults to 0 when the caller omits it, and that 0 is forwarded unchanged to
        /// SubmittalWebApi.ExportSubmittalDocById.
        /// </summary>
        public ExportProjectResponse ExportSubmittalDocById(int PWAccountID, int pinProjectId, int SubmittalId, int SetNo = 0)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.ExportSubmittalDocById(PWAccountID, pinProjectId, SubmittalId, SetNo);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportSubmittalDoc", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new ExportProjectResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        //End Export Submittal

        public List<SubmittalType> GetSubmittalType(int PWAccountID, int pinProjectId)
        {
            // Returns the submittal types for the account and project. On an exception it returns
            // a new empty list, so callers can iterate the result without a null check.
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalType(PWAccountID, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalType", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new List<SubmittalType>();
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches one submittal entity. Any exception is logged and null is returned, so a null
        /// result covers both a missing record and a failed call as far as this method shows.
        /// </summary>
        public SubmittalEntity GetSubmittalBySubmittalId(int pwAccountId, int pinProjectId, int submittalId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalBySubmittalId(pwAccountId, pinProjectId, submittalId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalBySubmittalId", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Wraps the approver list in a response marked Successful whenever SubmittalWebApi returns
        /// without throwing, whatever the list contains.
        /// </summary>
        public GetSubmittalApproverListResponse GetSubmittalApproversBySubmittalId(int pinProjectId, int submittalId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                List<SubmittalWorkflowCreatorApprovers> submittalApproverList = objSubmittalWebApi.GetSubmittalApproversBySubmittalId(pinProjectId, submittalId);
                return new GetSubmittalApproverListResponse
                {
                    Status = ResponseStatus.Successful,
                    SubmittalApproverList = submittalApproverList,
                    Error = null
                };
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalApproversBySubmittalId", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                // On failure the list is explicitly null and the exception is carried in Error.
                return new GetSubmittalApproverListResponse
                {
                    Status = ResponseStatus.Failed,
                    SubmittalApproverList = null,
                    Error = ex
                }; ;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// CompanyName defaults to an empty string and is forwarded as-is. A failed call is logged
        /// and returns null, not an empty list.
        /// </summary>
        public List<SubmittalCompany> GetSubmittalCompanyList(int pwAccountId, int pinProjectId, string CompanyName = "")
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalCompanyList(pwAccountId, pinProjectId, CompanyName);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalCompanyList", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards all six arguments unchanged, with the optional strings defaulting to empty. Any
        /// exception is logged and null is returned, so callers must check for null.
        /// </summary>
        public GetUserInfoListResponse GetSubmittalCompanyUserList(int companyAccountId, int pinProjectId, int submittalId, string searchText = "", string callingCtl = "", string key2 = "")
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalCompanyUserList(companyAccountId, pinProjectId,submittalId, searchText, callingCtl, key2);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalCompanyUserList", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Calls the collaboration API directly with a GET to
        /// /Account/GetIsRENTANOWhatNewFeatureAccepted, passing PWUserID. Success depends on the
        /// requestString that InvokeService writes out. Any exception is swallowed without logging
        /// and reported as Failed with value -1.
        /// </summary>
        public IntResponse GetIsRENTANOWhatNewFeatureAccepted(int PWUserID)
        {
            try
            {
                String requestString = string.Empty;

                Dictionary<String, String> postParameters = new Dictionary<String, String>();
                postParameters.Add("PWUserID", PWUserID.ToString());

                using (HttpWebResponse httpRespone = new HttpHelper(3, "").InvokeService("/Account/GetIsRENTANOWhatNewFeatureAccepted",
                     "GET", null, postParameters, null, out requestString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only an empty requestString counts as success, and the body is then parsed
                    // as an Int32. For example, a body of "1" gives Successful with value 1, while
                    // a non-numeric body makes Convert.ToInt32 throw and the catch returns -1.
                    if (string.IsNullOrEmpty(requestString))
                        return new IntResponse { Status = ResponseStatus.Successful, value = System.Convert.ToInt32(HttpHelper.GetText(httpRespone)) };
                    // A non-empty requestString yields Failed with -1 without reading the body.
                    // The using block still disposes the response.
                    return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                }
            }
            catch (Exception)
            {
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }

        }

        #region Submittal SettingConfiguration
        /// <summary>
        /// Creates a submittal setting through SubmittalWebApi and returns its response. Any
        /// exception becomes a Failed response with Error set.
        /// </summary>
        public CreateSubmittalSettingResponse CreateSubmittalSetting(SubmittalSetting item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittalSetting(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalSetting", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new CreateSubmittalSettingResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates the setting identified by the item's setting id. Failures are logged and
        /// returned as a Failed response carrying the exception.
        /// </summary>
        public UpdateSubmittalSettingResponse UpdateSubmittalSettingBySubmittalSettingID(SubmittalSetting item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.UpdateSubmittalSettingBySubmittalSettingID(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSubmittalSettingBySubmittalSettingID", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new UpdateSubmittalSettingResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the list form of the project's submittal settings. A failure gives a Failed list
        /// response with the exception in Error.
        /// </summary>
        public GetSubmittalSettingResponseList GetSubmittalSettingByListPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalSettingByListPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalSettingByListPINProjectID", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new GetSubmittalSettingResponseList
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Filters settings by account, project and PCModuleID, all forwarded unchanged. Any
        /// exception becomes a Failed response.
        /// </summary>
        public GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList GetSubmittalSettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalSettingListByPWAccountIDAndPCModuleID(PWAccountID, pinProjectId, PCModuleID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalSettingListByPWAccountIDAndPCModuleID", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Single-setting counterpart of GetSubmittalSettingByListPINProjectID, with the same
        /// account and project arguments and the same Failed-response handling.
        /// </summary>
        public GetSubmittalSettingResponse GetSubmittalSettingByPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalSettingByPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalSettingByPINProjectID", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                return new GetSubmittalSettingResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        
        #endregion

        /// <summary>
        /// Asks SubmittalWebApi to create the merged attachment for a submittal and returns its
        /// IntResponse. PWUserId is passed as a string, unlike the int user ids elsewhere in this
        /// class.
        /// </summary>
        public IntResponse CreateSubmittalAttachmentMerge(int SubmittalId, int pinProjectId, int pwAccountId, string PWUserId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.CreateSubmittalAttachmentMerge(SubmittalId, pinProjectId, pwAccountId, PWUserId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalAttachmentMerge", TraceCategoryType.BusinessLogic, new string[] { ex.ToString() });
                // The failure response sets only Status and Error. The value field is left as the
                // IntResponse type initialises it.
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        #endregion
    }
}
