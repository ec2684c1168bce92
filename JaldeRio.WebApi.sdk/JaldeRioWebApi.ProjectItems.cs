/*
 * Wraps calls to a remote HTTP service for projects, project items, folder alerts, exports, search
 * export and a liveness check. Each method builds URL segments, optional custom headers and an
 * optional JSON body, and passes them to HttpHelper.InvokeService. A call reports failure through
 * the out responseMessage: an empty message counts as success, and only then is the body read with
 * HttpHelper.GetText and parsed with Json.NET. Most methods turn that outcome into a response
 * object with Status and Error, while CheckAPIIsAlive returns a bool and the GetUserProjects
 * overloads return the parsed object or null. Every method calls InvokeDisposer in a finally
 * block, and exceptions are logged with LogManager.Trace instead of being rethrown.
 */
namespace JaldeRio.WebApi.sdk
{
    using Entities;
    using Mirrorplus.FrameWork.LogManagement;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;

    /// <summary>
    /// SDK class that provides interface to Collaborate online service
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto
    {
        /// <summary>
        /// Defines projects resource. 
        /// </summary>
        private const string ProjectResource = "/Project";
        
        /// <summary>
        /// Defines project items resource.
        /// </summary>
        private const string ProjectItemResource = "/ProjectItem";

        /// <summary>
        /// Defines project items resource.
        /// </summary>
        private const string ProjectItemResourceOpt = "/ProjectItemOpt";

        /// <summary>
        /// Defines project alert resource. 
        /// </summary>
        private const string ProjectFolderAlertResource = "/ProjectAlert";
        
        /// <summary> 
        /// Defines Search result resource. 
        /// </summary>
        private const string SearchResource = "/Search";

        /// <summary>
        /// Gets the project details by PinProjectID
        /// </summary>
        /// <param name="pinProjectId">Contains PinProjectID</param>
        /// <returns>Returns the project details</returns>
        public GetProjectDetailsResponse GetProjectExtDetailsById(int pinProjectId)
        {
            // The try covers building the request, the call and the JSON parse. A network error or
            // a body that does not parse as ProjectExt therefore ends in the catch as a Failed
            // response, not as an exception thrown to the caller.
            try
            {
                // InvokeService fills this through its out parameter. An empty value is the only
                // sign of success that the code below checks.
                string responseMessage = string.Empty;
                Dictionary<string, string> urlSegments = new Dictionary<string, string>();

                // This item needs to be passed as URL segment
                urlSegments.Add("pinProjectId", pinProjectId.ToString());
                // isProjectExt is always the literal "1". That sets this request apart from the
                // GetUserProjects calls to the same /Project resource, which send appID instead.
                urlSegments.Add("isProjectExt", "1");

                // moduleId is added only when Authenticator's tenant app id equals the RENTANO
                // enum member's name as text. For any other tenant, only the two segments above
                // are sent.
                if (Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    urlSegments.Add("moduleId", Authenticator.TenentAppID);
                }

                // The project id goes into both the URL segments and, through
                // addPinProjectIDToHeader below, this header dictionary.
                Dictionary<string, string> customHeaders = new Dictionary<string, string>();

                // This detail needs to be used by tier
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());

                // This is the longer InvokeService overload, called with the extra arguments 2,
                // true and ExternalAPIs.CollaborationAPI; methods such as GetUserProjects use the
                // shorter one. The using block disposes the response before the finally block runs
                // InvokeDisposer.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                   JaldeRioWebApi.ProjectResource,
                                                   "GET",
                                                   null,
                                                   urlSegments,
                                                   customHeaders,
                                                   out responseMessage,
                                                   2,
                                                   true,
                                                   ExternalAPIs.CollaborationAPI))
                {
                    // Unlike the export methods, this reads and parses the body without first
                    // checking responseMessage. If the text does not parse as ProjectExt, the
                    // exception goes to the catch.
                    string projectExtDetailsString = HttpHelper.GetText(response);
                    // Status and Error both come from responseMessage. An empty message gives
                    // Success and a null Error; any other message gives Failed and an Exception
                    // that wraps it. ProjectInfo is filled in either case.
                    return new GetProjectDetailsResponse()
                    {
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        ProjectInfo = new ProjectInfo
                        {
                            ProjectExt = JsonConvert.DeserializeObject<ProjectExt>(projectExtDetailsString),
                        },
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace gets the full exception text, including the stack trace. The same
                // exception object is also returned in Error.
                LogManager.Trace(
                    "JaldeRioWebApi.GetProjectDetails",
                    TraceCategoryType.Error,
                    ex.ToString());

                // ProjectInfo is null in this Failed response, so callers must check Status before
                // they read it.
                return new GetProjectDetailsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on both the success path and the exception path, after the response has
                // been disposed and the return value built.
                InvokeDisposer();
            }
        }


