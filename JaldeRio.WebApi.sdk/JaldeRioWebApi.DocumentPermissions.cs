/*
 * Client-side wrappers that fetch document lists, single documents, page information, permission
 * strings, converted-file counts, folders and shared items from the web service. Each method
 * builds a query dictionary and a header dictionary, calls HttpHelper.InvokeService with GET,
 * reads the body with HttpHelper.GetText and deserializes it with Json.NET into a typed response
 * object. InvokeService reports failure through its out error string: an empty string counts as
 * success, and any other text becomes a Failed status with an Exception wrapping that text.
 * Anything thrown inside a method's try block, including parse errors, is logged through
 * LogManager.Trace and returned as a Failed response carrying the exception instead of being
 * rethrown. Every method calls InvokeDisposer in its finally block, so it runs after each call
 * whether the call succeeded, failed or threw.
 */
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region RFI Function
        /// <summary>
        /// Searches the documents of a project with paging bounds and returns them as an array. An
        /// InvokeService error leaves Documents null with Failed status. A body of "[]" gives an
        /// empty array with Success.
        /// </summary>
        public GetDocumentListResponse GetDocumentListExRFISheetSearch(int projectID, string fileNameContains, int startPageindex, int lastPageindex, bool IsOnlyfromLatestSet = false)
        {
            try
            {
                string error = string.Empty;
                Document[] documents = null;

                var parameters = new Dictionary<string, string>() { { "projectID", projectID.ToString() } };
                // A null fileNameContains omits docName entirely, while an empty string still
                // sends docName with an empty value.
                if (fileNameContains != null)
                {
                    parameters.Add("docName", fileNameContains.ToString());
                }
                parameters.Add("startPageindex", startPageindex.ToString());
                parameters.Add("lastPageindex", lastPageindex.ToString());
                // The flag is sent only when true, and then as "1". A false value sends nothing,
                // so the server's own default applies.
                if (IsOnlyfromLatestSet)
                    parameters.Add("isOnlyfromLatestSet", "1");

                var headerVariable = new Dictionary<string, string>();
                // The header helper gets the key name "projectID" here. Other methods pass
                // "pinProjectID", "pinProjectId" or an empty string, so the name passed differs
                // from call to call.
                addPinProjectIDToHeader(headerVariable, "projectID", projectID.ToString());
                var httpWebResponse = new HttpHelper().InvokeService(ProjectDocumentResource, "GET", null, parameters, headerVariable, out error);
                // The using block disposes the response when the block exits, including on the
                // return inside it.
                using (httpWebResponse)
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(httpWebResponse);

                        // If the body deserializes to null, documentList.Count throws. The catch
                        // below then turns this into a Failed response with the exception.
                        var documentList = JsonConvert.DeserializeObject<List<Document>>(text);
                        documents = new Document[documentList.Count];

                        int index = 0;
                        // Copies the list into a fixed-size array because the response type
                        // exposes Document[].
                        foreach (Document document in documentList)
                        {
                            documents[index++] = document;
                        }
                    }

                    return new GetDocumentListResponse
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.Error, ex.ToString());

                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        #endregion

        #region RFI Function

        /// <summary>
        /// Fetches one document for a revision, optionally narrowed to a field, and wraps it in a
        /// one-element array. The pin project id comes from the instance field _pinprojectid, not
        /// from a parameter, so it must be set before this call.
        /// </summary>
        public GetDocumentListResponse GetSpecificValueForDocument(int docRevId, string field)
        {
            try
            {
                string error = string.Empty;
                Document[] documents = null;

                // _pinprojectid is sent both as the pinProjectId query value and through the
                // header helper below, so both carry the same value.
                var parameters = new Dictionary<string, string>() { { "docRevId", docRevId.ToString() }, { "pinProjectId", _pinprojectid.ToString() } };
                // A null field omits the "field" key, so the server receives only docRevId and
                // pinProjectId.
                if (field != null)
                    parameters.Add("field", field.ToString());

                var headerVariable = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerVariable, "", _pinprojectid.ToString());
                using (var httpWebResponse = new HttpHelper().InvokeService(@"/ProjectDocument/GetSpecificValueForDocument", "GET", null, parameters, headerVariable, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);
                        // A body of "null" deserializes to null. The array then holds one null
                        // element rather than being empty or null.
                        Document document = JsonConvert.DeserializeObject<Document>(responseString);
                        documents = new Document[1];
                        documents[0] = document;
                    }

                    return new GetDocumentListResponse
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSpecificValueForDocument", TraceCategoryType.Error, ex.ToString());

                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Fetches rotation and status information for one page of a document revision.
        /// DocumentPageInfo stays null when InvokeService reports an error or an exception is
        /// caught.
        /// </summary>
        public GetPageRotationInfoResponse GetPageRotationAndVCStatus(int docRevId, int pinProjectId, int pageNo)
        {
            try
            {
                string error = string.Empty;
                ProjectDocumentRevisionPageInfo projectDocumentRevisionPageInfo = null;

                // docRevId is sent in the form returned by EncriptInt, while pinProjectId and
                // pageNo are sent as plain decimal strings.
                var parameters = new Dictionary<string, string>() { { "docRevId", docRevId.EncriptInt() }, { "pinProjectId", pinProjectId.ToString() }, { "pageNo", pageNo.ToString() } };

                var headerVariable = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerVariable, "", pinProjectId.ToString());

                using (var httpWebResponse = new HttpHelper().InvokeService(@"/ProjectDocument/GetSpecificPageVCStatusAndRotation", "GET", null, parameters, headerVariable, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string responseString = HttpHelper.GetText(httpWebResponse);

                        projectDocumentRevisionPageInfo = JsonConvert.DeserializeObject<ProjectDocumentRevisionPageInfo>(responseString);
                    }

                    return new GetPageRotationInfoResponse
                    {
                        DocumentPageInfo = projectDocumentRevisionPageInfo,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPageRotationAndVCStatus", TraceCategoryType.Error, ex.ToString());

                return new GetPageRotationInfoResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Returns the server's permission answer for a user on a document revision as raw body
        /// text in Val, without parsing it. On an InvokeService error Val is an empty string. On a
        /// caught exception Val is not set.
        /// </summary>
        public GetStringResponse GetUserPermissionOnDocument(int pinProjectId, int PWUserID, int docRevId)
        {
            try
            {
                string error = string.Empty;
                string responseString = string.Empty;

                var parameters = new Dictionary<string, string>() { { "pinProjectId", pinProjectId.ToString() }, { "documentRevisionId", docRevId.ToString() }, { "PWUserID", PWUserID.ToString() } };
                Dictionary<string, string> headerVariables = new Dictionary<string, string>();
                // The header depends on the instance field _pinprojectid, not on the pinProjectId
                // argument. When the field is zero or negative, an empty header dictionary is
                // sent.
                if (_pinprojectid > 0)
                {
                    addPinProjectIDToHeader(headerVariables, "", _pinprojectid.ToString());
                }
                using (var httpWebResponse = new HttpHelper().InvokeService(@"/ProjectDocumentRevision/GetUserPermissionOnDocument", "GET", null, parameters, headerVariables, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        responseString = HttpHelper.GetText(httpWebResponse);
                    }
                    return new GetStringResponse
                    {
                        Val = responseString,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserPermissionOnDocument", TraceCategoryType.Error, ex.ToString());

                return new GetStringResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Retrieve permission based on docrevisionId, userId in case of share doc
        /// </summary>
        public GetStringResponse GetUserPermissionOnDocumentForHyperLink(int PWUserID, int PINProjectID, int docRevId, bool IsThisrefDocRevID)
        {
            try
            {
                string error = string.Empty;
                string responseString = string.Empty;
                
                var headerVariables = new Dictionary<string, string>() { { "RevisionId", docRevId.ToString() }, { "PWUserID", PWUserID.ToString() }, { "PINProjectID", PINProjectID.ToString() } };
                var parameters = new Dictionary<string, string>();
                // The flag is added only when true, so a false value sends no IsThisrefDocRevID
                // key at all.
                if (IsThisrefDocRevID)
                {
                    parameters.Add("IsThisrefDocRevID", "true");
                }
                // The dictionary named headerVariables is passed in the argument position that the
                // other methods use for query parameters, and parameters is passed in the header
                // position.
                using (var httpWebResponse = new HttpHelper().InvokeService(@"/ProjectDocumentRevision/GetUserPermissionOnDocumentForHyperLink", "GET", null, headerVariables, parameters, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        // The body is returned verbatim in Val. Callers must interpret the
                        // permission text themselves.
                        responseString = HttpHelper.GetText(httpWebResponse);
                    }
                    return new GetStringResponse
                    {
                        Val = responseString,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserPermissionOnDocument", TraceCategoryType.Error, ex.ToString());

                return new GetStringResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Fetches markup details for a revision as a single Document. Because document starts as a
        /// new empty Document, an InvokeService error returns that empty object rather than null. A
        /// caught exception leaves Document unset.
        /// </summary>
        public GetDocumentResponse GetMarkUpDetails(int docRevID)
        {
            try
            {
                string error = string.Empty;
                Entities.Document document = new Entities.Document();

                // Only docRevID carries data. The entries key1 to key8 are all sent with
                // empty-string values.
                var parameters = new Dictionary<string, string>() { { "docRevID", docRevID.ToString() }, { "key1", string.Empty }, { "key2", string.Empty }, { "key3", string.Empty }, { "key4", string.Empty }, { "key5", string.Empty }, { "key6", string.Empty }, { "key7", string.Empty }, { "key8", string.Empty } };

                // headerVariables stays null when _pinprojectid is zero or negative, and that null
                // is passed straight to InvokeService.
                Dictionary<string, string> headerVariables = null;
                if (_pinprojectid > 0)
                {
                    headerVariables = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerVariables, "", _pinprojectid.ToString());
                }
                using (var httpWebResponse = new HttpHelper().InvokeService(ProjectDocumentResource, "GET", null, parameters, headerVariables, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(httpWebResponse);

                        document = JsonConvert.DeserializeObject<Entities.Document>(text);
                    }

                    return new GetDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                        Document = document
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetMarkUpDetails", TraceCategoryType.Error, ex.ToString());

                return new GetDocumentResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }


        /// <summary>
        /// Looks up one document by index name, non-index name and absolute path, and returns it as
        /// a one-element array.
        /// </summary>
        public GetDocumentListResponse GetDocumentByNameAndPath(int pinProjectID, string docNameForIndex, string docNameForDonotIndex, string absolutePath)
        {
            try
            {
                string error = string.Empty;
                Document[] documents = null;

                // Calling ToString on each string argument throws NullReferenceException when any
                // of the three is null. The catch then returns Failed, so every string argument
                // must be non-null.
                var parameters = new Dictionary<string, string>() { { "pinProjectID", pinProjectID.ToString() }, { "docNameForIndex", docNameForIndex.ToString() }, { "docNameForDonotIndex", docNameForDonotIndex.ToString() }, { "absolutePath", absolutePath.ToString() } };
                var headerVariables = new Dictionary<string, string>();
                // This method always adds the sharefolderprintorder header, whereas other methods
                // here add it only when their forShareUser flag is true.
                headerVariables.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headerVariables, "pinProjectID", pinProjectID.ToString());
                using (var httpWebResponse = new HttpHelper().InvokeService(@"/ProjectDocument/GetDocumentByNameAndPath", "GET", null, parameters, headerVariables, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(httpWebResponse);

                        var document = JsonConvert.DeserializeObject<Document>(text);
                        documents = new Document[1];
                        documents[0] = document;
                    }

                    return new GetDocumentListResponse
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.Error, ex.ToString());

                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Returns how many converted files of a given type a folder holds, parsed from the
        /// plain-text body. On this path only FileCount is set on the response.
        /// </summary>
        public GetDocumentConvertedCountResponse ProjectDocumentConvertedCount(int projectID, int folderID, int convertedFileType, int isPublished = 1, bool forShareUser = false)
        {
            try
            {
                string error = string.Empty;
                int fileCount = 0;

                // key2 to key6 each repeat folderID. For example, folderID 42 sends folderID=42
                // and key2 to key6 all equal to 42.
                var parameters = new Dictionary<string, string>() { { "projectID", projectID.ToString() }, { "folderID", folderID.ToString() }, { "convertedFileType", convertedFileType.ToString() }, { "isPublished", isPublished.ToString() }, { "key2", folderID.ToString() }, { "key3", folderID.ToString() }, { "key4", folderID.ToString() }, { "key5", folderID.ToString() }, { "key6", folderID.ToString() } };

                var headerVariables = new Dictionary<string, string>();
                // The share-user header is sent only when forShareUser is true. A false value
                // sends no header key at all.
                if (forShareUser)
                {
                    headerVariables.Add("sharefolderprintorder", "true");
                }
                addPinProjectIDToHeader(headerVariables, "projectID", projectID.ToString());
                using (var httpWebResponse = new HttpHelper().InvokeService(ProjectDocumentResource, "GET", null, parameters, headerVariables, out error))
                {
                    
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(httpWebResponse);

                        // TryParse leaves fileCount at 0 when the body is not an integer. A body
                        // "17" gives 17, while "abc" or an empty body gives 0. An InvokeService
                        // error also skips parsing and returns 0.
                        int.TryParse(text, out fileCount);
                    }

                    return new GetDocumentConvertedCountResponse
                    {
                        FileCount = fileCount
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetContactsCount", TraceCategoryType.Error, ex.ToString());

                return new GetDocumentConvertedCountResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Lists the child folders of a project folder with optional paging, and gives each folder
        /// an encoded copy of its id.
        /// </summary>
        public GetFolderListResponse GetSharedFolderList(int projectID, int? folderID, int? pageNo, int? pageSize)
        {
            try
            {
                string error = string.Empty;
                Folder[] folders = null;

                var parameters = new Dictionary<string, string>() { { "pinProjectId", projectID.ToString() } };
                // Without a folderID, no parentFolderId is sent. For a nullable int that has a
                // value, ToString gives the plain number, for example "15".
                if (folderID.HasValue)
                {
                    parameters.Add("parentFolderId", folderID.ToString());
                }

                var headerVariables = new Dictionary<string, string>();
                // Paging goes in the headers, not the query. Page and PerPage are each sent only
                // when their nullable argument has a value, so either one can be omitted on its
                // own.
                if (pageNo.HasValue)
                {
                    headerVariables.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headerVariables.Add("PerPage", pageSize.ToString());
                }
                addPinProjectIDToHeader(headerVariables, "pinProjectId", projectID.ToString());
                using (var httpWebResponse = new HttpHelper().InvokeService(ProjectFolderResource, "GET", null, parameters, headerVariables, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(httpWebResponse);

                        var folderList = JsonConvert.DeserializeObject<List<Folder>>(text);

                        folders = new Folder[folderList.Count];
                        int index = 0;
                        foreach (Folder folder in folderList)
                        {
                            // Each folder gets EncryptProjectFolderID set from EncriptInt of its
                            // own ProjectFolderID before it is copied into the result array.
                            // Callers therefore receive both the plain and the encoded id.
                            var encryptProjectFolderId = folder.ProjectFolderID.EncriptInt();
                            folder.EncryptProjectFolderID = encryptProjectFolderId;
                            folders[index++] = folder;
                        }
                    }

                    return new GetFolderListResponse
                    {
                        folders = folders,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedFolderList", TraceCategoryType.Error, ex.ToString());

                return new GetFolderListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Fetches shared items and their user details through two consecutive GET calls to
        /// ProjectItemShareResource. The first call decides Documents, PageRange, Status and Error.
        /// The second call only fills Users.
        /// </summary>
        public GetSharedProjectItemsResponse GetLatestSharedSetItmes(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize, string nameContains = "", string SortBy = "", string SortOrder = "0", bool forShareUser=false)
        {
            try
            {
                string error = string.Empty;
                Document[] documents = null;
                GetSharedProjectItemsResponse response;

                UserDetails userDetails;

                // The "key" parameter is always "1" on the items request. The user-details request
                // below sends a different parameter set.
                var parameters = new Dictionary<string, string>() { { "pinProjectID", pinProjectID.ToString() }, { "parentFolderId", parentFolderID.ToString() }, { "key", "1" } };
                // nameContains defaults to an empty string, which is still sent as "start". Only
                // an explicit null omits it.
                if (nameContains != null)
                {
                    parameters.Add("start", nameContains.ToString());
                }
                parameters.Add("orderBy", orderBy.ToString());

                var headerVariables = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    headerVariables.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headerVariables.Add("PerPage", pageSize.ToString());
                }
                // SortBy and SortOrder are always sent, using the defaults "" and "0" when the
                // caller gives none.
                headerVariables.Add("SortBy", SortBy);
                headerVariables.Add("SortOrder", SortOrder);
                if (forShareUser)
                {
                    headerVariables.Add("sharefolderprintorder", "true");
                }
                // The logged-in user comes from HttpHelper.GetLoggedinUser. The PWUserId header is
                // added only when the user, CurrentUser and a positive PWUserID are all present.
                // The value sent is the MD5Encryption output with the LOG key, not the raw id.
                userDetails = new HttpHelper().GetLoggedinUser();
                if (userDetails!=null && userDetails.CurrentUser!=null && userDetails.CurrentUser.PWUserID > 0)
                {
                    headerVariables.Add("PWUserId", Utility.MD5Encryption(userDetails.CurrentUser.PWUserID.ToString(), Utility.EncryptionKey.LOG));
                }
                addPinProjectIDToHeader(headerVariables, "pinProjectID", pinProjectID.ToString());
                using (var httpWebResponse = new HttpHelper().InvokeService(ProjectItemShareResource, "GET", null, parameters, headerVariables, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(httpWebResponse);

                        var document = JsonConvert.DeserializeObject<IList<Document>>(text);
                        // A null deserialization result gives null Documents rather than an empty
                        // array.
                        documents = document != null ? document.ToArray() : null;
                    }

                    // The response is built before the second request, so its Status and Error
                    // reflect only this first call.
                    response = new GetSharedProjectItemsResponse
                    {
                        Documents = documents,
                        Folders = null,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(httpWebResponse.Headers["Previous-Page"]) ? -1 : int.Parse(httpWebResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(httpWebResponse.Headers["Next-Page"]) ? -1 : int.Parse(httpWebResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(httpWebResponse.Headers["Max-Page"]) ? -1 : int.Parse(httpWebResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(httpWebResponse.Headers["Content-Range"]) ? string.Empty : httpWebResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }

                // The second request reuses the same headerVariables as the first, including
                // paging, sort, PWUserId and the pin project header. It sends only
                // pinProjectIdForUserDetails as a query value.
                var UserDetailsparameters = new Dictionary<string, string>() { { "pinProjectIdForUserDetails", pinProjectID.ToString() } };

                // This call overwrites error. If it fails, Users stays unset while the response
                // keeps the first call's status. An exception thrown here, for example from
                // deserialization, discards the first call's results and returns only Failed with
                // the exception.
                using (var httpWebResponse = new HttpHelper().InvokeService(ProjectItemShareResource, "GET", null, UserDetailsparameters, headerVariables, out error))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(httpWebResponse);

                        response.Users = JsonConvert.DeserializeObject<ShareUserDetails>(text);
                    }
                }

                return response;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestSharedSetItmes", TraceCategoryType.Error, ex.ToString());

                return new GetSharedProjectItemsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
        #endregion
    }
}
