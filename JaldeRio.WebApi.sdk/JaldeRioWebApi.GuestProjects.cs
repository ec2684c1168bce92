/*
 * Wraps one guest-user link resource on the collaboration API. Each public method turns its input
 * into a JSON body, into entries in two string dictionaries, or into both, and makes one
 * HttpHelper.InvokeService call. It then maps the returned text and response headers into a
 * response object, an int or null. The out error string decides the outcome: when it is empty the
 * body is parsed and Status is Success, otherwise Status is Failed and the text is wrapped in an
 * Exception. Exceptions are traced through LogManager and turned into a Failed response, 0 or
 * null. InvokeDisposer runs in every finally block, after the using block has disposed the
 * response.
 */
using System;
using System.Collections.Generic;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi
        , ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Creates the guest project.
        /// </summary>
        /// <param name="projectShareDetails">The project share details.</param>
        /// <returns></returns>
        public GetRENTANOProjectGuestUserResponse CreateGuestProject(RENTANOShareLink projectShareDetails)
        {
            // The try also covers the header parsing below, so a malformed ExtentendedSheetLeft or
            // FailureMode header throws inside it. The catch then returns Failed, and any
            // ShareFailEmailList already read is discarded.
            try
            {
                string error = string.Empty;
                string content = JsonConvert.SerializeObject(projectShareDetails);
                // Posts the serialized share link to the resource path with "/CreateGuestProject"
                // appended, with no dictionaries. Both dictionary slots are null.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource + "/CreateGuestProject", "POST", content, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Stays null when the service reports an error, so callers get a null list
                    // together with Status Failed.
                    RENTANOProjectGuestUserEmailInfo ShareFailEmailList = null;
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        ShareFailEmailList = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfo>(res);
                    }

                    // The two headers are read whether or not error is set. A missing or empty
                    // ExtentendedSheetLeft gives -1, and a value of "12" gives 12. FailureMode
                    // goes through Enum.Parse, which accepts a member name or a numeric string,
                    // and an absent header gives UserCreationFailureStatus.None.
                    return new GetRENTANOProjectGuestUserResponse()
                    {
                      ShareFailEmailList = ShareFailEmailList,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                        ExtentendedSheetLeft = string.IsNullOrEmpty(response.Headers["ExtentendedSheetLeft"]) ? -1 : int.Parse(response.Headers["ExtentendedSheetLeft"]),
                        istatus = string.IsNullOrEmpty(response.Headers["FailureMode"]) ? UserCreationFailureStatus.None : (UserCreationFailureStatus)Enum.Parse(typeof(UserCreationFailureStatus),response.Headers["FailureMode"])
                    };
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text under the Error category before the failure is
                // reported to the caller.
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", TraceCategoryType.Error, new[] { ex.ToString() });
                // Only Status and Error are set here, so ShareFailEmailList, ExtentendedSheetLeft
                // and istatus keep whatever values a fresh response object starts with.
                return new GetRENTANOProjectGuestUserResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Shares a batch of links for one project and folder in a single POST. It returns the
        /// deserialized result object, or null when the service reports an error or an exception is
        /// caught. Null is the only failure signal this method gives.
        /// </summary>
        public RENTANOProjectGuestUserEmailInfoReturnObject CreateGuestProjectOrFolderNew(IEnumerable<RENTANOShareLink> lstProjectShareDetails, int PINProjectID, int folderId = 0)
        {
            RENTANOProjectGuestUserEmailInfoReturnObject ShareFailEmailList = null; ;
            try
            {
                
                // The two dictionaries built below hold identical entries and fill both dictionary
                // slots of InvokeService. For example, PINProjectID 42 and the default folderId 0
                // put "42" and "0" into each dictionary.
                string error = string.Empty;
                Dictionary<string, string> headerlst = new Dictionary<string, string>();
                

                headerlst.Add("PINProjectID", PINProjectID.ToString());
                headerlst.Add("folderId", folderId.ToString());


                Dictionary<string, string> headerlist = new Dictionary<string, string>();
                headerlist.Add("PINProjectID", PINProjectID.ToString());
                headerlist.Add("folderId", folderId.ToString());


                

                // The whole batch is serialized as one JSON array, so an empty enumerable is sent
                // as "[]" rather than skipped.
                string content = JsonConvert.SerializeObject(lstProjectShareDetails);
                // Targets "/CreateGuestProjectOrFolderAsync" under the guest-user link resource,
                // with the JSON array as the body.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource + "/CreateGuestProjectOrFolderAsync", "POST", content, headerlst, headerlist, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        // On success the body is parsed into the return-object type. A JSON null
                        // body also leaves the result null.
                        ShareFailEmailList = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfoReturnObject>(res);
                    }

                }
            }
            catch (Exception ex)
            {
                // The exception is only traced. No failed response is built, so the method falls
                // through to return the still-null ShareFailEmailList.
                LogManager.Trace("JaldeRioWebApi.CreateGuestProjectOrFolderNew", TraceCategoryType.Error, new[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            // Reached after the finally block has run InvokeDisposer, on both the success and the
            // exception path.
            return ShareFailEmailList;
        }

        /// <summary>
        /// Export shared history
        /// </summary>
        /// <param name="projectId">The project ID</param>
        /// <param name="searchText">The search text</param>
        /// <param name="pageNo">The page No</param>
        /// <param name="pageSize">The page size</param>
        /// <param name="sortOrder">The sort order</param> 
        /// <returns>Returns ExportProjectResponse</returns>
        public ExportProjectResponse ExportSharedHistoryList(int projectID, int accountID, string searchText, int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate", int folderId = 0, int RENTANOUserID = 0, string Email = "", int isContact = 0, int isForSharedProject =0)
        {
            // This Information trace and the one after the call bracket the service round trip
            // with local timestamps.
            LogManager.Trace("SDK:JaldeRioWebApi ExportSharedHistoryList", TraceCategoryType.Information, new[] { "Time:" + DateTime.Now.ToString() });
            try
            {
                string error = string.Empty;
                string URL = "";
                // Page and PerPage are added only when a value is supplied. For example, pageNo 3
                // adds Page "3", and a null pageSize leaves PerPage out entirely.
                Dictionary<string, string> headerlst = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    headerlst.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    headerlst.Add("PerPage", pageSize.ToString());
                }
                
                // The second dictionary gets projectID, accountID and searchText, which headerlst
                // never gets. A null SortOrder becomes an empty string through Nullable.ToString,
                // and searchText is stored as given.
                Dictionary<string, string> headerlist = new Dictionary<string, string>();

                headerlist.Add("projectID", projectID.ToString());
                headerlist.Add("accountID", accountID.ToString());
                headerlist.Add("searchText", searchText);
                headerlist.Add("SortOrder", SortOrder.ToString());
                // folderId, RENTANOUserID and Email are passed through Encript before being
                // stored. The numeric flags isContact and isForSharedProject go in as plain text.
                headerlist.Add("folderId", folderId.ToString().Encript());
                headerlist.Add("isContact", isContact.ToString());
                headerlist.Add("isForSharedProject", isForSharedProject.ToString());
                // SortOrder, folderId, isContact and isForSharedProject end up in both
                // dictionaries. SortBy, RENTANOUserID and Email go only into headerlst.
                headerlst.Add("SortBy", SortBy);
                headerlst.Add("SortOrder", SortOrder.ToString());
                headerlst.Add("folderId", folderId.ToString().Encript());
                headerlst.Add("RENTANOUserID", RENTANOUserID.ToString().Encript());
                headerlst.Add("Email", Email.Encript());
                headerlst.Add("isContact", isContact.ToString());
                headerlst.Add("isForSharedProject", isForSharedProject.ToString());

                // A POST to "/ExportSharedHistory" with no body. headerlist fills the first
                // dictionary slot and headerlst the second, the same arrangement
                // GetSharedProjectsHistory uses.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource + "/ExportSharedHistory", "POST", null, headerlist, headerlst, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        // The body is read as a JSON string literal, so the service's quoted text
                        // becomes the plain URL. On error URL stays empty.
                        URL = JsonConvert.DeserializeObject<string>(res);
                    }

                    LogManager.Trace("SDK:JaldeRioWebApi ExportSharedHistoryList", TraceCategoryType.Information, new[] { "Time:" + DateTime.Now.ToString() });
                    // URL is an empty string rather than null when the service reported an error.
                    return new ExportProjectResponse()
                    {
                        URL = URL,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportSharedHistoryList", TraceCategoryType.Error, new[] { ex.ToString() });
                // URL is not set on this path, so it keeps the response object's default.
                return new ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the shared projects history.
        /// </summary>
        /// <param name="projectID">The project id.</param>
        /// <param name="searchText">The search text.</param>
        /// <param name="pageNo">The page no.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="SortOrder">The sort order.</param>
        /// <param name="SortBy">The sort by.</param>
        /// <returns></returns>
        public GetRENTANOProjectGuestUserResponse GetSharedProjectsHistory(int projectID, int accountID, string searchText, int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate", int folderId = 0, int RENTANOUserID = 0, string Email = "", int isContact = 0, int isForSharedProject = 0)
        {
            // Builds the same two dictionaries as ExportSharedHistoryList but issues a GET. It
            // returns the guest users together with paging data read from the response headers.
            try
            {
                string error = string.Empty;
                RENTANOProjectGuestUser[] guestUsersList = null;
                Dictionary<string, string> headerlst = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    headerlst.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    headerlst.Add("PerPage", pageSize.ToString());
                }

                // projectID, accountID and searchText go only into headerlist. The shared keys
                // SortOrder, folderId, isContact and isForSharedProject are filled in below in
                // both dictionaries.
                Dictionary<string, string> headerlist = new Dictionary<string, string>();

                headerlist.Add("projectID", projectID.ToString());
                headerlist.Add("accountID", accountID.ToString());
                headerlist.Add("searchText", searchText);
                headerlist.Add("SortOrder", SortOrder.ToString());

                headerlist.Add("folderId", folderId.ToString().Encript());
                headerlist.Add("isContact", isContact.ToString());
                headerlist.Add("isForSharedProject", isForSharedProject.ToString());

                headerlst.Add("SortBy", SortBy);
                headerlst.Add("SortOrder", SortOrder.ToString());
                headerlst.Add("folderId", folderId.ToString().Encript());
                headerlst.Add("RENTANOUserID", RENTANOUserID.ToString().Encript());
                headerlst.Add("Email", Email.Encript());
                headerlst.Add("isContact", isContact.ToString());
                headerlst.Add("isForSharedProject", isForSharedProject.ToString());

                // Called after every other entry is in place, passing headerlst, the key
                // "projectID" and the project id as text.
                addPinProjectIDToHeader(headerlst, "projectID", projectID.ToString());
                // GET to the bare resource path, the same path GetSharedProjectsHistoryAll uses.
                // The two calls differ only in the dictionaries they send.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource, "GET", null, headerlist, headerlst, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        var user = JsonConvert.DeserializeObject<List<RENTANOProjectGuestUser>>(res);

                        // A JSON null body leaves guestUsersList null. Otherwise the list is
                        // copied into an array of the same length in the same order, so two users
                        // fill indexes 0 and 1.
                        if (user != null)
                        {
                            guestUsersList = new RENTANOProjectGuestUser[user.Count];
                            int index = 0;
                            foreach (var item in user)
                            {
                                guestUsersList[index++] = item;
                            }
                        }

                    }

                    // Each page number is -1 when error is set or its header is absent, so
                    // Next-Page "4" gives Next 4 and a missing Max-Page gives Last -1.
                    // ContentRange falls back to an empty string, and a non-numeric page header
                    // throws into the catch.
                    return new GetRENTANOProjectGuestUserResponse()
                    {
                        GuestUsersList = guestUsersList,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace label is the response type name rather than the method name.
                // GetBillableGuestUserList logs under the same label.
                LogManager.Trace("JaldeRioWebApi.GetRENTANOProjectGuestUserResponse", TraceCategoryType.Error, new[] { ex.ToString() });
                return new GetRENTANOProjectGuestUserResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Get Shared Projects History 
        /// </summary>
        /// <param name="projectID">the projectID</param>
        /// <returns> Response   returns GetRENTANOProjectGuestUserResponse</returns>
        public GetRENTANOProjectGuestUserResponse GetSharedProjectsHistoryAll(int projectID)
        {
            // Fetches the full guest-user list for one project, with no paging, search or sort
            // entries.
            try
            {
                string error = string.Empty;
                RENTANOProjectGuestUser[] guestUsersList = null;
                Dictionary<string, string> headerlst = new Dictionary<string, string>();

                // projectID goes in as plain text here. addPinProjectIDToHeader receives the
                // second dictionary with the same key and value.
                headerlst.Add("projectID", projectID.ToString());

                Dictionary<string, string> headerlist = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerlist, "projectID", projectID.ToString());
                // headerlst, which holds projectID, fills the first dictionary slot. headerlist,
                // filled by addPinProjectIDToHeader, fills the second.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource, "GET", null, headerlst, headerlist, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        var user = JsonConvert.DeserializeObject<List<RENTANOProjectGuestUser>>(res);

                        // No null check precedes this line, so a JSON null body makes reading
                        // Count throw. The catch then returns Failed with that exception.
                        guestUsersList = new RENTANOProjectGuestUser[user.Count];
                        int index = 0;
                        foreach (var item in user)
                        {
                            guestUsersList[index++] = item;
                        }
                    }

                    // No PageRange is set, unlike the paged history call, so callers get only the
                    // list and the status.
                    return new GetRENTANOProjectGuestUserResponse()
                    {
                        GuestUsersList = guestUsersList,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedProjectsHistoryAll", TraceCategoryType.Error, new[] { ex.ToString() });
                return new GetRENTANOProjectGuestUserResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// API to post to RENEW the Project Guest User's SharedStatus
        /// </summary>
        /// <param name="objUser">The Object having ProjectID and Expiry date</param>
        /// <returns>success status for successfull update</returns>
        public GetRENTANOProjectGuestUserResponse UpdateProjectGuestUserExpiryDate(RENTANOProjectGuestUser objUser)
        {
            // Posts the serialized guest user to the bare resource path. Success depends on the
            // service returning a positive integer, not just on an empty error.
            try
            {
                string error = string.Empty;
                // Starts at 0 and is only overwritten when error is empty, so any service error
                // leads to the else branch below.
                int result = 0;
                Dictionary<string, string> headerlst = new Dictionary<string, string>();

                // Both keys are sent with the fixed value "0" on every call, independent of
                // objUser.
                headerlst.Add("key1", "0");
                headerlst.Add("key2", "0");

                string content = JsonConvert.SerializeObject(objUser);
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource, "POST", content, headerlst, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var ress = HttpHelper.GetText(response);
                        result = JsonConvert.DeserializeObject<int>(ress);
                    }

                    // result can only be positive when error is empty, so the conditionals inside
                    // this branch always give Success with a null Error. For example, a body of
                    // "1" yields Success.
                    if (result > 0)
                    {
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUserExpiryDate", TraceCategoryType.Information, new[] { "Error: Update success: " + result });
                        return new GetRENTANOProjectGuestUserResponse()
                        {
                            Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                        };
                    }
                    else
                    {
                        // Logged under default(TraceCategoryType) with a fixed "-1" message,
                        // whatever the actual result was: 0, a negative number or a service error.
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUserExpiryDate", default(TraceCategoryType), new[] { "Error: Update not success: -1" });
                        // Error is not set here, so the service's error text, if any, is not
                        // passed back to the caller.
                        return new GetRENTANOProjectGuestUserResponse()
                        {
                            Status = ResponseStatus.Failed,
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUserExpiryDate", TraceCategoryType.Error, new[] { ex.ToString() });
                return new GetRENTANOProjectGuestUserResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// API to post to Update ProjectGuestUser's password and login status
        /// </summary>
        /// <param name="objUser">The Object having ProjectID </param>
        /// <param name="mode">Mode: 0 for Login status and password Update and 1 for only password update</param>
        /// <returns>success status for successfull update</returns>
        public GetRENTANOProjectGuestUserResponse UpdateProjectGuestUser(RENTANOProjectGuestUser objUser, int mode)
        {
            // Same flow as UpdateProjectGuestUserExpiryDate: success requires both an empty error
            // and a positive integer body.
            try
            {
                string error = string.Empty;
                int result = 0;
                Dictionary<string, string> headerlst = new Dictionary<string, string>();
                // Stays null, and so fills the second dictionary slot as null, unless the
                // instance's _pinprojectid is positive.
                Dictionary<string, string> headerlist = null;

                headerlst.Add("mode", mode.ToString());
                if (_pinprojectid > 0)
                {
                    headerlist = new Dictionary<string, string>();
                    // Uses an empty key name, unlike the history calls, which pass "projectID".
                    addPinProjectIDToHeader(headerlist, "", _pinprojectid.ToString());
                }
                string content = JsonConvert.SerializeObject(objUser);
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource, "POST", content, headerlst, headerlist, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var ress = HttpHelper.GetText(response);
                        result = JsonConvert.DeserializeObject<int>(ress);
                    }

                    // result is only set when error is empty, so this branch always reports
                    // Success. A body of "0" falls to the else branch as Failed with no Error.
                    if (result > 0)
                    {
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUser", TraceCategoryType.Information, new[] { "Error: Update success: " + result });
                        return new GetRENTANOProjectGuestUserResponse()
                        {
                            Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                        };
                    }
                    else
                    {
                        // The "-1" text is fixed and does not reflect the value the service
                        // returned.
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUser", default(TraceCategoryType), new[] { "Error: Update not success: -1" });
                        return new GetRENTANOProjectGuestUserResponse()
                        {
                            Status = ResponseStatus.Failed,
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUser", TraceCategoryType.Error, new[] { ex.ToString() });
                return new GetRENTANOProjectGuestUserResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// API to Get Billable Guest Project Count
        /// </summary>
        /// <returns>the billable guest project count</returns>
        public int GetBillableGuestProjectCount()
        {
            // Returns a plain int, so 0 means any of three things: a real count of zero, a service
            // error, or a caught exception.
            try
            {
                string error = string.Empty;

                // GET to "/GetBillableGuestProjectCount" with no body and both dictionary slots
                // null.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource + "/GetBillableGuestProjectCount", "GET", null, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        // Convert.ToInt32 expects bare numeric text, so "7" gives 7. Text it
                        // cannot parse throws into the catch, which returns 0.
                        return Convert.ToInt32(res);
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetBillableGuestProjectCount", TraceCategoryType.Error, new[] { ex.ToString() });
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// API Call to Get Billale Projects Guest user list
        /// </summary>
        /// <param name="searchText">The search text</param>
        /// <param name="pageNo">The page No</param>
        /// <param name="pageSize">The page size</param>
        /// <param name="sortOrder">The sort order</param>
        /// <param name="SortBy">The sort by</param>
        /// <returns>return GetRENTANOProjectGuestUserResponse</returns>
        public GetRENTANOProjectGuestUserResponse GetBillableGuestUserList(string searchText, int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate")
        {
            // Paged like GetSharedProjectsHistory but without project, folder, user or email
            // filters.
            try
            {
                string error = string.Empty;
                RENTANOProjectGuestUser[] guestUsersList = null;
                Dictionary<string, string> headerlst = new Dictionary<string, string>();

                if (pageNo.HasValue)
                {
                    headerlst.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    headerlst.Add("PerPage", pageSize.ToString());
                }

                // searchText and SortOrder go into headerlist. SortOrder appears again in
                // headerlst next to SortBy, so both dictionaries carry it.
                Dictionary<string, string> headerlist = new Dictionary<string, string>();

                headerlist.Add("searchText", searchText);
                headerlist.Add("SortOrder", SortOrder.ToString());

                headerlst.Add("SortBy", SortBy);
                headerlst.Add("SortOrder", SortOrder.ToString());

                // headerlist fills the first dictionary slot and headerlst the second, the same
                // order the shared-history calls use.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource + "/GetBillableGuestProjectList", "GET", null, headerlist, headerlst, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        var user = JsonConvert.DeserializeObject<List<RENTANOProjectGuestUser>>(res);

                        // No null check precedes the copy, so a JSON null body makes Count throw.
                        // The catch turns that into a Failed response.
                        guestUsersList = new RENTANOProjectGuestUser[user.Count];
                        int index = 0;
                        foreach (var item in user)
                        {
                            guestUsersList[index++] = item;
                        }
                    }

                    // Page fields fall back to -1 and ContentRange to an empty string when error
                    // is set or the header is missing, as in GetSharedProjectsHistory.
                    return new GetRENTANOProjectGuestUserResponse()
                    {
                        GuestUsersList = guestUsersList,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRENTANOProjectGuestUserResponse", TraceCategoryType.Error, new[] { ex.ToString() });
                return new GetRENTANOProjectGuestUserResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Share Folder as new project
        /// </summary>
        /// <param name="folderId">Folder ID</param>
        /// <param name="projectShareDetails">Share Object</param>
        /// <returns></returns>
        public GetRENTANOProjectGuestUserResponse CreateGuestProjectForShareFolder(int folderId, RENTANOShareLink projectShareDetails)
        {
            // Posts one share link to the bare resource path with the folder id in a dictionary.
            // The result is read the same way as in CreateGuestProject.
            try
            {
                string error = string.Empty;
                string content = JsonConvert.SerializeObject(projectShareDetails);
                Dictionary<string, string> headerlst = new Dictionary<string, string>();
                // The folder id is sent as plain text under "FolderID"; the second dictionary slot
                // is null.
                headerlst.Add("FolderID", folderId.ToString());
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource, "POST", content, headerlst, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    RENTANOProjectGuestUserEmailInfo ShareFailEmailList = null;
                    if (string.IsNullOrEmpty(error))
                    {
                        var res = HttpHelper.GetText(response);
                        ShareFailEmailList = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfo>(res);
                    }

                    // ExtentendedSheetLeft falls back to -1 and istatus to None when its header is
                    // empty. Both headers are parsed even after an error, and a malformed value
                    // throws into the catch.
                    return new GetRENTANOProjectGuestUserResponse()
                    {
                        ShareFailEmailList = ShareFailEmailList,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                        ExtentendedSheetLeft = string.IsNullOrEmpty(response.Headers["ExtentendedSheetLeft"]) ? -1 : int.Parse(response.Headers["ExtentendedSheetLeft"]),
                        istatus = string.IsNullOrEmpty(response.Headers["FailureMode"]) ? UserCreationFailureStatus.None : (UserCreationFailureStatus)Enum.Parse(typeof(UserCreationFailureStatus), response.Headers["FailureMode"])
                    };
                }
            }
            catch (Exception ex)
            {
                // Traced under the CreateGuestProject label, so failures from this method and
                // CreateGuestProject appear in the log with the same name.
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", TraceCategoryType.Error, new[] { ex.ToString() });
                return new GetRENTANOProjectGuestUserResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
    }
}
