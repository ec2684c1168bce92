/*
 * Wraps calls to the collaboration web API. Each call goes through HttpHelper.InvokeService, which
 * reports transport or server failure through an out error string instead of throwing. The methods
 * fall into two groups. Publishing, feedback, permission and OAuth-map lookups wrap their outcome
 * in a response object with Status and Error. The account, OAuth, profile and storage calls return
 * a plain bool that defaults to false. Most methods log any exception through LogManager.Trace and
 * then return that failure value rather than rethrowing. The IsAccountReadOnlyVersion pair,
 * OAuthConnect and SetProfileCompleted store their HTTP response in the shared response field,
 * while the other methods shadow it with a local.
 */
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto
    {
        /// <summary>
        /// Shared across calls: it is assigned by IsAccountReadOnlyVersion,
        /// IsAccountReadOnlyVersionEx, OAuthConnect and SetProfileCompleted, so it holds whichever
        /// of those responses came last; methods that declare a local named response do not touch
        /// it.
        /// </summary>
        private HttpWebResponse response;

        public PublishResponse PublishFolderBySearch(SelectionParam objSelectionParam, int publishingOption, int hierarchyPublish = 0, int Userid = 0, bool IsSelfOnly = false)
        {
            // Both counters start at 0 and keep that value whenever the call reports an error, so
            // a failed result reads as session 0 with 0 access-denied documents.
            int sessionID = 0;
            int failedDocstatus = 0;
            try
            {
                string error = string.Empty;
                // These values travel as query parameters, while the selection itself travels as
                // the JSON body. The bool is sent as "True" or "False", the form that
                // bool.ToString produces.
                Dictionary<string, string> dicParameter = new Dictionary<string, string>();
                dicParameter.Add("publishingOption", publishingOption.ToString());
                dicParameter.Add("hierarchyPublish", hierarchyPublish.ToString());
                dicParameter.Add("Userid", Userid.ToString());
                dicParameter.Add("IsSelfOnly", IsSelfOnly.ToString());
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(objSelectionParam);
                // InvokeService returns the response even when it sets error, so the using block
                // still runs and the result is built from the error text in that case.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/UnPublishedDocument/PublishFolderBySearch", HttpHelper.HttpMethods.Post, json, dicParameter, null, out error, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        // The response body must be a plain integer session id; for example, body
                        // "57" gives SessionID 57. Non-numeric text makes Convert.ToInt32 throw,
                        // and the catch then returns a Failed response without a session id.
                        sessionID = Convert.ToInt32(res);
                        // The server reports how many documents it could not publish in the
                        // FailedPublishedDocs response header rather than in the body.
                        string failedPublishedDocs = response.GetResponseHeader("FailedPublishedDocs").ToString();
                        // An empty header value leaves the count at 0. For example, header "3"
                        // gives AccesDeniedDocsCount 3, next to the session id taken from the
                        // body.
                        if (!string.IsNullOrEmpty(failedPublishedDocs))
                        {
                            failedDocstatus = Convert.ToInt32(failedPublishedDocs);
                        }
                    }

                    // Status and Error both follow the same error string: empty gives Success with
                    // a null Error, and anything else gives Failed with an Exception carrying that
                    // text.
                    return new PublishResponse
                    {
                        SessionID = sessionID,
                        AccesDeniedDocsCount = failedDocstatus,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // The catch builds a fresh response, so SessionID and AccesDeniedDocsCount take
                // their defaults and only Status and Error are set.
                sessionID = 0;
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.PublishFolder", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new PublishResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex

                };
            }
            finally
            {
                // Runs on every exit path, including the returns inside the try and the catch.
                InvokeDisposer();
            }
        }

        #region Private Methods

        private void InvokeDisposer()
        {
        }

        #endregion

        #region Account/User Methods

        /// <summary>
        /// Used to update the user feedback
        /// </summary>
        /// <param name="feedback">Feedback details</param>
        /// <returns>status</returns>

        public UserFeedback UpdateFeedback(UserFeedback feedback)
        {
            // Starts as an empty instance, so the error and exception paths have an object on
            // which to set Error and Status.
            var jsonResult = new UserFeedback();
            try
            {
                string error = string.Empty;
                var content = new Dictionary<string, string>();
                content.Add("ModuleID", feedback.ModuleKey);
                // The whole feedback object is serialized as the POST body; the ModuleID entry
                // built just above is not passed to InvokeService.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(feedback);
                using (HttpWebResponse response = new HttpHelper().InvokeService("/User/UpdateFeedback", HttpHelper.HttpMethods.Post, json, null, null, out error, ExternalAPIs.CollaborationAPI))
                {
                string rest = null;
                // Inside this branch the error is always non-empty, so the two assignments always
                // give an Exception with the server's message and a Failed status.
                if (!string.IsNullOrEmpty(error))
                {
                    jsonResult.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    jsonResult.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed;
                }
                else
                {
                    rest = HttpHelper.GetText(response);
                    // On success the returned object is replaced wholesale by what the server
                    // sends back, so its Status and Error are whatever that JSON contains.
                    jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<UserFeedback>(rest);
                }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.UpdateFeedback", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                // If the exception comes after deserialization, it is recorded on the
                // server-supplied object; otherwise it is recorded on the empty instance created
                // at the start.
                jsonResult.Error = ex;
                jsonResult.Status = ResponseStatus.Failed;
            }
            return jsonResult;
        }

        /// <summary>
        /// Used to get the user permission list
        /// </summary>
        /// <param name="userRoleID">User role id</param>
        /// <returns>status</returns>
        public GetUserPermissionListResponse GetUserPermissionList(short userRoleID)
        {
            try
            {
                // Every role's privileges are fetched in one GET and then narrowed to the
                // requested role, so the server is not given userRoleID.
                Dictionary<short, HashSet<int>> rolePrivileges = null;
                string error = string.Empty;
                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOPermission/GetRENTANOAllRolePrivilege", HttpHelper.HttpMethods.Get, null, null, null, out error, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed whether or not error was set; a parse failure lands in
                    // the catch and yields a Failed response.
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<RolePrivilegeInfo>>(HttpHelper.GetText(response));
                    if (result != null && result.Count() > 0)
                    {
                        // The flat rows are grouped into a map from role to the set of its
                        // privilege ids. For example, rows (2,5), (2,9) and (3,5) become {2: {5,
                        // 9}, 3: {5}}, and duplicate rows collapse within a set.
                        rolePrivileges = result.GroupBy(r => r.UserRoleID).ToDictionary(g => g.Key, g => new HashSet<int>(g.Select(p => p.UserPrivilegeID)));
                    }
                }

                // If the requested role has no rows, the indexer throws KeyNotFoundException, and
                // the catch turns that into a Failed response with no permission object.
                var rolePrivilege = rolePrivileges[userRoleID];
                // Each flag is true only when the role's set holds the GetHashCode value of the
                // matching RENTANOUserPrivilege member. With the set {5, 9}, only the flags whose
                // enum member hashes to 5 or 9 are true, and every other flag is false.
                var permissionList = new RENTANOPermission
                {
                    ShareProjectRead = rolePrivilege.Contains(RENTANOUserPrivilege.ShareProjectRead.GetHashCode()) ? true : false,
                    ShareProjectWrite = rolePrivilege.Contains(RENTANOUserPrivilege.ShareProjectWrite.GetHashCode()) ? true : false,
                    ShareProjectHistorySelf = rolePrivilege.Contains(RENTANOUserPrivilege.ShareProjectHistorySelf.GetHashCode()) ? true : false,
                    ShareProjectHistoryAll = rolePrivilege.Contains(RENTANOUserPrivilege.ShareProjectHistoryAll.GetHashCode()) ? true : false,
                    ReadDocument = rolePrivilege.Contains(RENTANOUserPrivilege.ReadDocument.GetHashCode()) ? true : false,
                    ShareDocument = rolePrivilege.Contains(RENTANOUserPrivilege.ShareDocument.GetHashCode()) ? true : false,
                    SendDocument = rolePrivilege.Contains(RENTANOUserPrivilege.SendDocument.GetHashCode()) ? true : false,
                    CreateDocumentShortcut = rolePrivilege.Contains(RENTANOUserPrivilege.CreateDocumentShortcut.GetHashCode()) ? true : false,
                    DownloadDocument = rolePrivilege.Contains(RENTANOUserPrivilege.DownloadDocument.GetHashCode()) ? true : false,
                    ExportDocument = rolePrivilege.Contains(RENTANOUserPrivilege.ExportDocument.GetHashCode()) ? true : false,
                    OrderPrintDocument = rolePrivilege.Contains(RENTANOUserPrivilege.OrderPrintDocument.GetHashCode()) ? true : false,
                    CreateDocument = rolePrivilege.Contains(RENTANOUserPrivilege.CreateDocument.GetHashCode()) ? true : false,
                    UpdateDocumentSelf = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateDocumentSelf.GetHashCode()) ? true : false,
                    UpdateDocumentAll = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateDocumentAll.GetHashCode()) ? true : false,
                    DeleteDocumentSelf = rolePrivilege.Contains(RENTANOUserPrivilege.DeleteDocumentSelf.GetHashCode()) ? true : false,
                    DeleteDocumentAll = rolePrivilege.Contains(RENTANOUserPrivilege.DeleteDocumentAll.GetHashCode()) ? true : false,
                    PublishSelf = rolePrivilege.Contains(RENTANOUserPrivilege.PublishSelf.GetHashCode()) ? true : false,
                    PublishAll = rolePrivilege.Contains(RENTANOUserPrivilege.PublishAll.GetHashCode()) ? true : false,
                    DocumentRevisionHistroy = rolePrivilege.Contains(RENTANOUserPrivilege.DocumentRevisionHistroy.GetHashCode()) ? true : false,
                    ShareDocumentHistorySelf = rolePrivilege.Contains(RENTANOUserPrivilege.ShareDocumentHistorySelf.GetHashCode()) ? true : false,
                    ShareDocumentHistoryAll = rolePrivilege.Contains(RENTANOUserPrivilege.ShareDocumentHistoryAll.GetHashCode()) ? true : false,
                    ViewProjectActivity = rolePrivilege.Contains(RENTANOUserPrivilege.ViewProjectActivity.GetHashCode()) ? true : false,
                    CreateAlbum = rolePrivilege.Contains(RENTANOUserPrivilege.CreateAlbum.GetHashCode()) ? true : false,
                    DownloadAlbum = rolePrivilege.Contains(RENTANOUserPrivilege.DownloadAlbum.GetHashCode()) ? true : false,
                    SendLinkAlbum = rolePrivilege.Contains(RENTANOUserPrivilege.SendLinkAlbum.GetHashCode()) ? true : false,
                    UpdateAlbumSelf = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateAlbumSelf.GetHashCode()) ? true : false,
                    UpdateAlbumAll = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateAlbumAll.GetHashCode()) ? true : false,
                    DeleteAlbumSelf = rolePrivilege.Contains(RENTANOUserPrivilege.DeleteAlbumSelf.GetHashCode()) ? true : false,
                    DeleteAlbumAll = rolePrivilege.Contains(RENTANOUserPrivilege.DeleteAlbumAll.GetHashCode()) ? true : false,
                    ViewAlbum = rolePrivilege.Contains(RENTANOUserPrivilege.ViewAlbum.GetHashCode()) ? true : false,
                    CreatePhoto = rolePrivilege.Contains(RENTANOUserPrivilege.CreatePhoto.GetHashCode()) ? true : false,
                    DownloadPhoto = rolePrivilege.Contains(RENTANOUserPrivilege.DownloadPhoto.GetHashCode()) ? true : false,
                    SendLinkPhoto = rolePrivilege.Contains(RENTANOUserPrivilege.SendLinkPhoto.GetHashCode()) ? true : false,
                    UpdatePhotoSelf = rolePrivilege.Contains(RENTANOUserPrivilege.UpdatePhotoSelf.GetHashCode()) ? true : false,
                    UpdatePhotoAll = rolePrivilege.Contains(RENTANOUserPrivilege.UpdatePhotoAll.GetHashCode()) ? true : false,
                    DeletePhotoSelf = rolePrivilege.Contains(RENTANOUserPrivilege.DeletePhotoSelf.GetHashCode()) ? true : false,
                    DeletePhotoAll = rolePrivilege.Contains(RENTANOUserPrivilege.DeletePhotoAll.GetHashCode()) ? true : false,
                    ViewPhoto = rolePrivilege.Contains(RENTANOUserPrivilege.ViewPhoto.GetHashCode()) ? true : false,
                    CreatePhotoAnnotation = rolePrivilege.Contains(RENTANOUserPrivilege.CreatePhotoAnnotation.GetHashCode()) ? true : false,
                    UpdateDeletePhotoAnnotSelf = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateDeletePhotoAnnotSelf.GetHashCode()) ? true : false,
                    UpdateDeletePhotoAnnotAll = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateDeletePhotoAnnotAll.GetHashCode()) ? true : false,
                    CreatePunchAnnotation = rolePrivilege.Contains(RENTANOUserPrivilege.CreatePunchAnnotation.GetHashCode()) ? true : false,
                    UpdatePunchAnnotSelf = rolePrivilege.Contains(RENTANOUserPrivilege.UpdatePunchAnnotSelf.GetHashCode()) ? true : false,
                    UpdatePunchAnnotAll = rolePrivilege.Contains(RENTANOUserPrivilege.UpdatePunchAnnotAll.GetHashCode()) ? true : false,
                    DeletePunchAnnotSelf = rolePrivilege.Contains(RENTANOUserPrivilege.DeletePunchAnnotSelf.GetHashCode()) ? true : false,
                    DeletePunchAnnotAll = rolePrivilege.Contains(RENTANOUserPrivilege.DeletePunchAnnotAll.GetHashCode()) ? true : false,
                    ViewPunchAnnotation = rolePrivilege.Contains(RENTANOUserPrivilege.ViewPunchAnnotation.GetHashCode()) ? true : false,
                    CreateRFIAnnotation = rolePrivilege.Contains(RENTANOUserPrivilege.CreateRFIAnnotation.GetHashCode()) ? true : false,
                    UpdateRFIAnnotSelf = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateRFIAnnotSelf.GetHashCode()) ? true : false,
                    UpdateRFIAnnotAll = rolePrivilege.Contains(RENTANOUserPrivilege.UpdateRFIAnnotAll.GetHashCode()) ? true : false,
                    DeleteRFIAnnotSelf = rolePrivilege.Contains(RENTANOUserPrivilege.DeleteRFIAnnotSelf.GetHashCode()) ? true : false,
                    DeleteRFIAnnotAll = rolePrivilege.Contains(RENTANOUserPrivilege.DeleteRFIAnnotAll.GetHashCode()) ? true : false,
                    ViewRFIAnnotation = rolePrivilege.Contains(RENTANOUserPrivilege.ViewRFIAnnotation.GetHashCode()) ? true : false,
                    CreateHyperlink = rolePrivilege.Contains(RENTANOUserPrivilege.CreateHyperlink.GetHashCode()) ? true : false,
                    ViewHyperlink = rolePrivilege.Contains(RENTANOUserPrivilege.ViewHyperlink.GetHashCode()) ? true : false,
                    MoveFolder = rolePrivilege.Contains(RENTANOUserPrivilege.MoveFolder.GetHashCode()) ? true : false,
                    MoveDocument = rolePrivilege.Contains(RENTANOUserPrivilege.MoveDocument.GetHashCode()) ? true : false,
                    CreateMeasurement = rolePrivilege.Contains(RENTANOUserPrivilege.CreateMeasurement.GetHashCode()) ? true : false,
                    ViewMeasurement = rolePrivilege.Contains(RENTANOUserPrivilege.ViewMeasurement.GetHashCode()) ? true : false
                };

                // Status reflects only the error string from the GET; a role that is present in
                // the map always yields a populated UserPermission.
                return new GetUserPermissionListResponse()
                {
                    Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                    UserPermission = permissionList,
                    Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                };
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetRolePrivilegeList", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new GetUserPermissionListResponse()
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
        /// Used to get the account is read only or not
        /// </summary>
        /// <param name="pwAccountId">Dalnotix account id</param>
        /// <returns>status</returns>
        public bool IsAccountReadOnlyVersion(int pwAccountId)
        {
            // Any exception, including an unparsable body, leaves this at false, so callers cannot
            // tell "not read-only" from a failed call.
            bool isReadOnly = false;
            try
            {
                string error = string.Empty;
                var dictParameters = new Dictionary<string, string>();
                dictParameters.Add("PWAccountID", pwAccountId.ToString());
                this.response = new HttpHelper().InvokeService("/RENTANOPermission/IsAccountReadOnlyVersion", HttpHelper.HttpMethods.Get, null, dictParameters, null, out error, ExternalAPIs.CollaborationAPI);
                // The body is expected to be a JSON boolean such as true or false, and it is
                // parsed without first checking the error string.
                isReadOnly = Newtonsoft.Json.JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(this.response));
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.IsAccountReadOnlyVersion", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return isReadOnly;
        }

        /// <summary>
        /// Used to get the account is read only or not
        /// </summary>
        /// <param name="pwAccountId">Dalnotix account id</param>
        /// <returns>status</returns>
        public bool IsAccountReadOnlyVersionEx(int pwAccountId, int pinProjectID, bool isGuestProject)
        {
            // Defaults to false; the result becomes true only when the server's body parses as
            // JSON true.
            bool isReadOnly = false;
            try
            {
                string error = string.Empty;
                var dictParameters = new Dictionary<string, string>();
                dictParameters.Add("PWAccountID", pwAccountId.ToString());
                // The project id and guest flag extend the account-only check with project-level
                // context; the bool is sent as "True" or "False".
                dictParameters.Add("pinProjectID", pinProjectID.ToString());
                dictParameters.Add("isGuestProject", isGuestProject.ToString());
                this.response = new HttpHelper().InvokeService("/RENTANOPermission/IsAccountReadOnlyVersionEx", HttpHelper.HttpMethods.Get, null, dictParameters, null, out error, ExternalAPIs.CollaborationAPI);
                isReadOnly = Newtonsoft.Json.JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(this.response));
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.IsAccountReadOnlyVersion", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return isReadOnly;
        }

        /// <summary>
        /// Used to map oAuth with collaborate server
        /// </summary>
        /// <param name="PWUserID">PWUserID</param>
        /// <param name="OAuthSPID">OAuthSPID</param>
        /// <param name="OAuthEmail">OAuthEmail</param>
        /// <returns></returns>
        public bool OAuthConnect(int PWUserID, int OAuthSPID, string OAuthEmail, bool Connect)
        {
            // The method returns true only when InvokeService reports no error; the response body
            // is never read.
            bool isOAuthConnected = false;
            try
            {
                string error = string.Empty;
                var dictParameters = new Dictionary<string, string>();
                dictParameters.Add("PWUserID", PWUserID.ToString());
                dictParameters.Add("OAuthSPID", OAuthSPID.ToString());
                // A null OAuthEmail throws here inside the try, so the method logs and returns
                // false without calling the server.
                dictParameters.Add("OAuthEmail", OAuthEmail.ToString());
                // The same endpoint serves both directions, and the Connect flag tells the server
                // whether to link or unlink the OAuth identity.
                dictParameters.Add("Connect", Connect.ToString());
                using (this.response = new HttpHelper().InvokeService("/Account", HttpHelper.HttpMethods.Post, null, dictParameters, null, out error, ExternalAPIs.CollaborationAPI))
                {
                if (string.IsNullOrEmpty(error))
                {
                    isOAuthConnected = true;
                }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.OAuthConnect", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            return isOAuthConnected;
        }

        /// <summary>
        /// Used to set the profile completed flag on collaborate server
        /// </summary>
        /// <param name="Complete">Complete</param>
        /// <param name="PWUserID">PWUserID</param>
        /// <param name="fromVerifyLink">fromVerifyLink</param>
        /// <returns></returns>
        public bool SetProfileCompleted(bool Complete, int PWUserID, bool fromVerifyLink = false)
        {
            // Becomes true only when the POST completes without an error string; the response body
            // is ignored.
            bool profileUpdate = false;
            try
            {
                string error = string.Empty;
                var dictParameters = new Dictionary<string, string>();
                dictParameters.Add("Complete", Complete.ToString());
                dictParameters.Add("PWUserID", PWUserID.ToString());

                // Only the verify-link path adds a ServerToken, which is derived from the user id
                // by ExtensionClass.MD5Encryption with EncryptionKey.LOG, so the server can check
                // that this caller produced it.
                if (fromVerifyLink)
                {
                    dictParameters.Add("ServerToken", ExtensionClass.MD5Encryption(PWUserID.ToString(), EncryptionKey.LOG));
                }
                using (this.response = new HttpHelper().InvokeService("/Registration/SetProfileCompleted", HttpHelper.HttpMethods.Post, null, dictParameters, null, out error, ExternalAPIs.CollaborationAPI))
                {
                if (string.IsNullOrEmpty(error))
                {
                    profileUpdate = true;
                }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.SetProfileCompleted", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            return profileUpdate;
        }

        /// <summary>
        /// Used to get the oAuth mappings of a user from collaborate server
        /// </summary>
        /// <param name="userId">userId</param>
        /// <returns></returns>
        public GetUserOAuthMapResponse GetUserOAuthMapData(int userId)
        {
            try
            {
                // Although named userDetails, this variable receives InvokeService's error text
                // and decides Status and Error below.
                var userDetails = string.Empty;
                UserOAuthMap[] array = null;
                Dictionary<string, string> dictParameter = new Dictionary<string, string>();
                dictParameter.Add("userId", userId.ToString());
                using (HttpWebResponse response = new HttpHelper().InvokeService("/Account/GetUserOAuthMapData", HttpHelper.HttpMethods.Get, null, dictParameter, null, out userDetails, ExternalAPIs.CollaborationAPI))
                {
                    // On error the array stays null, so the result is Failed with null
                    // UserOAuthMapDetails rather than an empty array.
                    if (string.IsNullOrEmpty(userDetails))
                    {
                        var resJson = HttpHelper.GetText(response);
                        var res = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UserOAuthMap>>(resJson);

                        // The list is copied into an array of the same length in server order; for
                        // example, two mappings give a two-element array with indexes 0 and 1.
                        array = new UserOAuthMap[res.Count];
                        int i = 0;
                        foreach (var map in res)
                        {
                            array[i++] = map;
                        }
                    }

                    // A successful call with an empty list gives Success and an empty array, which
                    // callers can tell apart from the null array of a failed call.
                    return new GetUserOAuthMapResponse()
                    {
                        UserOAuthMapDetails = array,
                        Status = string.IsNullOrEmpty(userDetails) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(userDetails) ? null : new Exception(userDetails)
                    };
                }
            }
            catch (Exception ex)
            {
                // The logged context name differs from the method name, so search logs for
                // GetUserOAuthMapResponse when tracing this call.
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetUserOAuthMapResponse", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new GetUserOAuthMapResponse()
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
        /// Used to revert the storage consumed by an upload session
        /// </summary>
        /// <param name="SessionID">Subscription Session ID</param>
        /// <param name="PinProjectID">Dalnotix Project ID</param>
        /// <returns></returns>
        public bool RevertStorageBySession(int SessionID, int PinProjectID)
        {
            // Stays false on error, on exceptions, and when the server answers false.
            bool revert = false;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> dictParameter = new Dictionary<string, string>();
                dictParameter.Add("SessionID", SessionID.ToString());
                dictParameter.Add("PinProjectID", PinProjectID.ToString());
                Dictionary<string, string> dictHeader = new Dictionary<string, string>();
                // PinProjectID is sent both as a query parameter and through the header dictionary
                // built by addPinProjectIDToHeader, which is then passed to InvokeService.
                addPinProjectIDToHeader(dictHeader, "PinProjectID", PinProjectID.ToString());
                using (HttpWebResponse response = new HttpHelper().InvokeService("/ProjectDocumentUpload/RevertStorageBySession", HttpHelper.HttpMethods.Get, null, dictParameter, dictHeader, out error, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        // Convert.ToBoolean accepts "true" or "True" in any case; any other text,
                        // such as a JSON-quoted value, throws FormatException, which is caught, so
                        // the method returns false.
                        revert = Convert.ToBoolean(res);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.RevertStorageBySession", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                // Runs after the catch as well, so it is reached on every path before the result
                // is returned.
                InvokeDisposer();
            }
            return revert;
        }
        #endregion
    }
}
