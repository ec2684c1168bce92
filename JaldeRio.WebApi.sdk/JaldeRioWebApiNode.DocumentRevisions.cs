/*
 * Wraps calls to a remote collaboration service for documents, folders, share links, permissions
 * and projects. Each method fills a query-string dictionary and, for most of them, a header
 * dictionary, then sends them through HttpHelper.InvokeService against
 * ExternalAPIs.CollaborationAPI. The out exceptionMessage is the only success signal: when it is
 * empty the result is Success and the body is read with HttpHelper.GetText and parsed into entity
 * types with Json.NET; otherwise the result is Failed and carries the message wrapped in an
 * Exception. Thrown exceptions are logged through LogManager.Trace and turned into a failure
 * value, which is null or false in the two lookup methods. Most methods run InvokeDisposer in a
 * finally block. Shared state read here includes ProjectDocumentResource, ProjectResource,
 * _pinprojectid and Authenticator.TenentAppID.
 */
namespace JaldeRio.WebApi.sdk
{
    using System;
    using System.Net;
    using System.Linq;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Mirrorplus.FrameWork.WebApi.HttpService;
    using JaldeRio.WebApi.sdk.Entities;
    using Mirrorplus.FrameWork.LogManagement;

    /// <summary>
    /// Web Api Implementation
    /// </summary>
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region JaldeRio WebApi Implementation

        /// <summary>
        /// To check whether the document exist or not
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="documentName"></param>
        /// <param name="revisionDate"></param>
        /// <returns>It will return document attribute if document exist, null if an exception occurs</returns>
        public GetDocumentResponse IsDocumentExist(int projectID, string documentName, DateTime revisionDate)
        {
            try
            {
                // Starts empty and is replaced by InvokeService's out parameter; every Success or
                // Failed decision below tests only whether it is null or empty.
                string exceptionMessage = string.Empty;

                // Stays null when the call fails, so a failed lookup yields a response whose
                // Document is null together with a Failed status.
                Document document = null;
                Dictionary<string, string> querystring = new Dictionary<string, string>();
                querystring.Add("projectID", projectID.ToString());
                querystring.Add("documentName", documentName);
                // DateTime.ToString() with no format uses the current thread culture, so the date
                // text the service receives depends on that culture.
                querystring.Add("revisionDate", revisionDate.ToString());

                // Filling collection for PinProjectID
                var headerdata = new Dictionary<string, string>();
                // The header key "projectID" matches the query-string key above.
                this.addPinProjectIDToHeader(headerdata, "projectID", projectID.ToString());

                // The using block disposes the response when the return inside it leaves the
                // block; the finally then runs InvokeDisposer.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only on success, so an error body is never parsed into a
                    // Document.
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        // A body holding the JSON literal null gives a null Document while Status
                        // stays Success, so callers test Document, not Status, to learn whether
                        // the document exists.
                        document = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(response));
                    }

