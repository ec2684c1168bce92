/*
 * Fetches project lists, print-order document lists and contact lists, and counts of contacts,
 * from the collaboration API. Each method builds a query dictionary and a header dictionary from
 * its arguments and passes them to HttpHelper.InvokeService, which reports a failed call through
 * an out error string. On success the body text is turned into entity arrays with Json.NET and
 * wrapped in a response object. An empty error string gives a Successfull status in every method
 * that sets one; any text gives Failed plus an Exception carrying that text, and the paging values
 * fall back to -1. Thrown exceptions are traced through LogManager.Trace and become a Failed
 * response, or 0 for the plain count. Most methods end with InvokeDisposer in a finally block, so
 * it runs on both the return path and the failure path.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>Implements JaldeRio web api client</summary>
///
/// <remarks>This class for calling the webservice Which is hosted in JaldeRio to get all projects and documents etc.
/// </remarks>
namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi,
                                        ISkysiteWebApiRFI,
                                        ISkysiteWebApiPunch,
                                        ISkysiteWebApiPhoto
    {
        /// <summary>
        /// POSTs the given projects as JSON to ProjectResource + "/GetProjectShareUserCount",
        /// scoped to this client's _pinprojectid, and returns the ProjectInfo array that the
        /// service sends back in the body.
        /// </summary>
        public GetProjectListResponse GetProjectsShareUserCount(List<ProjectInfo> ProjectList)
        {
            try
            {
                // InvokeService fills this through its out parameter. Empty means the call
                // succeeded; any text becomes the message of the Error exception and sets the
                // status to Failed.
                string strProjRes = string.Empty;
                string strProjectListResource = ProjectResource + "/GetProjectShareUserCount";                

				// The whole list becomes the request body. A null list serializes to the JSON
				// literal null rather than throwing.
				string projectListJson = JsonConvert.SerializeObject(ProjectList);
                
                var queryStringValues = new Dictionary<string, string>();
                // The same id is sent twice, as this query value and through the header helper
                // below. Both come from the instance field _pinprojectid.
                queryStringValues.Add("PINProjectID", _pinprojectid.ToString());
                Dictionary<string, string> objNameValueCollection = new Dictionary<string, string>();
                // addPinProjectIDToHeader receives the header dictionary, the header key and the
                // id string. The dictionary is then passed as InvokeService's header argument.
                addPinProjectIDToHeader(
                     objNameValueCollection
                    , "PINProjectID"
                    , _pinprojectid.ToString());

                // The arguments are the resource path, the verb, the JSON body, the query values,
                // the headers, the out error text, the constant 2 and the CollaborationAPI target.
                // The response is disposed when the using block ends.
                using (var webResponse = new HttpHelper().InvokeService(strProjectListResource
                                                                        , "POST"
                                                                        , projectListJson
                                                                        , queryStringValues
                                                                        , objNameValueCollection
                                                                        , out strProjRes
                                                                        , 2
                                                                        , externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // The body is read and parsed before strProjRes is checked. A body that is not
                    // a JSON array of projects throws here, and that case is handled by the catch
                    // below.
                    var projectList = JsonConvert.DeserializeObject<ProjectInfo[]>(HttpHelper.GetText(webResponse));
                    // Status and Error both depend on strProjRes. Empty gives Successfull with a
                    // null Error; non-empty gives Failed with an Exception whose message is that
                    // text.
                    return new GetProjectListResponse()
                    {
                        Status = string.IsNullOrEmpty(strProjRes) ? ResponseStatus.Successfull : ResponseStatus.Failed,
                        Projects = projectList,
                        Error = string.IsNullOrEmpty(strProjRes) ? null : new Exception(strProjRes)
                    };
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse failure, is traced with its full ToString
                // text. It is turned into a Failed response with no Projects.
                LogManager.Trace("JaldeRioWebApi.GetProjectList", TraceCategoryType.Error, ex.ToString());
                return new GetProjectListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // This runs after the return in try and after the one in catch, so every call of
                // this method reaches InvokeDisposer.
                InvokeDisposer();
            }        
        }

        /// <summary>
        /// Implements gets the list of projects
        /// </summary>
        /// <param name="pageNo">Page No (1..n)</param>
        /// <param name="pageSize">Page size</param>
        /// <param name="isCabinet">if true returns cabinet folders</param>
        /// <param name="isArchived">IF true returns archived projects for given user</param>
        /// <param name="projectNameContains">Proejct name search propery</param>
        /// <returns>Returns list of projects with count</returns>
        public GetProjectListJsonResponse GetProjectListJson(int? pageNo, int? pageSize,
                                         bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false
                                         , int orderBy = 0
                                         , int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic = null,int favorite=-1
                                         , int? userLicenseType = null, bool IsGuest = false, string lastLoginDate = "", int RENTANOFileViewType = 1, string SortBy = "ProjectNumber", string SortOrder = "0",int IsForNewPublishWorkflow=0)
        {
            // Builds query values and paging headers from the filters and GETs the project list.
            // Each returned project is stamped with the requested page number, and the list is
            // returned re-serialized as a JSON string with paging values taken from the response
            // headers. Optional filters go out only when set. With all defaults and null page
            // values, the request carries only orderBy, showUnpublishCount=1 and module in the
            // query, and SortBy=ProjectNumber and SortOrder=0 as headers.
            try
            {
                string strProjRes = string.Empty;
                // The base resource is used unless the publish-workflow flag below switches to the
                // /GetProjects sub-path.
                string strProjectListResource = ProjectResource;

                // orderBy is the only query value that is always present, seeded by the collection
                // initializer. Every later Add uses a distinct key, since Dictionary.Add throws on
                // a repeated key.
                var queryStringValues = new Dictionary<string, string>()
                                                        {
                                                            {"orderBy", orderBy.ToString()}
                                                        };
                // The name filter is sent under the key "start". Only null is skipped, so an empty
                // string is still sent.
                if (projectNameContains != null)
                    queryStringValues.Add("start", projectNameContains.ToString());

                // Both flags are sent as "1" only when true. False leaves the key out rather than
                // sending "0".
                if (isCabinet)
                    queryStringValues.Add("isCabinet", "1");

                if (isArchived)
                    queryStringValues.Add("isArchived", "1");
                
                // showUnpublishCount is always sent and takes its value from RENTANOFileViewType,
                // which defaults to 1.
                queryStringValues.Add("showUnpublishCount", RENTANOFileViewType.ToString());
               
                // Only a positive value both adds the flag and switches the path. For example, 1
                // gives ProjectResource + "/GetProjects" with IsForNewPublishWorkflow=1, while 0
                // or a negative value keeps the base path and sends no flag.
                if (IsForNewPublishWorkflow > 0)
                {
                    queryStringValues.Add("IsForNewPublishWorkflow", IsForNewPublishWorkflow.ToString());
                    strProjectListResource = strProjectListResource + @"/GetProjects";
                }



                // Before the request is built further, the account id is traced at Information
                // level, or a fixed note is traced when it is null.
                if (accountid != null)
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.Information, accountid.ToString());
                else
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.Information, "No Account ID");

                if (accountid != null)
                    queryStringValues.Add("accountId", accountid.ToString());

                // Calling ToString on a bool? with a value gives "True" or "False" with a capital
                // letter. isGuest below is instead sent as lowercase "true".
                if (IsPublic != null)
                    queryStringValues.Add("isPublic", IsPublic.ToString());
                

                // The default -1 means no favorite filter. 0 or any higher value is sent as
                // isFavorite, so 0 is a real filter value.
                if (favorite > -1)
                    queryStringValues.Add("isFavorite", favorite.ToString());
                // Enum.ToString returns the member name, so the module goes out as its name, not
                // its number.
                queryStringValues.Add("module", module.ToString());
                if (userLicenseType != null)
                    queryStringValues.Add("userLicenseType", userLicenseType.ToString());
                if (IsGuest)
                    queryStringValues.Add("isGuest", "true");
                // lastLoginDate is passed through as given, with no parsing or formatting. It is
                // skipped when null or empty.
                if (!string.IsNullOrEmpty(lastLoginDate))
                    queryStringValues.Add("lastLoginDate", lastLoginDate);

                // Paging and sorting travel as request headers, not as query values.
                var headers = new Dictionary<string, string>();

                // A null page number or page size leaves that header out. Neither value is
                // range-checked here.
                if (pageNo != null)
                    headers.Add("Page", pageNo.ToString());

                if (pageSize != null)
                    headers.Add("PerPage", pageSize.ToString());

                if (getItemsCount)
                    headers.Add("FetchItemsCount", "true");

                // SortBy and SortOrder are always added, defaulting to "ProjectNumber" and "0".
                headers.Add("SortBy", SortBy);
                headers.Add("SortOrder", SortOrder);


                // This is a GET with no body, using the same constant 2 and CollaborationAPI
                // target as the other calls.
                using (var webResponse = new HttpHelper().InvokeService(strProjectListResource
                                                                        , "GET"
                                                                        , null
                                                                        , queryStringValues
                                                                        , headers
                                                                        , out strProjRes
                                                                        , 2
                                                                        , externalAPI: ExternalAPIs.CollaborationAPI))
                {

                    // A null result is tolerated here. The loop and the Projects check below both
                    // guard against it.
                    var projectList = JsonConvert.DeserializeObject<ProjectInfo[]>(HttpHelper.GetText(webResponse));

                    // The null-coalescing empty array lets a null list pass the loop.
                    // GetValueOrDefault stamps 0 when no page was requested; asking for page 3
                    // marks every returned project with CurrentPageNo 3.
                    foreach (ProjectInfo project in projectList ?? new ProjectInfo[0])
                    {
                        project.CurrentPageNo = pageNo.GetValueOrDefault();
                    }
                    // Each paging field is read only on success. A present header is parsed with
                    // int.Parse, and a missing or empty one gives -1. On error all three numbers
                    // are -1 and ContentRange is empty. A non-numeric header makes int.Parse
                    // throw, which the catch turns into a Failed response. Projects is the stamped
                    // list serialized back to JSON, or an empty string when the list is null or
                    // has no items.
                    return new GetProjectListJsonResponse()
                    {
                        Status = string.IsNullOrEmpty(strProjRes) ? ResponseStatus.Successfull : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        Projects = projectList != null && projectList.Count() > 0 ? JsonConvert.SerializeObject(projectList) : string.Empty,
                        Error = string.IsNullOrEmpty(strProjRes) ? null : new Exception(strProjRes)
                    };
                }

            }
            catch (Exception ex)
            {
                // Same failure shape as the other list methods: the full exception text is traced,
                // and a Failed status is returned with no PageRange and no Projects.
                LogManager.Trace("JaldeRioWebApi.GetProjectList", TraceCategoryType.Error, ex.ToString());
                return new GetProjectListJsonResponse()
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
        /// Takes the same filters as GetProjectListJson but always calls ProjectResource +
        /// "/GetProjectsOpt" and adds an isoptmizationCall flag. It returns the parsed
        /// ProjectInfoOpt array directly, without stamping page numbers or re-serializing.
        /// </summary>
        public GetProjectListOptJsonResponse GetProjectListJsonOpt(int? pageNo, int? pageSize,
                                        bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false
                                        , int orderBy = 0
                                        , int? accountid = null, PCModule module = PCModule.RENTANO, bool? IsPublic = null, int favorite = -1
                                        , int? userLicenseType = null, bool IsGuest = false, string lastLoginDate = "", int RENTANOFileViewType = 1, string SortBy = "ProjectNumber", string SortOrder = "0"
                                        , int IsForNewPublishWorkflow = 0, int isOptcall = 1)
        {
            try
            {
                string strProjRes = string.Empty;
                // The path never varies here. IsForNewPublishWorkflow only adds its query flag and
                // does not change the resource.
                string strProjectListResource = ProjectResource + "/GetProjectsOpt";

                var queryStringValues = new Dictionary<string, string>()
                                                        {
                                                            {"orderBy", orderBy.ToString()}
                                                        };
                // As in GetProjectListJson, only a null name skips the "start" key, and the
                // boolean filters are sent as "1" only when true.
                if (projectNameContains != null)
                    queryStringValues.Add("start", projectNameContains.ToString());

                if (isCabinet)
                    queryStringValues.Add("isCabinet", "1");

                if (isArchived)
                    queryStringValues.Add("isArchived", "1");

                queryStringValues.Add("showUnpublishCount", RENTANOFileViewType.ToString());

                if (IsForNewPublishWorkflow > 0)
                {
                    queryStringValues.Add("IsForNewPublishWorkflow", IsForNewPublishWorkflow.ToString());
                }

                if (accountid != null)
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.Information, accountid.ToString());
                else
                    LogManager.Trace("SDK:GetProjectList", TraceCategoryType.Information, "No Account ID");

                if (accountid != null)
                    queryStringValues.Add("accountId", accountid.ToString());

                if (IsPublic != null)
                    queryStringValues.Add("isPublic", IsPublic.ToString());


                // The default -1 omits isFavorite, while 0 and above are sent as given.
                if (favorite > -1)
                    queryStringValues.Add("isFavorite", favorite.ToString());
                queryStringValues.Add("module", module.ToString());
                // isOptcall defaults to 1, so the flag is sent unless the caller passes 0 or a
                // negative value.
                if (isOptcall > 0)
                    queryStringValues.Add("isoptmizationCall", isOptcall.ToString());
                if (userLicenseType != null)
                    queryStringValues.Add("userLicenseType", userLicenseType.ToString());
                if (IsGuest)
                    queryStringValues.Add("isGuest", "true");
                if (!string.IsNullOrEmpty(lastLoginDate))
                    queryStringValues.Add("lastLoginDate", lastLoginDate);

                // Page, PerPage and FetchItemsCount are added only when given. SortBy and
                // SortOrder are always added.
                var headers = new Dictionary<string, string>();

                if (pageNo != null)
                    headers.Add("Page", pageNo.ToString());

                if (pageSize != null)
                    headers.Add("PerPage", pageSize.ToString());

                if (getItemsCount)
                    headers.Add("FetchItemsCount", "true");

                headers.Add("SortBy", SortBy);
                headers.Add("SortOrder", SortOrder);
                

                using (var webResponse = new HttpHelper().InvokeService(strProjectListResource
                                                                        , "GET"
                                                                        , null
                                                                        , queryStringValues
                                                                        , headers
                                                                        , out strProjRes
                                                                        , 2
                                                                        , externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // Unlike GetProjectListJson, a null result is returned as is in Projects, and
                    // no CurrentPageNo is set on the items.
                    var projectList = JsonConvert.DeserializeObject<ProjectInfoOpt[]>(HttpHelper.GetText(webResponse));

                    // Paging values follow the same rule as elsewhere: parsed header values on
                    // success, and -1 or an empty ContentRange when a header is missing or the
                    // call reported an error.
                    return new GetProjectListOptJsonResponse()
                    {
                        Status = string.IsNullOrEmpty(strProjRes) ? ResponseStatus.Successfull : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(strProjRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        Projects = projectList,
                        Error = string.IsNullOrEmpty(strProjRes) ? null : new Exception(strProjRes)
                    };
                }

            }
            catch (Exception ex)
            {
                // Exceptions from building the request, from the call, from parsing JSON or from
                // parsing headers all end here as a Failed response.
                LogManager.Trace("JaldeRioWebApi.GetProjectList", TraceCategoryType.Error, ex.ToString());
                return new GetProjectListOptJsonResponse()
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
        /// Implements gets the list of documents
        /// </summary>
        /// <param name="projectID">Proejct id for documents</param>
        /// <param name="folderID">Parent folder id. If null gets all folders for the projectID</param>
        /// <param name="documentID">GEts only specified documentID typically for downloading a document. If null gets all documents</param>
        /// <param name="pageNo">Page No (1..n)</param>
        /// <param name="pageSize">Page size. If 0 or negative value it is ignored</param>
        /// <param name="fileNameContains">does not consider this value when null. When given value it searches for document name</param>
        /// <returns>Returns list of documents with count</returns>
        public GetDocumentListResponse GetDocumentListForPrintOrder(int projectID, int? folderID, int? documentID, int? pageNo, int? pageSize, string fileNameContains = null, string strConditions = null, int isPublished = 1, string SortBy = "", string SortOrder = "")
        {

            // GETs documents for one project from the fixed "/ProjectDocument/GetDocuments"
            // resource. The request can be narrowed to a folder, a single document or a name
            // prefix, with paging and sorting sent as headers. Documents stay null when the call
            // reports an error.
            try
            {
                string strDocRes = string.Empty;
                // This stays null unless the call succeeds, so callers see null Documents
                // alongside a Failed status.
                Document[] documentList = null;
                var queryStringValues = new Dictionary<string, string>();
                queryStringValues.Add("pinProjectId", projectID.ToString());
                // A null folderID leaves parentFolderId out of the query.
                if (folderID != null)
                    queryStringValues.Add("parentFolderId", folderID.ToString());
                // Only a positive id is sent. Null, 0 or a negative value asks for no single
                // document.
                if ((documentID != null) && documentID > 0)
                {
                    queryStringValues.Add("projectDocumentId", documentID.ToString());
                }
                if (fileNameContains != null)
                    queryStringValues.Add("start", fileNameContains.ToString());
                // isPublished is always sent and defaults to 1.
                queryStringValues.Add("isPublished", isPublished.ToString());

                var headers = new Dictionary<string, string>();
                // The project id is also handed to addPinProjectIDToHeader under the key
                // "pinProjectId", in addition to the query value of the same name.
                addPinProjectIDToHeader(headers
                                    , "pinProjectId"
                                    , projectID.ToString());

                if (pageNo != null)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize != null)
                    headers.Add("PerPage", pageSize.ToString());

                // strConditions only decides this header. When it is null, empty or whitespace,
                // sharefolderprintorder is added with "true"; any other text leaves the header
                // out, and the text itself is not sent.
                if (string.IsNullOrWhiteSpace(strConditions))
                {
                    headers.Add("sharefolderprintorder", "true");
                }
                // Both sort headers default to empty strings and are sent even when empty.
                headers.Add("SortBy", SortBy);
                headers.Add("SortOrder", SortOrder);
                using (var webResponse = new HttpHelper().InvokeService("/ProjectDocument/GetDocuments", "GET", null, queryStringValues, headers, out strDocRes, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only when no error text came back.
                    if (string.IsNullOrEmpty(strDocRes))
                    {
                        string res = HttpHelper.GetText(webResponse);
                        List<Document> docs = JsonConvert.DeserializeObject<List<Document>>(res);
                        // The list is copied element by element into an array of the same length
                        // to fill the Documents field. An empty JSON array gives a zero-length
                        // array, not null.
                        documentList = new Document[docs.Count];
                        int i = 0;
                        foreach (Document doc in docs)
                        {
                            documentList[i++] = doc;
                        }
                    }

                    // Paging is handled as in the project calls: parsed header values on success,
                    // and -1 or an empty ContentRange otherwise.
                    return new GetDocumentListResponse()
                    {
                        Documents = documentList,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty

                        },

                        Status = string.IsNullOrEmpty(strDocRes) ? ResponseStatus.Successfull : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strDocRes) ? null : new Exception(strDocRes)
                    };
                }

            }
            catch (Exception ex)
            {
                // A failure is traced under this method's name and returned as Failed with no
                // Documents.
                LogManager.Trace("JaldeRioWebApi.GetDocumentListForPrintOrder", TraceCategoryType.Error, ex.ToString());
                return new GetDocumentListResponse()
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
        /// Implements gets the list of contacts
        /// </summary>
        /// <param name="mode">
        /// 1-Load all companies of parent pinprojectid(project)
        /// 2-Load persons of subcompany(start = companyname)(project)
        /// 3-Load companies with name start value(project)
        /// 4-Load subcompanies of parent company(start = companyname)(project)
        /// 5-Load persons & compnay of main company(group)
        /// 6-Load Sub Companies with persons(RTI Module)
        /// 7-Load Main Company with persons(RTI Module)
        /// 8-Load Main Company & Sub Company with persons who have permissions of Punch and RFI Module
        /// </param>
        /// <param name="pageNo">Page No (1..n)</param>
        /// <param name="pageSize">Page size. If 0 or negative value it is ignored</param>
        /// <param name="start">start with the sting. If empty it is ignored</param>
        /// <returns>Returns list of companies or persone in a company</returns>
        public GetContactListResponse GetContactList(int mode, int? pageNo, int? pageSize, string start = "", string CompanyName = "", string SortBy = "", string SortOrder = "0", int pinProjectID = 0, bool IsCompanyNameEmpty = false)
        {
            // Looks up contacts for the given mode, optionally scoped to a project and a name
            // prefix. It fills three Encrypted fields on each result before returning the array
            // with paging values.
            try
            {
                string strDocRes = string.Empty;
                // This is null unless the call succeeds and the body deserializes to a non-null
                // list.
                ContactDetails[] contactsList = null;
                var queryStringValues = new Dictionary<string, string>();
                // The query value is added only for a positive id. addPinProjectIDToHeader below
                // is called with the id whatever its value, including the default 0.
                if (pinProjectID > 0)
                    queryStringValues.Add("pinProjectID", pinProjectID.ToString());

                queryStringValues.Add("mode", mode.ToString());
                // A non-empty start adds both the prefix and startwith=1. An empty or null start
                // sends neither.
                if (!string.IsNullOrEmpty(start))
                {
                    queryStringValues.Add("start", start);
                    queryStringValues.Add("startwith", "1");
                }
                // CompanyName is sent even when empty. IsCompanyNameEmpty goes out as "True" or
                // "False" from bool.ToString.
                queryStringValues.Add("CompanyName", CompanyName);
                queryStringValues.Add("IsCompanyNameEmpty", IsCompanyNameEmpty.ToString());

                var headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(
                     headers
                    , "pinProjectID"
                    , pinProjectID.ToString());

                // Page and PerPage are added only when not null, while SortBy and SortOrder always
                // go out, with SortOrder defaulting to "0".
                if (pageNo != null)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize != null)
                    headers.Add("PerPage", pageSize.ToString());
                headers.Add("SortBy", SortBy);
                headers.Add("SortOrder", SortOrder);
                // Calls ContactResource with the same argument pattern as the other lookups.
                using (var webResponse = new HttpHelper().InvokeService(ContactResource, "GET", null, queryStringValues, headers, out strDocRes, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strDocRes))
                    {
                        string res = HttpHelper.GetText(webResponse);
                        List<ContactDetails> contacts = JsonConvert.DeserializeObject<List<ContactDetails>>(res);
                        // A null result, such as a body of JSON null, leaves contactsList null
                        // while Status is still Successfull.
                        if (contacts != null)
                        {
                            contactsList = new ContactDetails[contacts.Count];
                            int i = 0;
                            foreach (ContactDetails contact in contacts)
                            {
                                // The three Encrypted fields are set from
                                // ExtensionClass.EncriptInt applied to PWContactID, PublicPWUserID
                                // and GuestPWUserID. Each contact object is changed in place and
                                // then stored in the array.
                                contact.EncryptedPWContactID = ExtensionClass.EncriptInt(contact.PWContactID);
                                contact.EncryptedPWUserID = ExtensionClass.EncriptInt(contact.PublicPWUserID);
                                contact.EncryptedGuestPWUserID = ExtensionClass.EncriptInt(contact.GuestPWUserID);
                                contactsList[i++] = contact;
                            }
                        }

                    }

                    // The paging fields use the same rule as the other list calls: parsed values
                    // on success, and -1 or an empty ContentRange on error or when a header is
                    // absent.
                    return new GetContactListResponse()
                    {
                        Status = string.IsNullOrEmpty(strDocRes) ? ResponseStatus.Successfull : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        contactdetails = contactsList,
                        Error = string.IsNullOrEmpty(strDocRes) ? null : new Exception(strDocRes)
                    };
                }

            }
            catch (Exception ex)
            {
                // Any exception is traced and returned as Failed, with no contacts and no paging
                // values.
                LogManager.Trace("JaldeRioWebApi.GetContact", TraceCategoryType.Error, ex.ToString());
                return new GetContactListResponse()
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
        /// Implements gets the list of group contacts
        /// </summary>
        /// <param name="start">start with the string</param>
        /// <param name="pageNo">Page No (1..n)</param>
        /// <param name="pageSize">Page size. If 0 or negative value it is ignored</param>
        /// <returns>Returns list of group contacts in a company</returns>
        public GetGroupContactResponse GetGroupContactList(string start, int startwith, int? pageNo, int? pageSize)
        {
            // GETs group contacts from GroupContactResource with paging headers. It fills
            // EncryptedPWContactID and EncryptedPWUserID on each result and returns them with
            // paging values.
            try
            {
                string strDocRes = string.Empty;
                GroupContact[] grpContactsList = null;
                var queryStringValues = new Dictionary<string, string>();

                // start and startwith=1 are always sent. No sort headers are added in this method.
                queryStringValues.Add("start", start);
                queryStringValues.Add("startwith", "1");



                var headers = new Dictionary<string, string>();

                // Page and PerPage headers are added only for non-null values.
                if (pageNo != null)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize != null)
                    headers.Add("PerPage", pageSize.ToString());


                using (var webResponse = new HttpHelper().InvokeService(GroupContactResource, "GET", null, queryStringValues, headers, out strDocRes, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed only when no error text came back. Otherwise
                    // GroupContacts stays null.
                    if (string.IsNullOrEmpty(strDocRes))
                    {
                        string res = HttpHelper.GetText(webResponse);
                        List<GroupContact> grpContacts = JsonConvert.DeserializeObject<List<GroupContact>>(res);

                        grpContactsList = new GroupContact[grpContacts.Count];
                        int i = 0;
                        GetGroupContactCount(start, startwith);
                        foreach (GroupContact grpContact in grpContacts)
                        {
                            // A null PublicPWUserID is replaced with 0 before EncriptInt is
                            // applied, so a contact without one gets EncriptInt(0). PWContactID is
                            // used as is.
                            int intPublicPWUserID = grpContact.PublicPWUserID.HasValue ? grpContact.PublicPWUserID.GetValueOrDefault() : 0;
                            grpContact.EncryptedPWContactID = ExtensionClass.EncriptInt(grpContact.PWContactID);
                            grpContact.EncryptedPWUserID = ExtensionClass.EncriptInt(intPublicPWUserID);
                            grpContactsList[i++] = grpContact;
                        }
                    }

                    // The status and paging values are built the same way as in GetContactList.
                    return new GetGroupContactResponse()
                    {
                        Status = string.IsNullOrEmpty(strDocRes) ? ResponseStatus.Successfull : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(strDocRes) ?
                                                string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },

                        GroupContacts = grpContactsList,
                        Error = string.IsNullOrEmpty(strDocRes) ? null : new Exception(strDocRes)
                    };
                }

            }
            catch (Exception ex)
            {
                // A failure is traced and returned as Failed with no group contacts.
                LogManager.Trace("JaldeRioWebApi.GetGroupContactList", TraceCategoryType.Error, ex.ToString());
                return new GetGroupContactResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }

        }
        /// <summary>
        /// Implements gets the count of distnict group contacts
        /// </summary>
        public int GetGroupContactCount(string start, int startwith)
        {
            // Requests GroupContactResource with start, startwith=1 and a fixed Module value, and
            // no headers. The plain-text body is read as an integer, so a body of "42" returns 42.
            // It returns 0 when the call reports an error, when the body is empty, or when any
            // exception occurs, including a body that Convert.ToInt32 cannot parse.
            try
            {
                int intCount = 0;
                string strDocRes = string.Empty;
                var queryStringValues = new Dictionary<string, string>();

                queryStringValues.Add("start", start);
                queryStringValues.Add("startwith", "1");
                queryStringValues.Add("Module", "RENTANO");
                // null is passed for the headers, so no paging or sort headers go with this
                // request.
                using (var webResponse = new HttpHelper().InvokeService(GroupContactResource, "GET", null, queryStringValues, null, out strDocRes, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strDocRes))
                    {
                        string res = HttpHelper.GetText(webResponse);
                        // An empty body leaves the count at 0 rather than calling Convert.ToInt32
                        // on it.
                        if (!string.IsNullOrEmpty(res))
                        {
                            intCount = Convert.ToInt32(res);
                        }
                    }


                }
                return intCount;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetGroupContactList", TraceCategoryType.Error, ex.ToString());
                // Returning 0 here makes a failed call look the same as a real count of zero to
                // the caller.
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Implements gets the contacts count
        /// </summary>
        /// <param name="pageNo">Page No (1..n)</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Returns list of contacts count</returns>
        public GetContactListResponse GetContactsCount(int? pageNo, int? pageSize, string start = "", string CompanyName = "")
        {
            // Queries ContactResource with start, startwith=1, CompanyName and a fixed module
            // value, and reads the body as a count. Page headers are still sent when given. On the
            // normal path only ContactCount and Error are set, so Status keeps the type's default
            // there.
            try
            {
                string strDocRes = string.Empty;
                var queryStringValues = new Dictionary<string, string>();
                // start and CompanyName are sent as given, even when they are empty strings.
                queryStringValues.Add("start", start);
                queryStringValues.Add("startwith", "1");
                queryStringValues.Add("CompanyName", CompanyName);
                queryStringValues.Add("module", "RENTANO");
                var headers = new Dictionary<string, string>();
                if (pageNo != null)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize != null)
                    headers.Add("PerPage", pageSize.ToString());

                using (var webResponse = new HttpHelper().InvokeService(ContactResource, "GET", null, queryStringValues, headers, out strDocRes, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    int count = 0;
                    if (string.IsNullOrEmpty(strDocRes))
                    {
                        string res = HttpHelper.GetText(webResponse);
                        // TryParse leaves count at 0 for an empty or non-numeric body without
                        // throwing. For example, "17" gives 17 and "abc" gives 0.
                        int.TryParse(res, out count);
                    }

                    // Error carries the call's error text when there is one. ContactCount is then
                    // 0, because the body was not read.
                    return new GetContactListResponse()
                    {
                        ContactCount = count,
                        Error = string.IsNullOrEmpty(strDocRes) ? null : new Exception(strDocRes)
                    };
                }

            }
            catch (Exception ex)
            {
                // Exceptions are traced and returned with a Failed status and a ContactCount of 0,
                // the type's default.
                LogManager.Trace("JaldeRioWebApi.GetContactsCount", TraceCategoryType.Error, ex.ToString());
                return new GetContactListResponse()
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
    }

}
