/*
 * Wraps calls to a remote collaboration service: publishing folders, sending user feedback and
 * attachment records, fetching an upload URL, building a role's permission flags, checking whether
 * an account is read-only, linking an OAuth login and marking a profile complete. Each method
 * builds string parameters or a JSON body, calls HttpHelper.InvokeService and reads the body with
 * HttpHelper.GetText. Each then turns the result into a response object, a bool or a string. The
 * methods treat an empty responseString from InvokeService as success and any text in it as the
 * error message. Exceptions are logged through LogManager and never rethrown. Every method ends by
 * calling InvokeDisposer, which closes the shared response field.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Class JaldeRioWebApi.
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Holds the HTTP response for the methods that assign it instead of declaring a local.
        /// InvokeDisposer closes it and resets it to null in each method's finally block, so it
        /// only refers to the most recent such call. PublishFolder, PublishFolderBySearch and
        /// GetUserPermissionList declare their own local named response, which hides this field.
        /// </summary>
        private System.Net.HttpWebResponse response = null;

        /// <summary>
        /// Publish all folders and Documents with in a folder
        /// </summary>
        /// <param name="pinProjectId">pinProjectId</param>
        /// <param name="projectFolderId">projectFolderId</param>
        /// <param name="publishingOption">publishingOption</param>
        /// <param name="hierarchyPublish"></param>
        /// <returns>PublishResponse.</returns>
        public PublishResponse PublishFolder(int pinProjectId, int projectFolderId,int publishingOption, int hierarchyPublish = 0, int Userid = 0 , bool IsSelfOnly = false)
        {
            // SessionID and the failed-document count default to 0. They change only when the call
            // succeeds and both the body and the header parse.
            int sessionID = 0;
            int FailedPublishedDocsCnt = 0;
            try
            {
                string responseString = string.Empty;

                // Every argument is sent as a string, including the defaulted ones. Booleans
                // become "True" or "False", so IsSelfOnly left at its default sends
                // IsSelfOnly=False.
                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();
                queryStringValues.Add("pinProjectId", pinProjectId.ToString());
                queryStringValues.Add("projectFolderId", projectFolderId.ToString());
                queryStringValues.Add("publishingOption", publishingOption.ToString());
                queryStringValues.Add("hierarchyPublish", hierarchyPublish.ToString());
                queryStringValues.Add("Userid", Userid.ToString());
                queryStringValues.Add("IsSelfOnly", IsSelfOnly.ToString());

                Dictionary<string, string> extraHeader = new Dictionary<string, string>();
                // The project ID is also passed to addPinProjectIDToHeader together with the
                // extraHeader dictionary, which is then handed to the request.
                addPinProjectIDToHeader(extraHeader, "pinProjectId", pinProjectId.ToString());

                // The local response hides the field, so this using block closes it, not
                // InvokeDisposer. An empty responseString is read as success and any text in it as
                // the failure message.
                using (System.Net.HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UnPublishedDocument/PublishFolder", "GET", null, queryStringValues, extraHeader, out responseString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseString))
                    {
                        // The body must be a plain integer. A body of 42 yields SessionID 42,
                        // while non-numeric text throws and is reported through the catch block.
                        string apiResponse = HttpHelper.GetText(response);
                        sessionID = Convert.ToInt32(apiResponse);

                        //FailedPublishedDocsCnt
                        string failDocsCnt = response.GetResponseHeader("FailedPublishedDocs").ToString();
                        // A missing or empty FailedPublishedDocs header leaves the count at 0. A
                        // header value of 3 gives AccesDeniedDocsCount 3.
                        if (!string.IsNullOrEmpty(failDocsCnt))
                        {
                            FailedPublishedDocsCnt = Convert.ToInt32(failDocsCnt);
                        }
                    }

                    // On failure, SessionID and AccesDeniedDocsCount stay 0 and Error wraps the
                    // responseString text in a new Exception.
                    return new PublishResponse()
                    {
                        SessionID = sessionID,
                        AccesDeniedDocsCount = FailedPublishedDocsCnt,
                        Status = string.IsNullOrEmpty(responseString) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseString) ? null : new Exception(responseString)
                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request, the integer parse or the header conversion are
                // logged and returned as a Failed response instead of being rethrown. That
                // response carries no SessionID or count.
                sessionID = 0;
                LogManager.Trace("JaldeRioWebApi.PublishFolder", TraceCategoryType.Error, ex.ToString());
                return new PublishResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                // Closes the shared field if it is set. The local response of the using block was
                // already closed when that block ended.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Follows the same flow as PublishFolder, but sends the folder selection as a JSON body in
        /// a POST and adds no project header. The query string carries only the publishing options
        /// and the user values. Success, session ID and failed-document count are derived exactly
        /// as in PublishFolder.
        /// </summary>
        public PublishResponse PublishFolderBySearch(SelectionParam objSelectionParam,int publishingOption, int hierarchyPublish = 0, int Userid = 0, bool IsSelfOnly=false)
        {
            int sessionID = 0;
            int FailedPublishedDocsCnt = 0;
            try
            {
                string responseString = string.Empty;

                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();
                queryStringValues.Add("publishingOption", publishingOption.ToString());
                queryStringValues.Add("hierarchyPublish", hierarchyPublish.ToString());
                queryStringValues.Add("Userid", Userid.ToString());
                queryStringValues.Add("IsSelfOnly", IsSelfOnly.ToString());

                // The whole SelectionParam object is serialized with Json.NET and becomes the
                // request body.
                string reqEntity = JsonConvert.SerializeObject(objSelectionParam);

                using (System.Net.HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UnPublishedDocument/PublishFolderBySearch", "POST",reqEntity, queryStringValues, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseString))
                    {
                        string apiResponse = HttpHelper.GetText(response);
                        // A body such as 42 gives SessionID 42. A non-numeric body throws into the
                        // catch block and the call returns Failed.
                        sessionID = Convert.ToInt32(apiResponse);

                        //FailedPublishedDocsCnt
                        string failDocsCnt = response.GetResponseHeader("FailedPublishedDocs").ToString();
                        if (!string.IsNullOrEmpty(failDocsCnt))
                        {
                            FailedPublishedDocsCnt = Convert.ToInt32(failDocsCnt);
                        }
                    }

                    return new PublishResponse()
                    {
                        SessionID = sessionID,
                        AccesDeniedDocsCount = FailedPublishedDocsCnt,
                        Status = string.IsNullOrEmpty(responseString) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseString) ? null : new Exception(responseString)
                    };
                }
            }
            catch (Exception ex)
            {
                sessionID = 0;
                // Errors are logged under the PublishFolder trace name, so entries from both
                // publish methods carry that label.
                LogManager.Trace("JaldeRioWebApi.PublishFolder", TraceCategoryType.Error, ex.ToString());
                return new PublishResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Closes the response field and clears it. It does nothing when the field is null, so
        /// every finally block can call it whether or not a request was made.
        /// </summary>
        private void InvokeDisposer()
        {
            if (response != null)
            {
                response.Close();
                // Resetting to null stops a later call from closing the same response again.
                response = null;
            }
        }

        /// <summary>
        /// Posts the feedback as JSON. On success it returns the UserFeedback deserialized from the
        /// server's body. Otherwise it returns a fresh UserFeedback carrying the error and Failed
        /// status.
        /// </summary>
        public UserFeedback UpdateFeedback(UserFeedback feedback)
        {
            UserFeedback feedBackResponce = new UserFeedback();
            try
            {
                //Get Requested URL and request connection object.
                string responseString = string.Empty;
                Dictionary<string, string> postData = new Dictionary<string, string>();

                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();
                // Reading ModuleKey here means a null feedback throws before any request is sent,
                // and the call ends in the catch block with a Failed result.
                queryStringValues.Add("ModuleID", feedback.ModuleKey);

                Dictionary<string, string> extraHeader = new Dictionary<string, string>();

                string reqEntity = JsonConvert.SerializeObject(feedback);
                // The response is stored in the shared field so that InvokeDisposer closes it in
                // the finally block.
                response = new HttpHelper(3, "").InvokeService("/User/UpdateFeedback", "POST", reqEntity, null, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI);
                string apiResponse = null;
                if (!string.IsNullOrEmpty(responseString))
                {
                    // Inside this branch responseString is non-empty, so Error always wraps its
                    // text and Status is always Failed.
                    feedBackResponce.Error = string.IsNullOrEmpty(responseString) ? null : new Exception(responseString);
                    feedBackResponce.Status = string.IsNullOrEmpty(responseString) ? ResponseStatus.Success : ResponseStatus.Failed;
                    
                }
                else
                {
                    apiResponse = HttpHelper.GetText(response);
                    // On success the result is the object deserialized from the body. It replaces
                    // the local instance entirely, so its Status and Error are whatever the server
                    // sent.
                    feedBackResponce = JsonConvert.DeserializeObject<UserFeedback>(apiResponse);
                }
                
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateFeedback", TraceCategoryType.Error, ex.ToString());
                // Exceptions, including JSON parse failures, are recorded on the object to be
                // returned, so callers receive the error instead of an exception.
                feedBackResponce.Error = ex;
                feedBackResponce.Status = ResponseStatus.Failed;
            }
            finally
            {
                InvokeDisposer();
            }

            return feedBackResponce;
        }

        /// <summary>
        /// Posts the feedback as JSON and returns the URL parsed from the response body. Any
        /// failure makes it return null.
        /// </summary>
        public string GetUploadPresingedURL(UserFeedback feedback)
        {
            UserFeedback feedBackResponce = new UserFeedback();

            string apiResponse = null;
            string presignedURL = null;

            try
            {
                //Get Requested URL and request connection object.
                string responseString = string.Empty;
                Dictionary<string, string> postData = new Dictionary<string, string>();
                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();           
                Dictionary<string, string> extraHeader = new Dictionary<string, string>();

                string reqEntity = JsonConvert.SerializeObject(feedback);
                // responseString is not inspected here. The body is read and parsed in every case,
                // so a body that is not a JSON string throws into the catch block.
                response = new HttpHelper(3, "").InvokeService("/User/GetUploadPresingedURL", "POST", reqEntity, null, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI);
                apiResponse = HttpHelper.GetText(response);
                // The body must be a JSON string literal, which Json.NET unwraps into the plain
                // URL text returned below.
                presignedURL = JsonConvert.DeserializeObject<string>(apiResponse);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUploadPresingedURL", TraceCategoryType.Error, ex.ToString());
                // Callers get null on failure, and the exception reaches them only through the
                // trace log.
                feedBackResponce.Error = ex;
                feedBackResponce.Status = ResponseStatus.Failed;
            }
            finally
            {
                InvokeDisposer();
            }

            return presignedURL;
        }

        /// <summary>
        /// Uses the same flow as UpdateFeedback, but posts the attachment record to the attachment
        /// endpoint and returns the server's UserFeedback or an error-carrying one.
        /// </summary>
        public UserFeedback UpdateAttachmentFeedback(UserFeedback feedbackattachment)
        {
            UserFeedback feedbackattachmentResponce = new UserFeedback();

            try
            {
                //Get Requested URL and request connection object.
                string responseString = string.Empty;
                Dictionary<string, string> postData = new Dictionary<string, string>();

                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();
                
                Dictionary<string, string> extraHeader = new Dictionary<string, string>();

                string reqEntity = JsonConvert.SerializeObject(feedbackattachment);
                // No query string or extra header is sent, only the serialized JSON body. The
                // response goes into the shared field for InvokeDisposer.
                response = new HttpHelper(3, "").InvokeService("/User/UpdateFeedbackAttachment", "POST", reqEntity, null, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI);
                string apiResponse = null;
                if (!string.IsNullOrEmpty(responseString))
                {
                    // In this branch responseString is non-empty, so Error always wraps it and
                    // Status is always Failed.
                    feedbackattachmentResponce.Error = string.IsNullOrEmpty(responseString) ? null : new Exception(responseString);
                    feedbackattachmentResponce.Status = string.IsNullOrEmpty(responseString) ? ResponseStatus.Success : ResponseStatus.Failed;

                }
                else
                {
                    apiResponse = HttpHelper.GetText(response);
                    // On success the deserialized server object replaces the local instance,
                    // including its Status and Error.
                    feedbackattachmentResponce = JsonConvert.DeserializeObject<UserFeedback>(apiResponse);
                }
            }
            catch (Exception ex)
            {
                // The trace name here is UpdateFeedbackAttachment, which differs from the method
                // name.
                LogManager.Trace("JaldeRioWebApi.UpdateFeedbackAttachment", TraceCategoryType.Error, ex.ToString());
                feedbackattachmentResponce.Error = ex;
                feedbackattachmentResponce.Status = ResponseStatus.Failed;
            }
            finally
            {
                InvokeDisposer();
            }
            return feedbackattachmentResponce;
        }

        /// <summary>
        /// Fetches the privilege list for all roles, groups it by role, and maps the requested
        /// role's privilege set onto the boolean flags of a RENTANOPermission.
        /// </summary>
        public GetUserPermissionListResponse GetUserPermissionList(short userRoleID)
        {
            try
            {
                //Get User Privilege
                Dictionary<short, HashSet<int>> rolePrivilege = null;

                string responseString = string.Empty;
                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();
                // The request carries no parameters, so each call downloads every role's
                // privileges before one role is picked.
                using (System.Net.HttpWebResponse response = new HttpHelper(3, "").InvokeService("/RENTANOPermission/GetRENTANOAllRolePrivilege", "GET", null, null, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // A null or empty list leaves rolePrivilege null.
                    IEnumerable<RolePrivilegeInfo> rolePrivilegeInfoEnu = JsonConvert.DeserializeObject<IEnumerable<RolePrivilegeInfo>>(HttpHelper.GetText(response));
                    if (rolePrivilegeInfoEnu !=null && rolePrivilegeInfoEnu.Count() > 0)
                    {
                        // Rows (role 1, privilege 5), (role 1, privilege 7) and (role 2, privilege
                        // 5) become {1: {5, 7}, 2: {5}}. Duplicate privilege IDs within a role
                        // collapse into one entry.
                        rolePrivilege = rolePrivilegeInfoEnu.GroupBy(r => r.UserRoleID).ToDictionary(g => g.Key, g => new HashSet<int>(g.Select(p => p.UserPrivilegeID)));
                    }
                }

                //Create new user permission object
                HashSet<int> privilege = rolePrivilege[userRoleID];

                // If the server sent no rows, the lookup above hits a null dictionary; if
                // userRoleID has no entry, the lookup throws. Either way the call falls to the
                // catch block and returns Failed with no UserPermission. Each flag below is true
                // when the role's set contains the value GetHashCode gives for the same-named
                // RENTANOUserPrivilege member.
                var userPermission = new RENTANOPermission()
                {
                    ShareProjectRead = privilege.Contains(RENTANOUserPrivilege.ShareProjectRead.GetHashCode()),
                    ShareProjectWrite = privilege.Contains(RENTANOUserPrivilege.ShareProjectWrite.GetHashCode()),
                    ShareProjectHistorySelf = privilege.Contains(RENTANOUserPrivilege.ShareProjectHistorySelf.GetHashCode()),
                    ShareProjectHistoryAll = privilege.Contains(RENTANOUserPrivilege.ShareProjectHistoryAll.GetHashCode()),
                    ReadDocument = privilege.Contains(RENTANOUserPrivilege.ReadDocument.GetHashCode()),
                    ShareDocument = privilege.Contains(RENTANOUserPrivilege.ShareDocument.GetHashCode()),
                    SendDocument = privilege.Contains(RENTANOUserPrivilege.SendDocument.GetHashCode()),
                    CreateDocumentShortcut = privilege.Contains(RENTANOUserPrivilege.CreateDocumentShortcut.GetHashCode()),
                    DownloadDocument = privilege.Contains(RENTANOUserPrivilege.DownloadDocument.GetHashCode()),
                    ExportDocument = privilege.Contains(RENTANOUserPrivilege.ExportDocument.GetHashCode()),
                    OrderPrintDocument = privilege.Contains(RENTANOUserPrivilege.OrderPrintDocument.GetHashCode()),
                    CreateDocument = privilege.Contains(RENTANOUserPrivilege.CreateDocument.GetHashCode()),
                    UpdateDocumentSelf = privilege.Contains(RENTANOUserPrivilege.UpdateDocumentSelf.GetHashCode()),
                    UpdateDocumentAll = privilege.Contains(RENTANOUserPrivilege.UpdateDocumentAll.GetHashCode()),
                    DeleteDocumentSelf = privilege.Contains(RENTANOUserPrivilege.DeleteDocumentSelf.GetHashCode()),
                    DeleteDocumentAll = privilege.Contains(RENTANOUserPrivilege.DeleteDocumentAll.GetHashCode()),
                    PublishSelf = privilege.Contains(RENTANOUserPrivilege.PublishSelf.GetHashCode()),
                    PublishAll = privilege.Contains(RENTANOUserPrivilege.PublishAll.GetHashCode()),
                    DocumentRevisionHistroy = privilege.Contains(RENTANOUserPrivilege.DocumentRevisionHistroy.GetHashCode()),
                    ShareDocumentHistorySelf = privilege.Contains(RENTANOUserPrivilege.ShareDocumentHistorySelf.GetHashCode()),
                    ShareDocumentHistoryAll = privilege.Contains(RENTANOUserPrivilege.ShareDocumentHistoryAll.GetHashCode()),
                    ViewProjectActivity = privilege.Contains(RENTANOUserPrivilege.ViewProjectActivity.GetHashCode()),
                    CreateAlbum = privilege.Contains(RENTANOUserPrivilege.CreateAlbum.GetHashCode()),
                    DownloadAlbum = privilege.Contains(RENTANOUserPrivilege.DownloadAlbum.GetHashCode()),
                    SendLinkAlbum = privilege.Contains(RENTANOUserPrivilege.SendLinkAlbum.GetHashCode()),
                    UpdateAlbumSelf = privilege.Contains(RENTANOUserPrivilege.UpdateAlbumSelf.GetHashCode()),
                    UpdateAlbumAll = privilege.Contains(RENTANOUserPrivilege.UpdateAlbumAll.GetHashCode()),
                    DeleteAlbumSelf = privilege.Contains(RENTANOUserPrivilege.DeleteAlbumSelf.GetHashCode()),
                    DeleteAlbumAll = privilege.Contains(RENTANOUserPrivilege.DeleteAlbumAll.GetHashCode()),
                    ViewAlbum = privilege.Contains(RENTANOUserPrivilege.ViewAlbum.GetHashCode()),
                    CreatePhoto = privilege.Contains(RENTANOUserPrivilege.CreatePhoto.GetHashCode()),
                    DownloadPhoto = privilege.Contains(RENTANOUserPrivilege.DownloadPhoto.GetHashCode()),
                    SendLinkPhoto = privilege.Contains(RENTANOUserPrivilege.SendLinkPhoto.GetHashCode()),
                    UpdatePhotoSelf = privilege.Contains(RENTANOUserPrivilege.UpdatePhotoSelf.GetHashCode()),
                    UpdatePhotoAll = privilege.Contains(RENTANOUserPrivilege.UpdatePhotoAll.GetHashCode()),
                    DeletePhotoSelf = privilege.Contains(RENTANOUserPrivilege.DeletePhotoSelf.GetHashCode()),
                    DeletePhotoAll = privilege.Contains(RENTANOUserPrivilege.DeletePhotoAll.GetHashCode()),
                    ViewPhoto = privilege.Contains(RENTANOUserPrivilege.ViewPhoto.GetHashCode()),
                    CreatePhotoAnnotation = privilege.Contains(RENTANOUserPrivilege.CreatePhotoAnnotation.GetHashCode()),
                    UpdateDeletePhotoAnnotSelf = privilege.Contains(RENTANOUserPrivilege.UpdateDeletePhotoAnnotSelf.GetHashCode()),
                    UpdateDeletePhotoAnnotAll = privilege.Contains(RENTANOUserPrivilege.UpdateDeletePhotoAnnotAll.GetHashCode()),
                    CreatePunchAnnotation = privilege.Contains(RENTANOUserPrivilege.CreatePunchAnnotation.GetHashCode()),
                    UpdatePunchAnnotSelf = privilege.Contains(RENTANOUserPrivilege.UpdatePunchAnnotSelf.GetHashCode()),
                    UpdatePunchAnnotAll = privilege.Contains(RENTANOUserPrivilege.UpdatePunchAnnotAll.GetHashCode()),
                    DeletePunchAnnotSelf = privilege.Contains(RENTANOUserPrivilege.DeletePunchAnnotSelf.GetHashCode()),
                    DeletePunchAnnotAll = privilege.Contains(RENTANOUserPrivilege.DeletePunchAnnotAll.GetHashCode()),
                    ViewPunchAnnotation = privilege.Contains(RENTANOUserPrivilege.ViewPunchAnnotation.GetHashCode()),
                    CreateRFIAnnotation = privilege.Contains(RENTANOUserPrivilege.CreateRFIAnnotation.GetHashCode()),
                    UpdateRFIAnnotSelf = privilege.Contains(RENTANOUserPrivilege.UpdateRFIAnnotSelf.GetHashCode()),
                    UpdateRFIAnnotAll = privilege.Contains(RENTANOUserPrivilege.UpdateRFIAnnotAll.GetHashCode()),
                    DeleteRFIAnnotSelf = privilege.Contains(RENTANOUserPrivilege.DeleteRFIAnnotSelf.GetHashCode()),
                    DeleteRFIAnnotAll = privilege.Contains(RENTANOUserPrivilege.DeleteRFIAnnotAll.GetHashCode()),
                    ViewRFIAnnotation = privilege.Contains(RENTANOUserPrivilege.ViewRFIAnnotation.GetHashCode()),
                    CreateHyperlink = privilege.Contains(RENTANOUserPrivilege.CreateHyperlink.GetHashCode()),
                    ViewHyperlink = privilege.Contains(RENTANOUserPrivilege.ViewHyperlink.GetHashCode()),
                    MoveFolder = privilege.Contains(RENTANOUserPrivilege.MoveFolder.GetHashCode()),
                    MoveDocument = privilege.Contains(RENTANOUserPrivilege.MoveDocument.GetHashCode()),
                    CreateMeasurement = privilege.Contains(RENTANOUserPrivilege.CreateMeasurement.GetHashCode()),
                    ViewMeasurement = privilege.Contains(RENTANOUserPrivilege.ViewMeasurement.GetHashCode())
                };

                // Status is taken from responseString only after the body has already been parsed
                // and all flags have been built.
                return new GetUserPermissionListResponse()
                {
                    Status = string.IsNullOrEmpty(responseString) ? ResponseStatus.Success : ResponseStatus.Failed,
                    UserPermission = userPermission,
                    Error = string.IsNullOrEmpty(responseString) ? null : new Exception(responseString)
                };

            }
            catch (Exception ex)
            {
                // Logged under the GetRolePrivilegeList trace name, and returned as Failed with no
                // permission object.
                LogManager.Trace("JaldeRioWebApi.GetRolePrivilegeList", TraceCategoryType.Error, ex.ToString());
                return new GetUserPermissionListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                // The local response was already closed by its using block, so this only deals
                // with the shared field.
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Asks the server whether the account is read-only and returns the JSON boolean it sends
        /// back. A failed call returns false, the same value as a genuine "not read-only" answer.
        /// </summary>
        public bool IsAccountReadOnlyVersion(int pwAccountId)
        {
            bool result = false;
            try
            {

                //Get Requested URL and request connection object.
                string responseString = string.Empty;

                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();
                queryStringValues.Add("PWAccountID", pwAccountId.ToString());

                // responseString is not checked. The body is parsed in every case, and an error
                // text that is not a JSON boolean throws into the catch block.
                response = new HttpHelper(3, "").InvokeService("/RENTANOPermission/IsAccountReadOnlyVersion", "GET", null, queryStringValues, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI);

                // A body of true or false parses directly. Anything else throws and leaves result
                // false.
                result = JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(response));


            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsAccountReadOnlyVersion", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Works like IsAccountReadOnlyVersion but also sends the project ID and the guest-project
        /// flag, the flag as "True" or "False". Any failure again returns false.
        /// </summary>
        public bool IsAccountReadOnlyVersionEx(int pwAccountId, int pinProjectID, bool isGuestProject)
        {
            bool result = false;
            try
            {
                //Get Requested URL and request connection object.
                string responseString = string.Empty;

                Dictionary<string, string> queryStringValues = new Dictionary<string, string>();
                queryStringValues.Add("PWAccountID", pwAccountId.ToString());
                queryStringValues.Add("pinProjectID", pinProjectID.ToString());
                queryStringValues.Add("isGuestProject", isGuestProject.ToString());

                response = new HttpHelper(3, "").InvokeService("/RENTANOPermission/IsAccountReadOnlyVersionEx", "GET", null, queryStringValues, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI);

                // The body must be a JSON boolean. Any other content throws, is logged, and yields
                // false.
                result = JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(response));
            }
            catch (Exception ex)
            {
                // Shares the IsAccountReadOnlyVersion trace name, so log entries from both methods
                // look alike.
                LogManager.Trace("JaldeRioWebApi.IsAccountReadOnlyVersion", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Sends the user, the OAuth provider ID, the email and the connect flag to the account
        /// endpoint. Returns true only when the call finishes with an empty responseString.
        /// </summary>
        public bool OAuthConnect(int PWUserID, int OAuthSPID, string OAuthEmail, bool Connect)
        {
            bool success = false;
            try
            {
                string responseString = string.Empty;
                Dictionary<string, string> requestData = new Dictionary<string, string>();
                requestData.Add("PWUserID", PWUserID.ToString());
                requestData.Add("OAuthSPID", OAuthSPID.ToString());
                // A null OAuthEmail throws here before any request is made, and the catch block
                // turns that into a false return.
                requestData.Add("OAuthEmail", OAuthEmail.ToString());
                requestData.Add("Connect", Connect.ToString());
                // The values go in the argument position that other methods here use for
                // query-string values. The POST has no body.
                response = new HttpHelper(3, "").InvokeService("/Account", "POST", null, requestData, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI);

                // Only the error text decides success. The response body is never read.
                if (string.IsNullOrEmpty(responseString))
                {
                    success = true;
                }

            }
            catch (Exception ex)
            {
                // The exception is only logged, so callers see false and cannot tell a failed call
                // from a rejected one.
                LogManager.Trace("JaldeRioWebApi.OAuthConnect", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return success;
        }

        /// <summary>
        /// Marks a user's profile as complete or incomplete and returns true when responseString
        /// comes back empty. Any exception is logged and returns false.
        /// </summary>
        public bool SetProfileCompleted(bool Complete, int PWUserID, bool fromVerifyLink = false)
        {
            bool success = false;
            try
            {
                string responseString = string.Empty;
                Dictionary<string, string> requestData = new Dictionary<string, string>();
                requestData.Add("Complete", Complete.ToString());
                requestData.Add("PWUserID", PWUserID.ToString());
                // The ServerToken parameter is added only when the call comes from a verification
                // link. Its value comes from Utility.MD5Encryption applied to the user ID with the
                // LOG key.
                if (fromVerifyLink)
                {
                    requestData.Add("ServerToken", Utility.MD5Encryption(PWUserID.ToString(), Utility.EncryptionKey.LOG));
                }

                // As in OAuthConnect, the values travel in the query-string argument position of a
                // POST with no body.
                response = new HttpHelper(3, "").InvokeService("/Registration/SetProfileCompleted", "POST", null, requestData, null, out responseString, 2, true, ExternalAPIs.CollaborationAPI);

                // Success depends only on responseString, and the body is never read.
                if (string.IsNullOrEmpty(responseString))
                {
                    success = true;
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SetProfileCompleted", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return success;
        }
    }
}
