/*
 * Client calls to the Collaboration web API for account billing totals, user lists and counts,
 * account disclaimers, and creating project documents from uploaded or imported sheets. Each
 * public method puts its arguments into a query-parameter dictionary (and sometimes a header
 * dictionary), sends them through HttpHelper.InvokeService, and reads the JSON body with
 * Newtonsoft.Json only when no error message comes back. The outcome becomes a response entity
 * with Success or Failed status, or a plain default value. Exceptions are logged through
 * LogManager and turned into a Failed response or a default, and every public method calls
 * InvokeDisposer in a finally block once its result is built. The two document-creation methods
 * sort the documents, post them one at a time through ExecuteLogicSet, retry the failed ones once,
 * and choose the overall status from the flags the passes return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LogManagement = Mirrorplus.FrameWork.LogManagement;
namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// WebApi node of Collaboration.
    /// </summary>
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch,IMellatiaWebApiPhoto
    {
        #region Account
        /// <summary>
        /// Gets the total accepted shared project billing.
        /// </summary>
        /// <param name="pwAccountId">The pw account id.</param>
        /// <param name="pcModule">The pc module.</param>
        /// <returns></returns>
        public Entities.TotalAcceptedSharedProjBillingResponse GetTotalAcceptedSharedProjectBilling(int pwAccountId, int pcModule)
        {
            // Sends a GET to the pricing total endpoint with only the account id in the query, and
            // wraps the single deserialized billing object, a Success or Failed status and any
            // error in one response.
            try
            {
                string errorMsg = string.Empty;
              
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                _uriparam.Add("pwAccountId", pwAccountId.ToString());
                // The empty billing object is kept when the call reports an error, so on a
                // reported failure the response carries an empty object rather than null.
                var acceptedSharedProjBilling = new Entities.AcceptedSharedProjBilling();
                var totalAcceptedSharedProjBillingResponse = new Entities.TotalAcceptedSharedProjBillingResponse();
                // The using block disposes the HTTP response after the return value is built;
                // errorMsg is filled by InvokeService and is the only failure signal checked here.
                using (var response = new HttpHelper(3, "").InvokeService("/Pricing/GetTotalAcceptedSharedProjectBilling", "GET", null, _uriparam, null, out errorMsg,(int)Constants.BaseApplication.Collaboration, true,ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        acceptedSharedProjBilling = JsonConvert.DeserializeObject<Entities.AcceptedSharedProjBilling>(HttpHelper.GetText(response));
                    }
                    totalAcceptedSharedProjBillingResponse.AcceptedSharedProjBilling = acceptedSharedProjBilling;
                    // Status and Error both come from the same errorMsg test, so Success always
                    // pairs with a null Error and Failed with an Exception wrapping the message.
                    totalAcceptedSharedProjBillingResponse.Status = (string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed);
                    totalAcceptedSharedProjBillingResponse.Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg));
                    return totalAcceptedSharedProjBillingResponse;
                }                
            }
            catch (Exception ex)
            {
                // Exceptions, including a JSON body that cannot be read as
                // AcceptedSharedProjBilling, are logged and returned as Failed with the exception
                // itself, and AcceptedSharedProjBilling is left unset.
                LogManagement.LogManager.Trace("JaldeRioWebApi.GetTotalAcceptedSharedProjectBilling", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return new Entities.TotalAcceptedSharedProjBillingResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // Runs after the return value has been computed, on both the normal and the
                // exception path.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the accepted shared project billing.
        /// </summary>
        /// <param name="pwAccountId">The pw account id.</param>
        /// <param name="pcModule">The pc module.</param>
        /// <returns></returns>
        public Entities.AcceptedSharedProjBillingResponse GetAcceptedSharedProjectBilling(int pwAccountId, int pcModule)
        {
            // Same request shape as the total call but on the list endpoint, deserializing a JSON
            // array of billing records.
            try
            {
                string errorMsg = string.Empty;              
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                _uriparam.Add("pwAccountId", pwAccountId.ToString());
                // Starts as an empty list, so a reported error gives an empty
                // AcceptedSharedProjBillings rather than null.
                var acceptedSharedProjBillingList = new List<Entities.AcceptedSharedProjBilling>();
                var acceptedSharedProjBillingResponse = new Entities.AcceptedSharedProjBillingResponse();
                using (var response = new HttpHelper(3, "").InvokeService("/Pricing/GetAcceptedSharedProjectBilling", "GET", null, _uriparam, null, out errorMsg,(int)Constants.BaseApplication.Collaboration, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        acceptedSharedProjBillingList = JsonConvert.DeserializeObject<List<Entities.AcceptedSharedProjBilling>>(HttpHelper.GetText(response));
                    }
                    acceptedSharedProjBillingResponse.AcceptedSharedProjBillings = acceptedSharedProjBillingList;
                    acceptedSharedProjBillingResponse.Status = (string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed);
                    acceptedSharedProjBillingResponse.Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg));
                    return acceptedSharedProjBillingResponse;
                }                
            }
            catch (Exception ex)
            {
                LogManagement.LogManager.Trace("JaldeRioWebApi.GetTotalAcceptedSharedProjectBilling", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return new Entities.AcceptedSharedProjBillingResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion



        #region user
        /// <summary>
        /// Gets the user list.
        /// </summary>
        /// <param name="pageNo">The page no.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public Entities.GetUserDetailsListResponse GetUserList(int? pageNo, int? pageSize, string start = "", int? startwith = 0, int? orderBy = 0,string SortBy="UserFirstName", string SortOrder="0",int inex=0)
        {            
            // Fetches one page of users: filters go in the query string, while paging and sorting
            // go as request headers, and the paging position is read back from response headers.
            try
            {
                string errorMsg = string.Empty;                
                IEnumerable<Entities.User> usersList = null;                
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                _uriparam.Add("start", start);
                // startwith and orderBy default to 0, so they are sent unless a caller passes null
                // explicitly; start and inex are always sent.
                if (startwith.HasValue) { _uriparam.Add("startwith", startwith.ToString()); }
                if (orderBy.HasValue) { _uriparam.Add("orderBy", orderBy.ToString()); }
                _uriparam.Add("inex", inex.ToString());
                Dictionary<string, string> _customHeaders = new Dictionary<string, string>();                
                // Page and PerPage are sent only when given, which leaves the page size to the
                // server when they are null.
                if (pageNo.HasValue) { _customHeaders.Add("Page", pageNo.ToString()); }
                if (pageSize.HasValue) { _customHeaders.Add("PerPage", pageSize.ToString()); }
                _customHeaders.Add("SortBy", SortBy);
                _customHeaders.Add("SortOrder", SortOrder);
                using (var response = new HttpHelper(3, "").InvokeService("/User", "GET", null, _uriparam, _customHeaders, out errorMsg,(int)Constants.BaseApplication.Collaboration, true,ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        var responsetext = HttpHelper.GetText(response);
                        usersList = JsonConvert.DeserializeObject<IEnumerable<Entities.User>>(responsetext);
                    }
                    // On success each page header is parsed to an int, and -1 means the header was
                    // absent or empty; for example Next-Page "3" gives Next = 3, while a missing
                    // Max-Page gives Last = -1. On a reported error every field is -1 or empty and
                    // headers are not read.
                    return new Entities.GetUserDetailsListResponse
                    {
                        PageRange = new Entities.PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        userDetailsList = usersList,
                        Status = (string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg))
                    };                
                }                
            }
            catch (Exception ex)
            {
                // A non-numeric page header makes int.Parse throw; that lands here, so the caller
                // gets a Failed response with no user list and no page range.
                LogManagement.LogManager.Trace("JaldeRioWebApi.GetUserDetailsListResponse", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return new Entities.GetUserDetailsListResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the user list by email.
        /// </summary>
        /// <param name="pinProjectId">The pin project id.</param>
        /// <param name="emails">The emails.</param>
        /// <returns></returns>
        public Entities.GetUserDetailsListResponse GetUserListByEmail(int pinProjectId, string emails)
        {
            // Looks up users of one project by email, using the same response mapping and
            // page-header parsing as GetUserList.
            try
            {
                string errorMsg = string.Empty;                
                IEnumerable<Entities.User> usersList = null;

                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                _uriparam.Add("pinProjectId", pinProjectId.ToString());
                // The emails string is passed through as a single query value, exactly as the
                // caller formatted it.
                _uriparam.Add("emails", emails);
                Dictionary<string, string> _customHeaders = new Dictionary<string, string>();
                // The project id is sent twice: once in the query string and once through
                // addPinProjectIDToHeader into the custom header dictionary.
                addPinProjectIDToHeader(_customHeaders, "pinProjectId", pinProjectId.ToString());
                using (var response = new HttpHelper(3, "").InvokeService("/User/GetUsersByEmail", "GET", null, _uriparam, _customHeaders, out errorMsg,(int)Constants.BaseApplication.Collaboration, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        var responsetext = HttpHelper.GetText(response);
                        usersList = JsonConvert.DeserializeObject<IEnumerable<Entities.User>>(responsetext);
                    }
                    // The page range is built from the same headers and with the same -1 defaults
                    // as in GetUserList.
                    return new Entities.GetUserDetailsListResponse
                    {
                        PageRange = new Entities.PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMsg) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        userDetailsList = usersList,
                        Status = (string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg))
                    };                
                }                
            }
            catch (Exception ex)
            {
                LogManagement.LogManager.Trace("JaldeRioWebApi.GetUserDetailsListResponse", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return new Entities.GetUserDetailsListResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the user list count.
        /// </summary>
        /// <param name="inex">The inex.</param>
        /// <returns></returns>
        public int GetUserListCount(int inex)
        {
            // Returns the user count as parsed from the plain response body text.
            try
            {                
                string errorMsg = string.Empty;                
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                _uriparam.Add("inex", inex.ToString());
                using (var response = new HttpHelper(3, "").InvokeService("/User/GetUsersCount", "GET", null, _uriparam, null, out errorMsg,(int)Constants.BaseApplication.Collaboration, true, ExternalAPIs.CollaborationAPI))
                {
                    // 0 is returned both on a reported error and, through the catch, on an
                    // unparsable body, so a result of 0 cannot tell "no users" apart from a failed
                    // call.
                    return string.IsNullOrEmpty(errorMsg) ? Convert.ToInt32(HttpHelper.GetText(response)) : 0;                
                }                
            }
            catch (Exception ex)
            {
                LogManagement.LogManager.Trace("JaldeRioWebApi.GetUserListCount", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region Account Setting

        /// <summary>
        /// Posts a disclaimer for an account and returns the integer the service writes in the
        /// body, or 0 on any error or exception.
        /// </summary>
        public int AddAccountDisclaimer(int accountId, string disclaimerText)
        {          
            try
            {
                string errorMsg = string.Empty;
                // The text is serialized as a JSON string literal, so Hello is sent as "Hello"
                // with quotes and escaped characters, and a null text is sent as null.
                string _postData = JsonConvert.SerializeObject(disclaimerText);                
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                _uriparam.Add("accountId", accountId.ToString());
                using (var response = new HttpHelper(3, "").InvokeService("/AccountSettings/AddAccountDisclaimer", "POST", _postData, _uriparam, null, out errorMsg, (int)Constants.BaseApplication.Collaboration, true, ExternalAPIs.CollaborationAPI))
                {
                    // Convert.ToInt32 throws on a non-numeric body, and that exception is turned
                    // into 0 by the catch.
                    return string.IsNullOrEmpty(errorMsg) ? Convert.ToInt32(HttpHelper.GetText(response)) : 0;                
                }                
            }
            catch (Exception ex)
            {
                LogManagement.LogManager.Trace("JaldeRioWebApi.AddAccountDisclaimer", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        
        /// <summary>
        /// Reads the account disclaimer and returns it as a plain string, or an empty string when
        /// the call fails.
        /// </summary>
        public string GetAccountDisclaimer(int accountId)
        {           
            try
            {
                string _disclaimerText = "";
                string errorMsg = string.Empty;                
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                _uriparam.Add("accountId", accountId.ToString());
                using (var response = new HttpHelper(3, "").InvokeService("/AccountSettings/GetAccountDisclaimer", "GET", null, _uriparam, null, out errorMsg,  (int)Constants.BaseApplication.Collaboration,true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        var responsetext = HttpHelper.GetText(response);
                        // The body is parsed as a JSON string literal; a body of null yields null,
                        // unlike the empty string returned for errors.
                        _disclaimerText = JsonConvert.DeserializeObject<string>(responsetext);
                    }
                    return _disclaimerText;                
                }                
            }
            catch (Exception ex)
            {
                LogManagement.LogManager.Trace("JaldeRioWebApi.GetAccountDisclaimer", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                // Any exception, including a body that is not a JSON string, yields an empty
                // string after logging.
                return "";
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion

      

        #region Document

        /// <summary>
        /// Creates the project documents for the uploaded sheets.
        /// </summary>
        /// <param name="newdocList">The documents to create.</param>
        /// <param name="ProjectID">The project id.</param>
        /// <param name="FolderID">The target folder id.</param>
        /// <returns>GetDocumentListResponse.</returns>
        public Entities.GetDocumentListResponse CreateDocument(ref IEnumerable<Entities.Document> newdocList, int ProjectID, int FolderID, bool syncDocs = false, int CreateBy = 0,string ServerToken="")
        {        
            // These flags gather the results of both passes of ExecuteLogicSet, and newdocTempList
            // carries the documents that failed the first pass into the retry.
            IList<Entities.Document> newdocTempList = null;
            String errorMsg = String.Empty;
            bool status = true, duplicatefound = false, checkPartialStatus = false;
            IOrderedEnumerable<Entities.Document> docList = null;
            try
            {
                // FirstOrDefault returns null on an empty list, so an empty newdocList throws here
                // and ends in the catch as a Failed response.
                LogManagement.LogManager.Trace("JaldeRioWebApi.CreateDocument :: ", LogManagement.TraceCategoryType.Debug, new string[] { @"SessionID For Processing is : " + newdocList.FirstOrDefault().SessionID.ToString() });
                // Sorting keeps sheets that share a TMPDocumentUploadID next to each other, which
                // the IsLastFile counter in ExecuteLogicSet depends on.
                docList = newdocList.OrderBy(mm => mm.TMPDocumentUploadID); // getting all selected files and arrenge them ascending based on thier id
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                bool retryLogic = true;
                // First pass with retry collection on: documents whose call reports an error are
                // gathered into newdocTempList instead of only clearing status.
                ExecuteLogicSet(FolderID, ProjectID, _uriparam, errorMsg, ProjectDocumentResource, docList, retryLogic, CreateBy, ServerToken, out newdocTempList, out checkPartialStatus, out duplicatefound, out status);
                retryLogic = false;
                // The second pass runs only when the first pass collected failures, and with retry
                // collection off any failure there just clears status.
                if (newdocTempList != null && newdocTempList.Count() > 0)
                {
                    bool firstDuplicate = duplicatefound, firstPartial = checkPartialStatus;
                    ExecuteLogicSet(FolderID, ProjectID, _uriparam, errorMsg, ProjectDocumentResource, newdocTempList, retryLogic, CreateBy, ServerToken, out newdocTempList, out checkPartialStatus, out duplicatefound, out status);
                    // The second pass resets its out flags, so they are ORed with the first pass
                    // results to keep a duplicate seen in either pass. ExecuteLogicSet sets both
                    // of these flags together, so after each call they hold the same value.
                    duplicatefound |= firstDuplicate; checkPartialStatus |= firstPartial;
                }
                // When no retry was needed status is the first pass value, otherwise it is the
                // retry value; for example one sheet failing first and succeeding on retry leaves
                // status true and errorMsg empty.
                if (!status) { errorMsg = "One or more documents could not be uploaded."; }
                newdocTempList = null;
                // Upload activity, the publish update and the coordination sync run only when no
                // document came back flagged by the service.
                if (!checkPartialStatus && !duplicatefound)
                {
                    // UserID of the first document in the caller's original order was set by
                    // ExecuteLogicSet on the same object, since the sorted sequence holds the same
                    // document references.
                    LogActivity(ProjectID, Entities.ActivityTypeEnum.UploadFile.GetHashCode(), newdocList.ElementAt(0).UserID, string.Empty, newdocList, ServerToken);
                    try
                    {
                        // The publish update uses the SessionID of the first sorted document and
                        // runs only when it has no RevisionName; any exception from it is
                        // swallowed so it does not change the returned status.
                        if (docList != null && docList.Count() > 0 && string.IsNullOrEmpty(docList.FirstOrDefault().RevisionName))
                        {
                            UpdateUserInputBeforePublish(docList.FirstOrDefault().SessionID, Entities.PublishOptions.Completed.GetHashCode().ToString(), 0, "", false, "", "", "",ServerToken);// added to handle third party call to publish drawing directly
                        }
                    }
                    catch { }
                    
                    // With syncDocs set, the unpublished documents change set is posted for the
                    // first sorted document's session, and only when that SessionID is positive.
                    if (syncDocs)
                    {
                        //update unpublished documents for Coordination
                        int TempSessionId = docList.FirstOrDefault().SessionID;
                        if (TempSessionId > 0)
                        {
                            this.PostUnpublishDocumentsChangeSet(TempSessionId, ServerToken);
                        }
                    }
                    // In this branch duplicatefound is already false, so the status is Failed when
                    // errorMsg was set at the status check and Success otherwise.
                    return new Entities.GetDocumentListResponse()
                    {
                        Status = (!string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Failed : (duplicatefound ? Entities.ResponseStatus.PartiallyFailed : Entities.ResponseStatus.Success)),
                        Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg))
                    };
                }
                else if (checkPartialStatus)
                {
                    // Returns the caller's documents, which now carry each ProjectDocumentID and
                    // per-document errorMsg set by ExecuteLogicSet; with errorMsg empty the status
                    // comes out as NoUpload.
                    return new Entities.GetDocumentListResponse()
                    {
                        Documents = newdocList.ToArray(),
                        Status = (!string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Failed : (checkPartialStatus ? Entities.ResponseStatus.NoUpload : Entities.ResponseStatus.Failed)),
                        Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg))
                    };
                }
                else
                {
                    // Reached only when duplicatefound is set while checkPartialStatus is not, and
                    // returns null rather than a response object.
                    return null;
                }                
            }
            catch (Exception ex)
            {
                // Any exception, including the empty-list case, becomes a Failed response carrying
                // that exception.
                LogManagement.LogManager.Trace("JaldeRioWebApi.CreateGuestProject", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return new Entities.GetDocumentListResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }            
        }

        /// <summary>
        /// Posts each document to ProjectDocumentResource one at a time, mutating each document in
        /// place and reporting through out parameters which documents failed and whether the
        /// service flagged any. The ProjectdocumentJsonstring parameter only holds each document's
        /// JSON while the loop runs. errorMsg is a by-value parameter, so errors seen here never
        /// reach the caller's variable.
        /// </summary>
        private void ExecuteLogicSet(int FolderID, int ProjectID, Dictionary<string, string> uriparam, string errorMsg, string ProjectdocumentJsonstring, IEnumerable<Entities.Document> idocList, bool expHandling, int CreateBy, string ServerToken, out IList<Entities.Document> newdocTempList, out bool duplicatefound, out bool checkPartialStatus, out bool checkStatus)
        {
            // Position of the current sheet within its TMPDocumentUploadID group, starting at 1.
            int checkLastfile = 1;
            // Starts as a new empty list, so after a pass with no failures the caller sees a list
            // with Count 0, not null.
            newdocTempList = new List<Entities.Document>();
            duplicatefound = false; checkPartialStatus = false; checkStatus = true;
            int TotFilesPublishedTracking = 0;
            LogManagement.LogManager.Trace("JaldeRioWebApi.ExecuteLogicSet :: ", LogManagement.TraceCategoryType.Debug, new string[] { @"SessionID For Processing is : " + idocList.FirstOrDefault().SessionID.ToString(), @"Total sheets to be processed : " + idocList.Count().ToString() });
            foreach (var idoc in idocList)
            {
                // The same dictionary is reused for every document, and Add would throw on a key
                // left over from the previous iteration.
                uriparam.Clear();

                //Step -  1 set IsLastFile flag for last sheet 
                IEnumerable<Entities.Document> dl_current_Page = idocList.Where(t => t.TMPDocumentUploadID == idoc.TMPDocumentUploadID);
                // A group of three sheets with upload id 7 gives a count of 3: the counter goes 1
                // to 2, then 2 to 3, then 3 equals 3, so the third sheet is marked last and the
                // counter resets. A lone sheet has a count of 1 and is marked last at once. Groups
                // must be contiguous for this to work.
                if (checkLastfile == dl_current_Page.Count())                                                           // in-case of each sigle sheet publish or last sheet of multiple sheet publish optionSelected sheet will be counted as Last sheet...
                {
                    idoc.IsLastFile = true;
                    checkLastfile = 1;
                } else { checkLastfile++; }

                // A FolderID of 0 or less keeps the document's own folder, while ProjectID always
                // overrides the document's project.
                idoc.ProjectFolderID = FolderID > 0 ? FolderID : idoc.ProjectFolderID;
                idoc.PINProjectID = ProjectID;
                //Step - 2 update User ID
                idoc.UserID = idoc.CreateBy > 0 ? idoc.CreateBy : CreateBy;
                //Step - 3 Convert Document Entity to json formate string 
                ProjectdocumentJsonstring = JsonConvert.SerializeObject(idoc);
                //Step - 4 preparring HTTP Query string type data
                uriparam.Add("checkStatus", "1");
                //To start tracking module of the process
                uriparam.Add("ModuleID", "1");
                if (!string.IsNullOrEmpty(ServerToken))
                {
                    uriparam.Add("ServerToken", ServerToken);
                }               
                // The response is stored in the class-level response member, not a local in a
                // using block, so each iteration overwrites it.
                response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "POST", ProjectdocumentJsonstring, uriparam, null, out errorMsg, (int)Constants.BaseApplication.Collaboration, true,ExternalAPIs.CollaborationAPI);
                //Step - 5 read post service return data i.e whether document is published or not
                if (string.IsNullOrEmpty(errorMsg))
                {                   
                    //Step - 5.1 Set documentid from header text
                    idoc.ProjectDocumentID = string.IsNullOrEmpty(errorMsg) ? Convert.ToInt32(response.Headers["DocumentId"]) : 0;
                    //Step - 5.2 set document acknowledgment value to document entity                   
                    var responsetext = HttpHelper.GetText(response);
                    // Only errorMsg is taken from the returned document entity; the new document
                    // id comes from the DocumentId response header, and a missing header gives 0
                    // through Convert.ToInt32.
                    idoc.errorMsg = JsonConvert.DeserializeObject<Entities.Document>(responsetext).errorMsg;
                    // A non-empty errorMsg in the body means the service accepted the request but
                    // flagged this document, which is treated as a duplicate and sets both flags.
                    if (!String.IsNullOrEmpty(idoc.errorMsg))
                    { //Checking for Duplicate Documents

                        // Counts the documents whose response body carried an error message.
                        TotFilesPublishedTracking++;
                        LogManagement.LogManager.Trace("JaldeRioWebApi.ExecuteLogicSet :: ", LogManagement.TraceCategoryType.Debug, new string[] { @"Per sheet wise published project document id : " + idoc.ProjectDocumentID.ToString() });
                        duplicatefound = true;
                        checkPartialStatus = true;
                    }
                }
                else if (expHandling) //re-try loogik
                {
                    // First-pass failures are kept for the caller's retry and also clear
                    // checkStatus, which the caller's retry pass then recomputes.
                    LogManagement.LogManager.Trace("JaldeRioWebApi.ExecuteLogicSet :: ", LogManagement.TraceCategoryType.Debug, new string[] { @"Per sheet wise failed file TMPDocumentID : " + idoc.TMPDocumentID.ToString() });
                    newdocTempList = newdocTempList ?? new List<Entities.Document>();
                    newdocTempList.Add(idoc);
                    checkStatus = false;
                }
                else
                {
                    // On the retry pass a failed document is not collected again, so it stays
                    // unposted and only checkStatus records the failure.
                    checkStatus = false;
                }
            }
            // Logs the count of flagged documents once per pass.
            LogManagement.LogManager.Trace("JaldeRioWebApi.ExecuteLogicSet :: ", LogManagement.TraceCategoryType.Debug, new string[] { @"TotFilesPublishedTracking : " + TotFilesPublishedTracking.ToString() });
        }
        #endregion

        #region "Import"
        /// <summary>
        /// Creates the project documents for imported sheets.
        /// </summary>
        /// <param name="newdocList">The documents to create.</param>
        /// <param name="ProjectID">The project id.</param>
        /// <param name="FolderID">The target folder id.</param>
        /// <returns>GetDocumentListResponse.</returns>
        public Entities.GetDocumentListResponse CreateDocumentForImport(ref IEnumerable<Entities.Document> newdocList, int ProjectID, int FolderID, bool syncDocs = false, int CreateBy = 0, string ServerToken = "")
        {
            // Same two-pass flow as CreateDocument with the same side effects. The status from
            // ExecuteLogicSet is not turned into an error message here, so errorMsg stays empty
            // and sheets that still fail after the retry do not by themselves give a Failed
            // status.
            IList<Entities.Document> newdocTempList = null;
            String errorMsg = String.Empty;
            bool status = true, duplicatefound = false, checkPartialStatus = false;
            IOrderedEnumerable<Entities.Document> docList = null;
            try
            {
                LogManagement.LogManager.Trace("JaldeRioWebApi.CreateDocument :: ", LogManagement.TraceCategoryType.Debug, new string[] { @"SessionID For Processing is : " + newdocList.FirstOrDefault().SessionID.ToString() });
                docList = newdocList.OrderBy(mm => mm.TMPDocumentUploadID); // getting all selected files and arrenge them ascending based on thier id
                Dictionary<string, string> _uriparam = new Dictionary<string, string>();
                bool retryLogic = true;
                // Output flags are passed in the same positions as in CreateDocument, so the same
                // values land in checkPartialStatus and duplicatefound.
                ExecuteLogicSet(FolderID, ProjectID, _uriparam, errorMsg, ProjectDocumentResource, docList, retryLogic, CreateBy, ServerToken, out newdocTempList, out checkPartialStatus, out duplicatefound, out status);
                retryLogic = false;
                if (newdocTempList != null && newdocTempList.Count() > 0)
                {
                    bool firstDuplicate = duplicatefound, firstPartial = checkPartialStatus;
                    ExecuteLogicSet(FolderID, ProjectID, _uriparam, errorMsg, ProjectDocumentResource, newdocTempList, retryLogic, CreateBy, ServerToken, out newdocTempList, out checkPartialStatus, out duplicatefound, out status);
                    // Combining keeps any duplicate found in the first pass after the retry pass
                    // resets its flags.
                    duplicatefound |= firstDuplicate; checkPartialStatus |= firstPartial;
                }
                newdocTempList = null;
                // Upload activity, the publish update and the optional coordination sync follow
                // exactly the CreateDocument rules.
                if (!checkPartialStatus && !duplicatefound)
                {
                    LogActivity(ProjectID, Entities.ActivityTypeEnum.UploadFile.GetHashCode(), newdocList.ElementAt(0).UserID, string.Empty, newdocList, ServerToken);
                    try
                    {
                        if (docList != null && docList.Count() > 0 && string.IsNullOrEmpty(docList.FirstOrDefault().RevisionName))
                        {
                            UpdateUserInputBeforePublish(docList.FirstOrDefault().SessionID, Entities.PublishOptions.Completed.GetHashCode().ToString(), 0, "", false, "", "", "", ServerToken);// added to handle third party call to publish drawing directly
                        }
                    }
                    catch { }

                    if (syncDocs)
                    {
                        //update unpublished documents for Coordination
                        int TempSessionId = docList.FirstOrDefault().SessionID;
                       
                        if (TempSessionId > 0)
                        {
                            this.PostUnpublishDocumentsChangeSet(TempSessionId, ServerToken);
                        }
                    }
                    return new Entities.GetDocumentListResponse()
                    {
                        Status = (!string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Failed : (duplicatefound ? Entities.ResponseStatus.PartiallyFailed : Entities.ResponseStatus.Success)),
                        Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg))
                    };
                }
                else if (checkPartialStatus)
                {
                    // Returns the caller's documents with their per-document errorMsg values. With
                    // both flags true, !duplicatefound && checkPartialStatus is false, comparing
                    // it with false gives true, and so the status is Failed; NoUpload would need
                    // checkPartialStatus set with duplicatefound clear.
                    return new Entities.GetDocumentListResponse()
                    {
                        Documents = newdocList.ToArray(),
                        Status = (!string.IsNullOrEmpty(errorMsg) ? Entities.ResponseStatus.Failed : ((!duplicatefound && checkPartialStatus) == false) ? Entities.ResponseStatus.Failed : Entities.ResponseStatus.NoUpload),
                        Error = (string.IsNullOrEmpty(errorMsg) ? null : new Exception(errorMsg))
                    };
                }
                else
                {
                    // Reached only when duplicatefound is set without checkPartialStatus, and
                    // returns null instead of a response.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // An empty document list or any failure during posting ends here as a Failed
                // response carrying the exception.
                LogManagement.LogManager.Trace("JaldeRioWebApi.CreateGuestProject", LogManagement.TraceCategoryType.ApplicationError, new string[] { ex.ToString() });
                return new Entities.GetDocumentListResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion
    }
}
