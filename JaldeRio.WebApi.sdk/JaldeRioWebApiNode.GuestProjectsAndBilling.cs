/*
 * Calls endpoints under /RENTANOGuestUserLink, /ProjectActivity, /ProjectItem, /Account and
 * /Pricing on the service selected by ExternalAPIs.CollaborationAPI, and wraps each reply in a
 * typed response object. Every method follows the same path. It fills resource and header
 * dictionaries, calls HttpHelper.InvokeService, treats an empty out exceptionMessage as success,
 * and deserializes the JSON body with Newtonsoft. It then sets Status and Error from that message.
 * Exceptions raised inside each try are logged through LogManager.Trace and returned as a Failed
 * response, and every method calls InvokeDisposer in its finally block. The three activity methods
 * store their reply in the shared response field, and MoveProjectItem reads the _pinprojectid
 * field to decide whether to send a project header.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Cyvaro.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;


namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI,
    ISkysiteWebApiPunch, ISkysiteWebApiPhoto

    {
		/// <summary>
		/// Relative resource paths appended to the base chosen by ExternalAPIs.CollaborationAPI;
		/// the guest list call concatenates "/GetBillableGuestProjectList" onto the guest link
		/// path, while the /Account and /Pricing paths are written inline in their methods.
		/// </summary>
		private const string ProjectItemResource = "/ProjectItem";
        private const string RENTANOGuestUserLinkResource = "/RENTANOGuestUserLink";
        private const string ProjectActivityResource = "/ProjectActivity";
		
		/// <summary>
		/// Holds the HTTP reply of the three activity methods, which assign it instead of scoping a
		/// local with using; GetProjectActivity later reads its paging headers through this field,
		/// so overlapping calls on one instance share and overwrite it.
		/// </summary>
		private HttpWebResponse response;
        /// <summary>
        /// Read only by MoveProjectItem here: a positive value adds a project header to the move
        /// request, while zero (the default) or a negative value sends no header dictionary at all.
        /// </summary>
        private int _pinprojectid;

        /// <summary>
        /// Fetches one page of guest-user rows; paging values are optional, sorting values are
        /// always sent, and SortBy defaults to "CreateDate". GuestUsersList in the result is null
        /// whenever the call fails.
        /// </summary>
        public GetRENTANOProjectGuestUserResponse GetBillableGuestUserList(string searchText, int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate")
        {
            try
            {
                string exceptionMessage = string.Empty;
                RENTANOProjectGuestUser[] objGuestUserList = null;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                // Page and PerPage are left out entirely when null, so the server picks the page;
                // for example pageNo 2 and pageSize 25 send "2" and "25".
                if (pageNo.HasValue) { resourceParameters.Add("Page", pageNo.ToString()); }
                if (pageSize.HasValue) { resourceParameters.Add("PerPage", pageSize.ToString()); }

                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                headerParameters.Add("searchText", searchText);
                // A null SortOrder is still sent, as an empty string, because
                // Nullable<int>.ToString returns "" when it has no value; the same value is also
                // added to resourceParameters below.
                headerParameters.Add("SortOrder", SortOrder.ToString());

                resourceParameters.Add("SortBy", SortBy);
                resourceParameters.Add("SortOrder", SortOrder.ToString());

                // The reply is disposed only when this using block ends, after the return object
                // is built, so all header reads below happen while it is still open.
                using (var res = new HttpHelper(3, "").InvokeService(
                RENTANOGuestUserLinkResource + "/GetBillableGuestProjectList", "GET", null, headerParameters, resourceParameters, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true, ExternalAPIs.CollaborationAPI))
                {
                    // An empty exceptionMessage is the only success signal; the body is read and
                    // parsed only in that case.
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        string json = HttpHelper.GetText(res);
                        // A body of JSON null makes DeserializeObject return null, so the Count
                        // access throws and the catch returns Failed; an empty JSON array gives a
                        // zero-length array and Success.
                        IList<RENTANOProjectGuestUser> objGuestListFromResonse = (IList<RENTANOProjectGuestUser>)JsonConvert.DeserializeObject<List<RENTANOProjectGuestUser>>(json);
                        objGuestUserList = new RENTANOProjectGuestUser[objGuestListFromResonse.Count];

                        int selCount2 = 0;
                        // Copies rows in list order into an array sized from the same list's
                        // Count, so the index never runs past the end.
                        foreach (RENTANOProjectGuestUser tempproduct in objGuestListFromResonse)
                        {
                            objGuestUserList[selCount2++] = tempproduct;
                        }
                    }

                    // Each paging field falls back to -1, or ContentRange to an empty string, when
                    // the call failed or the header is missing; && short-circuits, so headers are
                    // not touched on failure. Example: Next-Page "3" with no Previous-Page gives
                    // Next 3 and Previous -1. A non-numeric header makes int.Parse throw, which
                    // ends in the catch.
                    return new GetRENTANOProjectGuestUserResponse()
                    {
                        GuestUsersList = objGuestUserList,
                        PageRange = new PageRange()
                        {
                            Previous = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Previous-Page"]) == false)
                            ? int.Parse(res.Headers["Previous-Page"]) : -1,
                            Next = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Next-Page"]) == false)
                            ? int.Parse(res.Headers["Next-Page"]) : -1,
                            Last = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Max-Page"]) == false)
                            ? int.Parse(res.Headers["Max-Page"]) : -1,
                            ContentRange = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Content-Range"]) == false)
                            ? res.Headers["Content-Range"] : string.Empty,
                        },
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage)
                    };
                }
                }
            catch (Exception ex)
            {
                // Anything thrown in the try, including JSON or header parse errors, is traced
                // with its full text and returned as Failed with the exception as Error; the data
                // fields keep their defaults.
                LogManager.Trace("JaldeRioWebApi.GetRENTANOProjectGuestUserResponse", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new GetRENTANOProjectGuestUserResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit path, after the return value has been computed and also after
                // the catch has built its Failed response.
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Posts the share details as JSON together with FolderID, and returns the deserialized
        /// email info as ShareFailEmailList plus two values parsed from reply headers.
        /// </summary>
        public GetRENTANOProjectGuestUserResponse CreateGuestProjectForShareFolder(int folderId, RENTANOShareLink projectShareDetails)
        {
            try
            {
                string exceptionMessage = string.Empty;
                RENTANOProjectGuestUserEmailInfo objResponse = null;
                

                // Serialized before the call; a null projectShareDetails becomes the JSON literal
                // null in the body.
                string jsonBody = JsonConvert.SerializeObject(projectShareDetails);

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();
                resourceParameters.Add("FolderID", folderId.ToString());

                using (var res = new HttpHelper(3, "").InvokeService(RENTANOGuestUserLinkResource, "POST", jsonBody, resourceParameters, null, out exceptionMessage, (short)HttpHelper.HttpResponseFormat.Json, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        string json = HttpHelper.GetText(res);
                        // Deserialized as a single object rather than a list; it stays null when
                        // the call fails, so ShareFailEmailList is null in that case.
                        objResponse = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfo>(json);
                    }
                    // Unlike Status and Error, the two header-based fields are read whether or not
                    // exceptionMessage is empty. A missing ExtentendedSheetLeft gives -1, and a
                    // missing FailureMode gives UserCreationFailureStatus.None. FailureMode goes
                    // through Enum.Parse, which accepts a member name or a numeric string and
                    // matches names case-sensitively; an unknown name throws and ends in the
                    // catch.
                    return new GetRENTANOProjectGuestUserResponse()
                    {
                        ShareFailEmailList = objResponse,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? (System.Exception)null : new Exception(exceptionMessage),
                        ExtentendedSheetLeft = (string.IsNullOrEmpty(res.Headers["ExtentendedSheetLeft"]))
                                                 ? -1 : int.Parse(res.Headers["ExtentendedSheetLeft"])
                        ,
                        istatus = (string.IsNullOrEmpty(res.Headers["FailureMode"]) ? UserCreationFailureStatus.None
                                        : (UserCreationFailureStatus)Enum.Parse(typeof(UserCreationFailureStatus), res.Headers["FailureMode"]))
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new GetRENTANOProjectGuestUserResponse()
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
        /// Queries /ProjectActivity, sending filter, condition, order, user and activity type as
        /// resource parameters, and paging plus the project id through headerParameters. Returns
        /// the activity rows with a PageRange read from the shared response field.
        /// </summary>
        public GetProjectActivityListResponse GetProjectActivity(int pinProjectId, int activityFilter, string condition,
            int order, int? pageNo, int? pageSize, int userID, ActivityTypeEnum actType = 0)
        {
            try
            {
                string exceptionMessage = string.Empty;
                ActivityTracker[] objlistactivitytracker = null;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();
                Dictionary<string, string> headerParameters = new Dictionary<string, string>();

                resourceParameters.Add("pinProjectId", pinProjectId.ToString());
                resourceParameters.Add("activityFilter", activityFilter.ToString());
                resourceParameters.Add("condition", condition);
                resourceParameters.Add("order", order.ToString());
                resourceParameters.Add("userID", userID.ToString());
                // For an int-backed enum GetHashCode returns its numeric value, so the default
                // actType of 0 is sent as "0".
                resourceParameters.Add("actType", actType.GetHashCode().ToString());

                // Here Page and PerPage go into headerParameters, whereas GetActivitiesByGroupId
                // puts them into resourceParameters.
                if (pageNo.HasValue) { headerParameters.Add("Page", pageNo.ToString()); }
                if (pageSize.HasValue) { headerParameters.Add("PerPage", pageSize.ToString()); }

                // pinProjectId is sent twice: once as the resource parameter added above and once
                // through addPinProjectIDToHeader under the key "pinProjectId".
                addPinProjectIDToHeader(headerParameters, "pinProjectId", pinProjectId.ToString());

                // Assigned to the instance field rather than a using-scoped local, so every later
                // read of the body and headers in this method goes through that field.
                response = new HttpHelper(3, "").InvokeService(
                    ProjectActivityResource, "GET", null, resourceParameters, headerParameters, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true,
                    ExternalAPIs.CollaborationAPI);

                if (string.IsNullOrEmpty(exceptionMessage))
                {
                    string json = HttpHelper.GetText(response);
                    
                    // As with the guest list, a JSON null body throws at Count and the method
                    // returns Failed from the catch.
                    IList<ActivityTracker> objlistactivitytrackers = (IList<ActivityTracker>)JsonConvert.DeserializeObject<List<ActivityTracker>>(json);
                    objlistactivitytracker = new ActivityTracker[objlistactivitytrackers.Count];

                    int selCount = 0;
                    foreach (ActivityTracker tempactivitytracker in objlistactivitytrackers)
                    {
                        // The array keeps the server's order, since selCount follows the
                        // enumeration of the deserialized list.
                        objlistactivitytracker[selCount++] = tempactivitytracker;
                    }
                }

                // PageRange uses the same fallback as the guest list: -1 or an empty string on
                // failure or a missing header, otherwise the parsed header values.
                GetProjectActivityListResponse objactivitytrackerList = new GetProjectActivityListResponse()
                {
                    listactivitytracker = objlistactivitytracker,
                    PageRange = new PageRange()
                    {
                        Previous = (string.IsNullOrEmpty(exceptionMessage) == true &&
                            string.IsNullOrEmpty(response.Headers["Previous-Page"]) == false)
                                ? int.Parse(response.Headers["Previous-Page"]) : -1,
                        Next = (string.IsNullOrEmpty(exceptionMessage) == true &&
                            string.IsNullOrEmpty(response.Headers["Next-Page"]) == false)
                                ? int.Parse(response.Headers["Next-Page"]) : -1,
                        Last = (string.IsNullOrEmpty(exceptionMessage) == true &&
                            string.IsNullOrEmpty(response.Headers["Max-Page"]) == false)
                                ? int.Parse(response.Headers["Max-Page"]) : -1,
                        ContentRange = (string.IsNullOrEmpty(exceptionMessage) == true &&
                                            string.IsNullOrEmpty(response.Headers["Content-Range"]) == false)
                                                ? response.Headers["Content-Range"] : string.Empty,
                    },
                    Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                    Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage)
                };

                return objactivitytrackerList;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetactivityList", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new GetProjectActivityListResponse()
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
        /// Uses the same /ProjectActivity resource and tells the request apart by sending
        /// activityGroupId instead of filter fields. PageRange is never filled here, so callers get
        /// its default even when Page and PerPage were sent.
        /// </summary>
        public GetProjectActivityListResponse GetActivitiesByGroupId(int pinProjectId, int activityGroupId,
           int? pageNo, int? pageSize)
        {
            try
            {
                string exceptionMessage = string.Empty;
                ActivityTracker[] objlistactivitytracker = null;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();
                Dictionary<string, string> headerParameters = new Dictionary<string, string>();

                resourceParameters.Add("pinProjectId", pinProjectId.ToString());
                resourceParameters.Add("activityGroupId", activityGroupId.ToString());

                if (pageNo.HasValue) { resourceParameters.Add("Page", pageNo.ToString()); }
                if (pageSize.HasValue) { resourceParameters.Add("PerPage", pageSize.ToString()); }

                // The same project header is added as in GetProjectActivity, under the key
                // "pinProjectId".
                addPinProjectIDToHeader(headerParameters, "pinProjectId", pinProjectId.ToString());

                response = new HttpHelper(3, "").InvokeService(
                    ProjectActivityResource, "GET", null, resourceParameters, headerParameters,
                    out exceptionMessage, (short)HttpHelper.HttpResponseFormat.Json, true,
                    ExternalAPIs.CollaborationAPI);

                if (string.IsNullOrEmpty(exceptionMessage))
                {
                    string json = HttpHelper.GetText(response);
                    
                    IList<ActivityTracker> objlistactivitytrackers = (IList<ActivityTracker>)JsonConvert.DeserializeObject<List<ActivityTracker>>(json); 
                    // A JSON null body throws at Count and ends in the catch; an empty array
                    // yields a zero-length listactivitytracker with Success.
                    objlistactivitytracker = new ActivityTracker[objlistactivitytrackers.Count];

                    int selCount = 0;
                    foreach (ActivityTracker tempactivitytracker in objlistactivitytrackers)
                    {
                        objlistactivitytracker[selCount++] = tempactivitytracker;
                    }
                }

                GetProjectActivityListResponse objactivitytrackerList = new GetProjectActivityListResponse()
                {
                    listactivitytracker = objlistactivitytracker,
                    Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                    Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage)
                };

                return objactivitytrackerList;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetactivityList", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new GetProjectActivityListResponse()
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
        /// Calls the same /ProjectActivity resource with filter, condition and user but without
        /// order or paging, and deserializes the reply into ActivitySummary rows; no PageRange is
        /// set on the result.
        /// </summary>
        public GetActivitySummaryListResponse GetActivitySummary(int pinProjectId, int activityFilter, string condition,
            int userID)
        {
            try
            {
                string exceptionMessage = string.Empty;
                ActivitySummary[] objlistSummary = null;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                resourceParameters.Add("pinProjectId", pinProjectId.ToString());
                resourceParameters.Add("activityFilter", activityFilter.ToString());
                resourceParameters.Add("condition", condition);
                resourceParameters.Add("userID", userID.ToString());

                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerParameters, "pinProjectId", pinProjectId.ToString());

                response = new HttpHelper(3, "").InvokeService(
                    ProjectActivityResource, "GET", null, resourceParameters, headerParameters,
                    out exceptionMessage, (short)HttpHelper.HttpResponseFormat.Json, true,
                    ExternalAPIs.CollaborationAPI);
                

                if (string.IsNullOrEmpty(exceptionMessage))
                {
                    // Reads the body through the shared response field that was assigned by the
                    // call just above.
                    string json = HttpHelper.GetText(response);

                    IList<ActivitySummary> objlistSummaries = (IList<ActivitySummary>)JsonConvert.DeserializeObject<List<ActivitySummary>>(json);
                    objlistSummary = new ActivitySummary[objlistSummaries.Count];

                    int selCount = 0;
                    foreach (ActivitySummary tempactivitysummary in objlistSummaries)
                    {
                        objlistSummary[selCount++] = tempactivitysummary;
                    }
                }

                GetActivitySummaryListResponse objactivitysummaryList = new GetActivitySummaryListResponse()
                {
                    listActivitySummary = objlistSummary,
                    Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                    Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage)
                };

                return objactivitysummaryList;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetActivitySummary", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new GetActivitySummaryListResponse()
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
		 /// Posts to /ProjectItem with the item id, the target parent folder id and the isfolder
		 /// flag as an int. No request body is sent and the reply body is never read, so success
		 /// rests only on exceptionMessage.
		 /// </summary>
		 public GetMoveProjectItemResponse MoveProjectItem(int projectItemid, int targetFolderId, int isfolder)
        {
            try
            {
                string exceptionMessage = string.Empty;
                
                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                resourceParameters.Add("projectItemId",projectItemid.ToString());
                resourceParameters.Add("targetParentFolderId",targetFolderId.ToString());
                resourceParameters.Add("isFolder", isfolder.ToString());

                Dictionary<string, string> headerParameters = null;
                // The header dictionary is created only for a positive project id; otherwise null
                // is passed to InvokeService.
                if (_pinprojectid > 0)
                {
                    headerParameters = new Dictionary<string, string>();
                    // The key passed here is an empty string, unlike the "pinProjectId" key used
                    // by the activity methods.
                    addPinProjectIDToHeader(headerParameters, "", _pinprojectid.ToString()); 
                }

                // The reply is disposed without ever being named, because nothing from it is used.
                using (new HttpHelper(3, "").InvokeService(ProjectItemResource, "POST", null, resourceParameters, headerParameters, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true,
                    ExternalAPIs.CollaborationAPI))
                {
                    GetMoveProjectItemResponse m_objResponse = new GetMoveProjectItemResponse()
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage)
                    };

                    return m_objResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetMoveProjectItemResponse", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new GetMoveProjectItemResponse()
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
		  /// Fetches one page of account billing rows from /Account for billingMonth. pwAccountId
		  /// and SortOrder are placed in both dictionaries, billingMonth and searchText only in
		  /// headerParameters, and SortBy only in resourceParameters.
		  /// </summary>
		  public GetAccountBillingResponse GetAccountBillingInfo(string pwAccountId, int billingMonth, string searchText, int? pageNo, int? pageSize, int SortOrder, string SortBy)
        {
            try
            {
                string exceptionMessage = string.Empty;
                RENTANOBillingInfo[] objBillingInfoList = null;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                if (pageNo.HasValue) { resourceParameters.Add("Page", pageNo.ToString()); }
                if (pageSize.HasValue) { resourceParameters.Add("PerPage", pageSize.ToString()); }

                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                headerParameters.Add("pwAccountId", pwAccountId);
                headerParameters.Add("searchText", searchText);
                headerParameters.Add("SortOrder", SortOrder.ToString());
                headerParameters.Add("billingMonth", billingMonth.ToString());

                resourceParameters.Add("SortBy", SortBy);
                resourceParameters.Add("SortOrder", SortOrder.ToString());
                resourceParameters.Add("pwAccountId", pwAccountId);

                using (var res = new HttpHelper(3, "").InvokeService(
                "/Account", "GET", null, headerParameters, resourceParameters, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        string json = HttpHelper.GetText(res);
                        IList<RENTANOBillingInfo> objBillingInfoFromResonse = (IList<RENTANOBillingInfo>)JsonConvert.DeserializeObject<List<RENTANOBillingInfo>>(json);
                        // Unlike the guest and activity lists, a JSON null body is tolerated here:
                        // AccountBillingList stays null and Status is still Success.
                        if (objBillingInfoFromResonse != null)
                        {
                            objBillingInfoList = new RENTANOBillingInfo[objBillingInfoFromResonse.Count];

                            int selCount2 = 0;
                            foreach (RENTANOBillingInfo tempproduct in objBillingInfoFromResonse)
                            {
                                objBillingInfoList[selCount2++] = tempproduct;
                            }
                        }
                        
                    }

                    // PageRange uses the same -1 and empty-string fallbacks as the guest list, and
                    // skips header reads when the call failed.
                    return new GetAccountBillingResponse()
                    {
                        AccountBillingList = objBillingInfoList,
                        PageRange = new PageRange()
                        {
                            Previous = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Previous-Page"]) == false)
                            ? int.Parse(res.Headers["Previous-Page"]) : -1,
                            Next = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Next-Page"]) == false)
                            ? int.Parse(res.Headers["Next-Page"]) : -1,
                            Last = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Max-Page"]) == false)
                            ? int.Parse(res.Headers["Max-Page"]) : -1,
                            ContentRange = (string.IsNullOrEmpty(exceptionMessage) == true && string.IsNullOrEmpty(res.Headers["Content-Range"]) == false)
                            ? res.Headers["Content-Range"] : string.Empty,
                        },
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage)
                    };
                }
                }
            catch (Exception ex)
            {
                // Traced under the response type's name, so the log label differs from the method
                // name.
                LogManager.Trace("JaldeRioWebApi.GetAccountBillingResponse", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new GetAccountBillingResponse()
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
        /// Fetches a single PricingUserBreakup for one account and module. The response object is
        /// created before the call and filled in afterwards, whether the call succeeded or not.
        /// </summary>
        public PricingUserBreakupResponse GetInternalExternalUserDetails(int pwAccountId, int pcModule)
        {
            try
            {
                string exceptionMessage = string.Empty;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                resourceParameters.Add("pcModule", pcModule.ToString());
                resourceParameters.Add("pwAccountId", pwAccountId.ToString());

                PricingUserBreakup objInternalExternalUsersFromResponse = null;
                PricingUserBreakupResponse objUserResponse = new PricingUserBreakupResponse();

                using (var res = new HttpHelper(3, "").InvokeService(
                "/Pricing/GetInternalExternalUserDetails", "GET", null, resourceParameters, null, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        string json = HttpHelper.GetText(res);
                        // Deserialized as one object; a JSON null body leaves it null while Status
                        // still reports Success.
                        objInternalExternalUsersFromResponse = (PricingUserBreakup)JsonConvert.DeserializeObject<PricingUserBreakup>(json);

                    }

                    // On failure PricingUserBreakup stays null and Error wraps exceptionMessage.
                    objUserResponse.PricingUserBreakup = objInternalExternalUsersFromResponse;
                    objUserResponse.Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed;
                    objUserResponse.Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage);
                    return objUserResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetInternalExternalUserDetails", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new PricingUserBreakupResponse()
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
        /// Fetches the PackagePricingDetails for module pcModule, following the same
        /// fill-after-call pattern as GetInternalExternalUserDetails.
        /// </summary>
        public PricingDetailsResponse GetPricingProducts(int pcModule)
        {
            try
            {
                string exceptionMessage = string.Empty;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                resourceParameters.Add("pcModule", pcModule.ToString());
                PackagePricingDetails objPackagePricingDetail = null;
                PricingDetailsResponse objUserResponse = new PricingDetailsResponse();

                using (var res = new HttpHelper(3, "").InvokeService(
                "/Pricing/GetPricingProducts", "GET", null, resourceParameters, null, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        string json = HttpHelper.GetText(res);
                        objPackagePricingDetail = (PackagePricingDetails)JsonConvert.DeserializeObject<PackagePricingDetails>(json);

                    }

                    // PackagePricingDetails is null whenever the call failed, since it is assigned
                    // only inside the success branch.
                    objUserResponse.PackagePricingDetails = objPackagePricingDetail;
                    objUserResponse.Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed;
                    objUserResponse.Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage);
                    return objUserResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPricingProducts", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new PricingDetailsResponse()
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
        /// Fetches the billing header rows for an account; the module id travels under the key
        /// "pcModuleId", not "pcModule" as in the other pricing calls.
        /// </summary>
        public PricingBillingHeaderResponse GetPricingBillingHeaders(int pwAccountId, int pcModule)
        {
            try
            {
                string exceptionMessage = string.Empty;

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                resourceParameters.Add("pwAccountId", pwAccountId.ToString());
                resourceParameters.Add("pcModuleId", pcModule.ToString());
                // Starts as an empty list, so a failed call returns an empty listBillingHeader
                // rather than null; a successful call whose body is JSON null replaces it with
                // null.
                List<ProductBillingHeader> objListBillingHeader = new List<ProductBillingHeader>();
                PricingBillingHeaderResponse objUserResponse = new PricingBillingHeaderResponse();

                using (var res = new HttpHelper(3, "").InvokeService(
                "/Pricing/GetProductBillingHeader", "GET", null, resourceParameters, null, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        string json = HttpHelper.GetText(res);
                        objListBillingHeader = (List<ProductBillingHeader>)JsonConvert.DeserializeObject<List<ProductBillingHeader>>(json);
                    }

                    objUserResponse.listBillingHeader = objListBillingHeader;
                    objUserResponse.Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed;
                    objUserResponse.Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage);
                    return objUserResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPricingBillingHeaders", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new PricingBillingHeaderResponse()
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
        /// Posts the purchased product list as a JSON array with pcModule as a resource parameter;
        /// FirsttimePurchase is carried in the path's query string instead of the dictionary.
        /// </summary>
        public CreatePricingProductResponse SavePurchasedProducts(IList<PricingProduct> products, int pcModule, bool FirsttimePurchase)
        {
            try
            {
                string exceptionMessage = string.Empty;

                // A null products list serializes to the JSON literal null, which is still posted.
                string jsonBody = JsonConvert.SerializeObject(products);

                Dictionary<string, string> resourceParameters = new Dictionary<string, string>();

                resourceParameters.Add("pcModule", pcModule.ToString());

                // bool.ToString yields "True" or "False", so the path becomes, for example,
                // "/Pricing/SavePurchasedProducts?FirsttimePurchase=True".
                using (var res = new HttpHelper(3, "").InvokeService(
                "/Pricing/SavePurchasedProducts?FirsttimePurchase=" + FirsttimePurchase, "POST", jsonBody, resourceParameters, null, out exceptionMessage,
                    (short)HttpHelper.HttpResponseFormat.Json, true, ExternalAPIs.CollaborationAPI))
                {
                    // The reply body is not read; Status and Error rest only on exceptionMessage.
                    CreatePricingProductResponse objResponse = new CreatePricingProductResponse()
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? (Exception)null : new Exception(exceptionMessage)
                    };
                    return objResponse;

                }
            }
            catch (Exception ex)
            {
                // Traced under "CreatePricingProducts", so log searches must use that label rather
                // than the method name.
                LogManager.Trace("JaldeRioWebApi.CreatePricingProducts", Cyvaro.FrameWork.LogManagement.TraceCategoryType.Application, ex.ToString());
                return new CreatePricingProductResponse()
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
		
    }
}
