/*
 * Wraps calls to the collaboration service for user accounts, registration changes, shortcut
 * documents, publishing uploads and project document listing. Each public method builds a string
 * dictionary of parameters, sometimes with a JSON body or a header dictionary, and passes it to a
 * new HttpHelper's InvokeService against ExternalAPIs.CollaborationAPI. The out error string
 * decides the outcome: empty means success, and only then is the response text deserialized with
 * Json.NET. A non-empty error becomes a Failed response wrapping new Exception(error). A thrown
 * exception is logged through LogManager.Trace and returned in a Failed response, or as the string
 * "error" by the three string-returning registration methods. Every method calls InvokeDisposer in
 * its finally block, so it runs after the return value has been built, on every path.
 */
namespace JaldeRio.WebApi.sdk
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Entities;
	using Mirrorplus.FrameWork.LogManagement;
	using System.Net;
    using System.Web;
	using System.Reflection;

	using System.Net.Http;
	using System.Diagnostics;

	/// <summary>
	/// Represents an object that provides common actions pertaining to the Api's.
	/// </summary>
    sealed public partial class JaldeRioWebApi : IJaldeRioWebApi,
        ISkysiteWebApiRFI,
        ISkysiteWebApiPunch,
        ISkysiteWebApiPhoto 
	{
		#region Methods

        /// <summary>
        /// Posts Digest documents unpublishing change set.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="ServerToken">The server token.</param>
        /// <returns></returns>
        public CommonResponse PostUnpublishDocumentsChangeSet(int sessionId, string ServerToken = "")
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // sessionId is always sent. ServerToken is added only when it is non-empty, so the
                // default "" leaves the key out entirely instead of sending an empty value.
                parameters.Add("sessionId", sessionId.ToString());
                if (!string.IsNullOrEmpty(ServerToken))
                {
                    parameters.Add("ServerToken", ServerToken);
                }
                HttpHelper helper = new HttpHelper(3, "");
                using (helper.InvokeService("/ProjectSync/UnpublishDocumentsChangeSet", "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The HttpWebResponse is never read, only disposed by the using block. Status
                    // comes from error alone, so an empty error gives Successful with a null
                    // Error.
                    return new CommonResponse()
                    {
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception from building or sending the request ends here. It is logged and
                // also returned as Error, so callers get a Failed response instead of a thrown
                // exception.
                LogManager.Trace("JaldeRioWebApi.PostUnpublishDocumentsChangeSet", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new CommonResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // A finally block runs after the return expression in try or catch has been
                // evaluated, so this cleanup cannot change the response object already built.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the user details by ID.
        /// </summary>
        /// <param name="PWUserId">The pw user identifier.</param>
        /// <returns></returns>
        public GetUserInfoResponse GetUserDetailsByID(Int32? PWUserId)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // user stays null unless the call reports no error and the body deserializes. On a
                // failure the returned response carries a null userInfo.
                UserInfo user = null;
                // A null PWUserId adds no parameter, and the same /User GET is still sent with no
                // filter. A value of 42 sends PWUserID=42.
                if (PWUserId.HasValue)
                {
                    parameters.Add("PWUserID", PWUserId.ToString());
                }
                HttpHelper helper = new HttpHelper(3, "");
                using (HttpWebResponse response = helper.InvokeService("/User", "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only when no error was reported. If the body is the JSON
                    // literal null, DeserializeObject returns null and Status is still Successful.
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(response);
                        user = JsonConvert.DeserializeObject<UserInfo>(text);
                    }
                }
                // Status and Error both come from the same error string, so they always agree:
                // either Successful with a null Error, or Failed with an Exception whose message
                // is error.
                return new GetUserInfoResponse()
                {
                    userInfo = user,
                    Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                    Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                };
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserInfoResponse", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetUserInfoResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the user details by ID for profile.
        /// </summary>
        /// <param name="PWUserId">The pw user identifier.</param>
        /// <returns></returns>
        public GetUserDetailsResponse GetUserDetailsByIDForProfile(Int32 PWUserId)
        {
            try
            {
                string error = string.Empty;
                // The second call has its own error slot, so its failure cannot overwrite error.
                // Only error decides Status.
                string errorGetContactID = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // UserDetail is created before any call, so response.userDetails is non-null even
                // when the first call fails. Its members then just stay unset.
                UserDetails UserDetail = new UserDetails();
                GetUserDetailsResponse response = new GetUserDetailsResponse();

                parameters.Add("PWUserID", PWUserId.ToString());
                // Both parameters are always sent. IsProfile is fixed to "true".
                parameters.Add("IsProfile", "true");
                HttpHelper helper = new HttpHelper(3, "");
 
                //Get User's Information 
                using (HttpWebResponse firstResponse = helper.InvokeService("/User/GetUserInformationForProfile", "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The contact lookup is nested inside this check, so it runs only after the
                    // user information call has succeeded.
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(firstResponse);
                        UserDetail.CurrentUser = JsonConvert.DeserializeObject<User>(text);

                        Dictionary<string, string> secondParameter = new Dictionary<string, string>();

                        // ModuleID goes in the fifth InvokeService argument, the position where
                        // other methods here pass their header dictionary. The query parameters
                        // argument is null for this call.
                        secondParameter.Add("ModuleID", "RENTANO");

                        //Get Contact related information 
                        using (HttpWebResponse secondResponse = new HttpHelper(3, "").InvokeService(ContactResource, "GET",
                    null, null, secondParameter, out errorGetContactID, 2, true, ExternalAPIs.CollaborationAPI))
                        {
                            // If the contact call reports an error, contact stays unset. Status
                            // still reflects only the first call, so the result can be Successful
                            // with no contact data.
                            if (string.IsNullOrEmpty(errorGetContactID))
                            {
                                string text1 = HttpHelper.GetText(secondResponse);
                                UserDetail.contact = JsonConvert.DeserializeObject<ContactDetails>(text1);
                            }
                        };  
                    }
                    // The response is filled and returned inside the outer using, so firstResponse
                    // is disposed only after the return value is ready.
                    response.userDetails = UserDetail;
                    response.Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed);
                    response.Error = (string.IsNullOrEmpty(error) ? null : new Exception(error));
                    return response;
                }
            }
            catch (Exception ex)
            {
                // The catch builds a new response, so any partly filled UserDetail is discarded
                // and userDetails is null.
                LogManager.Trace("JaldeRioWebApi.GetUserInfoResponse", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetUserDetailsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the users by email ID.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="PWUserID">The pw user identifier.</param>
        /// <param name="PWContactID">The pw contact identifier.</param>
        /// <param name="strContitions">The string contitions.</param>
        /// <returns></returns>
        public GetUserInfoResponse GetUsersByEmailID(string email, int PWUserID = -1, int PWContactID = -1, string strContitions = "")
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                UserInfo user = null;
                // The defaults of -1 mean "not supplied". Only positive ids are added, so 0 is
                // dropped as well. A call of (null, 7, -1) sends only PWUserID=7.
                if (PWUserID > 0)
                {
                    parameters.Add("PWUserID", PWUserID.ToString());
                }
                if (PWContactID > 0)
                {
                    parameters.Add("PWContactID", PWContactID.ToString());
                }
                // strContitions and email are skipped when null, empty or whitespace. This is
                // IsNullOrWhiteSpace, a stricter test than the IsNullOrEmpty used for ServerToken
                // above.
                if (!string.IsNullOrWhiteSpace(strContitions))
                {
                    parameters.Add("strContitions", strContitions);
                }
                if (!string.IsNullOrWhiteSpace(email))
                {
                    parameters.Add("Email", email);
                }
                // When every filter is omitted, the request is still sent with an empty parameter
                // set.
                HttpHelper helper = new HttpHelper(3, "");
                using (HttpWebResponse response = helper.InvokeService("/User", "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The parsing is the same as in GetUserDetailsByID: a single UserInfo object,
                    // read only when error is empty.
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(response);
                        user = JsonConvert.DeserializeObject<UserInfo>(text);
                    }
                }
                return new GetUserInfoResponse()
                {
                    userInfo = user,
                    Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                    Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                };
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserInfoResponse", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetUserInfoResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Removes the user.
        /// </summary>
        /// <param name="PWContactID">The pw contact identifier.</param>
        /// <returns></returns>
        public CommonResponse RemoveUser(Int32 PWContactID)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // Both parameters are always sent, and Module is fixed to "RENTANO".
                parameters.Add("PWContactID", PWContactID.ToString());
                parameters.Add("Module", "RENTANO");
                HttpHelper helper = new HttpHelper(3, "");
                using (helper.InvokeService("/User", "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is ignored. Success means only that InvokeService returned an empty
                    // error.
                    return new CommonResponse()
                    {
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RemoveUser", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new CommonResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Converts the freeshared user to normal trial.
        /// </summary>
        /// <returns></returns>
        public string ConvertFreesharedUserToNormalTrial()
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> responseHeaderparameter = new Dictionary<string, string>();
                string response = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The logged-in user is fetched through its own HttpHelper instance. The
                // registration request below uses another new instance.
                UserDetails UserInfo = new HttpHelper(3, "").GetLoggedinUser();
                // If there is no logged-in user, or its PWUserID is not positive, no parameters
                // are added, but the request is still sent with an empty set. Only PWUserID is
                // tested; the account and contact ids are sent as they are.
                if (UserInfo != null && UserInfo.CurrentUser != null && UserInfo.CurrentUser.PWUserID > 0)
                {
                    parameters.Add("pwAccountId", UserInfo.CurrentUser.PWAccountID.ToString());
                    parameters.Add("pwUserId", UserInfo.CurrentUser.PWUserID.ToString());
                    parameters.Add("pwContactId", UserInfo.CurrentUser.PWContactID.ToString());
                    // isFreeShared is always sent as "true" when the guard passes.
                    parameters.Add("isFreeShared", "true");
                }
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService("/Registration/ConvertFreesharedUserToNormalTrial", "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // response stays string.Empty when the service reports an error. Callers
                    // therefore get "" for a reported failure and "error" for a thrown exception.
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        // The body is parsed as a JSON string, so a body of "\"abc\"" yields abc.
                        // A body Json.NET cannot read as a string throws, and the catch turns that
                        // into "error".
                        response = JsonConvert.DeserializeObject<string>(text);
                    }
                    return response;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ConvertFreesharedUserToNormalTrial", TraceCategoryType.Error, new string[] { ex.ToString() });
                // Every exception, whether from fetching the user, the HTTP call or parsing,
                // collapses to this fixed string after being logged.
                return "error";
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends the logged-in account's id with selectedPackage to the
        /// ChangeUserAccountPackageForInvoiceType registration endpoint and returns the service's
        /// JSON string reply. It follows the result rules of ConvertFreesharedUserToNormalTrial: ""
        /// for a reported error and "error" for an exception.
        /// </summary>
        public string ChangeUserAccountPackageForInvoiceType(string selectedPackage)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> responseHeaderparameter = new Dictionary<string, string>();
                string response = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                UserDetails UserInfo = new HttpHelper(3, "").GetLoggedinUser();
                // The guard still tests PWUserID, but only pwAccountId and selectedPackage are
                // sent. With no logged-in user, selectedPackage is not sent either.
                if (UserInfo != null && UserInfo.CurrentUser != null && UserInfo.CurrentUser.PWUserID > 0)
                {
                    parameters.Add("pwAccountId", UserInfo.CurrentUser.PWAccountID.ToString());
                    parameters.Add("selectedPackage", selectedPackage);
                }
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService("/Registration/ChangeUserAccountPackageForInvoiceType", "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        response = JsonConvert.DeserializeObject<string>(text);
                    }
                    return response;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ChangeUserAccountPackageForInvoiceType", TraceCategoryType.Error, new string[] { ex.ToString() });
                return "error";
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends the logged-in user's account and user ids to the BuyNowWhenCCInfoExists
        /// registration endpoint and returns the service's JSON string reply. It returns "" when
        /// the service reports an error and "error" when an exception is thrown.
        /// </summary>
        public string BuyNowWhenCCInfoExists()
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> responseHeaderparameter = new Dictionary<string, string>();
                string response = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                UserDetails UserInfo = new HttpHelper(3, "").GetLoggedinUser();
                // With no logged-in user the POST still goes out, carrying no ids.
                if (UserInfo != null && UserInfo.CurrentUser != null && UserInfo.CurrentUser.PWUserID > 0)
                {
                    parameters.Add("pwAccountId", UserInfo.CurrentUser.PWAccountID.ToString());
                    parameters.Add("pwUserId", UserInfo.CurrentUser.PWUserID.ToString());
                }
                // This is a POST with a null body. The ids travel in the parameter dictionary, the
                // same way as in the GET calls above.
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService("/Registration/BuyNowWhenCCInfoExists", "POST",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        response = JsonConvert.DeserializeObject<string>(text);
                    }
                    return response;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.BuyNowWhenCCInfoExists", TraceCategoryType.Error, new string[] { ex.ToString() });
                return "error";
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Adds the shortcut doc.
        /// </summary>
        /// <param name="shortcutdocList">The shortcutdoc list.</param>
        /// <param name="targetFolderId">The target folder identifier.</param>
        /// <param name="objSelectioParam">The object selectio parameter.</param>
        /// <returns></returns>
        public CommonResponse CreateShortcutDoc(IEnumerable<Document> shortcutdocList, int targetFolderId, SelectionParam objSelectioParam = null)
        {
            try
            {
                string error = string.Empty;
                string resource = "";
                string stringData = "";
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // targetFolderId is sent in both modes chosen below.
                parameters.Add("targetFolderId", targetFolderId.ToString());

                // Two modes: when objSelectioParam is given, it is serialized and sent to
                // SelectAllOperation, and shortcutdocList is not used at all, even if it is
                // non-null. Otherwise the list goes to InsertShorcutDoc; a null list serializes to
                // "null".
                if (objSelectioParam != null)
                {
                    stringData = JsonConvert.SerializeObject(objSelectioParam);
                    resource = "/ProjectDocument/SelectAllOperation";
                }
                else
                {
                    stringData = JsonConvert.SerializeObject(shortcutdocList);
                    resource = "/ProjectDocument/InsertShorcutDoc";
                }

                // The header dictionary stays null unless the instance field _pinprojectid is
                // positive. That field must be set on this instance before the call for the pin
                // header to be sent.
                Dictionary<string, string> responseHeaderparameter = null;
                if (_pinprojectid > 0)
                {
                    responseHeaderparameter = new Dictionary<string, string>();
                    // An empty key name is passed here, whereas GetProjectDocuments passes
                    // "projectID".
                    addPinProjectIDToHeader(responseHeaderparameter, "", _pinprojectid.ToString());
                }

                HttpHelper helper = new HttpHelper(3, "");
                using (helper.InvokeService(resource, "POST",
                    stringData, parameters, responseHeaderparameter, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only error is inspected; the service's reply body is not read.
                    return new CommonResponse()
                    {
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("DalnotixCollaborationWebApi.CreateShortcutDoc", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new CommonResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates the publishing file list.
        /// </summary>
        /// <param name="TMPDocumentUploadID">The tmp document upload identifier.</param>
        /// <param name="Status">The status.</param>
        /// <returns></returns>
        public GetTMPDocumentUploadListResponse UpdatePublishingFileList(Int32 TMPDocumentUploadID, int Status = 0)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                TMPProjectDocumentUpload[] docs = null;
                parameters.Add("TMPDocumentUploadID", TMPDocumentUploadID.ToString());
                // A Status of 0 (the default) or below adds no UploadStatus, so only the upload id
                // is sent. A Status of 3 sends UploadStatus=3.
                if (Status > 0)
                {
                    parameters.Add("UploadStatus", Status.ToString());
                }
                HttpHelper helper = new HttpHelper(3, "");
                using (HttpWebResponse response = helper.InvokeService(ProjectDocumentUploadResource, "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(response);
                        // The body is expected to be a JSON array and is copied into an array of
                        // the same length: three items give a length-3 array. If the body is the
                        // JSON literal null, resultDocs is null, Count throws, and the catch
                        // returns Failed with that exception.
                        IList<TMPProjectDocumentUpload> resultDocs = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(text);
                        docs = new TMPProjectDocumentUpload[resultDocs.Count];
                        int counter = 0;
                        foreach (TMPProjectDocumentUpload doc in resultDocs)
                        {
                            docs[counter++] = doc;
                        }
                    }
                    // Documents is null whenever the service reported an error.
                    return new GetTMPDocumentUploadListResponse()
                    {
                        Documents = docs,
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetTMPDocumentUploadListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates the publishing file list session wise.
        /// </summary>
        /// <param name="TMPDocumentUploadID">The tmp document upload identifier.</param>
        /// <param name="Status">The status.</param>
        /// <returns></returns>
        public GetTMPDocumentUploadListResponse UpdatePublishingFileListSessionWise(Int32 TMPDocumentUploadID, int Status = 0)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                TMPProjectDocumentUpload[] docs = null;
                // Sends the same resource, verb and parameters and parses the reply the same way
                // as UpdatePublishingFileList. A change to one of these two methods should be
                // weighed for the other.
                parameters.Add("TMPDocumentUploadID", TMPDocumentUploadID.ToString());
                if (Status > 0)
                {
                    parameters.Add("UploadStatus", Status.ToString());
                }
                HttpHelper helper = new HttpHelper(3, "");
                using (HttpWebResponse response = helper.InvokeService(ProjectDocumentUploadResource, "GET",
                    null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(response);
                        // The JSON array is copied in order into a fixed-size array. The same
                        // null-body rule as in UpdatePublishingFileList applies.
                        IList<TMPProjectDocumentUpload> resultDocs = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(text);
                        docs = new TMPProjectDocumentUpload[resultDocs.Count];
                        int counter = 0;
                        foreach (TMPProjectDocumentUpload doc in resultDocs)
                        {
                            docs[counter++] = doc;
                        }
                    }
                    return new GetTMPDocumentUploadListResponse()
                    {
                        Documents = docs,
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and returned in a Failed response with Documents left
                // null.
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetTMPDocumentUploadListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
        /// <summary>
        /// Updates the publishing documentname.
        /// </summary>
        /// <param name="docList">The document list.</param>
        /// <returns></returns>
        public GetTMPDocumentListResponse UpdatePublishingDocumentname(IEnumerable<TMPProjectDocument> docList)
        {
            try
            {
                string error = string.Empty;
                // The whole docList becomes the request body. An empty list gives "[]" and a null
                // list gives "null".
                string doclistJson = JsonConvert.SerializeObject(docList);
                HttpHelper helper = new HttpHelper(3, "");
                // This is the same ProjectDocumentUploadResource used with GET by the two methods
                // above. Here it is a POST carrying a body and no query parameters.
                using (HttpWebResponse webresponse = helper.InvokeService(ProjectDocumentUploadResource, "POST",
                    doclistJson, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webresponse);
                    }
                    // Documents is never set. The response reports only Status and Error.
                    return new GetTMPDocumentListResponse()
                    {
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetTMPDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates the document deleted before publish.
        /// </summary>
        /// <param name="docList">The document list.</param>
        /// <returns></returns>
        public GetTMPDocumentListResponse UpdateDocumentDeletedBeforePublish(IEnumerable<TMPProjectDocument> docList)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The list is serialized as the JSON body. The parameters dictionary is not passed
                // to the call, which sends null in its place.
                string doclistJson = JsonConvert.SerializeObject(docList);
                
                HttpHelper helper = new HttpHelper(3, "");
                // This POST goes to a fixed path rather than the shared
                // ProjectDocumentUploadResource.
                using (HttpWebResponse webresponse = helper.InvokeService("/ProjectDocumentUpload/UpdateTMPDocIsDeleted", "POST",
                    doclistJson, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webresponse);
                    }
                    // No document data is returned; the outcome is carried by Status and Error
                    // only.
                    return new GetTMPDocumentListResponse()
                    {
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateDocumentDeletedBeforePublish", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetTMPDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates the tmp document error.
        /// </summary>
        /// <param name="docList">The document list.</param>
        /// <returns></returns>
        public GetTMPDocumentListResponse UpdateTMPDocError(IEnumerable<TMPProjectDocument> docList)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The documents are serialized as the body, in the same way as in
                // UpdateDocumentDeletedBeforePublish, and sent to their own fixed path.
                string doclistJson = JsonConvert.SerializeObject(docList);
                HttpHelper helper = new HttpHelper(3, "");
                using (HttpWebResponse webresponse = helper.InvokeService("/ProjectDocumentUpload/UpdateTMPDocError", "POST",
                    doclistJson, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webresponse);
                    }
                    // The response holds no documents, only the outcome derived from error.
                    return new GetTMPDocumentListResponse()
                    {
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateTMPDocError", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetTMPDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the project documents.
        /// </summary>
        /// <param name="projectID">The project identifier.</param>
        /// <param name="pageNo">The page no.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public GetProjectItemsResponse GetProjectDocuments(Int32 projectID, int? pageNo, int? pageSize)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectID", projectID.ToString());
                // strCondition is always sent, and always empty.
                parameters.Add("strCondition", string.Empty);

                // Paging values go into the header dictionary, not the query, and only when
                // supplied. pageNo 2 with pageSize 50 adds Page: 2 and PerPage: 50; a null pageNo
                // leaves out Page.
                Dictionary<string, string> responseHeaderparameter = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    responseHeaderparameter.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    responseHeaderparameter.Add("PerPage", pageSize.ToString());
                }
                // The pin header is always added here, using the key "projectID" and the projectID
                // argument. This differs from CreateShortcutDoc, which depends on _pinprojectid.
                addPinProjectIDToHeader(responseHeaderparameter, "projectID", projectID.ToString());

                HttpHelper helper = new HttpHelper(3, "");
                // This is a POST with no body. projectID and strCondition travel as parameters,
                // and paging and pin travel in the header dictionary.
                using (HttpWebResponse response = helper.InvokeService(ProjectItemResource, "POST", null, parameters, responseHeaderparameter,
                        out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed as a JSON array of Document. A parse exception lands in
                    // the catch and yields a Failed response with Documents null.
                    string Resulttext = HttpHelper.GetText(response);
                    JaldeRio.WebApi.sdk.Entities.Document[] docs = JsonConvert.DeserializeObject<JaldeRio.WebApi.sdk.Entities.Document[]>(Resulttext);

                    return new GetProjectItemsResponse()
                    {
                        Documents = docs,
                        Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                        Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetMoveProjectItemResponse", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates the is skiped after publish manually.
        /// </summary>
        /// <param name="SessionID">The session identifier.</param>
        /// <param name="IsSkiped">The is skiped.</param>
        /// <returns></returns>
        public GetTMPDocumentUploadListResponse UpdateIsSkipedAfterPublishManually(Int32 SessionID, Int32 IsSkiped)
        {
            try
            {
                 string error = string.Empty;
                 Dictionary<string, string> parameters = new Dictionary<string, string>();
                 parameters.Add("SessionID", SessionID.ToString());
                 // Both values are sent as integer strings, so an IsSkiped of 1 sends "1".
                 parameters.Add("IsSkiped", IsSkiped.ToString());
                 HttpHelper helper = new HttpHelper(3, "");
                 using (HttpWebResponse response = helper.InvokeService("/ProjectDocumentUpload/UpdateIsSkipedAfterPublishManually", "GET",
                     null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                 {
                     if (string.IsNullOrEmpty(error))
                     {
                         // An information trace records the SessionID, but only when the call
                         // reports no error.
                         LogManager.Trace("ProjectDocumentController : UpdateIsSkipedAfterPublishManually() : ", TraceCategoryType.Information, new string[] { "Success : SessionID is :" + SessionID.ToString() });
                         string text = HttpHelper.GetText(response);
                     }
                     // Documents is never filled. The response reports only Status and Error.
                     return new GetTMPDocumentUploadListResponse()
                     {
                         Status = (string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed),
                         Error = (string.IsNullOrEmpty(error) ? null : new Exception(error))
                     };
                 }
            }
            catch (Exception ex)
            {
                // The failure is logged under the method's name and returned as a Failed response
                // holding the exception.
                LogManager.Trace("JaldeRioWebApi.UpdateIsSkipedAfterPublishManually()", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetTMPDocumentUploadListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
        #endregion
    }
}
