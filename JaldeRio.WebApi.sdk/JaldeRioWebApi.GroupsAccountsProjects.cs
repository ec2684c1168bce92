/*
 * Wraps calls to the collaboration service for contact groups, group members, account registration
 * and projects behind methods that return status objects instead of throwing. Most methods follow
 * one path: build a header dictionary and an optional query payload, create a new HttpHelper, call
 * InvokeService with a resource path and HTTP verb, then turn the out errorMessage into Successful
 * or Failed. On success some methods also deserialize the body or read response headers. Thrown
 * exceptions are traced as warnings and handed back in the Error field. Most methods call
 * InvokeDisposer in a finally block, and the two list methods read paging data from the
 * Previous-Page, Next-Page, Max-Page and Content-Range response headers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography.Xml;
using JaldeRio.WebApi.sdk.Common;
using System.Text.RegularExpressions;
using CustomWorkflow;
using System.Runtime.Serialization.Json;
using JaldeRio.WebApi.sdk.Entities.ContactGroup;
using ChunkClient;
using System.Collections;
using Alphaleonis.Win32.Filesystem;



namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Api to interact with PA Project
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi
    {

        #region Contact Group And Contact Group Memeber APIs
        /// <summary>
        /// Gets contact group list
        /// </summary>
        /// <returns></returns>
        public GetGroupListResponse GetSSOGroupList(int mode, int? pageNo, int? pageSize, string start = "")
        {
            // InvokeService fills errorMessage, and an empty value is the only success test used
            // below; every later field mapping branches on it.
            var errorMessage = string.Empty;
            GroupInfo[] objArr = null;
            // mode and start travel as request headers, not as query values.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("mode", mode.ToString());
            headers.Add("start", start);
            var payload = new Dictionary<string, string>();

            // Page and PerPage are added only when a value is given, so a null argument leaves the
            // key out entirely rather than sending an empty value.
            if (pageNo.HasValue)
            {
                payload.Add("Page", pageNo.ToString());//Pagination
            }

            if (pageSize.HasValue)
            {
                payload.Add("PerPage", pageSize.ToString());//Pagination
            }
            try
            {

                HttpHelper httpHelper = new HttpHelper();

                // The arguments are the resource path, the verb, the request body (none for a
                // GET), the headers, the query payload and the out error text. The remaining
                // arguments are the same in every call in this file.
                using (var httpResponse = httpHelper.InvokeService("/ARCSSOAuthentication/GetGroups", "GET", null, headers, payload, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // The body is expected to be a JSON array of groups.
                        var jsonString = HttpHelper.GetText(httpResponse);
                        List<GroupInfo> lstobj = JsonConvert.DeserializeObject<List<GroupInfo>>(jsonString);
                        // The list is copied into an array of the same length. Before each group
                        // is stored, EncriptInt computes its EncryptedPWGroupID from PWGroupID, so
                        // callers receive both values.
                        objArr = new GroupInfo[lstobj.Count];
                        int index = 0;
                        foreach (GroupInfo objGroup in lstobj)
                        {
                            objGroup.EncryptedPWGroupID = objGroup.PWGroupID.EncriptInt();
                            objArr[index++] = objGroup;
                        }

                    }

                    // Paging fields come from response headers only on success. A missing header
                    // maps to -1 (an empty string for Content-Range), and a failed call also
                    // yields -1. For example, Next-Page: 3 gives Next = 3, while an absent
                    // Max-Page gives Last = -1. A non-numeric header makes int.Parse throw, which
                    // lands in the catch below and returns Failed without Groupdetails.
                    return new GetGroupListResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Previous-Page")) ? int.Parse(httpResponse.Headers.Get("Previous-Page")) : -1) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Next-Page")) ? int.Parse(httpResponse.Headers.Get("Next-Page")) : -1) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Max-Page")) ? int.Parse(httpResponse.Headers.Get("Max-Page")) : -1) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Content-Range")) ? httpResponse.Headers.Get("Content-Range") : string.Empty) : string.Empty
                        },
                        Groupdetails = objArr,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };

                }
            }
            catch (Exception ex)
            {
                // Any exception, including JSON or header parse failures, is logged as a warning
                // and returned as Error with Status Failed. PageRange and Groupdetails stay unset.
                LogManager.Trace("JaldeRioWebApi.GetGroups", TraceCategoryType.Warning, ex.ToString());
                return new GetGroupListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex


                };
            }
            finally
            {
                // Runs on every exit path, after the response object has been built and the using
                // block has disposed the HTTP response.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets Group
        /// </summary>
        /// <param name="Groupid"></param>
        /// <returns></returns>
        public GetGroupResponse GetGroupByID(int Groupid)
        {
            try
            {
                var errorMessage = string.Empty;
                GroupInfo objResponse = null;

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The id goes in a groupId header. GetGroupByName calls the same GroupResource
                // path and differs only in the headers it sends.
                headers.Add("groupId", Groupid.ToString());

                var payload = new Dictionary<string, string>();

                HttpHelper httpHelper = new HttpHelper();

                // This is a GET, so there is no body. The payload dictionary is empty but not
                // null.
                using (var httpResponse = httpHelper.InvokeService(GroupResource, "GET", null, headers, payload, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var jsonString = HttpHelper.GetText(httpResponse);
                        // If the body deserializes to null, the next line throws and the catch
                        // below returns Failed.
                        objResponse = JsonConvert.DeserializeObject<GroupInfo>(jsonString);
                        objResponse.EncryptedPWGroupID = objResponse.PWGroupID.EncriptInt();
                    }

                    // Group stays null whenever errorMessage is set, so callers should check
                    // Status before reading it.
                    return new GetGroupResponse
                    {
                        Group = objResponse,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetGroupByID", TraceCategoryType.Warning, ex.ToString());
                return new GetGroupResponse()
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
        /// Gets Group By Name and AccountId
        /// </summary>
        /// <param name="pWAccountID"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public GetGroupResponse GetGroupByName(int pWAccountID, string groupName)
        {
            try
            {
                var errorMessage = string.Empty;
                GroupInfo objResponse = null;

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("pWAccountID", pWAccountID.ToString());
                // Calling ToString on groupName dereferences it, so a null name throws here and
                // comes back as a Failed response.
                headers.Add("groupName", groupName.ToString());

                var payload = new Dictionary<string, string>();

                HttpHelper httpHelper = new HttpHelper();

                using (var httpResponse = httpHelper.InvokeService(GroupResource, "GET", null, headers, payload, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var jsonString = HttpHelper.GetText(httpResponse);
                        objResponse = JsonConvert.DeserializeObject<GroupInfo>(jsonString);
                        // A JSON null body deserializes to null. This check lets that case return
                        // Successful with Group left null.
                        if (objResponse != null)
                        {
                            objResponse.EncryptedPWGroupID = objResponse.PWGroupID.EncriptInt();
                        }
                    }

                    return new GetGroupResponse
                    {
                        Group = objResponse,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetGroupByName", TraceCategoryType.Warning, ex.ToString());
                return new GetGroupResponse()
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
        /// Gets contact group member  list
        /// </summary>
        /// <returns></returns>
        public GetGroupMembersResponse GetGroupMembers(int? pageNo, int? pageSize, int Groupid, string start, string SortBy = "", string SortOrder = "0")
        {
            var errorMessage = string.Empty;
            GroupMemberInfo[] objResponseArr = null;

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("groupId", Groupid.ToString());
            // Every member request sends product as RENTANO and Startwith as 1. ExportGroup
            // instead derives its startwith flag from start.
            headers.Add("product", "RENTANO");
            headers.Add("start", start);
            headers.Add("Startwith", "1");

            var payload = new Dictionary<string, string>();

            if (pageNo.HasValue)
            {
                payload.Add("Page", pageNo.ToString());//Pagination
            }

            if (pageSize.HasValue)
            {
                payload.Add("PerPage", pageSize.ToString());//Pagination
            }

            // SortBy and SortOrder are always sent. The defaults are an empty SortBy and a
            // SortOrder of "0".
            payload.Add("SortBy", SortBy);
            payload.Add("SortOrder", SortOrder);

            try
            {
                HttpHelper httpHelper = new HttpHelper();

                // The group id and filter travel in headers, and paging and sorting travel in the
                // payload.
                using (var httpResponse = httpHelper.InvokeService(GroupMemberResource, "GET", null, headers, payload, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var jsonString = HttpHelper.GetText(httpResponse);
                        List<GroupMemberInfo> objResponse = JsonConvert.DeserializeObject<List<GroupMemberInfo>>(jsonString);

                        // The deserialized list is copied into an array of equal length while each
                        // member's ids are encrypted in place.
                        objResponseArr = new GroupMemberInfo[objResponse.Count];
                        int index = 0;
                        foreach (GroupMemberInfo objGrp in objResponse)
                        {
                            // Each member gets EncriptInt copies of its member id and group-member
                            // id, and of its contact's PWContactID, PublicPWUserID and
                            // GuestPWUserID. ContactDetails is dereferenced without a check, so a
                            // member without contact details throws and the whole call returns
                            // Failed.
                            objGrp.EncryptedMemberID = objGrp.MemberID.EncriptInt();
                            objGrp.EncryptedGroupMemberID = objGrp.GroupMemberID.EncriptInt();
                            objGrp.ContactDetails.EncryptedPWContactID = objGrp.ContactDetails.PWContactID.EncriptInt();
                            objGrp.ContactDetails.EncryptedPWUserID = objGrp.ContactDetails.PublicPWUserID.EncriptInt();
                            objGrp.ContactDetails.EncryptedGuestPWUserID = objGrp.ContactDetails.GuestPWUserID.EncriptInt();
                            objResponseArr[index++] = objGrp;
                        }
                    }

                    // PageRange is filled the same way as in GetSSOGroupList: -1 or empty for
                    // missing headers or a failed call.
                    return new GetGroupMembersResponse
                    {
                        GroupMemberDetails = objResponseArr,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Previous-Page")) ? int.Parse(httpResponse.Headers.Get("Previous-Page")) : -1) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Next-Page")) ? int.Parse(httpResponse.Headers.Get("Next-Page")) : -1) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Max-Page")) ? int.Parse(httpResponse.Headers.Get("Max-Page")) : -1) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? (!string.IsNullOrEmpty(httpResponse.Headers.Get("Content-Range")) ? httpResponse.Headers.Get("Content-Range") : string.Empty) : string.Empty
                        },
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetGroupMembers", TraceCategoryType.Warning, ex.ToString());
                return new GetGroupMembersResponse()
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
        /// Create/Update Group
        /// </summary>
        /// <returns></returns>
        public CreateUpdateGroupResponse CreateUpdateGroup(GroupInfo GroupDetails, SelectionParam selectionParam)
        {
            try
            {
                var errorMessage = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The selection parameters are serialized to JSON and sent in a header, while the
                // group itself is the POST body.
                headers.Add("product", "RENTANO");
                var serializedSelectionResult = JsonConvert.SerializeObject(selectionParam);
                headers.Add("selection", serializedSelectionResult);
                var serializedGroupDetails = JsonConvert.SerializeObject(GroupDetails);
                HttpHelper httpHelper = new HttpHelper();

                // Only errorMessage decides the outcome; the response body is not read.
                using (var httpResponse = httpHelper.InvokeService(GroupResource, "POST", serializedGroupDetails, headers, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new CreateUpdateGroupResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdateGroup", TraceCategoryType.Warning, ex.ToString());
                return new CreateUpdateGroupResponse()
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
        /// Delete Group
        /// </summary>
        /// <returns></returns>
        public DeleteGroupResponse DeleteGroup(int GroupId)
        {
            try
            {
                var errorMessage = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Deletion posts to the same GroupResource as CreateUpdateGroup, but with no body
                // and with the id in a GroupId header. The headers are what set the two calls
                // apart.
                headers.Add("GroupId", GroupId.ToString());
                headers.Add("product", "RENTANO");
                HttpHelper httpHelper = new HttpHelper();
                using (var httpResponse = httpHelper.InvokeService(GroupResource, "POST", null, headers, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new DeleteGroupResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteContact", TraceCategoryType.Warning, ex.ToString());
                return new DeleteGroupResponse()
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
        /// Export Contact Group
        /// </summary>
        /// <returns></returns>
        public ExportContactGroupResponse ExportGroup(IEnumerable<ContactDetails> contacts, int GroupID, int? pageNo, int? pageSize, string start, string SortBy = "", string SortOrder = "0")
        {
            try
            {
                var errorMessage = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // url stays empty unless the call succeeds, so a failed export returns an empty
                // URL rather than null.
                string url = "";

                headers.Add("groupId", GroupID.ToString());
                headers.Add("start", start);
                // startwith is 1 when start is non-empty and 0 otherwise. For example, start "A"
                // sends 1 and start "" sends 0.
                headers.Add("startwith", !string.IsNullOrEmpty(start) ? "1" : "0");

                var payload = new Dictionary<string, string>();

                if (pageNo.HasValue)
                {
                    payload.Add("Page", pageNo.ToString());//Pagination
                }

                if (pageSize.HasValue)
                {
                    payload.Add("PerPage", pageSize.ToString());//Pagination
                }

                payload.Add("SortBy", SortBy);
                payload.Add("SortOrder", SortOrder);

                // The supplied contacts form the POST body, while paging and sort values go in the
                // payload as in GetGroupMembers.
                var serializedgroupMembers = JsonConvert.SerializeObject(contacts);
                HttpHelper httpHelper = new HttpHelper();

                using (var httpResponse = httpHelper.InvokeService("/GroupMember/ExportGroup", "POST", serializedgroupMembers, headers, payload, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var jsonString = HttpHelper.GetText(httpResponse);
                        // The body is a JSON string literal, so it is deserialized as a string to
                        // strip its quotes and escapes instead of being used raw.
                        url = JsonConvert.DeserializeObject<string>(jsonString);
                    }
                    return new ExportContactGroupResponse
                    {
                        URL = url,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportContactGroup", TraceCategoryType.Warning, ex.ToString());
                return new ExportContactGroupResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }


	
		#endregion
		



        #region Account APIs

        public CreateRENTANOAccountResponse CreateAccount(UserInfo userDetails, int appId)
        {
            try
            {
                var errorMessage = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // appId travels as a header and the serialized user is the POST body. The endpoint
                // is RegistrationResource, the same one CreateGuestUserAccount uses.
                headers.Add("appId", appId.ToString());
                var serializedUser = JsonConvert.SerializeObject(userDetails);

                HttpHelper httpHelper = new HttpHelper();

                using (var httpResponse = httpHelper.InvokeService(RegistrationResource, "POST", serializedUser, headers, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // On success the RegistrationKey response header is returned as it is, which
                    // can be null if the header is absent. On failure it is an empty string.
                    return new CreateRENTANOAccountResponse
                    {
                        RegistrationKey = string.IsNullOrEmpty(errorMessage) ? httpResponse.Headers.Get("RegistrationKey") : string.Empty,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateAccount", TraceCategoryType.Warning, ex.ToString());
                return new CreateRENTANOAccountResponse()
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

        public GetUserDetailsResponse CreateGuestUserAccount(UserInfo userDetails, int appId,RENTANOProjectGuestUserDetials objRENTANOProjectGuestUserDetials, string isScalable = "false")
        {
            // The response object is created up front, filled in by each branch and returned after
            // the finally block. In the login branch it is replaced by the object that
            // Authenticator returns.
            GetUserDetailsResponse objGetUserDetailsResponse = new GetUserDetailsResponse();
            try
            {
                string errorMessage = string.Empty;
                string registrationKey = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("appId", appId.ToString());
                // isScalable is passed through as text, with "false" as the default.
                headers.Add("isScalable", isScalable);
                var serializedUser = JsonConvert.SerializeObject(userDetails);
                // The password is captured from userDetails before the call. It is reused as the
                // login password when the service answers with a LoginId instead of a registration
                // key.
                string sRENTANOProjectGuestUserDetials = userDetails.Password;

                HttpHelper httpHelper = new HttpHelper();

                using (var httpResponse = httpHelper.InvokeService(RegistrationResource, "POST", serializedUser, headers, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The branch is chosen by the HTTP status, 200 or 202. errorMessage only
                    // decides whether the RegistrationKey and LoginId headers are read; when it is
                    // set, both are treated as empty.
                    if (httpResponse.StatusCode == HttpStatusCode.Accepted || httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        registrationKey = string.IsNullOrEmpty(errorMessage) ? httpResponse.Headers.Get("RegistrationKey") : string.Empty;
                        string loginId = string.IsNullOrEmpty(errorMessage) ? httpResponse.Headers.Get("LoginId") : string.Empty;

                        // Login happens only when there is no registration key, a login id came
                        // back and a password was supplied. For example, an absent
                        // RegistrationKey, a present LoginId and a non-blank password log the user
                        // in, while a returned key skips login and reports Successful with that
                        // key.
                        if (string.IsNullOrWhiteSpace(registrationKey) && !string.IsNullOrWhiteSpace(loginId) && !string.IsNullOrWhiteSpace(sRENTANOProjectGuestUserDetials))
                        {
                            var hyperLink = objRENTANOProjectGuestUserDetials.ObjectLinkKey;
                            // -1 is passed as the expiry minutes on both login calls.
                            int? MinutesExpired = -1;
                            // ShareResponseStatus is forwarded only when it is positive. Zero or
                            // negative values use the overload without it.
                            if (objRENTANOProjectGuestUserDetials.ShareResponseStatus > 0)
                            {
                                objGetUserDetailsResponse = Authenticator.LoginRENTANOUser(loginId, sRENTANOProjectGuestUserDetials, hyperLink, MinutesExpired, userDetails.isGuestUser, objRENTANOProjectGuestUserDetials.ShareResponseStatus);
                            }
                            else
                            {
                                objGetUserDetailsResponse = Authenticator.LoginRENTANOUser(loginId, sRENTANOProjectGuestUserDetials, hyperLink, MinutesExpired, userDetails.isGuestUser);
                            }
                        }
                        else
                        {
                            // registrationKey may be empty or null here when the login conditions
                            // were not met.
                            objGetUserDetailsResponse.RegistrationKey = registrationKey;
                            objGetUserDetailsResponse.Status = ResponseStatus.Successful;
                        }

                    }
                    else
                    {

                        // For any other status, only Status is set, and the raw response body is
                        // written to the trace log under the Authenticator label.
                        objGetUserDetailsResponse.Status = ResponseStatus.Failed;

                        LogManager.Trace("Authenticator.getUserResponse - Login Failed", TraceCategoryType.Warning, HttpHelper.GetText(httpResponse));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateGuestUserAccount", TraceCategoryType.Warning, ex.ToString());
                objGetUserDetailsResponse.Status = ResponseStatus.Failed;

                objGetUserDetailsResponse.Error = ex;
            }
            finally
            {
                InvokeDisposer();
            }
            // Returned after the finally block, so every path, including the catch, hands back the
            // same object.
            return objGetUserDetailsResponse;
        }


        public int InsertClientInfo(ClientInfo clientinfo)
        {
            try
            {

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // forIPinformation is sent as 1 alongside the serialized client info in the body.
                headers.Add("forIPinformation", "1");
                var errorMessage = string.Empty;
                int userCount = 0;
                var serializedUser = JsonConvert.SerializeObject(clientinfo);
                HttpHelper httpHelper = new HttpHelper();
                using (var httpResponse = httpHelper.InvokeService("/Registration/InsertClientInfo", "POST", serializedUser, headers, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var jsonString = HttpHelper.GetText(httpResponse);
                        // The body is read as a JSON integer.
                        userCount = JsonConvert.DeserializeObject<int>(jsonString);
                    }

                    // The result is 0 when errorMessage is set, and the catch below also returns
                    // 0.
                    return userCount;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.InsertClientInfo", TraceCategoryType.Warning, ex.ToString());
                return 0;
            }
        }

        #endregion

        #region Project APIs

        /// <summary>
        /// Create or update a project
        /// </summary>
        /// <returns>Returns response with created project id</returns>
        public GetProjectDetailsResponse CreateUpdateProject(JaldeRio.WebApi.sdk.Entities.ProjectInfo projectInfo)
        {
            try
            {
                var errorMessage = string.Empty;
                var serializedinProgressProject = JsonConvert.SerializeObject(projectInfo);
                HttpHelper httpHelper = new HttpHelper();

                // No headers or payload are sent. The project is the POST body, and the new id
                // comes back in the Location header.
                using (var httpResponse = httpHelper.InvokeService("/Project/CreateUpdateProject", "POST", serializedinProgressProject, null, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    int actualProjectID = 0;
                    // Location is read only on success. A null or absent header becomes an empty
                    // string, so the splits below cannot throw.
                    var location = string.IsNullOrEmpty(errorMessage) ? httpResponse.Headers["Location"] : null;
                    var locationurlInfo = (location ?? string.Empty).Split('?');
                    // The id is the value of the first query parameter. For Location
                    // ".../Project?id=42", splitting on '?' gives "id=42", splitting on '=' gives
                    // ["id","42"], and the id is 42. With no '?' or no '=' the id stays 0. A
                    // second parameter such as "id=42&x=1" makes the second part "42&x", so
                    // TryParse fails and leaves 0.
                    var queryParts = locationurlInfo.Length > 1 ? locationurlInfo[1].Split('=') : new string[0];
                    if (queryParts.Length > 1)
                    {
                        int.TryParse(queryParts[1], out actualProjectID);
                    }
                    // Only PINProjectID is set on the returned ProjectInfo. It is 0 whenever the
                    // id could not be read, including on failure.
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                        ProjectInfo = new ProjectInfo { PINProjectID = actualProjectID }


                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdateProject", TraceCategoryType.Warning, ex.ToString());
                return new GetProjectDetailsResponse()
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


        public GetProjectDetailsResponse ProjectOwnershipChange(int pinProjectId, int UserId)
        {
            try
            {

                var errorMessage = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Both ids go as headers with no body, and only errorMessage decides the result.
                headers.Add("pinProjectId", pinProjectId.ToString());
                headers.Add("UserId", UserId.ToString());
                HttpHelper httpHelper = new HttpHelper();
                using (var httpResponse = httpHelper.InvokeService("/Project/ProjectOwnershipChange", "POST", null, headers, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteProject", TraceCategoryType.Warning, ex.ToString());
                return new GetProjectDetailsResponse()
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
        /// Delete a project
        /// </summary>
        /// <returns>Returns response with status </returns>
        public GetProjectDetailsResponse DeleteProject(JaldeRio.WebApi.sdk.Entities.ProjectInfo projectInfo)
        {
            try
            {
                var errorMessage = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Setting DeleteOpertaion to 1 is what marks this POST to ProjectResource as a
                // delete. The serialized project is the body.
                headers.Add("DeleteOpertaion", "1");

                Dictionary<string, string> dicProjectId = null;
                // The id comes from the instance field _pinprojectid, not from projectInfo. Only
                // when that field is positive is a dictionary built with an empty key name;
                // otherwise null is passed in the payload position.
                if (_pinprojectid > 0)
                {
                    dicProjectId = new Dictionary<string, string>();
                    addPinProjectIDToHeader(dicProjectId, "", _pinprojectid.ToString());
                }

                var serializedprojectInfo = JsonConvert.SerializeObject(projectInfo);



                HttpHelper httpHelper = new HttpHelper();

                // dicProjectId goes in the payload position of InvokeService, not with the
                // headers.
                using (var httpResponse = httpHelper.InvokeService(ProjectResource, "POST", serializedprojectInfo, headers, dicProjectId, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteProject", TraceCategoryType.Warning, ex.ToString());
                return new GetProjectDetailsResponse()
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
        /// Add or Remove Favorite Project
        /// </summary>
        /// <returns>Returns response with status</returns>
        public GetProjectDetailsResponse AddRemoveFavoriteProject(int pinProjectId, int isFavorite)
        {
            try
            {
                var errorMessage = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("pinProjectId", pinProjectId.ToString());
                // isFavorite is sent as its integer text. The same pinProjectId also goes into
                // dicProjectId below.
                headers.Add("isFavorite", isFavorite.ToString());

                Dictionary<string, string> dicProjectId = new Dictionary<string, string>();
                // Unlike DeleteProject, this uses the pinProjectId argument with the key name
                // pinProjectId, and the dictionary is built even when the id is not positive.
                addPinProjectIDToHeader(dicProjectId, "pinProjectId", pinProjectId.ToString());

                HttpHelper httpHelper = new HttpHelper();

                // The project id is sent both as a header and in the payload dictionary, and the
                // call has no body.
                using (var httpResponse = httpHelper.InvokeService("/Project/AddRemoveFavoriteProject", "POST", null, headers, dicProjectId, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)


                    };


                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdateProject", TraceCategoryType.Warning, ex.ToString());
                return new GetProjectDetailsResponse()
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
