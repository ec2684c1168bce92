/*
 * Wraps several REST GET calls of the partial JaldeRioWebApiNode class: project lists, documents
 * for print ordering, contacts, group contacts and their counts. Each method builds a
 * query-parameter dictionary and a header dictionary, with paging in Page/PerPage and sorting in
 * SortBy/SortOrder. It hands both to a fresh HttpHelper's InvokeService with isOptimisation set,
 * then reads the error text from the out parameter. Response bodies are deserialized with
 * Newtonsoft.Json or parsed as integers, and page links are read from the Previous-Page,
 * Next-Page, Max-Page and Content-Range response headers. The result is packed into a response
 * object whose Status and Error follow that error text. Exceptions are logged through
 * LogManager.Trace and returned as a Failed response (0 for the group count), and every method
 * except GetGroupContactList calls InvokeDisposer in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mirrorplus.FrameWork.LogManagement;
using yDrive = JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Common;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Fetches one page of projects from /Project/GetProjectsOpt and returns them re-serialized
        /// as a JSON string. Filters go in the query string and paging and sorting go in headers.
        /// Optional filters are sent only when set, so the server applies its own handling for the
        /// rest. Status, Error and PageRange all depend on whether InvokeService reported an error
        /// message.
        /// </summary>
        public yDrive.GetProjectListJsonResponse GetProjectListJsonOpt(int? pageNo, int? pageSize
            , bool isCabinet, bool isArchived
            , string projectNameContains = null, bool getItemsCount = false, int orderBy = 0, int? accountid = null
            , yDrive.PCModule module = yDrive.PCModule.RENTANO, bool? IsPublic = null, int favorite = -1, int? userLicenseType = null
            , bool IsGuest = false, string lastLoginDate = "",
            int RENTANOFileViewType = 1
            , string SortBy = "ProjectNumber", string SortOrder = "0"
            , int IsForNewPublishWorkflow = 0, int isOptcall = 1)
        {
            var allResourceUri = "/Project/GetProjectsOpt";
            var exceptionMessage = string.Empty;

            try
            {
                // orderBy is always sent, even at its default of 0.
                var getParam = new Dictionary<string, string>
                {
                    { "orderBy",orderBy.ToString()}
                };

                if (projectNameContains != null)
                {
                    getParam.Add("start", projectNameContains.ToString());
                }
                if (isCabinet)
                {
                    getParam.Add("isCabinet", "1");
                }
                if (isArchived)
                {
                    getParam.Add("isArchived", "1");
                }
                // Sent on every call, so the default RENTANOFileViewType of 1 yields
                // showUnpublishCount=1.
                getParam.Add("showUnpublishCount", RENTANOFileViewType.ToString());
                if (IsForNewPublishWorkflow > 0)
                {
                    getParam.Add("IsForNewPublishWorkflow", IsForNewPublishWorkflow.ToString());
                }
                // The trace shows "No Account ID" when the caller gave none, and accountId is then
                // left out of the query.
                if (accountid != null)
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.Debug, accountid.ToString());
                else
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.Debug, "No Account ID");
                if (accountid != null)
                    getParam.Add("accountId", accountid.ToString());

                // A nullable bool formats as "True" or "False", whereas isGuest below sends
                // lowercase "true".
                if (IsPublic != null)
                {
                    getParam.Add("isPublic", IsPublic.ToString());
                }
                // -1 is the no-filter marker: favorite=0 still sends isFavorite=0, and only
                // negative values leave it out.
                if (favorite > -1)
                {
                    getParam.Add("isFavorite", favorite.ToString());
                }
                // The enum's name is sent, so the default sends module=RENTANO.
                getParam.Add("module", module.ToString());

                // With the default isOptcall of 1 this adds isoptmizationCall=1; a value of 0 or
                // less omits it.
                if (isOptcall > 0)
                {
                    getParam.Add("isoptmizationCall", isOptcall.ToString());
                }
                if (userLicenseType != null)
                {
                    getParam.Add("userLicenseType", userLicenseType.ToString());
                }
                if (IsGuest) getParam.Add("isGuest", "true");
                if (!string.IsNullOrEmpty(lastLoginDate)) getParam.Add("lastLoginDate", lastLoginDate);

                // Paging is carried in request headers, not the query string, and a null pageNo or
                // pageSize leaves its header out.
                var headerParam = new Dictionary<string, string>();
                if (pageNo != null)
                    headerParam.Add("Page", pageNo.ToString());

                if (pageSize != null)
                    headerParam.Add("PerPage", pageSize.ToString());

                if (getItemsCount)
                {
                    headerParam.Add("FetchItemsCount", "true");
                }
                // SortBy and SortOrder are always added, defaulting to ProjectNumber and 0.
                headerParam.Add("SortBy", SortBy);
                headerParam.Add("SortOrder", SortOrder);

                // InvokeService reports failure through exceptionMessage, and an empty message is
                // treated as success everywhere below. The response is disposed when the using
                // block ends.
                using (var response = new HttpHelper().InvokeService(allResourceUri, "GET", null, getParam, headerParam, out exceptionMessage, isOptimisation: true))
                {
                    yDrive.ProjectInfo[] allProjectList = null;

                    var getResponse = HttpHelper.GetText(response);
                    // A null deserialization result makes the foreach throw, which the catch turns
                    // into a Failed response.
                    allProjectList = JsonConvert.DeserializeObject<yDrive.ProjectInfo[]>((getResponse));
                    foreach (var projectInfo in allProjectList)
                    {
                        // Each project is stamped with the requested page number, or 0 when pageNo
                        // is null.
                        projectInfo.CurrentPageNo = pageNo.GetValueOrDefault();
                    }
                    // Page headers are parsed only when no error was reported. An absent or empty
                    // header gives -1, and a header such as Next-Page: 3 gives Next = 3. A
                    // non-numeric value makes int.Parse throw into the catch. Projects is the
                    // array serialized back to JSON, or an empty string for an empty array.
                    return new yDrive.GetProjectListJsonResponse { Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        PageRange = new yDrive.PageRange { Previous = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"])?-1 : int.Parse(response.Headers["Previous-Page"])):-1
                            , Next= string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"])? -1 : int.Parse(response.Headers["Next-Page"])) : -1
                            , Last= string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"])? -1 : int.Parse(response.Headers["Max-Page"])) : -1
                            , ContentRange = string.IsNullOrEmpty(exceptionMessage) ?  (string.IsNullOrEmpty(response.Headers["Content-Range"])? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Projects = allProjectList != null && allProjectList.Count() > 0 ? JsonConvert.SerializeObject(allProjectList) : string.Empty,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception exception)
            {
                // Any exception, including a header parse failure, becomes a Failed response
                // carrying that exception, with no page range or projects.
                LogManager.Trace("JaldeRioWebApi.GetProjectList", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetProjectListJsonResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                // Runs on every exit path, after the return value has been built.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists a project's documents from /ProjectDocument/GetDocuments for print ordering, with
        /// the same paging, sorting and status rules as the project list.
        /// </summary>
        public yDrive.GetDocumentListResponse GetDocumentListForPrintOrder(int projectID, int? folderID
            , int? documentID, int? pageNo, int? pageSize
            , string fileNameContains = null, string strConditions = null, int isPublished = 1
            , string SortBy = "", string SortOrder = "")
        {
            var allResourceUri = "/ProjectDocument/GetDocuments";
            var exceptionMessage = string.Empty;
            yDrive.Document[] allDocumntList = null;

            try
            {
                var getParam = new Dictionary<string, string>();
                getParam.Add("pinProjectId", projectID.ToString());


                if (folderID != null)
                    getParam.Add("parentFolderId", folderID.ToString());
                // A documentID is sent only when it is positive; null, 0 or negative IDs are left
                // out.
                if (documentID != null)
                {
                    if (documentID > 0 && documentID != null)
                    {
                        getParam.Add("projectDocumentId", documentID.ToString());
                    }
                }

                if (fileNameContains != null)
                {
                    getParam.Add("start", fileNameContains.ToString());
                }
                // isPublished is always sent, so the default gives isPublished=1.
                getParam.Add("isPublished", isPublished.ToString());

                var headerParam = new Dictionary<string, string>();
                // addPinProjectIDToHeader receives the header dictionary together with the key
                // pinProjectId and the project ID as text.
                addPinProjectIDToHeader(headerParam, "pinProjectId", projectID.ToString());
                if (pageNo != null)
                    headerParam.Add("Page", pageNo.ToString());

                if (pageSize != null)
                    headerParam.Add("PerPage", pageSize.ToString());

                // The sharefolderprintorder header is added only when strConditions is null, empty
                // or whitespace. Any non-blank value just leaves the header out.
                if (string.IsNullOrWhiteSpace(strConditions))
                {
                    headerParam.Add("sharefolderprintorder", "true");
                }
                // SortBy and SortOrder default to empty strings here, but both headers are still
                // added.
                headerParam.Add("SortBy", SortBy);
                headerParam.Add("SortOrder", SortOrder);

                using (var response = new HttpHelper().InvokeService(allResourceUri, "GET", null, getParam, headerParam, out exceptionMessage,isOptimisation: true))
                {
                    // The body is read only when no error was reported, so Documents stays null on
                    // failure.
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        var rawDocs = JsonConvert.DeserializeObject<List<yDrive.Document>>((getResponse));
                        // The list is copied into an array of the same length, keeping server
                        // order. A null list throws on Count and falls into the catch.
                        allDocumntList = new yDrive.Document[rawDocs.Count];
                        var j = 0;
                        foreach (var doc in rawDocs)
                        {
                            allDocumntList[j++] = doc;
                        }
                    }
                    // PageRange follows the same rules as in GetProjectListJsonOpt: -1 for a
                    // missing header or on error, and the parsed integer otherwise.
                    return new yDrive.GetDocumentListResponse
                    {
                        Documents = allDocumntList,
                        PageRange = new yDrive.PageRange
                        {
                            Previous = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }

            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentListForPrintOrder", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetDocumentListResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Lists contacts from ContactResource with paging and sorting, and stores EncriptInt
        /// values of each contact's IDs on the returned records.
        /// </summary>
        public yDrive.GetContactListResponse GetContactList(int mode, int? pageNo, int? pageSize, string start = "", string CompanyName = "", string SortBy = "", string SortOrder = "0", int pinProjectID = 0, bool IsCompanyNameEmpty = false)
        {
            // ContactResource is also used by GetContactsCount; the two methods differ in the
            // parameters they send and in how they read the body.
            var allResourceUri = ContactResource;
            var exceptionMessage = string.Empty;

            try
            {
                yDrive.ContactDetails[] allContactDetails = null;

                var getParam = new Dictionary<string, string>();
                // With the default pinProjectID of 0 no query parameter is sent, although the
                // header helper below still receives "0".
                if (pinProjectID > 0)
                {getParam.Add("pinProjectID", pinProjectID.ToString());}


                getParam.Add("mode", mode.ToString());
                // A non-empty start adds both start and startwith=1; an empty or null start sends
                // neither.
                if (!string.IsNullOrEmpty(start))
                {
                    getParam.Add("start", start);
                    getParam.Add("startwith", "1");
                }

                // CompanyName is always sent, empty by default. IsCompanyNameEmpty is sent as
                // "True" or "False".
                getParam.Add("CompanyName", CompanyName);
                getParam.Add("IsCompanyNameEmpty", IsCompanyNameEmpty.ToString());

                var headerParam = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerParam, "pinProjectID", pinProjectID.ToString());
                if (pageNo != null)
                {
                    headerParam.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    headerParam.Add("PerPage", pageSize.ToString());
                }
                headerParam.Add("SortBy", SortBy);
                headerParam.Add("SortOrder", SortOrder);
                
                using (var response = new HttpHelper().InvokeService(allResourceUri, "GET", null, getParam, headerParam, out exceptionMessage,isOptimisation: true))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        var rawContacts = JsonConvert.DeserializeObject<List<yDrive.ContactDetails>>((getResponse));
                        // A JSON null body leaves contactdetails null, while Status still reports
                        // Success.
                        if (rawContacts != null)
                        {
                            allContactDetails = new yDrive.ContactDetails[rawContacts.Count];
                            var j = 0;
                            foreach (var doc in rawContacts)
                            {
                                // Each contact receives three EncriptInt values computed from
                                // PWContactID, PublicPWUserID and GuestPWUserID. The objects are
                                // modified in place before being stored in the array.
                                doc.EncryptedPWContactID = ExtensionClass.EncriptInt(doc.PWContactID);
                                doc.EncryptedPWUserID = ExtensionClass.EncriptInt(doc.PublicPWUserID);
                                doc.EncryptedGuestPWUserID = ExtensionClass.EncriptInt(doc.GuestPWUserID);
                                allContactDetails[j++] = doc;
                            }
                        }

                    }
                    // Status and Error depend only on exceptionMessage, so an empty list with no
                    // error still reports Success.
                    return new yDrive.GetContactListResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        PageRange = new yDrive.PageRange
                        {
                            Previous = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        contactdetails = allContactDetails,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }

            }   
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetContact", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetContactListResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists group contacts from GroupContactResource filtered by start, with paging headers
        /// but no sort headers. The query always carries the literal startwith=1, and the startwith
        /// argument is only passed to GetGroupContactCount.
        /// </summary>
        public yDrive.GetGroupContactResponse GetGroupContactList(string start, int startwith, int? pageNo, int? pageSize)
        {
            var allResourceUri = GroupContactResource;
            var exceptionMessage = string.Empty;

            try
            {
                yDrive.GroupContact[] allContactDetails = null;

                var getParam = new Dictionary<string, string>();
                // start is always sent here, even when empty, unlike GetContactList, which drops
                // an empty start.
                getParam.Add("start", start);
                getParam.Add("startwith", "1");

                var headerParam = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    headerParam.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    headerParam.Add("PerPage", pageSize.ToString());
                }

                using (var response = new HttpHelper().InvokeService(allResourceUri, "GET", null, getParam, headerParam, out exceptionMessage,isOptimisation: true))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        var rawContacts = JsonConvert.DeserializeObject<List<yDrive.GroupContact>>((getResponse));
                        // A null deserialization result throws on Count, and the catch returns
                        // Failed.
                        allContactDetails = new yDrive.GroupContact[rawContacts.Count];
                        var j = 0;

                        // This sends a second GET to GroupContactResource with Module=RENTANO
                        // before the contacts are processed. That method runs InvokeDisposer in
                        // its own finally block.
                        GetGroupContactCount(start, startwith);

                        foreach (var doc in rawContacts)
                        {
                            // A null PublicPWUserID becomes 0 before encoding, so null gives
                            // EncriptInt(0).
                            var publicPWUserID = doc.PublicPWUserID != null ? doc.PublicPWUserID.GetValueOrDefault(0) : 0;
                            doc.EncryptedPWContactID = ExtensionClass.EncriptInt(doc.PWContactID);
                            doc.EncryptedPWUserID = ExtensionClass.EncriptInt(publicPWUserID);
                            allContactDetails[j++] = doc;
                        }
                    }
                    // PageRange, Status and Error follow the same header and exceptionMessage
                    // rules as the other list methods.
                    return new yDrive.GetGroupContactResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        PageRange = new yDrive.PageRange
                        {
                            Previous = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        GroupContacts = allContactDetails,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }

            }
            catch (Exception exception)
            {
                // This method has no finally block, so InvokeDisposer has run on a failed call
                // only if GetGroupContactCount was reached first.
                LogManager.Trace("JaldeRioWebApi.GetGroupContactList", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetGroupContactResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
        }

        /// <summary>
        /// Returns the number of group contacts matching start, read as a bare integer from the
        /// body of GroupContactResource. No headers are passed, and Module=RENTANO is added to the
        /// query. An empty body, a reported error or any exception all return 0, so 0 cannot tell a
        /// failure from no matches.
        /// </summary>
        public int GetGroupContactCount(string start, int startwith)
        {
            try
            {
                int count = 0;
                var exceptionMessage = string.Empty;
                var getParam = new Dictionary<string, string>();
                getParam.Add("start", start);
                getParam.Add("startwith", "1");
                getParam.Add("Module", "RENTANO");
                using (var response = new HttpHelper().InvokeService(GroupContactResource, "GET", null, getParam, null, out exceptionMessage,isOptimisation: true))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        if (!string.IsNullOrEmpty(getResponse))
                        {
                            // Convert.ToInt32 throws on non-numeric text such as a JSON array, and
                            // the catch then returns 0.
                            count = Convert.ToInt32(getResponse);
                        }
                    }
                }
                return count;
            }
            catch (Exception exception)
            {
                // The trace uses the GetGroupContactList tag, so count failures appear under that
                // name in the log.
                LogManager.Trace("JaldeRioWebApi.GetGroupContactList", TraceCategoryType.Error, exception.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Requests a contact count from ContactResource, sending module=RENTANO and startwith=1,
        /// and reads the body as a plain integer. Only ContactCount and Error are set on the
        /// success path. Status is not assigned there, so it keeps its type's default.
        /// </summary>
        public yDrive.GetContactListResponse GetContactsCount(int? pageNo, int? pageSize, string start = "", string CompanyName = "")
        {
            try
            {
                var exceptionMessage = string.Empty;
                
                var getParam = new Dictionary<string, string>();
                // start and CompanyName are always sent, empty by default, and startwith=1 goes
                // with them even when start is empty.
                getParam.Add("start", start);
                getParam.Add("startwith", "1");
                getParam.Add("CompanyName", CompanyName);
                getParam.Add("module", "RENTANO");
                var headerParam = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    headerParam.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    headerParam.Add("PerPage", pageSize.ToString());
                }
                
                // The page headers are forwarded exactly as in GetContactList, and a null pageNo
                // or pageSize leaves its header out.
                using (var response = new HttpHelper().InvokeService(ContactResource, "GET", null, getParam, headerParam, out exceptionMessage,isOptimisation: true))
                {
                    int count = 0;
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        // TryParse leaves count at 0 for empty or non-numeric text. For example,
                        // "42" gives 42 and a JSON array body gives 0.
                        int.TryParse(getResponse, out count);
                    }
                    return new yDrive.GetContactListResponse
                    {
                        ContactCount=count,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }

            }
            catch (Exception exception)
            {
                // Unlike the success path, the catch sets Status to Failed.
                LogManager.Trace("JaldeRioWebApi.GetContactsCount", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetContactListResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                // Runs on every exit path, as in the other methods with a finally block.
                InvokeDisposer();
            }
        }











    }
}