        ///<summary>
        ///Export Project
        ///</summary>
        ///<param name="_projectType">User Projects</param>
        ///<returns>Exported File</returns>
        public ExportProjectResponse ExportProject(ProjectType _projectType, string SortBy = "ProjectNumber", string SortOrder = "0")
        {

            // Logs the project type's hash code as an info message before anything else, ahead of
            // the start timestamp.
            LogManager.Trace(
                    "SDK:JaldeRioWebApi ExportProject",
                    TraceCategoryType.Info,
                    _projectType.GetHashCode().ToString());


            // This timestamp and the one logged after a completed call mark the start and end of
            // the request. The gap between the two Info traces gives its duration.
            LogManager.Trace(
                    "SDK:JaldeRioWebApi ExportProject",
                    TraceCategoryType.Info,
                    "Time:" + System.DateTime.Now.ToString());


            try
            {
                string responseMessage = string.Empty;
                String result = "";
                Dictionary<string, string> urlSegments = new Dictionary<string, string>();
                // orderBy is always "0" here. The caller's SortBy and SortOrder are sent as
                // headers instead.
                urlSegments.Add("orderBy", "0");



                // The ProjectType argument itself, serialized by Json.NET, becomes the POST body.
                string jsonPayload = JsonConvert.SerializeObject(_projectType);

                Dictionary<string, string> customHeaders = new Dictionary<string, string>();
                // With no arguments, the defaults "ProjectNumber" and "0" are sent. The two header
                // keys are fixed and distinct, so Dictionary.Add cannot hit a duplicate.
                customHeaders.Add("SortBy", SortBy);
                customHeaders.Add("SortOrder", SortOrder);

                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                   JaldeRioWebApi.ProjectResource,
                                                   "POST",
                                                   jsonPayload,
                                                   urlSegments,
                                                   customHeaders,
                                                   out responseMessage,
                                                   2,
                                                   true,
                                                   ExternalAPIs.CollaborationAPI))
                {

                    // The body is read only on success. On failure, result keeps the empty string
                    // set above.
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string msg = HttpHelper.GetText(response);
                        // The body is expected to be a JSON string literal. Parsing it to String
                        // removes the quotes and escapes, so a body of "\"abc.csv\"" becomes
                        // abc.csv in URL.
                        result = JsonConvert.DeserializeObject<String>(msg);
                    }

                    // The closing timestamp is logged only when the call returned without
                    // throwing, whatever its Status.
                    LogManager.Trace(
                   "SDK:JaldeRioWebApi ExportProject",
                   TraceCategoryType.Info,
                    "Time:" + System.DateTime.Now.ToString());


