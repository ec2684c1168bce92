/*
 * Wraps a set of remote collaboration endpoints as synchronous calls. Each call builds a
 * query-string dictionary, and sometimes a JSON body or a header dictionary, then sends it through
 * HttpHelper.InvokeService to ExternalAPIs.CollaborationAPI and turns the outcome into a response
 * object. Failure is reported through the out strException string: empty means success, and any
 * text becomes Status Failed with the message wrapped in an Exception. Thrown exceptions are
 * logged as PsError traces and returned as Failed responses, or as the string "error" for the
 * registration calls. Every method calls InvokeDisposer in its finally block, and the registration
 * calls take their IDs from HttpHelper.GetLoggedinUser rather than from parameters.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi,IMellatiaWebApiRFI,IMellatiaWebApiPunch,IMellatiaWebApiPhoto
    {
        #region Public Methods

        /// <summary>
        /// Asks the service to run UnpublishDocumentsChangeSet for one session with a GET request.
        /// The response body is never read, so the result reports only whether InvokeService
        /// returned an error message.
        /// </summary>
        public CommonResponse PostUnpublishDocumentsChangeSet(int sessionId, string ServerToken = "")
        {
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                queryStringParameters.Add("sessionId", sessionId.ToString());
                // ServerToken is optional. A null or empty token leaves sessionId as the only
                // parameter; for example, sessionId 42 with no token sends just sessionId=42.
                if (!String.IsNullOrEmpty(ServerToken))
                {
                    queryStringParameters.Add("ServerToken", ServerToken);
                }
                // The fourth argument is the query-string dictionary and the fifth is the header
                // dictionary, which is null here. strException comes back empty when the call
                // worked and holds the error text otherwise.
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/ProjectSync/UnpublishDocumentsChangeSet", "GET", null, queryStringParameters, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Status and Error come from the same strException test, so a Successful
                    // response has a null Error and a Failed one carries the message inside a new
                    // Exception.
                    return new CommonResponse() { Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while building or sending the request land here. They are
                // logged with the PsError category and returned to the caller inside the response
                // instead of being rethrown.
                LogManager.Trace("JaldeRioWebApi.PostUnpublishDocumentsChangeSet", TraceCategoryType.PsError, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // This runs after every return above, including the one from the catch block, so
                // InvokeDisposer is reached on both the success path and the error path.
                InvokeDisposer();
            }
        }
        #endregion
        #region User
        #region Public Methods

        /// <summary>
        /// The Get User Details Response.
        /// </summary>
        /// <returns>GetUserInfoResponse object containing the userInfo and Error.</returns>
        public JaldeRio.WebApi.sdk.Entities.GetUserInfoResponse GetUserDetailsByID(int? PWUserId)
        {
            // Fetches a user record from /User. With a null PWUserId, no PWUserID parameter is
            // sent, so the request goes out with an empty query string. userInfo stays null unless
            // the call succeeds and the body deserializes.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                JaldeRio.WebApi.sdk.Entities.UserInfo userInfo = null;

                if (PWUserId.HasValue)
                {
                    // On a nullable that has a value, ToString gives the plain number; for
                    // example, 17 becomes "17".
                    queryStringParameters.Add("PWUserID", PWUserId.ToString());
                }

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/User", "GET", null, queryStringParameters, null, out strException, 2,true,ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only when no error came back; on failure the response holds
                    // a null userInfo with Status Failed.
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        // Newtonsoft.Json maps the JSON body onto UserInfo. A body of JSON null
                        // gives a null userInfo while Status is still Successful.
                        userInfo = JsonConvert.DeserializeObject<JaldeRio.WebApi.sdk.Entities.UserInfo>(responseString);
                    }

                    return new GetUserInfoResponse() { userInfo = userInfo, Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }
            }
            catch (Exception ex)
            {
                // GetUserDetailsByIDForProfile and GetUsersByEmailID write this same trace tag, so
                // a log search by this tag returns entries from all three methods.
                LogManager.Trace("JaldeRioWebApi.GetUserInfoResponse", TraceCategoryType.PsError, ex.ToString());
                return new GetUserInfoResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Builds a profile view from two sequential calls: first the user record from
        /// /User/GetUserInformationForProfile, then, only if that worked, the contact details from
        /// ContactResource. Both results land in one UserDetails object, and the first error found
        /// decides the overall status.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetUserDetailsResponse GetUserDetailsByIDForProfile(int PWUserId)
        {
            try
            {
                string strException = string.Empty;
                // strException1 holds the second call's error. It starts empty, so when the second
                // call is skipped it cannot replace the first call's error.
                string strException1 = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                
                
                // ud and userDetails are created up front so that the normal return path hands
                // back a non-null, possibly half-filled userDetails even when either call fails.
                UserDetails ud = new UserDetails();
                GetUserDetailsResponse userDetails = new GetUserDetailsResponse();

                queryStringParameters.Add("PWUserID", PWUserId.ToString()); 
                // IsProfile is always sent as the literal string "true" alongside the user ID.
                queryStringParameters.Add("IsProfile", "true");

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/User/GetUserInformationForProfile", "GET", null, queryStringParameters, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        // CurrentUser is deserialized from the first body before the second
                        // request is made. If this deserialization throws, the catch returns
                        // Failed and the contact call is never sent.
                        ud.CurrentUser = JsonConvert.DeserializeObject<JaldeRio.WebApi.sdk.Entities.User>(responseString);

                        Dictionary<string, string> queryStringParametersForContact = new Dictionary<string, string>();
                        // The ModuleID value is a fixed string, sent unchanged with every profile
                        // request.
                        queryStringParametersForContact.Add("ModuleID", "RENTANO");

                        // This dictionary goes in the fifth argument, the slot that the other
                        // calls in this class use for header parameters, while the query-string
                        // slot is null. The call is nested inside the first using block, so the
                        // first response is still open while this one runs.
                        using (HttpWebResponse httpWebResponse1 = new HttpHelper().InvokeService( ContactResource, "GET", null, null,queryStringParametersForContact, out strException1, 2, true, ExternalAPIs.CollaborationAPI))
                        {
                            // A failed contact lookup leaves ud.contact null but keeps the
                            // CurrentUser already set.
                            if (string.IsNullOrEmpty(strException1))
                            {
                                string responseString1 = HttpHelper.GetText(httpWebResponse1);
                                ud.contact = JsonConvert.DeserializeObject<JaldeRio.WebApi.sdk.Entities.ContactDetails>(responseString1);
                            }
                        }
                    }
                    userDetails.userDetails = ud;
                    // The first call's error takes precedence, and the second's is used only when
                    // the first is empty. For example, if the first call succeeds and the contact
                    // call returns "timeout", strError is "timeout", Status is Failed, CurrentUser
                    // is filled and contact is null. If the first call fails, strException1 is
                    // still empty and the first message is used.
                    string strError = !string.IsNullOrEmpty(strException) ? strException : strException1;
                    userDetails.Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    userDetails.Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError);
                    return userDetails;
                }
            }
            catch (Exception ex)
            {
                // Unlike the normal return path, which always hands back the UserDetails object,
                // this error response has a null userDetails.
                LogManager.Trace("JaldeRioWebApi.GetUserInfoResponse", TraceCategoryType.PsError, ex.ToString());
                return new GetUserDetailsResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Remove User.
        /// </summary>
        /// <returns>CommonResponse object containing the Error.</returns>
        public CommonResponse RemoveUser(int PWContactID)
        {
            // Sends a GET with the contact ID and a fixed Module value to the same /User resource
            // that the lookup methods query. The body is not read, so success means only that
            // InvokeService reported no error.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                queryStringParameters.Add("PWContactID", PWContactID.ToString());
                queryStringParameters.Add("Module", "RENTANO");
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/User", "GET", null, queryStringParameters, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new CommonResponse() { Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RemoveUser", TraceCategoryType.PsError, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get User Details By EmailID.
        /// </summary>
        /// <returns>GetUserInfoResponse object containing the userInfo and Error.</returns>
        public GetUserInfoResponse GetUsersByEmailID(string email, int PWUserID = -1, int PWContactID = -1, string strContitions = "")
        {
            // Looks up users through /User with any mix of four filters. Each filter is sent only
            // when it carries a usable value, so calling with every argument at its default sends
            // a request with no query parameters.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                UserInfo userInfo = null;

                // The -1 defaults mark an absent ID, and the > 0 test also drops 0 and other
                // negatives. For example, PWUserID 0 with PWContactID 25 sends only
                // PWContactID=25.
                if (PWUserID > 0)
                {
                    queryStringParameters.Add("PWUserID", PWUserID.ToString());
                }

                if (PWContactID > 0)
                {
                    queryStringParameters.Add("PWContactID", PWContactID.ToString());
                }

                // strContitions and email are skipped when null, empty or only whitespace.
                // Non-blank values are sent exactly as given, without trimming.
                if (!string.IsNullOrWhiteSpace(strContitions))
                {
                    queryStringParameters.Add("strContitions", strContitions);
                }
                if (!string.IsNullOrWhiteSpace(email))
                {
                    queryStringParameters.Add("Email", email);
                }

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/User", "GET", null, queryStringParameters, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        // This deserializes into the same UserInfo type as GetUserDetailsByID, so
                        // both lookups return results in one shape.
                        userInfo = JsonConvert.DeserializeObject<JaldeRio.WebApi.sdk.Entities.UserInfo>(responseString);
                    }

                    return new GetUserInfoResponse() { userInfo = userInfo, Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserInfoResponse", TraceCategoryType.PsError, ex.ToString());
                // The exception path carries no userInfo, so Status must be checked before
                // userInfo is used.
                return new GetUserInfoResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region Registration

        /// <summary>
        /// Reads the logged-in user and sends that user's account, user and contact IDs to
        /// /Registration/ConvertFreesharedUserToNormalTrial. Returns the service's string reply, an
        /// empty string when InvokeService reports an error, or "error" when an exception is
        /// thrown.
        /// </summary>
        public string ConvertFreesharedUserToNormalTrial()
        {
            string strException = string.Empty;
            // queryStringParameters is never sent; the request is built from parameterValues
            // inside the try.
            Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
            // response starts empty so that a failed call, which never assigns it, returns
            // string.Empty rather than null.
            string response = string.Empty;

            try
            {
                Dictionary<string, string> parameterValues = new Dictionary<string, string>();
               
                UserDetails userDetails = new HttpHelper().GetLoggedinUser();
                // All three null checks and a positive PWUserID must pass before any ID is read.
                // When any check fails, parameterValues stays empty and the request is still sent,
                // with no parameters at all.
                if (userDetails != null && userDetails.CurrentUser != null && userDetails.CurrentUser.PWUserID > 0)
                {
                    parameterValues.Add("pwAccountId", userDetails.CurrentUser.PWAccountID.ToString());
                    parameterValues.Add("pwUserId", userDetails.CurrentUser.PWUserID.ToString());
                    parameterValues.Add("pwContactId", userDetails.CurrentUser.PWContactID.ToString());
                    // isFreeShared is always sent as "true" together with the three IDs.
                    parameterValues.Add("isFreeShared", "true");                   
                }
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/Registration/ConvertFreesharedUserToNormalTrial", "GET", null, parameterValues, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {                    
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        // The body is parsed as a JSON string, so a quoted body such as "done"
                        // yields done without the quotes. A body that is not valid JSON makes
                        // DeserializeObject throw, which the catch turns into "error".
                        response = JsonConvert.DeserializeObject<string>(responseString);
                    }
                    return response;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ConvertFreesharedUserToNormalTrial", TraceCategoryType.PsError, ex.ToString());
                // The literal "error" is the only exception signal the caller gets; the exception
                // itself appears only in the trace log.
                return "error";
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Follows the same pattern as ConvertFreesharedUserToNormalTrial, but sends only the
        /// logged-in user's account ID, to /Registration/ChangeUserAccountPackageForInvoiceType.
        /// </summary>
        public string ChangeUserAccountPackageForInvoiceType()
        {
            string strException = string.Empty;
            Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
            string response = string.Empty;

            try
            {
                Dictionary<string, string> parameterValues = new Dictionary<string, string>();

                UserDetails userDetails = new HttpHelper().GetLoggedinUser();
                // PWUserID > 0 is checked even though only PWAccountID is sent. A user with a zero
                // or negative user ID therefore produces a request with no pwAccountId.
                if (userDetails != null && userDetails.CurrentUser != null && userDetails.CurrentUser.PWUserID > 0)
                {
                    parameterValues.Add("pwAccountId", userDetails.CurrentUser.PWAccountID.ToString());
                }
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/Registration/ChangeUserAccountPackageForInvoiceType", "GET", null, parameterValues, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        response = JsonConvert.DeserializeObject<string>(responseString);
                    }
                    // Returns string.Empty when strException is set, because response is assigned
                    // only on success.
                    return response;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ChangeUserAccountPackageForInvoiceType", TraceCategoryType.PsError, ex.ToString());
                // As in the other registration calls, an exception yields the literal "error"
                // rather than a response object.
                return "error";
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends the logged-in user's account and user IDs to /Registration/BuyNowWhenCCInfoExists;
        /// it is the only registration call here that uses POST. Results follow the other
        /// registration calls: the service's string, string.Empty on a reported error, or "error"
        /// on an exception.
        /// </summary>
        public string BuyNowWhenCCInfoExists()
        {
            string strException = string.Empty;
            Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
            string response = string.Empty;

            try
            {
                Dictionary<string, string> parameterValues = new Dictionary<string, string>();

                UserDetails userDetails = new HttpHelper().GetLoggedinUser();
                if (userDetails != null && userDetails.CurrentUser != null && userDetails.CurrentUser.PWUserID > 0)
                {
                    parameterValues.Add("pwAccountId", userDetails.CurrentUser.PWAccountID.ToString());
                    parameterValues.Add("pwUserId", userDetails.CurrentUser.PWUserID.ToString());
                }
                // Even with POST, the parameters go in the query-string slot and the body argument
                // is null, so no request body is passed to InvokeService.
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/Registration/BuyNowWhenCCInfoExists", "POST", null, parameterValues, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        response = JsonConvert.DeserializeObject<string>(responseString);
                    }
                    return response;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.BuyNowWhenCCInfoExists", TraceCategoryType.PsError, ex.ToString());
                return "error";
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion
        #region Project Document

        #region Public Methods

        /// <summary>
        /// Create Shortcut Doc
        /// </summary>
        /// <param name="shortcutdocList">Documents to create shortcuts for.</param>
        /// <param name="targetFolderId">Target Folder Id</param>
        /// <param name="objSelectioParam">Select All Selection Details</param>
        /// <returns>CommonResponse object containing the Error.</returns>
        public CommonResponse CreateShortcutDoc(IEnumerable<Document> shortcutdocList, int targetFolderId, SelectionParam objSelectioParam = null)
        {
            // Posts a JSON body to one of two endpoints, with targetFolderId in the query string
            // in both cases. When objSelectioParam is given, the serialized selection goes to
            // /ProjectDocument/SelectAllOperation and shortcutdocList is ignored. Otherwise the
            // document list is serialized and sent to /ProjectDocument/InsertShorcutDoc.
            try
            {
                string strException = string.Empty;
                string url = "";
                string requestDataItems = "";
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                queryStringParameters.Add("targetFolderId", targetFolderId.ToString());
                if (objSelectioParam != null)
                {
                    // The selection takes precedence: passing both a list and a selection sends
                    // only the selection.
                    requestDataItems = JsonConvert.SerializeObject(objSelectioParam);
                    url = "/ProjectDocument/SelectAllOperation";
                }
                else
                {
                    // A null shortcutdocList serializes to the JSON text null, which is still
                    // posted.
                    requestDataItems = JsonConvert.SerializeObject(shortcutdocList);
                    url = "/ProjectDocument/InsertShorcutDoc";
                }
                // headerParameters stays null unless the shared _pinprojectid field is positive,
                // so no header dictionary is passed when no project is pinned.
                Dictionary<string, string> headerParameters = null;
                if (_pinprojectid > 0)
                {
                    headerParameters = new Dictionary<string, string>();
                    // Unlike GetProjectDocuments, this passes an empty string as the second
                    // argument and takes the value from _pinprojectid rather than from a
                    // parameter.
                    addPinProjectIDToHeader(headerParameters, "", _pinprojectid.ToString());
                }
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(url, "POST", requestDataItems, queryStringParameters, headerParameters, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new CommonResponse() { Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("DalnotixCollaborationWebApi.CreateShortcutDoc", TraceCategoryType.PsError, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion
        #region Project Document Upload
        #region Public Methods

        /// <summary>
        /// Gets publishing file update
        /// </summary>
        /// <param name="TMPDocumentUploadID">TMPDocumentUploadID</param>
        /// <param name="Status">Upload Status</param>
        /// <returns>GetTMPDocumentUploadListResponse object containing the Documents and the Error.</returns>
        public GetTMPDocumentUploadListResponse UpdatePublishingFileList(int TMPDocumentUploadID, int Status = 0)
        {
            // Queries ProjectDocumentUploadResource with GET for the upload rows tied to
            // TMPDocumentUploadID, optionally filtered by status, and returns them as an array in
            // Documents.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload[] docItems = null;

                queryStringParameters.Add("TMPDocumentUploadID", TMPDocumentUploadID.ToString());
                // Only positive statuses are sent; the default 0, or any negative value, leaves
                // UploadStatus out of the query.
                if (Status > 0)
                {
                    queryStringParameters.Add("UploadStatus", Status.ToString());
                }

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectDocumentUploadResource, "GET", null, queryStringParameters, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        // The list is copied element by element into an array of the same length,
                        // in order; for example, three rows give an array indexed 0 to 2. A body
                        // of JSON null makes tmplist null, so tmplist.Count throws and the catch
                        // returns Failed.
                        List<JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload> tmplist = JsonConvert.DeserializeObject<List<JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload>>(responseString);
                        docItems = new JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload[tmplist.Count];
                        int counter = 0;
                        foreach (var tmp in tmplist)
                        {
                            docItems[counter++] = tmp;
                        }
                    }

                    // On failure Documents is null, not an empty array.
                    return new GetTMPDocumentUploadListResponse() { Documents = docItems, Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.PsError, ex.ToString());
                return new GetTMPDocumentUploadListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Gets updated publishing file list session wise
        /// </summary>
        /// <param name="TMPDocumentUploadID">TMPDocumentUploadID</param>
        /// <param name="Status">Upload Status</param>
        /// <returns>GetTMPDocumentUploadListResponse object containing the Documents and the Error.</returns>
        public GetTMPDocumentUploadListResponse UpdatePublishingFileListSessionWise(int TMPDocumentUploadID, int Status = 0)
        {
            // Sends the same GET as UpdatePublishingFileList, to the same resource with the same
            // parameters, and builds the result the same way.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload[] docItems = null;

                queryStringParameters.Add("TMPDocumentUploadID", TMPDocumentUploadID.ToString());
                if (Status > 0)
                {
                    queryStringParameters.Add("UploadStatus", Status.ToString());
                }

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectDocumentUploadResource, "GET", null, queryStringParameters, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        List<JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload> tmplist = JsonConvert.DeserializeObject<List<JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload>>(responseString);
                        docItems = new JaldeRio.WebApi.sdk.Entities.TMPProjectDocumentUpload[tmplist.Count];
                        int counter = 0;
                        foreach (var tmp in tmplist)
                        {
                            docItems[counter++] = tmp;
                        }
                    }
                    return new GetTMPDocumentUploadListResponse() { Documents = docItems, Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }
            }
            catch (Exception ex)
            {
                // UpdatePublishingFileList and UpdatePublishingDocumentname write this same trace
                // tag, so the tag alone does not show which of the three methods failed.
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.PsError, ex.ToString());
                return new GetTMPDocumentUploadListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets publishing file Document name update
        /// </summary>
        /// <param name="docList">TMP Project Documents</param>
        /// <returns>GetTMPDocumentListResponse object containing the Error.</returns>
        public GetTMPDocumentListResponse UpdatePublishingDocumentname(IEnumerable<JaldeRio.WebApi.sdk.Entities.TMPProjectDocument> docList)
        {
            // POSTs the serialized documents as the body to ProjectDocumentUploadResource. This is
            // the same resource the two list methods query, but here the verb is POST and the data
            // goes in a body rather than the query string.
            try
            {
                string strException = string.Empty;
                string requestDataItems = JsonConvert.SerializeObject(docList);

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectDocumentUploadResource, "POST", requestDataItems, null, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        // The body is read into responseString but not used; the result carries
                        // only Status and Error.
                        string responseString = HttpHelper.GetText(httpWebResponse);
                    }

                    return new GetTMPDocumentListResponse() { Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.PsError, ex.ToString());
                return new GetTMPDocumentListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Gets updated publishing IsDeleted file list before publish operation
        /// </summary>
        /// <param name="docList">TMP Project Documents</param>
        /// <returns>GetTMPDocumentListResponse object containing the Error.</returns>
        public GetTMPDocumentListResponse UpdateDocumentDeletedBeforePublish(IEnumerable<JaldeRio.WebApi.sdk.Entities.TMPProjectDocument> docList)
        {
            // Has the same shape as UpdatePublishingDocumentname but posts to
            // /ProjectDocumentUpload/UpdateTMPDocIsDeleted. queryStringParameters is created, yet
            // null is passed in its slot.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                string requestDataItems = JsonConvert.SerializeObject(docList);

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/ProjectDocumentUpload/UpdateTMPDocIsDeleted", "POST", requestDataItems, null, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                    }
                    return new GetTMPDocumentListResponse() { Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateDocumentDeletedBeforePublish", TraceCategoryType.PsError, ex.ToString());
                return new GetTMPDocumentListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Get Project Documents Details
        /// </summary>
        /// <param name="projectID">ProjectID</param>
        /// <param name="pageNo">Page Number</param>
        /// <param name="pageSize">Items Per Page</param>
        /// <returns>GetProjectItemsResponse object containing the Documents and Error.</returns>
        public GetProjectItemsResponse GetProjectDocuments(int projectID, int? pageNo, int? pageSize)
        {
            // Requests one page of project items with a POST to ProjectItemResource and no body.
            // projectID and an always-empty strCondition go in the query string, and paging goes
            // in headers.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                queryStringParameters.Add("projectID", projectID.ToString());
                queryStringParameters.Add("strCondition", string.Empty);
                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                // Page and PerPage are each added only when given; for example, pageNo 2 with a
                // null pageSize sends only Page: 2.
                if (pageNo.HasValue)
                {
                    headerParameters.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headerParameters.Add("PerPage", pageSize.ToString());
                }
                // Unlike CreateShortcutDoc, which reads _pinprojectid, this builds the
                // pinned-project header from the projectID argument. It is added whether or not
                // paging was given.
                addPinProjectIDToHeader(headerParameters, "projectID", projectID.ToString());
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectItemResource, "POST", null, queryStringParameters, headerParameters, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string responseString = HttpHelper.GetText(httpWebResponse);
                    Document[] docItems = JsonConvert.DeserializeObject<Document[]>(responseString);
                    return new GetProjectItemsResponse() { Documents = docItems, Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetMoveProjectItemResponse", TraceCategoryType.PsError, ex.ToString());
                return new GetProjectItemsResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Gets publishing IsSkiped update
        /// </summary>
        /// <param name="SessionID">SessionID</param>
        /// <param name="IsSkiped">IsSkiped</param>
        /// <returns>GetTMPDocumentUploadListResponse object containing the Error.</returns>
        public GetTMPDocumentUploadListResponse UpdateIsSkipedAfterPublishManually(int SessionID, int IsSkiped)
        {
            // Sends SessionID and IsSkiped as a GET to
            // /ProjectDocumentUpload/UpdateIsSkipedAfterPublishManually. IsSkiped is sent as its
            // integer text with no range check; for example, 1 becomes IsSkiped=1.
            try
            {
                string strException = string.Empty;
                Dictionary<string, string> queryStringParameters = new Dictionary<string, string>();
                queryStringParameters.Add("SessionID", SessionID.ToString());
                queryStringParameters.Add("IsSkiped", IsSkiped.ToString());

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService("/ProjectDocumentUpload/UpdateIsSkipedAfterPublishManually", "GET", null, queryStringParameters, null, out strException, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strException))
                    {
                        // The success trace with the session ID is written before the body is
                        // read. The log therefore shows success even if reading the body then
                        // throws and the method returns Failed.
                        LogManager.Trace("ProjectDocumentController : UpdateIsSkipedAfterPublishManually() : ", TraceCategoryType.PsTrace, "Success : SessionID is :" + SessionID.ToString());

                        string responseString = HttpHelper.GetText(httpWebResponse);
                    }

                    // Documents is never set, so it is null in every result this method returns.
                    return new GetTMPDocumentUploadListResponse() { Status = string.IsNullOrEmpty(strException) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(strException) ? null : new Exception(strException) };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateIsSkipedAfterPublishManually()", TraceCategoryType.PsError, ex.ToString());
                return new GetTMPDocumentUploadListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
