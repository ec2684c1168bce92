/*
 * Wraps REST calls to the collaboration API for document revisions, document lookups and edits,
 * folder renames, download links, share links, permissions, project details and project lists.
 * Every method follows one path: fill a query-parameter dictionary and sometimes a header
 * dictionary, call HttpHelper.InvokeService with a resource path and verb, read the out error
 * string, and deserialize the JSON body with Newtonsoft when that string is empty. An empty err
 * maps to OK status and a non-empty one to Failed with an Exception built from its text. Thrown
 * exceptions are logged through LogManager.Trace under the method's name and become a Failed
 * response, null or false depending on the method. Shared state comes from class members: resource
 * paths such as ProjectDocumentResource and ProjectResource, the _pinprojectid field,
 * Authenticator.TenentAppID, and InvokeDisposer, which every method except GetProjectCount calls
 * in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Web;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using Mirrorplus.FrameWork.LogManagement;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// A client class for the Dalnotix collaboration WebApi
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Fetches the revisions of one document and pairs them with paging data read from response
        /// headers. On success the JSON array body becomes DocumentRevisions. On a service error
        /// DocumentRevisions stays null, every page number is -1 and ContentRange is empty. Any
        /// exception, including int.Parse failing on a non-numeric page header, is logged and
        /// returned as a Failed response with no revisions and no PageRange.
        /// </summary>
        public GetDocumentRevisionListResponse GetDocumentRevisionList(int projectID, string documentID)
        {
            try
            {
                string err = string.Empty;
                DocumentRevision[] revisions = null;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("projectID", projectID.ToString());
                // The document id goes out under the key projectDocumentId and is added as the
                // string given, so a null documentID becomes a null dictionary value.
                objParams.Add("projectDocumentId", documentID);
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                // The project id is also handed to addPinProjectIDToHeader with the header
                // dictionary, so it is supplied both as a query parameter and to the header
                // builder.
                addPinProjectIDToHeader(objHeaders, "projectID", projectID.ToString());

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectDocumentRevisionResource, "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // From here on an empty err is the single test for success; the body is read
                    // only in that case.
                    if (string.IsNullOrEmpty(err))
                    {
                        string resultText = HttpHelper.GetText(response);
                        IList<DocumentRevision> lstRevisions = JsonConvert.DeserializeObject<List<DocumentRevision>>(resultText);
                        // The list is copied element by element into an array of the same size, so
                        // an empty JSON array gives a zero-length array rather than null. If the
                        // body is the JSON literal null, lstRevisions is null, Count throws, and
                        // the catch returns a Failed response.
                        revisions = new DocumentRevision[lstRevisions.Count];
                        int index = 0;
                        foreach (DocumentRevision rev in lstRevisions)
                        {
                            revisions[index++] = rev;
                        }
                    }
 
                    // Each page field is guarded twice: on error it is -1, and on success a
                    // missing or empty header also gives -1; otherwise the header text is parsed.
                    // For example Previous-Page "2", no Next-Page and Max-Page "7" give Previous
                    // 2, Next -1 and Last 7. response.Headers is read only when err is empty.
                    return new GetDocumentRevisionListResponse
                    {
                        DocumentRevisions = revisions,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; it is carried back to the caller in Error while
                // the full text goes to the trace.
                LogManager.Trace("JaldeRioWebApi.GetDocumentRevisionList", TraceCategoryType.ERROR, ex.ToString());
                return new GetDocumentRevisionListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after whichever return is taken, whether the call succeeded, reported an
                // error or threw.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up the attributes of one revision and returns the deserialized Document. It
        /// returns null both when the service reports an error and when an exception is caught, so
        /// only the trace tells the two apart.
        /// </summary>
        public Document GetProjectDocumentRevisionAttributesByRevID(int projectID, int revisionID)
        {
            try
            {
                string err = string.Empty;
                Document attributes = null;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("projectID", projectID.ToString());
                // IsDocumentExist and IsRevisionNameExist use the same ProjectDocumentResource and
                // GET verb; the three lookups differ only in the parameter names sent, here
                // projectID and revisionID.
                objParams.Add("revisionID", revisionID.ToString());
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(objHeaders, "projectID", projectID.ToString());

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectDocumentResource, "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string resultText = HttpHelper.GetText(response);
                        attributes = JsonConvert.DeserializeObject<Document>(resultText);
                    }
                    return attributes;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionAttributesByRevID", TraceCategoryType.ERROR, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Asks the service for a document matching a name and revision date and wraps it in a
        /// GetDocumentResponse with OK or Failed status. Unlike the other response-returning
        /// methods here, a caught exception yields null rather than a Failed response, so callers
        /// must check for null before reading Status.
        /// </summary>
        public GetDocumentResponse IsDocumentExist(int projectID, string documentName, DateTime revisionDate)
        {
            try
            {
                string err = string.Empty;
                Document document = null;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("projectID", projectID.ToString());
                objParams.Add("documentName", documentName);
                // DateTime.ToString() with no format uses the current thread culture, so the text
                // sent for the same date can differ between callers running under different
                // cultures; no time-zone conversion is done.
                objParams.Add("revisionDate", revisionDate.ToString());
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(objHeaders, "projectID", projectID.ToString());

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectDocumentResource, "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string resultText = HttpHelper.GetText(response);
                        document = JsonConvert.DeserializeObject<Document>(resultText);
                    }

                    return new GetDocumentResponse
                    {
                        Document = document,
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsDocumentExist", TraceCategoryType.ERROR, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Reports whether a revision name is already in use: true only when the lookup returns a
        /// non-null Document. A missing match, a service error and a caught exception all answer
        /// false, so false alone does not mean the name is free.
        /// </summary>
        public bool IsRevisionNameExist(int projectID, int projectDocumentID, string revisionName, int docRevisionID)
        {

            try
            {
                string err = string.Empty;
                Document document = null;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("projectID", projectID.ToString());
                objParams.Add("projectDocumentID", projectDocumentID.ToString());
                // Calling ToString on a null revisionName throws; the catch below turns that into
                // a false result.
                objParams.Add("revisionName", revisionName.ToString());
                objParams.Add("docRevisionID", docRevisionID.ToString());
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(objHeaders, "projectID", projectID.ToString());

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectDocumentResource, "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string resultText = HttpHelper.GetText(response);
                        document = JsonConvert.DeserializeObject<Document>(resultText);
                    }
                }

                // The response has already been disposed here; only the deserialized document is
                // needed. An error leaves document null, so a failed request reads the same as a
                // name that does not exist.
                return document != null ? true : false;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsRevisionNameExist", TraceCategoryType.ERROR, ex.ToString());
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts the serialized document to ProjectDocumentResource and returns the boolean the
        /// service sends back. On success it also writes NewDocumentID and NewRevisionNum onto the
        /// passed-in doc from response headers, so the caller reads them from its own object after
        /// the call. On error or exception it returns false and leaves those properties as they
        /// were.
        /// </summary>
        public bool EditDocumentAttributes(Document doc, string tokenKey = "")
        {
            try
            {
                string err = string.Empty;
                bool result = false;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                // checkStatus is fixed at "0" and module is sent empty; only tokenKey varies,
                // defaulting to an empty string.
                objParams.Add("checkStatus", "0");
                objParams.Add("module", string.Empty);
                objParams.Add("tokenKey", tokenKey);

                var body = JsonConvert.SerializeObject(doc);

                // Headers are built only when the instance field _pinprojectid is positive;
                // otherwise null is passed as the header dictionary. The id comes from the
                // instance, not from doc, and the key argument is an empty string.
                Dictionary<string, string> objHeaders = null;

                if (_pinprojectid > 0)
                {
                    objHeaders = new Dictionary<string, string>();
                    addPinProjectIDToHeader(objHeaders, "", _pinprojectid.ToString());
                }

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectDocumentResource, "POST", body, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string resultText = HttpHelper.GetText(response);
                        // The body must be a JSON boolean; any other text makes DeserializeObject
                        // throw and the method returns false, even though the post itself went
                        // through.
                        result = JsonConvert.DeserializeObject<bool>(resultText);

                        // Both headers are optional. When a header is present but not an integer,
                        // TryParse leaves 0, so "abc" sets NewDocumentID to 0; when it is absent
                        // the existing value is left untouched.
                        if (!string.IsNullOrEmpty(response.Headers["DocumentId"]))
                        {
                            int docID = 0;
                            int.TryParse(response.Headers["DocumentId"], out docID);
                            doc.NewDocumentID = docID;
                        }

                        if (!string.IsNullOrEmpty(response.Headers["RevisionNum"]))
                        {
                            int revNumber = 0;
                            int.TryParse(response.Headers["RevisionNum"], out revNumber);
                            doc.NewRevisionNum = revNumber;
                        }
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.EditDocumentAttributes", TraceCategoryType.ERROR, ex.ToString());
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends a folder's id, name, parent, project id, latest-set flag and old name as a flat
        /// JSON object of strings to the CreateUpdateProjectFolder route. It reports only success
        /// or failure; the response body is never read.
        /// </summary>
        public RenameFolderResponse RenameFolder(Folder folder)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> objRequest = new Dictionary<string, string>();
                // Every value is turned into a string first, so numbers are quoted in the body,
                // for example
                // {"ProjectFolderID":"12","FolderName":"Specs","ParentFolderID":"4",...}.
                objRequest.Add("ProjectFolderID", folder.ProjectFolderID.ToString());
                objRequest.Add("FolderName", folder.FolderName);
                objRequest.Add("ParentFolderID", folder.ParentFolderID.ToString());
                objRequest.Add("PINProjectID", folder.PINProjectID.ToString());
                objRequest.Add("IncludeInLatestSet", folder.IncludeInLatestSet.ToString());
                objRequest.Add("OldFolderName", folder.OldFolderName.ToString());

                var body = JsonConvert.SerializeObject(objRequest);

                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                // The project id for the header builder comes from the folder itself, under the
                // key PINProjectID.
                addPinProjectIDToHeader(objHeaders, "PINProjectID", folder.PINProjectID.ToString());
                // This route is a literal path rather than one of the class's resource members,
                // and the call below passes null for query parameters.
                string skyAPIURI = "/ProjectFolder/CreateUpdateProjectFolder";

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(skyAPIURI, "POST", body, null, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new RenameFolderResponse
                    {
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RenameFolder", TraceCategoryType.ERROR, ex.ToString());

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
        /// Requests a document by id with no headers and returns the Location header of the
        /// response as the download URL. The body is not parsed. On a service error DownloadURL is
        /// empty and Status is Failed.
        /// </summary>
        public GetDownloadURLResponse GetDownloadURL(int projectDocumentID)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("projectDocumentId", projectDocumentID.ToString());

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectDocumentResource, "GET", null, objParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    response.GetResponseStream().Close();
                    response.GetResponseStream().Flush();
                    return new GetDownloadURLResponse
                    {
                        DownloadURL = string.IsNullOrEmpty(err) ? response.Headers["Location"] : string.Empty,
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDownloadURL", TraceCategoryType.ERROR, ex.ToString());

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
        /// Reads a ProjectCount for one account with userLicenseType fixed at "1" and isFavorite at
        /// "2". The body is deserialized whether or not err is empty, so a parsable error body
        /// yields a populated object next to Failed status, while one that cannot be read as
        /// ProjectCount throws and ends in a Failed response carrying the exception.
        /// </summary>
        public GetProjectCountResponse GetProjectCount(int accountId)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("accountId", accountId.ToString());
                objParams.Add("userLicenseType", "1");
                objParams.Add("isFavorite", "2");

                HttpHelper helper = new HttpHelper(3, "");
                var response = helper.InvokeService(ProjectResource, "GET", null, objParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI);

                return new GetProjectCountResponse
                {
                    objProjectCount = JsonConvert.DeserializeObject<ProjectCount>(HttpHelper.GetText(response)),
                    Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                    Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                };


            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectCount", TraceCategoryType.ERROR, ex.ToString());

                return new GetProjectCountResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// Posts the given documents with operation "1" and returns the documents sent back as an
        /// array. An empty body leaves Documents null even with OK status, and a service error also
        /// leaves it null with Failed status.
        /// </summary>
        public GetShareLinkResponse GetShareLink(IEnumerable<Document> projectDocuments)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("operation", "1");

                // The whole sequence is serialized as one JSON array and sent as the request body.
                var body = JsonConvert.SerializeObject(projectDocuments);

                Document[] docs = null;

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectDocumentResource, "POST", body, objParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {

                        string resultText = HttpHelper.GetText(response);
                        // The emptiness check lets an OK call with no body return null Documents
                        // instead of attempting to parse nothing.
                        if (!string.IsNullOrEmpty(resultText))
                        {
                            docs = JsonConvert.DeserializeObject<List<Document>>(resultText).ToArray();
                        }
                    }

                    return new GetShareLinkResponse
                    {
                        Documents = docs,
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareLink", TraceCategoryType.ERROR, ex.ToString());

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
        /// Obtains the permission level for a specific folder
        /// </summary>
        /// <param name="projectID">The Project ID</param>
        /// <param name="objectId">The Folder/Document ID</param>
        /// <returns></returns>
        public GetPermissionResponse GetPermission(int projectID, int objectId, ObjectType objectType = ObjectType.Folder)
        {
            try
            {
                // permission stays null when the call fails or the body is empty, so an OK
                // response can still carry a null Permission.
                Permission permission = null;
                string err = string.Empty;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("pinProjectId", projectID.ToString());
                objParams.Add("objectId", objectId.ToString());
                // The enum is sent as its integer value, not its name; the default
                // ObjectType.Folder is used when the caller passes none.
                objParams.Add("objectType", ((int)objectType).ToString());
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(objHeaders, "pinProjectId", projectID.ToString());

                HttpHelper helper = new HttpHelper(3, "");
                // A literal route is used here rather than a resource member; the project id is
                // sent under pinProjectId both as a parameter and to the header builder.
                using (var response = helper.InvokeService("/RENTANOPermission", "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string resultText = HttpHelper.GetText(response);
                        if (!string.IsNullOrEmpty(resultText))
                        {
                            permission = JsonConvert.DeserializeObject<Permission>(resultText);
                        }
                    }

                    return new GetPermissionResponse
                    {
                        Permission = permission,
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPermission", TraceCategoryType.ERROR, ex.ToString());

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
        /// Get the project details
        /// </summary>
        /// <param name="projectID">The Project ID</param>
        /// <returns></returns>
        public GetProjectDetailsResponse GetProjectDetails(int projectID)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("pinProjectId", projectID.ToString());

                // pass the module to API
                if (Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    // The value sent is the tenant app id string itself, which the check above has
                    // just found equal to the name of TentApplicationAppID.RENTANO.
                    objParams.Add("moduleId", Authenticator.TenentAppID);
                }
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(objHeaders, "pinProjectId", projectID.ToString());
                // sharefolderprintorder is always sent as "true" together with the project-id
                // header.
                objHeaders.Add("sharefolderprintorder", "true");

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectResource, "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // ProjectInfo is deserialized even when err is set, so an error body that
                    // cannot be read as ProjectInfo throws and the catch returns a Failed response
                    // without ProjectInfo.
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        ProjectInfo = JsonConvert.DeserializeObject<ProjectInfo>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDetails", TraceCategoryType.ERROR, ex.ToString());

                return new GetProjectDetailsResponse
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
        /// Get the Shared user project details
        /// </summary>
        /// <param name="projectID">The Project ID</param>
        /// <returns></returns>
        public GetProjectDetailsResponse GetShareProjectDetails(int projectID)
        {
            try
            {
                // Builds the same request as GetProjectDetails: same resource, parameters,
                // conditional moduleId and headers. Nothing in this method sets the two calls
                // apart, so both return the same shape under the same rules.
                string err = string.Empty;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("pinProjectId", projectID.ToString());
                if (Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    objParams.Add("moduleId", Authenticator.TenentAppID);
                }
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(objHeaders, "pinProjectId", projectID.ToString());
                objHeaders.Add("sharefolderprintorder", "true");

                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(ProjectResource, "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // As in GetProjectDetails, the body is parsed regardless of err, and a body
                    // that cannot be read as ProjectInfo ends in the catch.
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        ProjectInfo = JsonConvert.DeserializeObject<ProjectInfo>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareProjectDetails", TraceCategoryType.ERROR, ex.ToString());

                return new GetProjectDetailsResponse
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
        /// Gets the list for projects the user has access to
        /// </summary>
        /// <param name="pageNo">Page No</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="isCabinet">Is Cabinet</param>
        /// <param name="isArchived">Is Archived</param>
        /// <param name="projectNameContains">Filter by projects</param>
        /// <param name="getItemsCount">need count only</param>
        /// <param name="orderBy">sort order</param>
        /// <param name="accountid">account id or location id</param>
        /// <returns></returns>
        public GetProjectListResponse GetProjectList(int? pageNo, int? pageSize, bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false, int orderBy = 0
                                                        , int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic = null, int favorite = -1, int? userLicenseType = null, bool IsGuest = false, string lastLoginDate = "", int RENTANOFileViewType = 1,
            string SortBy = "ProjectNumber", string SortOrder = "0", int IsForNewPublishWorkflow = 0)
        {
            // Most optional arguments are sent only when they carry a value: null, false, -1 or an
            // empty string leave their key out of the request entirely. The project list comes
            // from the JSON array body and paging from response headers, following the same -1
            // rules as GetDocumentRevisionList.
            try
            {

                string err = string.Empty;
                // The resource path is copied into a local so the publish-workflow branch can
                // extend it without touching ProjectResource.
                string strProjectResource = ProjectResource;
                Dictionary<string, string> objParams = new Dictionary<string, string>();
                objParams.Add("orderBy", orderBy.ToString());

                // projectNameContains is sent under the key start; an empty string is still sent,
                // and only null is skipped.
                if (projectNameContains != null)
                    objParams.Add("start", projectNameContains.ToString());
                // Flags are sent as "1" only when true; false values are left out rather than sent
                // as "0".
                if (isCabinet)
                    objParams.Add("isCabinet", "1");
                if (isArchived)
                    objParams.Add("isArchived", "1");

                // showUnpublishCount is always sent and carries RENTANOFileViewType, which
                // defaults to 1.
                objParams.Add("showUnpublishCount", RENTANOFileViewType.ToString());

                // Any positive value both adds the parameter and switches the path: 1 gives a GET
                // on ProjectResource + "/GetProjects" with IsForNewPublishWorkflow=1, while 0 or
                // less keeps the plain resource.
                if (IsForNewPublishWorkflow > 0)
                {
                    objParams.Add("IsForNewPublishWorkflow", IsForNewPublishWorkflow.ToString());
                    strProjectResource += "/GetProjects";
                }
                // These traces only record whether an account id was supplied; the parameter
                // itself is added just below.
                if (accountid != null)
                {

                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.DEBUG, accountid.ToString());
                }
                else
                {
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.DEBUG, "No Account ID");
                }
                if (accountid != null)
                    objParams.Add("accountId", accountid.ToString());
                // A nullable bool prints as "True" or "False" with a capital letter, and that
                // exact text is sent.
                if (IsPublic != null)
                    objParams.Add("isPublic", IsPublic.ToString());
                // The default -1 means no favourite filter; 0 and above are sent as given.
                if (favorite > -1)
                    objParams.Add("isFavorite", favorite.ToString());

                // module is always sent, by enum name, so the default sends "RENTANO".
                objParams.Add("module", module.ToString());
                if (userLicenseType != null)
                    objParams.Add("userLicenseType", userLicenseType.ToString());
                // isGuest is sent only as "true"; a false value sends nothing.
                if (IsGuest)
                    objParams.Add("isGuest", "true");
                if (!string.IsNullOrEmpty(lastLoginDate))
                    objParams.Add("lastLoginDate", lastLoginDate);
                // Adding header for assigning pagination count.
                Dictionary<string, string> objHeaders = new Dictionary<string, string>();
                // Page and PerPage are omitted when null, while SortBy and SortOrder are always
                // sent, defaulting to "ProjectNumber" and "0".
                if (pageNo != null) objHeaders.Add("Page", pageNo.ToString());
                if (pageSize != null) objHeaders.Add("PerPage", pageSize.ToString());
                if (getItemsCount) objHeaders.Add("FetchItemsCount", "true");
                objHeaders.Add("SortBy", SortBy);
                objHeaders.Add("SortOrder", SortOrder);


                HttpHelper helper = new HttpHelper(3, "");
                using (var response = helper.InvokeService(strProjectResource, "GET", null, objParams, objHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed before err is checked, so on a service error whose body
                    // is not a JSON array the catch returns a Failed response with no Projects and
                    // no PageRange.
                    ProjectInfo[] infos = JsonConvert.DeserializeObject<ProjectInfo[]>(HttpHelper.GetText(response));

                    // On error every page field is -1 and ContentRange is empty; on success a
                    // missing header also gives -1, as in GetDocumentRevisionList.
                    return new GetProjectListResponse
                    {
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Projects = infos,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectList", TraceCategoryType.ERROR, ex.ToString());

                return new GetProjectListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit, including the Failed response built in the catch.
                InvokeDisposer();
            }
        }
    }
}