                    // Status and Error come from the same test, so Error is non-null exactly when
                    // Status is Failed.
                    return new GetDocumentResponse
                    {
                        Document = document,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                // A thrown exception yields null instead of a Failed response, so callers must
                // null-check the result before reading Status.
                LogManager.Trace("JaldeRioWebApi.IsDocumentExist", TraceCategoryType.Error, ex.ToString());
                return null;
            }
            finally
            {
                // Runs on both the normal return and the null return from the catch.
                InvokeDisposer();
            }
        }

       
        ///// <summary>
        ///// To check whether the revisionname is already exist or not
        ///// </summary>
        ///// <param name="projectID"></param>
        ///// <param name="projectDocumentID"></param>
        ///// <param name="revisionName"></param>
        ///// <param name="docRevisionID"></param>
        ///// <returns>It will return true if the revision name exist else it will return false</returns>
        public bool IsRevisionNameExist(int projectID, int projectDocumentID, string revisionName, int docRevisionID)
        {
            try
            {
                string exceptionMessage = string.Empty;

                // Holds the parsed Document; the method turns its presence into the boolean
                // result.
                Document document = null;
                Dictionary<string, string> querystring = new Dictionary<string, string>();
                querystring.Add("projectID", projectID.ToString());
                querystring.Add("projectDocumentID", projectDocumentID.ToString());
                // A null revisionName throws at ToString(); the catch below logs it and the method
                // returns false.
                querystring.Add("revisionName", revisionName.ToString());
                querystring.Add("docRevisionID", docRevisionID.ToString());
                
                // Filling collection for PinProjectID
                var headerdata = new Dictionary<string, string>();
                // Same project-ID header handling as IsDocumentExist, keyed "projectID".
                this.addPinProjectIDToHeader(headerdata, "projectID", projectID.ToString());

                // Sends a GET to the same ProjectDocumentResource as IsDocumentExist; only the
                // query keys differ.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        // Existence is judged only by whether this deserializes to a non-null
                        // Document; the document's contents are not inspected.
                        document = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(response));
                    }
                }

                // True only when the call succeeded and the body parsed to a non-null Document; a
                // failed call or a JSON null body both give false.
                return document != null ? true : false;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsRevisionNameExist", TraceCategoryType.Error, ex.ToString());
                // An exception also gives false, so callers cannot tell a failure apart from "name
                // not found".
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// To edit the document attributes
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="tokenKey"></param>
        /// <returns>It will return the result of the service, false on exception</returns>
        public bool EditDocumentAttributes(Document doc, string tokenKey="")
        {
            try
            {
                string exceptionMessage = string.Empty;
                // Stays false unless the call succeeds and its body parses as a JSON boolean.
                bool output = false;

                Dictionary<string, string> querystring = new Dictionary<string, string>();
                // checkStatus "0" and an empty module value are sent on every call; tokenKey
                // defaults to an empty string.
                querystring.Add("checkStatus", "0");
                querystring.Add("module", string.Empty);
                querystring.Add("tokenKey", tokenKey);
                // The whole Document goes as the JSON body of a POST to ProjectDocumentResource.
                string body = JsonConvert.SerializeObject(doc);

                // Stays null when _pinprojectid is zero or negative, so InvokeService then gets no
                // header collection; this reads the instance field rather than a parameter, so the
                // field must be set before the call to send the header.
                Dictionary<string, string> headerdata = null;
                if (this._pinprojectid > 0)
                {
                    headerdata = new Dictionary<string, string>();
                    // Passes an empty key name, unlike the other callers, which pass a query-key
                    // name.
                    this.addPinProjectIDToHeader(headerdata, "", this._pinprojectid.ToString());
                }

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "POST", body, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        // A body that is not a JSON boolean throws; the catch returns false and
                        // doc may keep its old NewDocumentID and NewRevisionNum.
                        output = JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(response));

                        #region To retrieve custom header in response
                        // The new document ID and revision number come back in the custom response
                        // headers "DocumentId" and "RevisionNum" and are written onto the caller's
                        // doc, so the caller reads them from its own argument after the call.
                        if (!string.IsNullOrEmpty(response.Headers["DocumentId"]))
                        {
                            int docid = 0;
                            // TryParse leaves docid at 0 when the header is not numeric, so "abc"
                            // sets NewDocumentID to 0, while a missing or empty header leaves the
                            // property untouched.
                            int.TryParse(response.Headers["DocumentId"], out docid);
                            doc.NewDocumentID = docid;
                        }
                        // Same rule for the revision number: "abc" sets NewRevisionNum to 0, and
                        // an absent header leaves it unchanged.
                        if (!string.IsNullOrEmpty(response.Headers["RevisionNum"]))
                        {
                            int revnum = 0;
                            int.TryParse(response.Headers["RevisionNum"], out revnum);
                            doc.NewRevisionNum = revnum;
                        }
                        #endregion
                    }                  
                }

                // The header values are copied even when output is false, as long as no error
                // message came back.
                return output;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.EditDocumentAttributes", TraceCategoryType.Error, ex.ToString());
                // Exceptions are logged and reported as false, the same value as an unsuccessful
                // edit.
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// To Rename the RENTANO Folder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns>It will return the status and the exception, if any</returns>
        public RenameFolderResponse RenameFolder(Folder folder)
        {
            try
            {
                string exceptionMessage = string.Empty;

                // The folder is flattened into a string dictionary, so every value travels as text
                // in the JSON body; for example, IncludeInLatestSet true is sent as "True", the
                // output of bool.ToString().
                Dictionary<string, string> folderInfo = new Dictionary<string, string>();
                folderInfo.Add("ProjectFolderID", folder.ProjectFolderID.ToString());
                folderInfo.Add("FolderName", folder.FolderName);
                folderInfo.Add("ParentFolderID", folder.ParentFolderID.ToString());
                folderInfo.Add("PINProjectID", folder.PINProjectID.ToString());
                folderInfo.Add("IncludeInLatestSet", folder.IncludeInLatestSet.ToString());
                // A null OldFolderName throws here; the catch returns a Failed response carrying
                // that exception.
                folderInfo.Add("OldFolderName", folder.OldFolderName.ToString());

                // parameters to Create or Update folder 
                string body = JsonConvert.SerializeObject(folderInfo);
                Dictionary<string, string> headerdata = new Dictionary<string, string>();
                // The header key "PINProjectID" matches the field name used in the body.
                this.addPinProjectIDToHeader(headerdata, "PINProjectID", folder.PINProjectID.ToString());

                // Posts to a fixed path instead of a shared resource property; the response body
                // is never read, and only exceptionMessage decides the result.
                using (HttpWebResponse responce = new HttpHelper(3, "").InvokeService("/ProjectFolder/CreateUpdateProjectFolder", "POST", body, null, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new RenameFolderResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RenameFolder", TraceCategoryType.Error, ex.ToString());
                // Unlike IsDocumentExist, a thrown exception yields a populated Failed response
                // that holds the exception itself.
                return new RenameFolderResponse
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
        /// To get the Downloadable url
        /// </summary>
        /// <param name="projectDocumentID"></param>
        /// <returns>It will return the download url, the status and the exception, if any</returns>
        public GetDownloadURLResponse GetDownloadURL(int projectDocumentID)
        {
            try
            {
                string exceptionMessage = string.Empty;

                Dictionary<string, string> querystring = new Dictionary<string, string>();
                // The query key is spelled "projectDocumentId" with a lower-case "d", unlike the
                // parameter name.
                querystring.Add("projectDocumentId", projectDocumentID.ToString());

                // No header collection is passed, so this call carries no project-ID header.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, querystring, null, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is closed without being read; the result comes only from the
                    // Location header.
                    response.GetResponseStream().Close();
                    response.GetResponseStream().Flush();
                    // DownloadURL is the Location header on success and an empty string on
                    // failure; a response without Location gives null, because the header indexer
                    // returns null for a missing name, even though Status is Success.
                    return new GetDownloadURLResponse 
                    {
                        DownloadURL = string.IsNullOrEmpty(exceptionMessage)?response.Headers["Location"]:string.Empty,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDownloadURL", TraceCategoryType.Error, ex.ToString());
                // On an exception DownloadURL keeps its default value and only Status and Error
                // are set.
                return new GetDownloadURLResponse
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
        /// To get the Project List Count
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns>It will return the project count, the status and the exception, if any</returns>
        public GetProjectCountResponse GetProjectCount(int accountId)
        {
            try
            {
                string exceptionMessage = string.Empty;

                Dictionary<string, string> querystring = new Dictionary<string, string>();
                querystring.Add("accountId", accountId.ToString());
                // userLicenseType "1" and isFavorite "2" are fixed values sent on every call; only
                // accountId varies.
                querystring.Add("userLicenseType", "1");
                querystring.Add("isFavorite", "2");

                // The response is held in a plain local instead of a using block, and this method
                // has no finally, so InvokeDisposer does not run on this path.
                HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectResource, "GET", null, querystring, null, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI);
                // The body is parsed before the status is decided, so a failure response's body is
                // parsed too; a parse exception goes to the catch, which returns Failed with that
                // exception.
                return new GetProjectCountResponse 
                {
                    objProjectCount =JsonConvert.DeserializeObject<ProjectCount>(HttpHelper.GetText(response)),
                     Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                    Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                };
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectCount", TraceCategoryType.Error, ex.ToString());
                return new GetProjectCountResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get Share Link
        /// </summary>
        /// <param name="projectDocuments"></param>
        /// <returns>It will return the documents, the status and the exception, if any</returns>
        public GetShareLinkResponse GetShareLink(IEnumerable<Document> projectDocuments)
        {
            try
            {
                string exceptionMessage = string.Empty;

                Dictionary<string, string> querystring = new Dictionary<string, string>();
                // A fixed operation value "1" goes with every call; the documents themselves
                // travel in the body.
                querystring.Add("operation", "1");

                // The whole collection is serialized as one JSON array and posted to
                // ProjectDocumentResource.
                string body = JsonConvert.SerializeObject(projectDocuments);
                Document[] document = null;

                string getResponse = string.Empty;
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "POST", body, querystring, null, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        getResponse = HttpHelper.GetText(response);

                        // An empty body leaves Documents null while Status is Success.
                        if (!string.IsNullOrEmpty(getResponse))
                        {
                            // The body is parsed as a List and copied to an array; a JSON null
                            // body makes ToArray throw, which the catch turns into a Failed
                            // response.
                            document = JsonConvert.DeserializeObject<List<Document>>(getResponse).ToArray();
                        }
                    }

                    return new GetShareLinkResponse
                    {
                        Documents = document,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareLink", TraceCategoryType.Error, ex.ToString());
                return new GetShareLinkResponse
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
        /// To Get user permissions of given project 
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="objectId"></param>
        /// <param name="objectType"></param>
        /// <returns>It will return the permission, the status and the exception, if any</returns>
        public GetPermissionResponse GetPermission(int projectID, int objectId, ObjectType objectType = ObjectType.Folder)
        {
            try
            {
                // Stays null until a non-empty success body is parsed.
                Permission permission = null;
                string exceptionMessage = string.Empty;

                Dictionary<string, string> querystring = new Dictionary<string, string>();
                querystring.Add("pinProjectId", projectID.ToString());
                querystring.Add("objectId", objectId.ToString());
                // The enum goes by its integer value, not its name; objectType defaults to
                // ObjectType.Folder.
                querystring.Add("objectType", ((int)objectType).ToString());

                // Filling collection for PinProjectID
                var headerdata = new Dictionary<string, string>();
                // The header key "pinProjectId" matches the query-string key.
                this.addPinProjectIDToHeader(headerdata, "pinProjectId", projectID.ToString());

                // Uses a fixed path instead of a shared resource property.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/RENTANOPermission", "GET", null, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        string getResponse = HttpHelper.GetText(response);

                        // An empty success body gives a null Permission with Status Success, so
                        // callers test Permission as well as Status.
                        if (!string.IsNullOrEmpty(getResponse))
                        {
                            permission = JsonConvert.DeserializeObject<Permission>(getResponse);
                        }
                    }

                    return new GetPermissionResponse
                    {
                        Permission = permission,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPermission", TraceCategoryType.Error, ex.ToString());
                return new GetPermissionResponse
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
        /// Fetches one project's ProjectInfo from ProjectResource by pinProjectId and returns it
        /// with a status; GetShareProjectDetails below sends the same request.
        /// </summary>
        public GetProjectDetailsResponse GetProjectDetails(int projectID)
        {
            try
            {
                string exceptionMessage = string.Empty;

                var querystring = new Dictionary<string, string>
                                      {
                                          {"pinProjectId", projectID.ToString()}
                                      };

                // moduleId is added only when Authenticator.TenentAppID equals the name text of
                // TentApplicationAppID.RENTANO, and the value sent is that same string.
                if(Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    querystring.Add("moduleId", Authenticator.TenentAppID);
                }
            
                // Filling collection for PinProjectID
                var headerdata = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(headerdata, "pinProjectId", projectID.ToString());
                // The "sharefolderprintorder" header is set to "true" on every call, next to the
                // project-ID header.
                headerdata.Add("sharefolderprintorder", "true");

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectResource, "GET", null, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // ProjectInfo is parsed whatever exceptionMessage holds, so a failure body is
                    // parsed too; a parse exception goes to the catch, which returns Failed.
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,  
                        ProjectInfo = JsonConvert.DeserializeObject<ProjectInfo>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and also returned in Error, with ProjectInfo left at its
                // default.
                LogManager.Trace("JaldeRioWebApi.GetProjectDetails", TraceCategoryType.Error, exception.ToString());
                return new GetProjectDetailsResponse
                { 
                    Status = ResponseStatus.Failed, 
                    Error = exception 
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

       
        /// <summary>
        /// Builds the same query and headers as GetProjectDetails and returns the same response
        /// type; only the log tag in the catch differs.
        /// </summary>
        public GetProjectDetailsResponse GetShareProjectDetails(int projectID)
        {
            try
            {
                string exceptionMessage = string.Empty;
                var querystring = new Dictionary<string, string>
                                      {
                                          {"pinProjectId", projectID.ToString()}
                                      };

                if (Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    querystring.Add("moduleId", Authenticator.TenentAppID);
                }
              
                // Filling collection for PinProjectID
                var headerdata = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(headerdata, "pinProjectId", projectID.ToString());
                headerdata.Add("sharefolderprintorder", "true");
               
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectResource, "GET", null, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        ProjectInfo = JsonConvert.DeserializeObject<ProjectInfo>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareProjectDetails", TraceCategoryType.Error, exception.ToString());
                // Same failure shape as GetProjectDetails: Failed status with the caught exception
                // and no ProjectInfo.
                return new GetProjectDetailsResponse { Status = ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        ///// <summary>
        ///// 1. Get Project List
        ///// </summary>
        ///// <param name="pageNo"></param>
        ///// <param name="pageSize"></param>
        ///// <param name="isCabinet"></param>
        ///// <param name="isArchived"></param>
        ///// <returns>It will return the projects, the page range, the status and the exception, if any</returns>
        public GetProjectListResponse GetProjectList(int? pageNo, int? pageSize, bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false, int orderBy = 0, int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic=null, int favorite = -1, int? userLicenseType = null
            , bool IsGuest=false,string lastLoginDate="", int RENTANOFileViewType = 1, string SortBy = "ProjectNumber", string SortOrder = "0", int IsForNewPublishWorkflow = 0)
        {
            try
            {
                // Starts as ProjectResource and gains "/GetProjects" when IsForNewPublishWorkflow
                // is above 0; for example, IsForNewPublishWorkflow = 1 sends the GET to
                // ProjectResource + "/GetProjects", while 0 keeps the base path.
                var test = ProjectResource;
                string exceptionMessage = string.Empty;
                // orderBy is sent on every call, including the default 0.
                var querystring = new Dictionary<string, string> {{"orderBy", orderBy.ToString()}};

                if (projectNameContains != null)
                {
                    // The name filter goes under the key "start"; only null is skipped, so an
                    // empty string is still sent.
                    querystring.Add("start", projectNameContains.ToString());
                }
                // The boolean flags are sent as "1" only when true; false leaves the key out.
                if (isCabinet)
                {
                    querystring.Add("isCabinet", "1");
                }
                if (isArchived)
                {
                    querystring.Add("isArchived", "1");
                }

                // showUnpublishCount carries RENTANOFileViewType on every call, default 1.
                querystring.Add("showUnpublishCount", RENTANOFileViewType.ToString());

                if (IsForNewPublishWorkflow > 0)
                {
                    querystring.Add("IsForNewPublishWorkflow", IsForNewPublishWorkflow.ToString());
                    test += "/GetProjects";
                }

                // Logs the account ID, or "No Account ID" when it is absent, before the request is
                // built further.
                if (accountid != null)
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.General, accountid.ToString());
                else
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.General, "No Account ID");

                if (accountid != null)
                {
                    querystring.Add("accountId", accountid.ToString());
                }

                if (IsPublic != null)
                {
                    // bool?.ToString() yields "True" or "False", so the service gets capitalized
                    // text.
                    querystring.Add("isPublic", IsPublic.ToString());
                }
                // The default -1 leaves isFavorite out; 0 or any higher value is sent.
                if (favorite > -1)
                {
                    querystring.Add("isFavorite", favorite.ToString());
                }

                // The module goes by its enum name, for example "RENTANO" for the default.
                querystring.Add("module", module.ToString());
                if (userLicenseType != null)
                {
                    querystring.Add("userLicenseType", userLicenseType.ToString());
                }
              
                if (IsGuest)
                {
                    querystring.Add("isGuest", "true");
                }
                // lastLoginDate is passed through as given, so the caller chooses its format.
                if (!string.IsNullOrEmpty(lastLoginDate))
                {
                    querystring.Add("lastLoginDate", lastLoginDate.ToString());
                }

                // Paging and sorting travel as request headers, not in the query string.
                Dictionary<string, string> headerdata = new Dictionary<string, string>();
                // Page and PerPage are sent only when the caller gives them; a null leaves the
                // header out.
                if (pageNo != null)
                {
                    headerdata.Add("Page", pageNo.ToString());
                }
                if (pageSize != null)
                {
                    headerdata.Add("PerPage", pageSize.ToString());
                }
                if (getItemsCount)
                {
                    headerdata.Add("FetchItemsCount", "true");
                }
                // SortBy and SortOrder are sent on every call, defaulting to "ProjectNumber" and
                // "0".
                headerdata.Add("SortBy", SortBy);
                headerdata.Add("SortOrder", SortOrder);
                // The response is not in a using block; the inner try/finally disposes it after
                // the result is built, so its paging headers can still be read while building the
                // result.
                HttpWebResponse projectGotResponse = new HttpHelper(3, "").InvokeService(test, "GET", null, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI);
                try
                {
                    // Parsed whatever exceptionMessage holds; a parse exception goes to the outer
                    // catch.
                    var projectinfo = JsonConvert.DeserializeObject<ProjectInfo[]>(HttpHelper.GetText(projectGotResponse));
                    // Each PageRange number is -1 when the call failed or its header is missing,
                    // and otherwise comes from int.Parse; for example, Next-Page "3" gives Next =
                    // 3, and a missing Previous-Page on the first page gives Previous = -1, while
                    // a non-numeric header throws into the outer catch.
                    return new GetProjectListResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Previous-Page"]) ? -1 : int.Parse(projectGotResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Next-Page"]) ? -1 : int.Parse(projectGotResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Max-Page"]) ? -1 : int.Parse(projectGotResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Content-Range"]) ? string.Empty : projectGotResponse.Headers["Content-Range"] : string.Empty
                        },
                        Projects = projectinfo,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
                finally
                {
                    // Runs after the return value is built, and also when building it throws.
                    if (projectGotResponse != null) ((IDisposable)projectGotResponse).Dispose();
                }
            }
            catch (Exception exception)
            {
                // Failures come back with Status Failed and the exception, with no PageRange or
                // Projects.
                LogManager.Trace("JaldeRioWebApi.GetProjectList", TraceCategoryType.Error, exception.ToString());
                return new GetProjectListResponse { Status = ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                // Runs after the inner finally has disposed the response.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Builds the same request as GetProjectList, then stamps the page number on each project
        /// and returns the projects as a JSON string instead of an array.
        /// </summary>
        public GetProjectListJsonResponse GetProjectListJson(int? pageNo, int? pageSize, bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false, int orderBy = 0, int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic = null, int favorite = -1, int? userLicenseType = null
           , bool IsGuest = false, string lastLoginDate = "", int RENTANOFileViewType = 1, string SortBy = "ProjectNumber", string SortOrder = "0", int IsForNewPublishWorkflow = 0)
        {
            try
            {
                // Same path rule as GetProjectList: the "/GetProjects" suffix is added when
                // IsForNewPublishWorkflow is above 0.
                var test = ProjectResource;
                string exceptionMessage = string.Empty;
                var querystring = new Dictionary<string, string> { { "orderBy", orderBy.ToString() } };
                
                if (projectNameContains != null)
                {
                    querystring.Add("start", projectNameContains.ToString());
                }
                if (isCabinet)
                {
                    querystring.Add("isCabinet", "1");
                }
                if (isArchived)
                {
                    querystring.Add("isArchived", "1");
                }

                querystring.Add("showUnpublishCount", RENTANOFileViewType.ToString());

                if (IsForNewPublishWorkflow > 0)
                {
                    querystring.Add("IsForNewPublishWorkflow", IsForNewPublishWorkflow.ToString());
                    test += "/GetProjects";
                }

                // Logs under the same "SDK:GetProjectList" tag as GetProjectList, so entries from
                // both methods read alike.
                if (accountid != null)
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.General, accountid.ToString());
                else
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.General, "No Account ID");

                if (accountid != null)
                {
                    querystring.Add("accountId", accountid.ToString());
                }

                if (IsPublic != null)
                {
                    querystring.Add("isPublic", IsPublic.ToString());
                }
                if (favorite > -1)
                {
                    querystring.Add("isFavorite", favorite.ToString());
                }

                querystring.Add("module", module.ToString());
                if (userLicenseType != null)
                {
                    querystring.Add("userLicenseType", userLicenseType.ToString());
                }

                if (IsGuest)
                {
                    querystring.Add("isGuest", "true");
                }
                if (!string.IsNullOrEmpty(lastLoginDate))
                {
                    querystring.Add("lastLoginDate", lastLoginDate.ToString());
                }

                // Same header rules as GetProjectList: Page, PerPage and FetchItemsCount only when
                // given, SortBy and SortOrder on every call.
                Dictionary<string, string> headerdata = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    headerdata.Add("Page", pageNo.ToString());
                }
                if (pageSize != null)
                {
                    headerdata.Add("PerPage", pageSize.ToString());
                }
                if (getItemsCount)
                {
                    headerdata.Add("FetchItemsCount", "true");
                }
                headerdata.Add("SortBy", SortBy);
                headerdata.Add("SortOrder", SortOrder);
                
                // Disposed by the inner finally, as in GetProjectList.
                HttpWebResponse projectGotResponse = new HttpHelper(3, "").InvokeService(test, "GET", null, querystring, headerdata, out exceptionMessage, 2, true, ExternalAPIs.CollaborationAPI);
                try
                {
                    var projectinfo = JsonConvert.DeserializeObject<ProjectInfo[]>(HttpHelper.GetText(projectGotResponse));
                    // When a page number was given, every ProjectInfo gets it before
                    // re-serialization, so pageNo 2 makes each project's CurrentPageNo 2 in the
                    // returned JSON; with no pageNo the field is left as parsed.
                    if (projectinfo != null && pageNo.HasValue)
                    {
                        foreach(var p in projectinfo)
                        {
                            p.CurrentPageNo = pageNo.Value;
                        }
                    }
                    // PageRange follows the same -1 and empty-string rules as GetProjectList.
                    return new GetProjectListJsonResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Previous-Page"]) ? -1 : int.Parse(projectGotResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Next-Page"]) ? -1 : int.Parse(projectGotResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Max-Page"]) ? -1 : int.Parse(projectGotResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(exceptionMessage) ? string.IsNullOrEmpty(projectGotResponse.Headers["Content-Range"]) ? string.Empty : projectGotResponse.Headers["Content-Range"] : string.Empty
                        },
                        Projects = (projectinfo != null && projectinfo.Count() > 0) ? JsonConvert.SerializeObject(projectinfo) : string.Empty,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
                finally
                {
                    // Runs after the JSON string and PageRange are built, so the headers are read
                    // before disposal.
                    if (projectGotResponse != null) ((IDisposable)projectGotResponse).Dispose();
                }
            }
            catch (Exception exception)
            {
                // Uses the same log tag as GetProjectList, so errors from both methods appear
                // under one name.
                LogManager.Trace("JaldeRioWebApi.GetProjectList", TraceCategoryType.Error, exception.ToString());
                return new GetProjectListJsonResponse { Status = ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                // Runs after the response is disposed, on both success and failure.
                InvokeDisposer();
            }
        }
        #endregion
    }
}
