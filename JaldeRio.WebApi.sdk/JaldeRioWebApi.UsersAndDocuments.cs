/*
 * Client methods on the partial JaldeRioWebApi class that call a remote HTTP API through
 * HttpHelper.InvokeService to page through users, count users, look users up by email, store and
 * read an account disclaimer, and publish uploaded documents into a project folder. The user and
 * disclaimer methods share one shape: they build parameter dictionaries, invoke the service, and
 * check the errMsg out value, reading the body only when errMsg is empty. Every public method logs
 * exceptions and returns a fallback result instead of rethrowing, and calls InvokeDisposer in
 * finally. Document publishing runs the private ExecuteLogicSet helper up to twice. The first
 * round sends every document, and the second resends only those the service reported as not
 * published. The helper clears and refills the caller's uriparam dictionary and stores the HTTP
 * response in the instance member response rather than in a local.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Linq;
using Mirrorplus.FrameWork.LogManagement;


namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region ProjectAPIMethods

        /// <summary>
        /// Get User lists with Pagination, with the FilterWith String and a LIKE Operator 
        /// filter String === StartWith DropDownList , SortBy Out Parama 
        /// </summary>
        /// <param name="pageNo">Page Rangess</param>
        /// <param name="pageSize">Size of the Page range</param>
        /// <param name="start">Paramter For String Operations </param>
        /// <param name="startwith">Paramter For DropDown List Operations.</param>
        /// <param name="SortBy">Paramter For SortBy WebColumns.</param>
        /// <param name="SortOrder">Paramter For SortOrder</param>
        /// <returns></returns>
        public GetUserDetailsListResponse GetUserList(int? pageNo, int? pageSize, string start = "", int? startwith = 0, int? orderBy = 0, string SortBy = "UserFirstName", string SortOrder = "0", int inex = 0)
        {
            // The try covers building the parameters, the call and the parsing. Any exception,
            // including a malformed paging header, ends in the catch below, which returns a Failed
            // response with no PageRange.
            try
            {
                string errMsg = string.Empty;
                IEnumerable<User> userDetailsList = null;

                // start is always added, even when empty. startwith and orderBy are added only
                // when they have a value, and inex is always sent.
                Dictionary<string, string> uriparam = new Dictionary<string, string>();
                uriparam.Add("start", start);
                if (startwith != null)
                {
                    uriparam.Add("startwith", startwith.ToString());
                }
                if (orderBy != null)
                {
                    uriparam.Add("orderBy", orderBy.ToString());
                }
                uriparam.Add("inex", inex.ToString());

                // This dictionary goes in the fifth argument of InvokeService, the same slot
                // GetUserListByEmail fills with its header dictionary. Page and PerPage are left
                // out when null, while SortBy and SortOrder are always sent and default to
                // UserFirstName and "0".
                Dictionary<string, string> httparam = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    httparam.Add("Page", pageNo.ToString());
                }
                if (pageSize != null)
                {
                    httparam.Add("PerPage", pageSize.ToString());
                }

                httparam.Add("SortBy", SortBy);
                httparam.Add("SortOrder", SortOrder);

                // Success is judged only by errMsg being empty. The using block disposes the
                // response on every way out, including the return inside it.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/User", "GET", null, uriparam, httparam, out errMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        // The body is read as a JSON array of User. On error, userDetailsList
                        // stays null and is returned that way.
                        string text = HttpHelper.GetText(response);
                        userDetailsList = JsonConvert.DeserializeObject<IEnumerable<User>>(text);
                    }

                    // Paging values come from the response headers. A missing or empty header, or
                    // any errMsg, gives -1, or an empty ContentRange. For example, with
                    // Previous-Page absent, Next-Page 3 and Max-Page 5 the result is Previous -1,
                    // Next 3 and Last 5. A non-numeric header makes int.Parse throw, and the catch
                    // below handles it.
                    return new GetUserDetailsListResponse()
                    {
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(errMsg) ?
                                        (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ?
                                        -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errMsg) ?
                                        (string.IsNullOrEmpty(response.Headers["Next-Page"]) ?
                                        -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errMsg) ?
                                        (string.IsNullOrEmpty(response.Headers["Max-Page"]) ?
                                        -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errMsg) ?
                                            (string.IsNullOrEmpty(response.Headers["Content-Range"]) ?
                                            string.Empty : response.Headers["Content-Range"]) : string.Empty,
                        },
                        userDetailsList = userDetailsList,
                        Status = string.IsNullOrEmpty(errMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg),
                    };
                }

            }
            catch (Exception oExp)
            {
                // The failure is traced and returned as a Failed response carrying the exception,
                // so callers read Status instead of catching.
                LogManager.Trace("JaldeRioWebApi.GetUserDetailsListResponse", TraceCategoryType.Exception, oExp.ToString());
                return new GetUserDetailsListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = oExp
                };
            }
            finally
            {
                // This runs after every return above and after the catch, on success and failure
                // alike.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the user count from /User/GetUsersCount for the given inex value by parsing the
        /// body as an integer. A service error, a non-numeric body or any exception all yield 0, so
        /// a 0 result does not by itself show that the call succeeded.
        /// </summary>
        public int GetUserListCount(int inex)
        {
            try
            {
                string errMsg = string.Empty;

                Dictionary<string, string> uriparam = new Dictionary<string, string>();
                uriparam.Add("inex", inex.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService("/User/GetUsersCount", "GET", null, uriparam, null, out errMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        // Convert.ToInt32 turns a body of "42" into 42. A non-numeric body throws,
                        // and the catch turns that into 0.
                        return Convert.ToInt32(HttpHelper.GetText(response));
                    }
                    return 0;
                }
            }
            catch (Exception oExp)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserListCount", TraceCategoryType.Exception, oExp.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        /// <summary>
        /// Add Account Disclaimer to new account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="disclaimerText"></param>
        /// <returns></returns>
        public int AddAccountDisclaimer(int accountId, string disclaimerText)
        {
            // Posts the disclaimer to /AccountSettings/AddAccountDisclaimer with accountId as a
            // parameter and returns the integer the service sends back. A service error or an
            // exception gives 0.
            try
            {
                string errMsg = string.Empty;
                // The text is serialized as a JSON string literal, so Hello is sent as "Hello"
                // with quotes and any escapes. This literal is the POST body.
                string jsonString = JsonConvert.SerializeObject(disclaimerText);
                Dictionary<string, string> uriparam = new Dictionary<string, string>();
                uriparam.Add("accountId", accountId.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService("/AccountSettings/AddAccountDisclaimer",
                                                            "POST", jsonString, uriparam, null, out errMsg,
                                                            2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        return Convert.ToInt32(HttpHelper.GetText(response));
                    }
                    return 0;
                }
            }
            catch (Exception oExp)
            {
                LogManager.Trace("JaldeRioWebApi.AddAccountDisclaimer", TraceCategoryType.Exception, oExp.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get Account Disclaimer
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public string GetAccountDisclaimer(int accountId)
        {
            // An empty string comes back both when the service reports an error and when an
            // exception occurs. An empty result therefore does not by itself show whether the call
            // succeeded.
            try
            {
                string disclaimerText = "";
                string errMsg = string.Empty;

                Dictionary<string, string> uriparam = new Dictionary<string, string>();
                uriparam.Add("accountId", accountId.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService("/AccountSettings/GetAccountDisclaimer",
                                                            "GET", null, uriparam, null, out errMsg,
                                                            2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        string text = HttpHelper.GetText(response);
                        // The body is a JSON string, so deserializing removes its quotes and
                        // escapes, the reverse of the serialization in AddAccountDisclaimer.
                        disclaimerText = JsonConvert.DeserializeObject<string>(text);
                    }
                    return disclaimerText;
                }
            }
            catch (Exception oExp)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountDisclaimer", TraceCategoryType.Exception, oExp.ToString());
                return "";
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets a list of User
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="emails"></param>
        /// <returns></returns>
        public GetUserDetailsListResponse GetUserListByEmail(int pinProjectId, string emails)
        {
            // Fetches the users matching emails within the given pin project. It returns them in
            // the same response shape as GetUserList, including the paging read from headers.
            try
            {
                string errMsg = string.Empty;
                IEnumerable<User> userDetailsList = null;

                Dictionary<string, string> uriparam = new Dictionary<string, string>();
                uriparam.Add("pinProjectId", pinProjectId.ToString());
                // emails is passed through unchanged, with no splitting or checking here.
                uriparam.Add("emails", emails);
                Dictionary<string, string> headerKeyValue = new Dictionary<string, string>();
                //Add the PIN Project ID in Header as well. So that HIVE Based Router can Route the request to the Proper Server which is
                //servicing this Project
                addPinProjectIDToHeader(headerKeyValue, "pinProjectId", pinProjectId.ToString());

                // Unlike GetUserList, the fifth argument here holds the header dictionary built
                // above, and no page or sort values are sent.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/User/GetUsersByEmail", "GET", null, uriparam, headerKeyValue, out errMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        string text = HttpHelper.GetText(response);
                        userDetailsList = JsonConvert.DeserializeObject<IEnumerable<User>>(text);
                    }

                    // Same header-to-PageRange mapping as GetUserList: absent headers and error
                    // responses give -1 and an empty ContentRange.
                    return new GetUserDetailsListResponse()
                    {
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(errMsg) ?
                                (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ?
                                -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errMsg) ?
                                (string.IsNullOrEmpty(response.Headers["Next-Page"]) ?
                                -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errMsg) ?
                                (string.IsNullOrEmpty(response.Headers["Max-Page"]) ?
                                -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errMsg) ?
                                (string.IsNullOrEmpty(response.Headers["Content-Range"]) ?
                                string.Empty : response.Headers["Content-Range"]) : string.Empty,
                        },
                        userDetailsList = userDetailsList,
                        Status = string.IsNullOrEmpty(errMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg),
                    };
                }

            }
            catch (Exception oExp)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserDetailsListResponse", TraceCategoryType.Exception, oExp.ToString());
                return new GetUserDetailsListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = oExp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #region Document For Dalnotix Team

        /// <summary>
        /// Creates documents in a Dalnotix Team project folder.
        /// </summary>
        /// <returns>Document lists.</returns>
        public GetDocumentListResponse CreateDocument(ref IEnumerable<Document> newdocList, int ProjectID, int FolderID,
                                                        bool syncDocs = false, int CreateBy = 0, string ServerToken = "")
        {
            // Publishes the documents in up to two rounds and picks one of three results from the
            // flags the last round leaves: no failures, some failures, or neither case.
            try
            {
                IList<Document> newdocTempList = null;
                string errMsg = string.Empty;
                bool failedFlag = true;
                bool duplicateFound = false;
                bool checkPartialStatus = false;

                // Ordering by TMPDocumentUploadID puts all sheets of one upload next to each
                // other, which the IsLastFile counting in ExecuteLogicSet relies on. The ordering
                // is lazy, so each enumeration sorts again, but it yields the same Document
                // objects each time.
                IOrderedEnumerable<Document> orderBydoc = newdocList.OrderBy(mm => mm.TMPDocumentUploadID);
                string ProjectFolderID = string.Empty;
                Dictionary<string, string> uriparam = new Dictionary<string, string>();
                bool request = true;

                // FirstOrDefault on an empty list returns null, so reading SessionID throws. The
                // catch then returns a Failed response.
                LogManager.Trace(string.Format("JaldeRioWebApi: CreateDocument: Before ExecuteLogicSet - SessionID: {0}, PINProjectID: {1}, ProjectFolderID: {2}",
                                                    newdocList.FirstOrDefault().SessionID, ProjectID, FolderID), TraceCategoryType.Info);

                // errMsg is passed by value, so whatever ExecuteLogicSet assigns to its parameter
                // does not reach this local. uriparam is passed as the same dictionary, which the
                // helper clears and refills.
                ExecuteLogicSet(FolderID, ProjectID, uriparam, errMsg, ProjectDocumentResource, orderBydoc,
                                request, CreateBy, ServerToken, out newdocTempList, out duplicateFound,
                                out checkPartialStatus, out failedFlag);
                request = false;
                // Only documents the first round reported as not published are sent again. The
                // second call overwrites newdocTempList and all three flags, so the decision below
                // reflects the retry alone. When the first round had no failures, its flags stand.
                if ((newdocTempList != null) && (newdocTempList.Count() > 0))
                {
                    ExecuteLogicSet(FolderID, ProjectID, uriparam, errMsg, ProjectDocumentResource, newdocTempList, request,
                                    CreateBy, ServerToken, out newdocTempList, out duplicateFound, out checkPartialStatus, out failedFlag);
                }
                // Both flags false means that no returned document in the last round had an error
                // message or zero IDs.
                if ((!duplicateFound) && (!checkPartialStatus))
                {
                    // GetHashCode on an int returns the int itself, so this passes the numeric
                    // value of UploadFile. The user comes from the first input document, whose
                    // UserID ExecuteLogicSet has already set on the same object.
                    LogActivity(ProjectID, ((int)ActivityTypeEnum.UploadFile).GetHashCode(), newdocList.ElementAt(0).UserID, string.Empty, newdocList, ServerToken);
                    // Any exception from this step is swallowed, so it cannot change the response
                    // returned below. The update runs only when the first sorted document has no
                    // RevisionName.
                    try
                    {
                        if ((orderBydoc != null) && (orderBydoc.Count() > 0) && (string.IsNullOrEmpty(orderBydoc.FirstOrDefault().RevisionName)))
                        {
                            UpdateUserInputBeforePublish(orderBydoc.FirstOrDefault().SessionID, ((int)PublishOptions.Completed).GetHashCode().ToString(), 0, string.Empty, false, string.Empty,
                                                        string.Empty, string.Empty, ServerToken);
                        }
                    }
                    catch
                    {
                    }
                    // With syncDocs set, the change set is posted only when the SessionID of the
                    // first sorted document is positive.
                    if (syncDocs)
                    {
                        int sessionid = orderBydoc.FirstOrDefault().SessionID;
                        if (sessionid > 0)
                        {
                            PostUnpublishDocumentsChangeSet(sessionid, ServerToken);
                        }
                    }
                    // errMsg is only assigned string.Empty in this method, and duplicateFound is
                    // false in this branch, so Status works out to Success and Error to null.
                    return new GetDocumentListResponse()
                    {
                        Status = string.IsNullOrEmpty(errMsg) ? duplicateFound ? ResponseStatus.Failed : ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
                else if (checkPartialStatus)
                {
                    // Returns only the documents that still failed after the retry, marked
                    // PartialSuccess while errMsg is empty.
                    return new GetDocumentListResponse()
                    {
                        Documents = newdocTempList.ToArray(),
                        Status = string.IsNullOrEmpty(errMsg) ? checkPartialStatus ? ResponseStatus.PartialSuccess : ResponseStatus.Failed : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
                else
                {
                    // A null result is possible here, so callers need to check for null before
                    // reading Status.
                    return null;
                }
            }
            catch (Exception oExp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", TraceCategoryType.Exception, oExp.ToString());
                return new GetDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = oExp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends one batch of documents to the publish resource and sorts out the ones the service
        /// did not accept. It first stamps each document with its folder, project and user and
        /// marks the last sheet of each upload, then posts the whole list as JSON. It then collects
        /// each returned document that has an error message, or has both ProjectDocumentID and
        /// DocumentRevisionID at zero, into newdocTempList and sets duplicatefound and
        /// checkPartialStatus. The stamping changes the input Document objects themselves, so
        /// callers see those values afterwards.
        /// </summary>
        private void ExecuteLogicSet(int FolderID, int ProjectID, Dictionary<string, string> uriparam, string errMsg, string ProjectdocumentJsonstring,
                                        IEnumerable<Document> idocList, bool expHandling, int CreateBy, string ServerToken, out IList<Document> newdocTempList, out bool duplicatefound,
                                        out bool checkPartialStatus, out bool checkStatus)
        {
            // The session shown in all trace lines comes from the first document, and an empty
            // list makes this line throw.
            int sessionID = idocList.FirstOrDefault().SessionID;
            LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet: START - SessionID: {0}, PINProjectID: {1}, ProjectFolderID: {2}, Total Sheet: {3}",
                                            sessionID, ProjectID, FolderID, idocList.Count()), TraceCategoryType.Info);

            // getSheetNo holds the position of the current document inside its upload group,
            // starting at 1.
            int getSheetNo = 1;
            newdocTempList = new List<Document>();
            IEnumerable<Document> idel;
            duplicatefound = false;
            checkPartialStatus = false;
            checkStatus = false;
            int totFilesPublishedTracking = 0;

            // idel is the group of documents sharing this document's TMPDocumentUploadID. When the
            // counter equals the group size, the document is the last sheet and the counter
            // restarts. For upload IDs 7, 7 and 9, the first document has counter 1 in a group of
            // 2 and moves it to 2. The second matches and becomes last, resetting the counter to
            // 1. The third has counter 1 in a group of 1, so it is last too. The counts only line
            // up when each group's documents are adjacent.
            foreach (Document idoc in idocList)
            {
                idel = idocList.Where(t => t.TMPDocumentUploadID == idoc.TMPDocumentUploadID);
                if (getSheetNo == idel.Count())
                {
                    idoc.IsLastFile = true;
                    getSheetNo = 1;
                }
                else
                {
                    getSheetNo++;
                }
                // A positive FolderID overrides each document's folder, and otherwise the folder
                // already on the document is kept. The project is always replaced.
                idoc.ProjectFolderID = FolderID > 0 ? FolderID : idoc.ProjectFolderID;
                idoc.PINProjectID = ProjectID;
                // The document's own CreateBy is used when positive. Otherwise the method's
                // CreateBy is used, which the public callers default to 0.
                idoc.UserID = idoc.CreateBy > 0 ? idoc.CreateBy : CreateBy;
            }
            // The parameter is reused to hold the serialized list. The POST below takes its path
            // from the ProjectDocumentResource member, not from this parameter.
            ProjectdocumentJsonstring = JsonConvert.SerializeObject(idocList);

            // Clearing first keeps entries from the caller or from an earlier round out of this
            // request.
            uriparam.Clear();
            uriparam.Add("checkStatus", "1");
            uriparam.Add("ModuleID", "1");
            if (!string.IsNullOrEmpty(ServerToken))
            {
                uriparam.Add("ServerToken", ServerToken);
            }

            // EnableNodeAPI is read from appSettings on every call. A missing key, or a value
            // bool.TryParse rejects, leaves it false and targets CollaborationAPI. A value of true
            // in any letter case switches the target to OpenSourceURI.
            bool enableNodeAPI = false;
            if (ConfigurationManager.AppSettings["EnableNodeAPI"] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings["EnableNodeAPI"].ToString(), out enableNodeAPI);
            }

            LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet: SessionID: {0}, EnableNodeAPI: {1}", sessionID, enableNodeAPI.ToString()), TraceCategoryType.Info);

            ExternalAPIs apiType = ExternalAPIs.CollaborationAPI;
            // apiName is used only in the trace messages.
            string apiName = "DOTNET API";
            if (enableNodeAPI)
            {
                apiType = ExternalAPIs.OpenSourceURI;
                apiName = "NODE API";
            }

            LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet - Before calling {0} :: SessionID: {1}, PINProjectID: {2}, ProjectFolderID: {3}, Requested json: {4}",
                                            apiName, sessionID, ProjectID, FolderID, ProjectdocumentJsonstring), TraceCategoryType.Info);

            // The response is kept in the instance member response, not in a local with a using
            // block, so it stays referenced after this method returns.
            response = new HttpHelper().InvokeService(ProjectDocumentResource, "POST", ProjectdocumentJsonstring, uriparam, null, out errMsg,
                                                        2, true, apiType);

            LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet - After calling {0} :: SessionID: {1}, PINProjectID: {2}, ProjectFolderID: {3}",
                                            apiName, sessionID, ProjectID, FolderID), TraceCategoryType.Info);

            // When errMsg is set, nothing is deserialized. newdocTempList stays empty and all
            // flags stay false.
            if (string.IsNullOrEmpty(errMsg))
            {
                LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet - After getting response from {0} :: SessionID: {1}, PINProjectID: {2}, ProjectFolderID: {3}",
                                                apiName, sessionID, ProjectID, FolderID), TraceCategoryType.Info);

                string text = HttpHelper.GetText(response);

                LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet - After getting response from {0} :: response text {1} :: SessionID: {2}, PINProjectID: {3}, ProjectFolderID: {4}",
                                                apiName, text, sessionID, ProjectID, FolderID), TraceCategoryType.Info);

                // The reply is a JSON array of the processed documents.
                IEnumerable<Document> newdocList = JsonConvert.DeserializeObject<IEnumerable<Document>>(text);

                LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet : After deserializing response text geeting from {0} :: SessionID: {1}, PINProjectID: {2}, ProjectFolderID: {3}",
                                                apiName, sessionID, ProjectID, FolderID), TraceCategoryType.Info);

                foreach (Document newdoc in newdocList)
                {
                    // A returned document counts as not published when it has an error message, or
                    // when both its ProjectDocumentID and DocumentRevisionID are 0, even without a
                    // message.
                    if (!string.IsNullOrEmpty(newdoc.errorMsg) || ((newdoc.ProjectDocumentID == 0) && (newdoc.DocumentRevisionID == 0)))
                    {
                        // This assigns the method's own copy of errMsg, which ends holding the
                        // message of the last failed document and may be empty. It feeds only the
                        // trace lines here.
                        errMsg = newdoc.errorMsg;
                        // totFilesPublishedTracking counts these documents for the END trace line.
                        totFilesPublishedTracking++;

                        // These documents make up the list the caller resends in its second round.
                        newdocTempList.Add(newdoc);

                        LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet : Per sheetwise publish response from {0} :: SessionID: {1}, PINProjectID: {2}, ProjectFolderID: {3}, ProjectDocumentID: {4}, TMPDocumentUploadID: {5}, TMPDocumentID: {6}",
                                                        apiName, newdoc.SessionID, newdoc.PINProjectID, newdoc.ProjectFolderID, newdoc.ProjectDocumentID, newdoc.TMPDocumentUploadID, newdoc.TMPDocumentID), TraceCategoryType.Info);

                        // The error-level trace is written only when the document got no
                        // ProjectDocumentID and there is a message to show.
                        if ((newdoc.ProjectDocumentID == 0) && (!string.IsNullOrEmpty(errMsg)))
                        {
                            LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet : Per sheetwise error from {0} :: SessionID: {1}, PINProjectID: {2}, ProjectFolderID: {3}, ProjectDocumentID: {4}, TMPDocumentUploadID: {5}, TMPDocumentID: {6}, Error: {7}",
                                                            apiName, newdoc.SessionID, newdoc.PINProjectID, newdoc.ProjectFolderID, newdoc.ProjectDocumentID, newdoc.TMPDocumentUploadID, newdoc.TMPDocumentID, errMsg), TraceCategoryType.Error);
                        }

                        // These two flags are only ever set here and always together, so callers
                        // see both true or both false.
                        duplicatefound = true;
                        checkPartialStatus = true;
                    }
                    else if (!string.IsNullOrEmpty(newdoc.errorMsg))
                    {
                        LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet : Per sheetwise publish response error from {0} :: SessionID: {1}, PINProjectID: {2}, ProjectFolderID: {3}, ProjectDocumentID: {4}, TMPDocumentUploadID: {5}, TMPDocumentID: {6}, Error: {7}",
                                                        apiName, newdoc.SessionID, newdoc.PINProjectID, newdoc.ProjectFolderID, newdoc.ProjectDocumentID, newdoc.TMPDocumentUploadID, newdoc.TMPDocumentID, newdoc.errorMsg), TraceCategoryType.Error);
                    }
                }
            }
            else
            {
                // The service error is only traced here. The caller receives an empty
                // newdocTempList and false flags.
                LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet : {0} throw error for SessionID: {1}, Error: {2}", apiName, sessionID, errMsg), TraceCategoryType.Error);
            }

            LogManager.Trace(string.Format("JaldeRioWebApi: ExecuteLogicSet: END - SessionID: {0}, TotFilesPublishedTracking: {1}", sessionID, totFilesPublishedTracking), TraceCategoryType.Info);
        }
        /// <summary>
        /// Creates documents in a Dalnotix Team project folder for an import.
        /// This method should be used for Import Files from both Drawing Console ZIP file and Local Computer
        /// </summary>
        /// <returns>Document lists.</returns>
        public GetDocumentListResponse CreateDocumentForImport(ref IEnumerable<Document> newdocList, int ProjectID, int FolderID,
                                                                bool syncDocs = false, int CreateBy = 0, string ServerToken = "")
        {
            // Runs the same publish rounds and the same success path as CreateDocument. On partial
            // failure it behaves differently: it discards the retry's failed list, returns the
            // full input list, and reports PartialSuccess only when both flags are set.
            try
            {
                IList<Document> newdocTempList = null;
                string errMsg = string.Empty;
                bool failedFlag = true;
                bool duplicateFound = false;
                bool checkPartialStatus = false;

                IOrderedEnumerable<Document> orderBydoc = newdocList.OrderBy(mm => mm.TMPDocumentUploadID);
                string ProjectFolderID = string.Empty;
                Dictionary<string, string> uriparam = new Dictionary<string, string>();
                bool request = true;

                // As in CreateDocument, an empty input list throws at the SessionID access and
                // ends in the catch with a Failed response.
                LogManager.Trace("JaldeRioWebApi.CreateDocument :: ", TraceCategoryType.Info, "SessionID For Processing is : " + newdocList.FirstOrDefault().SessionID);
                ExecuteLogicSet(FolderID, ProjectID, uriparam, errMsg, ProjectDocumentResource, orderBydoc, request, CreateBy,
                                ServerToken, out newdocTempList, out duplicateFound, out checkPartialStatus, out failedFlag);

                request = false;
                if ((newdocTempList != null) && (newdocTempList.Count() > 0))
                {
                    ExecuteLogicSet(FolderID, ProjectID, uriparam, errMsg, ProjectDocumentResource, newdocTempList, request, CreateBy,
                                    ServerToken, out newdocTempList, out duplicateFound, out checkPartialStatus, out failedFlag);
                }
                // The documents that failed the retry are dropped here, so the partial response
                // below does not list them separately.
                newdocTempList = null;
                if ((!duplicateFound) && (!checkPartialStatus))
                {
                    // The same activity log, pre-publish update and optional change-set post as in
                    // CreateDocument follow.
                    LogActivity(ProjectID, ((int)ActivityTypeEnum.UploadFile).GetHashCode(), newdocList.ElementAt(0).UserID, string.Empty, newdocList, ServerToken);
                    try
                    {
                        if ((orderBydoc != null) && (orderBydoc.Count() > 0) && (string.IsNullOrEmpty(orderBydoc.FirstOrDefault().RevisionName)))
                        {
                            UpdateUserInputBeforePublish(orderBydoc.FirstOrDefault().SessionID, ((int)PublishOptions.Completed).GetHashCode().ToString(), 0, string.Empty, false, string.Empty,
                                                        string.Empty, string.Empty, ServerToken);
                        }
                    }
                    catch
                    {
                    }
                    if (syncDocs)
                    {
                        int sessionid = orderBydoc.FirstOrDefault().SessionID;
                        if (sessionid > 0)
                        {
                            PostUnpublishDocumentsChangeSet(sessionid, ServerToken);
                        }
                    }
                    return new GetDocumentListResponse()
                    {
                        Status = string.IsNullOrEmpty(errMsg) ? duplicateFound ? ResponseStatus.Failed : ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
                else if (checkPartialStatus)
                {
                    return new GetDocumentListResponse()
                    {
                        Documents = newdocList.ToArray(),
                        Status = string.IsNullOrEmpty(errMsg) ? (checkPartialStatus) && (duplicateFound) ?
                                                                ResponseStatus.PartialSuccess : ResponseStatus.Failed : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
                else
                {
                    // Null is returned when the flags match neither case above.
                    return null;
                }
            }
            catch (Exception oExp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", TraceCategoryType.Exception, oExp.ToString());
                return new GetDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = oExp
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