                    // On a reported failure, URL is the empty string rather than null, with Status
                    // Failed and Error wrapping responseMessage.
                    return new ExportProjectResponse
                    {
                        URL = result,
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)

                    };
                }


            }
            catch (Exception ex)
            {
                // Catches errors from serializing, calling or parsing. The response built here
                // leaves URL null, unlike the reported-failure case above, where it is empty.
                LogManager.Trace(
                    "JaldeRioWebApi.ExportContact",
                    TraceCategoryType.Error,
                    ex.ToString());

                return new ExportProjectResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after the return value is chosen on either path, so the disposer also runs
                // when serialization fails before any request.
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Export Inex
        /// </summary>
        /// <param name="inex">inex type</param>
        /// <returns></returns>
        public ExportProjectResponse ExportInex(int inex, string SortBy = "UserFirstName", string SortOrder = "0")
        {
            // Only the start time is logged on entry; ExportProject also logs its argument.
            LogManager.Trace(
                    "SDK:JaldeRioWebApi ExportInex",
                    TraceCategoryType.Info,
                    "Time:" + System.DateTime.Now.ToString());

            try
            {


                string responseMessage = string.Empty;
                String result = "";

                Dictionary<string, string> urlSegments = new Dictionary<string, string>();
                // inex is sent as a URL segment using its decimal text, for example 3 becomes "3".
                // The POST carries no body, because the payload is null.
                urlSegments.Add("inex", inex.ToString());

                var customHeaders = new Dictionary<string, string>();
                // Sorting travels in headers, as in ExportProject, but the default column here is
                // "UserFirstName".
                customHeaders.Add("SortBy", SortBy);
                customHeaders.Add("SortOrder", SortOrder);

                // Calls the short overload against the fixed path "/User/ExportInex" rather than
                // one of the resource constants, and without the extra arguments that
                // ExportProject passes.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                                        "/User/ExportInex",
                                                                        "POST",
                                                                        null,
                                                                        urlSegments, customHeaders, out responseMessage))
                {


                    // As in ExportProject, the body is parsed as a JSON string only when no
                    // message was reported; otherwise result stays empty.
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string msg = HttpHelper.GetText(response);
                        result = JsonConvert.DeserializeObject<String>(msg);
                    }

                    // Logged only after a call that did not throw, pairing with the start time
                    // above.
                    LogManager.Trace(
                   "SDK:JaldeRioWebApi ExportInex",
                   TraceCategoryType.Info,
                    "Time:" + System.DateTime.Now.ToString());


                    // The result shape matches ExportProject: a URL string plus Status and Error,
                    // both derived from responseMessage.
                    return new ExportProjectResponse
                    {
                        URL = result,
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)

                    };
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged at Error level and returned in Error; URL stays null.
                LogManager.Trace(
                    "JaldeRioWebApi.ExportInex",
                    TraceCategoryType.Error,
                    ex.ToString());

                return new ExportProjectResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit from this method, after the response has been disposed.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Export Search result to CSV file
        /// </summary>
        /// <param name="objSearchCriteria">Search criteria</param>
        /// <returns>Exported File</returns>
        public ExportProjectResponse SearchResultExport(SearchCriteria objSearchCriteria, IDictionary<string, string> context, int IsReport = 0)
        {


            try
            {
                // Set by InvokeService; empty means success. This method writes no Info traces,
                // only the error trace in the catch.
                string responseMessage = string.Empty;
                String result = "";
                // SearchEntity bundles the criteria and the caller's context dictionary, so both
                // travel in one JSON POST body.
                SearchEntity _SearchEntity = new SearchEntity();
                _SearchEntity.Criteria = objSearchCriteria;
                _SearchEntity.Items = context;


                Dictionary<string, string> urlSegments = new Dictionary<string, string>();

                // Reads SelectedModule from the criteria. A null objSearchCriteria therefore
                // throws here, before any request, and the catch returns Failed.
                urlSegments.Add("ModuleID", objSearchCriteria.SelectedModule.ToString());
                // IsReport defaults to 0 and is sent as decimal text, so 1 becomes "1".
                urlSegments.Add("IsReport", IsReport.ToString());

                var svcPayload = JsonConvert.SerializeObject(_SearchEntity);

                // Passes null for custom headers, so this call adds neither sort headers nor a
                // project id header.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                    JaldeRioWebApi.SearchResource,
                    "POST",
                    svcPayload,
                    urlSegments,
                    null,
                    out responseMessage))
                {

                    // The body is parsed as a JSON string only when no message was reported.
                    // Otherwise URL is returned as the empty string.
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string msg = HttpHelper.GetText(response);
                        result = JsonConvert.DeserializeObject<String>(msg);
                    }

                    // Same response shape as the export methods, built from result and
                    // responseMessage.
                    return new ExportProjectResponse
                    {
                        URL = result,
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)

                    };
                }


            }
            catch (Exception ex)
            {
                // Errors from building the payload, the call or the parse all end here and become
                // a Failed response.
                LogManager.Trace(
                    "JaldeRioWebApi.ExportSearchProject",
                    TraceCategoryType.Error,
                    ex.ToString());

                return new ExportProjectResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both the normal and the exception return.
                InvokeDisposer();
            }

        }

        /// <summary>
        /// method to get basic information about all projects where user is member.
        /// </summary>
        /// <returns>returns user projects</returns>
        public UserProjects GetUserProjects()
        {
            // Starts as null and stays null if anything throws. Callers receive null rather than
            // an error object.
            UserProjects projects = null;

            try
            {
                string responseMessage = string.Empty;
                Dictionary<string, string> urlSegments = new Dictionary<string, string>();

                // appID is the RENTANO enum member's hash code, converted to text.
                urlSegments.Add("appID", TentApplicationAppID.RENTANO.GetHashCode().ToString());

                // Short overload with no headers and no body.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                    JaldeRioWebApi.ProjectResource,
                                                    "GET",
                                                    null,
                                                    urlSegments,
                                                    null,
                                                    out responseMessage))
                {
                    // The body is parsed without checking responseMessage, so the result depends
                    // only on whether the text parses as UserProjects.
                    string messageString = HttpHelper.GetText(response);
                    projects = JsonConvert.DeserializeObject<UserProjects>(messageString);
                }
            }
            catch (Exception ex)
            {
                // The error is only traced. The caller sees nothing but the null return.
                LogManager.Trace(
                        "JaldeRioWebApi.GetUserProjects",
                        TraceCategoryType.Error,
                        ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            // Returned after the finally block, so InvokeDisposer has already run.
            return projects;
        }

        /// <summary>
        /// method to get basic information about all projects where user is member.
        /// </summary>
        /// <param name="serverToken">Token to identify tier.</param>
        /// <returns>returns user projects</returns>
        public UserProjects GetUserProjects(string serverToken)
        {
            // Null unless the body parses, as in the overload without a token.
            UserProjects projects = null;

            try
            {
                string responseMessage = string.Empty;
                Dictionary<string, string> urlSegments = new Dictionary<string, string>();

                // Same appID value as the parameterless overload.
                urlSegments.Add("appID", TentApplicationAppID.RENTANO.GetHashCode().ToString());
                // The only difference from the other overload is this extra segment. A null
                // serverToken is stored as a null value, which Dictionary allows.
                urlSegments.Add("ServerToken", serverToken);

                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                    JaldeRioWebApi.ProjectResource,
                                                    "GET",
                                                    null,
                                                    urlSegments,
                                                    null,
                                                    out responseMessage))
                {
                    // As above, the body is read and parsed whatever responseMessage holds.
                    string messageString = HttpHelper.GetText(response);
                    projects = JsonConvert.DeserializeObject<UserProjects>(messageString);
                }
            }
            catch (Exception ex)
            {
                // Same trace label as the other overload, so log entries from the two cannot be
                // told apart.
                LogManager.Trace(
                        "JaldeRioWebApi.GetUserProjects",
                        TraceCategoryType.Error,
                        ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            // Null when anything threw; otherwise whatever Json.NET produced from the body.
            return projects;
        }

        /// <summary>
        /// Gets the alerts of a project folder.
        /// </summary>
        /// <param name="pinProjectId">Project id</param>
        /// <param name="objectId">Object id</param>
        /// <returns>Returns the alerts</returns>
        public GetProjectFolderAlertResponse GetProjectFoldertAlert(int pinProjectId, int? objectId, int? objectType, int? recipientObjectType, int? teamId)
        {
            try
            {
                string responseMessage = string.Empty;
                // Stays null unless no message was reported, so a Failed response carries no
                // alerts array.
                Alert[] alerts = null;
                Dictionary<string, string> urlSegments = new Dictionary<string, string>();

                // Only pinProjectId is always sent. Each nullable filter below is added only when
                // it has a value, so a call with all nulls sends this one segment.
                urlSegments.Add("pinProjectId", pinProjectId.ToString());

                if (objectType.HasValue)
                {
                    // The key is all lower case, "objecttype". A nullable with a value formats as
                    // its number, so 7 becomes "7".
                    urlSegments.Add("objecttype", objectType.ToString());
                }

                if (objectId.HasValue)
                {
                    // objectId is optional in the same way; null adds no segment.
                    urlSegments.Add("objectId", objectId.ToString());
                }

                if (recipientObjectType.HasValue)
                {
                    // Added only when recipientObjectType has a value.
                    urlSegments.Add("recipientObjectType", recipientObjectType.ToString());
                }

                if (teamId.HasValue)
                {
                    // Added only when teamId has a value.
                    urlSegments.Add("teamId", teamId.ToString());
                }

                Dictionary<string, string> customHeaders = new Dictionary<string, string>();
                // The project id is also placed in the headers, matching the other project-scoped
                // calls.
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());

                // Short overload against the alert resource, the same resource SaveAlert posts to.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                   JaldeRioWebApi.ProjectFolderAlertResource,
                                                   "GET", null, urlSegments, customHeaders,
                                                   out responseMessage))
                {
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string projectString = HttpHelper.GetText(response);
                        // The body is expected to be a JSON array of alerts. If it is the JSON
                        // literal null, objAlert is null, the Count read below throws, and the
                        // catch returns Failed.
                        List<Entities.Alert> objAlert = JsonConvert.DeserializeObject<List<Entities.Alert>>(projectString);

                        // The list is copied into an array of the same length, one element at a
                        // time. An empty JSON array gives a zero-length array, not null.
                        alerts = new Alert[objAlert.Count];

                        int index = 0;
                        foreach (Entities.Alert projAlert in objAlert)
                        {
                            alerts[index++] = projAlert;
                        }
                    }

                    // alerts is null when a message was reported and an array otherwise, alongside
                    // the usual Status and Error.
                    return new GetProjectFolderAlertResponse()
                    {
                        alerts = alerts,
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                // Errors are traced at Error level and then returned.
                LogManager.Trace(
                        "JaldeRioWebApi.GetAlertFolderList",
                        TraceCategoryType.Error,
                        ex.ToString());
                // The alerts array is left null in this Failed result.
                return new GetProjectFolderAlertResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit, after the response is disposed.
                InvokeDisposer();
            }
        }

        ///<summary>
        /// Method to Save Project Folder Alert.
        /// </summary>
        /// <param name="projectAlert">Project alert</param>
        public SaveAlertResponse SaveAlert(IEnumerable<Alert> projectAlert, int projectId)
        {
            try
            {
                string responseMessage = string.Empty;

                Dictionary<string, string> urlSegments = new Dictionary<string, string>();
                // The project id goes into both this URL segment and, through
                // addPinProjectIDToHeader, the headers.
                urlSegments.Add("pinProjectId", projectId.ToString());

                // The whole alert collection is serialized as one JSON array body. An empty
                // collection sends "[]".
                string jsonPayload = JsonConvert.SerializeObject(projectAlert);

                Dictionary<string, string> customHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(customHeaders, "pinProjectId", projectId.ToString());

                // POSTs to the alert resource with the long overload and its extra arguments.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                   JaldeRioWebApi.ProjectFolderAlertResource,
                                                   "POST",
                                                   jsonPayload,
                                                   urlSegments,
                                                   customHeaders,
                                                   out responseMessage,
                                                   2,
                                                   true,
                                                   ExternalAPIs.CollaborationAPI))
                {
                    // The response body is never read. Only responseMessage decides Status and
                    // Error.
                    return new SaveAlertResponse()
                    {
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)

                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions from serialization or the call are traced with a fixed label and
                // returned in Error.
                LogManager.Trace(
                        "JaldeRioWebApi.GetAlertFolderList",
                        TraceCategoryType.Error,
                        ex.ToString());

                // Failed result carrying the caught exception.
                return new SaveAlertResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both the normal and the exception return.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// To Check API serice is Alive or not
        /// </summary>
        /// <returns></returns>
        public bool CheckAPIIsAlive()
        {
            try
            {
                string responseMessage = string.Empty;
                // Sends no segments, headers or body. Only the outcome reported through
                // responseMessage matters.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                   "/HeartBeat/IsAPIAlive",
                                                    "GET",
                                                    null,
                                                    null,
                                                    null,
                                                    out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // true only when no message was reported; the body is never read.
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        return true;
                    }

                }

                // Reached when InvokeService reported a message without throwing.
                return false;
            }
            catch (Exception ex)
            {
                // A thrown error also yields false, so callers cannot tell it apart from a
                // reported failure.
                LogManager.Trace(
                        "JaldeRioWebApi.CheckAPIIsAlive",
                        TraceCategoryType.Error,
                        ex.ToString());

                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns all the project items present in the container every folder.
        /// </summary>        
        public GetProjectItemsResponse GetProjectItems(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize,
            string fileNameContains = "", int orderBy = 1, int? PWUserId = 0, int? isPublished = 1)
        {
            try
            {
                string responseMessage = string.Empty;
                // docs and folders stay null unless no message was reported.
                Document[] docs = null;
                Folder[] folders = null;
                Dictionary<string, string> urlSegments = new Dictionary<string, string>();

                // This item needs to be passed as URL segment
                urlSegments.Add("pinProjectId", pinProjectId.ToString());

                // this item needs to be passed as URL segment.
                urlSegments.Add("parentFolderId", parentFolderId.ToString());

                // this item needs to be passed as URL segment.
                if (PWUserId != null && PWUserId != 0)
                {
                    // PWUserId is sent only when it is neither null nor 0. The default 0 sends
                    // nothing, while 5 sends "5".
                    urlSegments.Add("PWUserId", PWUserId.ToString());
                }

                // this item needs to be passed as URL segment.
                if (fileNameContains != null)
                {
                    // Only null skips this segment. The default empty string still adds "start"
                    // with an empty value.
                    urlSegments.Add("start", fileNameContains.ToString());
                }

                // this item needs to be passed as URL segment.
                urlSegments.Add("orderBy", orderBy.ToString());

                // isPublished defaults to 1, so it is sent unless the caller passes null
                // explicitly.
                if (isPublished != null)
                {
                    urlSegments.Add("isPublished", isPublished.ToString());
                }               

                Dictionary<string, string> customHeaders = new Dictionary<string, string>();

                // Paging goes in the Page and PerPage headers, each added only when given. With
                // both null, no paging headers are sent.
                if (pageNo != null)
                {
                    customHeaders.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    customHeaders.Add("PerPage", pageSize.ToString());
                }

                // This detail needs to be used by tier
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());                

                // Long overload against /ProjectItem, with the project id both in segments and
                // headers.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                   JaldeRioWebApi.ProjectItemResource,
                                                   "GET",
                                                   null,
                                                   urlSegments,
                                                   customHeaders,
                                                   out responseMessage,
                                                   2,
                                                   true,
                                                   ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed only when no message was reported, so a failed call
                    // leaves both arrays null.
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string projectString = HttpHelper.GetText(response);
                        ProjectItems projcontent = JsonConvert.DeserializeObject<ProjectItems>(projectString);

                        // The plurals below refer to the collection objects
                        docs = new Document[projcontent.Documents.Count()];
                        // Count() from LINQ sizes the arrays. A null Documents or Folders
                        // collection throws here and ends in the catch.
                        folders = new Folder[projcontent.Folders.Count()];
                        int index = 0;
                        foreach (Document doc in projcontent.Documents)
                        {
                            docs[index++] = doc;
                        }

                        // The index is reset so the folders fill their array from position 0.
                        index = 0;
                        foreach (Folder folder in projcontent.Folders)
                        {
                            folders[index++] = folder;
                        }

                    }
                    
                    // Counts and page numbers come from response headers, not the body, and are
                    // read only when no message was reported. For example, FileCount "42" gives
                    // DocumentCount 42 and a missing FileCount gives -1. The shortcut and
                    // unpublish counts default to 0, the page headers to -1 and Content-Range to
                    // an empty string. A non-numeric header makes int.Parse throw, which the catch
                    // turns into Failed.
                    return new GetProjectItemsResponse()
                    {
                        Folders = folders,
                        Documents = docs,

                        DocumentCount = string.IsNullOrEmpty(responseMessage) ?
                            (string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])) : -1,

                        ShortcutCount = string.IsNullOrEmpty(responseMessage) ?
                            (string.IsNullOrEmpty(response.Headers["ShortcutFileCount"]) ? 0 : int.Parse(response.Headers["ShortcutFileCount"])) : 0,

                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(responseMessage) ?
                            (string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])) : 0,

                        TotalUnpublishCount = string.IsNullOrEmpty(responseMessage) ?
                            (string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])) : 0,

                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,

                            Next = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,

                            Last = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,

                            ContentRange = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty

                        },
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)

                    };
                }
            }
            catch (Exception ex)
            {
                // The trace label is shared with GetProjectItemsOpt, so entries from the two look
                // alike.
                LogManager.Trace(
                        "JaldeRioWebApi.GetDocumentList",
                        TraceCategoryType.Error,
                        ex.ToString());

                // No arrays, counts or PageRange are set here. Callers must check Status before
                // they read them.
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both the normal and the exception return.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns all the project items present in the container every folder.
        /// </summary>        
        public ProjectItemsOptJsonResponse GetProjectItemsOpt(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize,
            string fileNameContains = "", int orderBy = 1, int? PWUserId = 0, int? isPublished = 1,
            string SortBy = "OrdinalNumber", string SortOrder="0", int shareMode = 0, bool fromIsLatestSet = false)
        {
            try
            {
                string responseMessage = string.Empty;
                // docs and folders stay null unless no message was reported, as in
                // GetProjectItems.
                DocumentOpt[] docs = null;
                ProjectFolderOpt[] folders = null;
                Dictionary<string, string> urlSegments = new Dictionary<string, string>();
                
                // This item needs to be passed as URL segment
                urlSegments.Add("pinProjectId", pinProjectId.ToString());

                // this item needs to be passed as URL segment.
                urlSegments.Add("parentFolderId", parentFolderId.ToString());

                // this item needs to be passed as URL segment.
                if (PWUserId != null && PWUserId != 0)
                {
                    // As in GetProjectItems, 0 and null both leave PWUserId out.
                    urlSegments.Add("PWUserId", PWUserId.ToString());
                }

                // this item needs to be passed as URL segment.
                if (fileNameContains != null)
                {
                    // The default empty string is still sent as "start"; only null is skipped.
                    urlSegments.Add("start", fileNameContains.ToString());
                }

                // this item needs to be passed as URL segment.
                urlSegments.Add("orderBy", orderBy.ToString());

                if (isPublished != null)
                {
                    // Sent unless the caller passes null; the default is 1.
                    urlSegments.Add("isPublished", isPublished.ToString());
                }

                // bool.ToString gives "True" or "False", so this segment is always sent. The
                // default false sends "False".
                urlSegments.Add("fromIsLatestSet", fromIsLatestSet.ToString());
                // Here SortBy and SortOrder are URL segments, whereas the export methods send them
                // as headers. The defaults are "OrdinalNumber" and "0".
                urlSegments.Add("SortBy", SortBy);
                urlSegments.Add("SortOrder", SortOrder);

                Dictionary<string, string> customHeaders = new Dictionary<string, string>();

                if (pageNo != null)
                {
                    // As in GetProjectItems, each paging header is sent only when its value is
                    // given.
                    customHeaders.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    customHeaders.Add("PerPage", pageSize.ToString());
                }

                // Only shareMode 1 adds the sharefolderprintorder header. The default 0, and any
                // other value, add nothing.
                if (shareMode == 1)
                {
                    customHeaders.Add("sharefolderprintorder", "true");
                }

                // This detail needs to be used by tier
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());

                // Short overload against /ProjectItemOpt, without the extra arguments
                // GetProjectItems passes.
                using (HttpWebResponse response = new HttpHelper().InvokeService(
                                                   JaldeRioWebApi.ProjectItemResourceOpt,
                                                    "GET", null,
                                                   urlSegments, customHeaders, out responseMessage))
                {
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string projectString = HttpHelper.GetText(response);
                        // The body is parsed into the lighter Opt item types rather than Document
                        // and Folder.
                        ProjectItemsOpt projcontent = JsonConvert.DeserializeObject<ProjectItemsOpt>(projectString);

                        // The plurals below refer to the collection objects
                        docs = new DocumentOpt[projcontent.Documents.Count()];
                        // As in GetProjectItems, null Documents or Folders collections throw while
                        // sizing and end in the catch.
                        folders = new ProjectFolderOpt[projcontent.Folders.Count()];
                        int index = 0;
                        foreach (DocumentOpt doc in projcontent.Documents)
                        {
                            docs[index++] = doc;
                        }

                        // The index is reset before filling the folders array.
                        index = 0;
                        foreach (ProjectFolderOpt folder in projcontent.Folders)
                        {
                            folders[index++] = folder;
                        }

                    }          
                            
                    // Header mapping matches GetProjectItems, except that FolderCount (default 0)
                    // replaces the shortcut and unpublish counts. For example, FolderCount "3"
                    // gives 3, and a missing FileCount still gives -1.
                    return new ProjectItemsOptJsonResponse()
                    {
                        Folders = folders,
                        Documents = docs,

                        DocumentCount = string.IsNullOrEmpty(responseMessage) ?
                            (string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])) : -1,

                        FolderCount = string.IsNullOrEmpty(responseMessage) ?
                            (string.IsNullOrEmpty(response.Headers["FolderCount"]) ? 0 : int.Parse(response.Headers["FolderCount"])) : 0,

                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,

                            Next = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,

                            Last = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,

                            ContentRange = string.IsNullOrEmpty(responseMessage) ?
                                (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty

                        },
                        

                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage)

                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced at Error level with the full text and then returned.
                LogManager.Trace(
                        "JaldeRioWebApi.GetDocumentList",
                        TraceCategoryType.Error,
                        ex.ToString());

                // A Failed result without documents, folders or PageRange.
                return new ProjectItemsOptJsonResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit, after the response has been disposed.
                InvokeDisposer();
            }
        }

    }
}
