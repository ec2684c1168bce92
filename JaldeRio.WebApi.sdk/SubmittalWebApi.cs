/*
 * Wraps the server's Submittal endpoints in synchronous client calls. Each public method fills a
 * query-parameter dictionary and a header dictionary, and may serialize an entity into a JSON body
 * with Newtonsoft.Json. It then sends the request through HttpHelper.InvokeService to the
 * CollaborationAPI under the /Submittal route prefix. Most methods first stamp the project id into
 * the headers through addPinProjectIDToHeader. The response text becomes an entity, a primitive,
 * or a typed response whose Status and Error come from the error string InvokeService returns
 * through its out parameter. Calls share no state apart from the route prefix, and each creates
 * its own HttpHelper and disposes its HttpWebResponse in a using block.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Web;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;

#endregion

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Groups one method per server action; the methods do not depend on one another, so they can
    /// be called in any order on the same instance.
    /// </summary>
    internal class SubmittalWebApi
    {
        #region PUBLIC METHODS

        /// <summary>
        /// Route prefix that every method joins with its action name; for example "/Submittal" +
        /// "/CreateSubmittal" gives the relative route "/Submittal/CreateSubmittal" passed to
        /// InvokeService.
        /// </summary>
        private const string SubmittalResource = "/Submittal";
        /// <summary>
        /// Project id captured by the constructor; the methods shown take the project id as an
        /// argument on every call instead.
        /// </summary>
        int PINProjectID = 0;

        /// <summary>
        /// The argument is optional, so new SubmittalWebApi() leaves the stored project id at 0.
        /// </summary>
        internal SubmittalWebApi(int pinProjectID = 0)
        {
            PINProjectID = pinProjectID;
        }

        /// <summary>
        /// Adds three fixed keys to the caller's header dictionary; because Dictionary.Add throws
        /// ArgumentException on a duplicate key, it must be called at most once per dictionary, and
        /// callers must not have added these keys already.
        /// </summary>
        private void addPinProjectIDToHeader(Dictionary<string, string> header, string pinprojectidqname, string value)
        {
            // Constant flag sent alongside the encoded id; it is always the string "1" regardless
            // of the input.
            header.Add("checkpinprojectid", "1");
            // The id string goes through ExtensionClass.Encript before it is stored, so this
            // header carries the transformed value rather than the plain number.
            header.Add("pinprojectidxx", ExtensionClass.Encript(value));
            // Callers pass the key under which the same project id also travels in the query
            // parameters (for example "pinProjectId", "PINProjectID", "Pid" or "pid"), or an empty
            // string, which some calls use even when a parameter carries the id.
            header.Add("pinprojectidqname", pinprojectidqname);
        }
        /// <summary>
        /// Sends a rollback request for one submittal with all inputs as query parameters and no
        /// body, and returns the server's JSON boolean as is.
        /// </summary>
        public bool RollbackSubmittalSubmittedToOpen(int pinProjectID, int submittalId, DateTime? dueDate)
        {
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectID", pinProjectID.ToString());
            parameters.Add("submittalID", submittalId.ToString());
            // The due date is only sent when supplied; DateTime.ToString() uses the current
            // culture's format, so the same date can produce different parameter text on machines
            // with different regional settings.
            if (dueDate != null)
                parameters.Add("dueDate", dueDate.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            // An empty qname is passed here even though the project id is also in the parameters
            // as "pinProjectID".
            addPinProjectIDToHeader(header, "", pinProjectID.ToString());

            // POST with a null body: the request carries only parameters and headers; the error
            // text from the out argument is not consulted before the body is parsed.
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/RollbackSubmittalSubmittedToOpen", "POST", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The response body must be a JSON boolean literal such as true or false for this
                // deserialization to succeed.
                bool item = JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(wr));
                return item;
            }
        }
        /// <summary>
        /// Posts a full creation payload and returns the new submittal id wrapped with a status
        /// derived from the transport error string.
        /// </summary>
        public CreateSubmittalResponse CreateSubmittal(SubmittalCreation item)
        {
            string error = string.Empty;
            // The whole SubmittalCreation graph, including its nested entity, is serialized into
            // the request body.
            string msg = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The project id is read from the nested SubmittalEntityObject, so that object must be
            // non-null or this line throws NullReferenceException before any request is sent.
            addPinProjectIDToHeader(header, "", item.SubmittalEntityObject.PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittal", "POST", msg, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is parsed as an integer id before the error string is examined, so the
                // status set below only reflects the error string, not whether parsing produced a
                // meaningful id.
                var id = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));

                // Status is Successful and Error null when the error string is empty; otherwise
                // Status is Failed and Error wraps the error text in a new Exception.
                CreateSubmittalResponse response = new CreateSubmittalResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    SubmittalID = id
                };
                return response;
            }
        }

        /// <summary>
        /// Posts one workflow definition and returns the server's copy of it inside a one-element
        /// list, with Status and Error derived from the error string.
        /// </summary>
        public SubmittalWorkflowResponse CreateSubmittalWorkflow(SubmittalWorkflow item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The project id comes from the workflow item itself, so it must be set on the item
            // before this call.
            addPinProjectIDToHeader(header, "", item.PinProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalWorkflow", "POST", msg, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The server is expected to echo back the stored workflow as a single JSON object,
                // not an array.
                var retval = JsonConvert.DeserializeObject<SubmittalWorkflow>(HttpHelper.GetText(wr));
                SubmittalWorkflowResponse response = new SubmittalWorkflowResponse();

                // The single result is wrapped in a new list so callers can read the same
                // SubmittalWorkflows shape returned by GetSubmittalWorkflows; if deserialization
                // yields null, the list holds one null element.
                response.SubmittalWorkflows = new List<SubmittalWorkflow>();
                response.SubmittalWorkflows.Add(retval);

                response.Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                response.Error = String.IsNullOrEmpty(error) ? null : new Exception(error);
                return response;
            }
        }

        /// <summary>
        /// Fetches every workflow for a project with a GET and wraps the array in a
        /// SubmittalWorkflowResponse.
        /// </summary>
        public SubmittalWorkflowResponse GetSubmittalWorkflows(int pinProjectId)
        {
            string error = string.Empty;

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", pinProjectId.ToString());

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalWorkflows", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                var items = JsonConvert.DeserializeObject<List<SubmittalWorkflow>>(HttpHelper.GetText(wr));
                SubmittalWorkflowResponse response = new SubmittalWorkflowResponse();

                // For a null or empty result the SubmittalWorkflows property is left as the
                // response constructor set it instead of being assigned an empty list.
                if (items != null && items.Any())
                {
                    // The deserialized items are copied into a fresh list, so the response owns
                    // its own list instance.
                    response.SubmittalWorkflows = new List<SubmittalWorkflow>(items);
                }
                
                response.Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                response.Error = String.IsNullOrEmpty(error) ? null : new Exception(error);
                return response;
            }
        }

        /// <summary>
        /// Retrieves creator and approver company entries for one workflow via a POST that carries
        /// only query parameters; the server's JSON array is returned directly with no status
        /// wrapper.
        /// </summary>
        public List<SubmittalWorkflowCreatorApprovers> GetWorkflowCompanies(int workflowId, int PINProjectID, int PWAccountID)
        {
            string error = string.Empty;
            // This initial empty list is always replaced by the deserialized result, so a JSON
            // null body yields a null return rather than an empty list.
            List<SubmittalWorkflowCreatorApprovers> retval = new List<SubmittalWorkflowCreatorApprovers>();
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", PINProjectID.ToString());

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pwAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", PINProjectID.ToString());
            parameters.Add("workflowId", workflowId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetWorkflowCompanies", "POST", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                retval = JsonConvert.DeserializeObject<List<SubmittalWorkflowCreatorApprovers>>(HttpHelper.GetText(wr));
                return retval;
            }
        }

        /// <summary>
        /// Asks the server how many submittals match the given entity's number and returns that
        /// count with a status; the whole entity is sent as the JSON body.
        /// </summary>
        public ValidateSubmittalNumberResponse ValidateSubmittalNumber(SubmittalEntity item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/ValidateSubmittalNumber", "POST", msg, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The count is the server's integer; for example a body of 0 would give Count = 0
                // and a body of 2 would give Count = 2.
                var count = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
                ValidateSubmittalNumberResponse response = new ValidateSubmittalNumberResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    Count = count
                };
                return response;
            }
        }

        /// <summary>
        /// Reads one page of the submittal list. Account, project and criteria go as query
        /// parameters, and paging, sorting and filtering go as request headers. The page-navigation
        /// headers of the response are turned into a PageRange.
        /// </summary>
        public GetSubmittalListResponse GetSubmittalList(int PWAccountID, int pinProjectId, int? pageNo, int?
            pageSize, string SortBy = "", string SortOrder = "", int criteria = 0, string FilterBy = "", string CustomFilterBy = "")
        {
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("criteria", criteria.ToString());

            // Paging and sorting values travel as headers rather than query parameters; each is
            // added only when supplied, so absent values leave the server defaults in effect.
            Dictionary<string, string> header = new Dictionary<string, string>();

            if (pageNo != null)
            {
                // Nullable page number: null omits the header entirely, while 0 is sent as "0".
                header.Add("Page", pageNo.ToString());
            }
            if (pageSize != null)
            {
                header.Add("PerPage", pageSize.ToString());
            }
            if (!string.IsNullOrEmpty(SortBy))
            {
                // SortBy must be the exact, case-sensitive name of a GetSubmittallistSortBy
                // member; any other non-empty text makes Enum.Parse throw ArgumentException before
                // the request is sent.
                GetSubmittallistSortBy columnorder = (GetSubmittallistSortBy)Enum.Parse(typeof(GetSubmittallistSortBy), SortBy);
                // For an enum whose underlying type is int, GetHashCode returns the underlying
                // numeric value, so the member's number is sent; a member declared with value 3
                // would send "3".
                header.Add("SortBy", columnorder.GetHashCode().ToString());
            }
            if (!string.IsNullOrEmpty(SortOrder))
            {
                // Sort order is passed through as text without validation.
                header.Add("SortOrder", SortOrder.ToString());
            }
            if (!string.IsNullOrEmpty(FilterBy))
            {
                // FilterBy and CustomFilterBy strings are forwarded verbatim as header values.
                header.Add("FilterBy", FilterBy);
            }
            if (!string.IsNullOrEmpty(CustomFilterBy))
            {
                header.Add("CustomFilterBy", CustomFilterBy);
            }
            // Called after the optional headers so all keys go into the same dictionary; none of
            // the optional keys overlap the three keys the helper adds, so no duplicate-key
            // exception arises here.
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalList", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The list body is a JSON array of SubmittalEntity objects; a JSON null body
                // leaves SubmittalList null.
                var items = JsonConvert.DeserializeObject<SubmittalEntity[]>(HttpHelper.GetText(wr));

                // Each page number is -1 when the error string is non-empty or the header is
                // absent, and otherwise is the header parsed with Int32.Parse. For example
                // Next-Page "4" gives Next = 4, and a missing Max-Page gives Last = -1.
                // TotalRecordCount has no such fallback: it reads the TotalOrdinals header
                // directly, so the response is expected to carry that header.
                GetSubmittalListResponse response = new GetSubmittalListResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    PageRange = new PageRange()
                    {
                        Previous = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Previous-Page"]) ? -1 : Int32.Parse(wr.Headers["Previous-Page"]) : -1,
                        Next = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Next-Page"]) ? -1 : Int32.Parse(wr.Headers["Next-Page"]) : -1,
                        Last = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Max-Page"]) ? -1 : Int32.Parse(wr.Headers["Max-Page"]) : -1,
                        ContentRange = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Content-Range"]) ? String.Empty : wr.Headers["Content-Range"] : String.Empty,
                    },
                    TotalRecordCount = Convert.ToInt32(wr.Headers["TotalOrdinals"].ToString()),
                    SubmittalList = items
                };
                return response;
            }
        }

        /// <summary>
        /// Loads a single submittal by id with a GET; the project id and submittal id go as query
        /// parameters.
        /// </summary>
        public SubmittalEntity GetSubmittalBySubmittalId(int pwAccountId, int pinProjectId, int submittalId)
        {
            // The placeholder instance is overwritten by the deserialized result, so a JSON null
            // body returns null, not this empty entity.
            SubmittalEntity item = new SubmittalEntity();
            string error = string.Empty;

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", pinProjectId.ToString());

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectId", pinProjectId.ToString());
            parameters.Add("submittalId", submittalId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalBySubmittalId", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                item = JsonConvert.DeserializeObject<SubmittalEntity>(HttpHelper.GetText(wr));
            }
            return item;
        }

        /// <summary>
        /// Returns the approvers attached to one submittal as a bare list, with no status wrapper;
        /// errors from the transport are not inspected.
        /// </summary>
        public List<SubmittalWorkflowCreatorApprovers> GetSubmittalApproversBySubmittalId(int pinProjectId, int submittalId)
        {
            string error = string.Empty;
            List<SubmittalWorkflowCreatorApprovers> item;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("submittalId", submittalId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            // The qname "pinProjectId" matches the parameter key used for the same id above.
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalApproversBySubmittalId", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                item = JsonConvert.DeserializeObject<List<SubmittalWorkflowCreatorApprovers>>(HttpHelper.GetText(wr));
            }
            return item;
        }

        /// <summary>
        /// Looks up the companies available to a project, optionally narrowed by company name, via
        /// a POST with query parameters only.
        /// </summary>
        public List<SubmittalCompany> GetSubmittalCompanyList(int pwAccountId, int pinProjectId, string CompanyName = "")
        {
            List<SubmittalCompany> item = new List<SubmittalCompany>();
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectId", pinProjectId.ToString());
            // The default empty CompanyName is still added, so the parameter is always present,
            // possibly with an empty value.
            parameters.Add("CompanyName", CompanyName);

            Dictionary<string, string> header = new Dictionary<string, string>();
            // Extra header set on the recipient and company lookups and on reassign and forward;
            // it is added before the helper's keys so the dictionary stays free of duplicates.
            header.Add("sharefolderprintorder", "true");
            addPinProjectIDToHeader(header, "PINProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalCompany", "POST", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                item = JsonConvert.DeserializeObject<List<SubmittalCompany>>(HttpHelper.GetText(wr));
            }
            return item;
        }

        /// <summary>
        /// Fetches the users of one company on a project and returns them as SubmittalRecipient
        /// entries; it posts to the same GetSubmittalCompanyRecipient action as
        /// GetSubmittalCompanyUserList but sends fewer parameters and deserializes a different
        /// type.
        /// </summary>
        public List<SubmittalRecipient> GetSubmittalCompanyUserListOld(int companyAccountId, int pinProjectId)
        {
            List<SubmittalRecipient> item = new List<SubmittalRecipient>();
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectId", pinProjectId.ToString());
            parameters.Add("PWAccountId", companyAccountId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("sharefolderprintorder", "true");
            addPinProjectIDToHeader(header, "PINProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalCompanyRecipient", "POST", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                item = JsonConvert.DeserializeObject<List<SubmittalRecipient>>(HttpHelper.GetText(wr));
            }
            return item;
        }

        /// <summary>
        /// Fetches the recipients of one company for a submittal as UserInfo entries with paging
        /// data from the response headers; unlike most methods here, it catches exceptions and
        /// reports them in the returned object instead of throwing.
        /// </summary>
        public GetUserInfoListResponse GetSubmittalCompanyUserList(int companyAccountId, int pinProjectId, int submittalId,
            string searchText = "", string callingCtl = "", string key2 = "")
        {
            try
            {
                string error = string.Empty;
                string response = string.Empty;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("PINProjectId", pinProjectId.ToString());
                parameters.Add("PWAccountId", companyAccountId.ToString());
                parameters.Add("SubmittalID", submittalId.ToString());
                // searchText and callingCtl are sent even when empty, so the server receives the
                // keys with blank values by default.
                parameters.Add("searchText", searchText);
                parameters.Add("callingCtl", callingCtl);
                // The key2 argument is sent under the parameter name "TypeOfList".
                parameters.Add("TypeOfList", key2);

                Dictionary<string, string> header = new Dictionary<string, string>();
                header.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(header, "PINProjectId", pinProjectId.ToString());

                using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalCompanyRecipient", "POST", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    List<UserInfo> item = null;
                    // The body is read and parsed only when the error string is empty; on error
                    // userInfoList stays null while Status is Failed.
                    if (String.IsNullOrEmpty(error))
                    {
                        response = HttpHelper.GetText(wr);
                        item = JsonConvert.DeserializeObject<List<UserInfo>>(response);
                    }
                    // PageRange follows the same rule as in GetSubmittalList: -1 or an empty
                    // ContentRange when there is an error or the header is missing, otherwise the
                    // parsed header value.
                    GetUserInfoListResponse userinfoList = new GetUserInfoListResponse()
                    {
                        Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                        PageRange = new PageRange()
                        {
                            Previous = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Previous-Page"]) ? -1 : Int32.Parse(wr.Headers["Previous-Page"]) : -1,
                            Next = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Next-Page"]) ? -1 : Int32.Parse(wr.Headers["Next-Page"]) : -1,
                            Last = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Max-Page"]) ? -1 : Int32.Parse(wr.Headers["Max-Page"]) : -1,
                            ContentRange = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Content-Range"]) ? String.Empty : wr.Headers["Content-Range"] : String.Empty,
                        },
                        userInfoList = item
                    };
                    return userinfoList;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed Int32.Parse of a page header or a JSON parse
                // failure, is traced with its full text under the
                // JaldeRioWebApi.GetSubmittalCompanyUserList key.
                LogManager.Trace("JaldeRioWebApi.GetSubmittalCompanyUserList", TraceCategoryType.Error, ex.ToString());
                // The caught exception itself becomes Error, so callers get the original stack
                // trace in the response rather than a rethrow.
                return new GetUserInfoListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Posts a comment entity as the JSON body with the project id as both a parameter and a
        /// header, and returns the server's integer result.
        /// </summary>
        public int CreateSubmittalComment(int pinProjectId, SubmittalComment item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectID", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalComment", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Reads the history entries of one submittal with a GET, wrapping the array and the
        /// page-navigation headers in one response.
        /// </summary>
        public GetSubmittalHistoryListResponse GetSubmittalHistory(int PWAccountID, int pinProjectId, int SubmittalID, int? pageNo, int? pageSize)
        {
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("SubmittalID", SubmittalID.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalHistory", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is read and parsed regardless of the error string, while the status
                // below reflects only that string.
                var response = HttpHelper.GetText(wr);
                var items = JsonConvert.DeserializeObject<SubmittalHistory[]>(response);


                // PageRange is built with the same -1 and empty-string fallbacks used by the other
                // paged calls.
                GetSubmittalHistoryListResponse responsedata = new GetSubmittalHistoryListResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    PageRange = new PageRange()
                    {
                        Previous = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Previous-Page"]) ? -1 : Int32.Parse(wr.Headers["Previous-Page"]) : -1,
                        Next = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Next-Page"]) ? -1 : Int32.Parse(wr.Headers["Next-Page"]) : -1,
                        Last = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Max-Page"]) ? -1 : Int32.Parse(wr.Headers["Max-Page"]) : -1,
                        ContentRange = String.IsNullOrEmpty(error) ? String.IsNullOrEmpty(wr.Headers["Content-Range"]) ? String.Empty : wr.Headers["Content-Range"] : String.Empty,
                    },
                    SubmittalHistoryList = items
                };
                return responsedata;
            }
        }

        /// <summary>
        /// Asks the server to export a list of submittals that failed to be created and returns the
        /// resulting URL text in an ExportProjectResponse.
        /// </summary>
        public ExportProjectResponse ExportErroneousSubmittalList(int PWAccountID, int pinProjectId, string ProperFilename, string JsonPath)
        {
            string error = string.Empty;
            string retval = "";

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());
            // ProperFilename and JsonPath must be non-null, because calling ToString on a null
            // string reference throws NullReferenceException before the request is sent.
            parameters.Add("ProperFilename", ProperFilename.ToString());
            parameters.Add("JsonPath", JsonPath.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/ExportCreateSubmittalError", "POST", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The URL is parsed only when the error string is empty; on error URL stays "" and
                // Status is Failed.
                if (String.IsNullOrEmpty(error))
                {
                    var response = HttpHelper.GetText(wr);
                    // The body must be a JSON string literal, for example a quoted URL, for
                    // DeserializeObject<string> to return the bare text.
                    retval = JsonConvert.DeserializeObject<string>(response);
                }
                ExportProjectResponse item = new ExportProjectResponse()
                {
                    URL = retval,
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error)
                };
                return item;
            }
        }

        /// <summary>
        /// Requests an export of the submittal list using the same paging, sorting and filtering
        /// headers as GetSubmittalList, and returns the server's URL rather than the rows.
        /// </summary>
        public ExportProjectResponse ExportSubmittalList(int PWAccountID, int pinProjectId, int? pageNo, int?
            pageSize, string SortBy = "", string SortOrder = "", int criteria = 0, string FilterBy = "", string CustomFilterBy = "")
        {
            string error = string.Empty;
            string retval = "";

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("criteria", criteria.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();

            if (pageNo != null)
            {
                header.Add("Page", pageNo.ToString());
            }
            if (pageSize != null)
            {
                header.Add("PerPage", pageSize.ToString());
            }
            if (!string.IsNullOrEmpty(SortBy))
            {
                // The same case-sensitive enum parsing rule as GetSubmittalList applies; an
                // unknown name throws before the request is sent.
                GetSubmittallistSortBy columnorder = (GetSubmittallistSortBy)Enum.Parse(typeof(GetSubmittallistSortBy), SortBy);
                header.Add("SortBy", columnorder.GetHashCode().ToString());
            }
            if (!string.IsNullOrEmpty(SortOrder))
            {
                header.Add("SortOrder", SortOrder.ToString());
            }
            if (!string.IsNullOrEmpty(FilterBy))
            {
                header.Add("FilterBy", FilterBy);
            }
            if (!string.IsNullOrEmpty(CustomFilterBy))
            {
                header.Add("CustomFilterBy", CustomFilterBy);
            }
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            // GET to the ExportSubmittalList action; the headers built above carry the list
            // options and the query carries account, project and criteria.
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/ExportSubmittalList", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // URL stays "" when the error string is non-empty.
                if (String.IsNullOrEmpty(error))
                {
                    var response = HttpHelper.GetText(wr);
                    retval = JsonConvert.DeserializeObject<string>(response);
                }
                ExportProjectResponse item = new ExportProjectResponse()
                {
                    URL = retval,
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error)
                };
                return item;
            }
        }

        /// <summary>
        /// Requests an export of one submittal document identified by submittal id and set number,
        /// returning the URL the server produces.
        /// </summary>
        public ExportProjectResponse ExportSubmittalDocById(int PWAccountID, int pinProjectId, int SubmittalId, int SetNo)
        {
            string error = string.Empty;
            string retval = "";

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("SubmittalId", SubmittalId.ToString());
            // SetNo selects which set of the submittal to export; it is sent as its decimal text.
            parameters.Add("SetNo", SetNo.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/ExportSubmittalDocById", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                if (String.IsNullOrEmpty(error))
                {
                    var response = HttpHelper.GetText(wr);
                    retval = JsonConvert.DeserializeObject<string>(response);
                }
                ExportProjectResponse item = new ExportProjectResponse()
                {
                    URL = retval,
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error)
                };
                return item;
            }
        }

        /// <summary>
        /// Returns the submittal types available for a project as a list, or null when the
        /// transport reports an error.
        /// </summary>
        public List<SubmittalType> GetSubmittalType(int PWAccountID, int pinProjectId)
        {
            string error = string.Empty;
            List<SubmittalType> item = null;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalType", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                if (String.IsNullOrEmpty(error))
                {
                    var response = HttpHelper.GetText(wr);
                    // The server's JSON array is converted to a List; a non-empty error string
                    // skips this line and the method returns null.
                    item = (JsonConvert.DeserializeObject<SubmittalType[]>(response)).ToList();
                }
                return item; ;
            }
        }

        /// <summary>
        /// Posts a track entity as the JSON body and returns the server's integer result.
        /// </summary>
        public int CreateSubmittalTrack(int pinProjectId, SubmittalTrack item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectID", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalTrack", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Adds a comment to a reassigned or forwarded submittal.
        /// </summary>
        public bool AddComment(int PINProjectId, SubmittalTrack submittalTrack)
        {
            // Posts the track entity as the body with the project id as a query parameter and a
            // header, and returns the server's JSON boolean as is.
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(submittalTrack);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectID", PINProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", PINProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/AddComment", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Posts a recipient entity as the JSON body and returns the server's integer result.
        /// </summary>
        public int CreateSubmittalRecipient(int pinProjectId, SubmittalRecipient item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectID", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalRecipient", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Replaces a recipient on a submittal: the new recipient goes in the JSON body, and the
        /// submittal id and the user being replaced go as query parameters.
        /// </summary>
        public bool ReassignSubmittal(int pinProjectId, int submittalID, int userId, SubmittalRecipient item)
        {
            try
            {
                string error = string.Empty;
                string msg = JsonConvert.SerializeObject(item);

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("PINProjectID", pinProjectId.ToString());
                parameters.Add("SubmittalID", submittalID.ToString());
                // The userId argument is sent under the parameter name "OldRecipientID".
                parameters.Add("OldRecipientID", userId.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                header.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());
                using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/ReassignSubmittal", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The server's JSON boolean is returned directly; exceptions reach the catch
                    // below, which throws them again.
                    return JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(wr));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Forwards a submittal by posting the whole entity as the body with the project and
        /// submittal ids as query parameters, returning the server's JSON boolean.
        /// </summary>
        public bool ForwardSubmittal(int pinProjectId, int submittalID, int userId, SubmittalEntity item)
        {
            try
            {
                string error = string.Empty;
                string msg = JsonConvert.SerializeObject(item);

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("PINProjectID", pinProjectId.ToString());
                parameters.Add("SubmittalID", submittalID.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                header.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());
                using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/ForwardSubmittal", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(wr));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Posts the full entity as the body and returns the server's integer result.
        /// </summary>
        public int UpdateSubmittal(int pinProjectId, SubmittalEntity item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectID", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/UpdateSubmittal", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Posts the full entity like UpdateSubmittal but returns the server's whole
        /// SubmittalUpdateResponse object; Status here is whatever the server serialized, not
        /// derived from the error string.
        /// </summary>
        public SubmittalUpdateResponse UpdateSubmittalEx(int pinProjectId, SubmittalEntity item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectID", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/UpdateSubmittalEx", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<SubmittalUpdateResponse>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Posts one attachment as the JSON body and returns the server's integer result; the
        /// project id for the header comes from the attachment itself.
        /// </summary>
        public int CreateSubmittalAttachment(SubmittalAttachment attachment)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(attachment);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", attachment.PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalAttachment", "POST", msg, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Returns the latest set number the server holds for a submittal, as a bare integer.
        /// </summary>
        public int GetLatestSetNoBySubmittalId(int pinProjectId, int submittalId)
        {
            string error = string.Empty;

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("submittalId", submittalId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetLatestSetNoBySubmittalId", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                var item = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
                return item;
            }
        }

        /// <summary>
        /// Returns the latest set number from the attachment-merge records of a submittal, as a
        /// bare integer.
        /// </summary>
        public int GetLatestSetNoFromAttachmentMergeBySubmittalId(int pinProjectId, int submittalId)
        {
            string error = string.Empty;

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("submittalId", submittalId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetLatestSetNoFromAttachmentMergeBySubmittalId", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                var item = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
                return item;
            }
        }

        /// <summary>
        /// Returns the latest ordinal number the server holds for a submittal, as a bare integer.
        /// </summary>
        public int GetLatestOrdinalNumberBySubmittalId(int PINProjectId, int SubmittalId)
        {
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PINProjectId", PINProjectId.ToString());
            parameters.Add("SubmittalId", SubmittalId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectId", PINProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetLatestOrdinalNumberBySubmittalId", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                var item = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
                return item;
            }
        }

        /// <summary>
        /// Returns the custom statuses defined for a project under one parent status.
        /// </summary>
        public SubmittalCustomStatusResponse GetSubmittalCustomStatusForProject(int pinProjectID, int parentStatus)
        {
            string error = string.Empty;


            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectID", pinProjectID.ToString());
            parameters.Add("parentStatus", parentStatus.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectID", pinProjectID.ToString());
            // Exceptions from the request or the parse are rethrown from the catch below, so
            // callers see them instead of a Failed response.
            try
            {
                using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalCustomStatusForProject", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var item = JsonConvert.DeserializeObject<List<SubmittalCustomStatus>>(HttpHelper.GetText(wr));
                    // Status is set to Successful whenever the request and the parse both return,
                    // without reading the error string.
                    return new SubmittalCustomStatusResponse()
                    {
                        Status = ResponseStatus.Successful,
                        SubmittalCustomStatus = item
                    };
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Posts a batch of attachments in one JSON array and returns the server's integer result.
        /// </summary>
        public int CreateSubmittalAttachmentMultiple(IList<SubmittalAttachment> attachments)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(attachments);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The header's project id is taken from the first attachment, so the list must contain
            // at least one element or the indexer throws ArgumentOutOfRangeException.
            addPinProjectIDToHeader(header, "", attachments[0].PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalAttachmentMultiple", "POST", msg, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                return JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
            }
        }

        /// <summary>
        /// Renames or renumbers a submittal by posting a minimal entity that carries only its id,
        /// name and number; the returned SubmittalID is the argument passed in, not a value read
        /// from the server.
        /// </summary>
        public UpdateSubmittalResponse UpdateSubmittalNameNumber(int pinProjectId, int submittalId, string Name, string Number)
        {
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());

            // This header dictionary stays empty; the call is sent without the project-id headers
            // that most other methods add.
            Dictionary<string, string> header = new Dictionary<string, string>();

            // Only three properties are set; every other property is serialized with whatever
            // default the SubmittalEntity constructor leaves.
            SubmittalEntity subEntity = new SubmittalEntity();
            subEntity.SubmittalID = submittalId;
            subEntity.SubmittalName = Name;
            subEntity.SubmittalNumber = Number;

            string serializeinput = JsonConvert.SerializeObject(subEntity);
            int recordcounts = 0;
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/UpdateSubmittalNameNumber", "POST", serializeinput, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // recordcounts is set from the input id before the response is examined, so a
                // successful call for submittal 57 reports SubmittalID = 57.
                recordcounts = submittalId;
                if (!String.IsNullOrEmpty(error))
                {
                    var response = HttpHelper.GetText(wr);
                    JsonConvert.DeserializeObject<string>(response);
                }

                // Status and Error follow the usual empty-versus-non-empty error string rule.
                UpdateSubmittalResponse response1 = new UpdateSubmittalResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    SubmittalID = recordcounts
                };
                return response1;
            }
        }

        /// <summary>
        /// Deletes a submittal through a GET to the DeleteSubmittalWeb action and returns the
        /// server's integer in the response's SubmittalID.
        /// </summary>
        public DeleteSubmittalResponse DeleteSubmittal(int pinProjectId, int submittalId)
        {
            string error = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("submittalId", submittalId.ToString());



            // Sent with an empty header dictionary, so none of the project-id headers are
            // included.
            Dictionary<string, string> header = new Dictionary<string, string>();
            int recordcounts = 0;
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/DeleteSubmittalWeb", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                recordcounts = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));
                // Only SubmittalID is set; Status and Error keep their default values whatever the
                // error string says.
                DeleteSubmittalResponse response = new DeleteSubmittalResponse()
                {
                    SubmittalID = recordcounts
                };
                return response;
            }
        }

        /// <summary>
        /// Posts a submittal setting and returns the new setting id with a status derived from the
        /// error string.
        /// </summary>
        public CreateSubmittalSettingResponse CreateSubmittalSetting(SubmittalSetting item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The project id for the header comes from the setting item, so it must be populated
            // before the call.
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalSetting", "POST", msg, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                var id = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));

                CreateSubmittalSettingResponse response = new CreateSubmittalSettingResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    SubmittalSettingID = id
                };
                return response;
            }
        }

        /// <summary>
        /// Fetches the project's submittal settings as a list, keyed by account and project.
        /// </summary>
        public GetSubmittalSettingResponseList GetSubmittalSettingByListPINProjectID(int PWAccountID, int PINProjectID)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("PINProjectID", PINProjectID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalSettingByListPINProjectID", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // Deserialized as an IList; a JSON null body leaves ListSubmittalSetting null.
                var items = JsonConvert.DeserializeObject<IList<SubmittalSetting>>(HttpHelper.GetText(wr));

                GetSubmittalSettingResponseList response = new GetSubmittalSettingResponseList()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    ListSubmittalSetting = items
                };
                return response;
            }
        }

        /// <summary>
        /// Posts an updated setting and returns the server's integer result in Success.
        /// </summary>
        public UpdateSubmittalSettingResponse UpdateSubmittalSettingBySubmittalSettingID(SubmittalSetting item)
        {
            string error = string.Empty;
            string msg = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/UpdateSubmittalSettingBySubmittalSettingID", "POST", msg, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The integer is passed through unchanged; no range or meaning is enforced here.
                var retval = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(wr));

                UpdateSubmittalSettingResponse response = new UpdateSubmittalSettingResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    Success = retval
                };
                return response;
            }
        }

        /// <summary>
        /// Fetches the settings for an account, project and module id as a list; the server action
        /// name GetSubmittalSettingByPWAccountIDAndPCModuleIDList differs in word order from this
        /// method's name.
        /// </summary>
        public GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList GetSubmittalSettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("PCModuleID", PCModuleID.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalSettingByPWAccountIDAndPCModuleIDList", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                var items = JsonConvert.DeserializeObject<IList<SubmittalSetting>>(HttpHelper.GetText(wr));
                GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList response = new GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    ListSubmittalSetting = items
                };
                return response;
            }
        }

        /// <summary>
        /// Fetches the project's single submittal setting object, as opposed to the list returned
        /// by GetSubmittalSettingByListPINProjectID.
        /// </summary>
        public GetSubmittalSettingResponse GetSubmittalSettingByPINProjectID(int PWAccountID, int PINProjectID)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("PINProjectID", PINProjectID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalSettingByPINProjectID", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // A single JSON object is expected here; the variable name is plural, but it holds
                // one SubmittalSetting.
                var items = JsonConvert.DeserializeObject<SubmittalSetting>(HttpHelper.GetText(wr));
                GetSubmittalSettingResponse response = new GetSubmittalSettingResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    ObjSubmittalSetting = items
                };
                return response;
            }
        }

        /// <summary>
        /// Asks the server to merge a submittal's attachments. Success returns the server's
        /// integer, and a transport error or any exception returns Failed with value -1, so no
        /// exception escapes to the caller.
        /// </summary>
        public IntResponse CreateSubmittalAttachmentMerge(int SubmittalId, int pinProjectId, int pwAccountId, string PWUserId)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("SubmittalId", SubmittalId.ToString());
                // The project id goes under the short key "Pid", and the same key is passed as the
                // header qname.
                parameters.Add("Pid", pinProjectId.ToString());
                parameters.Add("pwAccountId", pwAccountId.ToString());
                parameters.Add("PWUserId", PWUserId);

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "Pid", pinProjectId.ToString());

                using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/CreateSubmittalAttachmentMerge", "POST", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(error))
                    {
                        // The body is converted with Convert.ToInt32 rather than JSON parsing, so
                        // it must be bare digits: "42" gives value 42, while a quoted "\"42\""
                        // throws FormatException and ends in the catch below.
                        return new IntResponse() { Status = ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(wr)) };
                    }
                    else
                    {
                        // A non-empty error string yields -1 without the error text, so callers
                        // cannot tell the cause from the response.
                        return new IntResponse() { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                // The exception is discarded, so a parse failure and a network failure look the
                // same to the caller.
                return new IntResponse() { Status = ResponseStatus.Failed, value = -1 };
            }
        }

        /// <summary>
        /// Asks the server to build a PDF of a submittal, optionally with a cover page, and returns
        /// the merge details the server reports.
        /// </summary>
        public SubmittalDownloadToPdfResponse SubmittalDownloadToPdf(int PWAccountID, int pinProjectId, int SubmittalId, int IsCoverPageRequired)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("SubmittalId", SubmittalId.ToString());
            // IsCoverPageRequired is an int sent as text, so callers pass a number such as 0 or 1
            // rather than a boolean.
            parameters.Add("IsCoverPageRequired", IsCoverPageRequired.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/SubmittalDownloadToPdf", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is parsed into the merge-details type before the error string is
                // checked.
                var retval = JsonConvert.DeserializeObject<SubmittalAttachmentDetailsmerge>(HttpHelper.GetText(wr));
                if (!String.IsNullOrEmpty(error))
                {
                    var response = HttpHelper.GetText(wr);
                    JsonConvert.DeserializeObject<string>(response);
                }
                // The parsed details are returned alongside Status and Error derived from the
                // error string.
                SubmittalDownloadToPdfResponse response1 = new SubmittalDownloadToPdfResponse()
                {
                    SubmittalAttachmentDetailsmerge = retval,
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error)
                };
                return response1;
            }
        }

        /// <summary>
        /// Loads one workflow by its id, with the project id sent under the short key "pid".
        /// </summary>
        public GetSubmittalWorkflowResponse GetSubmittalWorkflowById(int PINProjectID, int SubmittalWFId)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pid", PINProjectID.ToString());
            parameters.Add("SubmittalWFId", SubmittalWFId.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pid", PINProjectID.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetSubmittalWorkflowById", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // A single workflow object is expected; a JSON null body leaves
                // ObjSubmittalWorkflow null.
                var Workflow = JsonConvert.DeserializeObject<SubmittalWorkflow>(HttpHelper.GetText(wr));
                var response = new GetSubmittalWorkflowResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    ObjSubmittalWorkflow = Workflow
                };
                return response;
            }
        }

        /// <summary>
        /// Posts an import mapping object to the ImportDataByMappingAPI action and returns the
        /// server's import result with a status.
        /// </summary>
        public ImportSubmittalMappingResponse ImportDataByMapping(int pinProjectId, SubmittalImportDataMappingObject importObject)
        {
            string error = string.Empty;
            // The whole mapping object is serialized as the request body, while the project id
            // travels as a parameter and a header.
            string msg = JsonConvert.SerializeObject(importObject);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/ImportDataByMappingAPI", "POST", msg, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                var retval = JsonConvert.DeserializeObject<SubmittalImportReturnObject>(HttpHelper.GetText(wr));
                var response = new ImportSubmittalMappingResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    objSubmittalImportReturn = retval
                };
                return response;

            }
        }

        /// <summary>
        /// Reads the status of an import or export log entry by object id, and returns it with a
        /// status derived from the error string.
        /// </summary>
        public GetImportExportEntityResponse GetImportLogStatus(int pinProjectId, int objectId, int IsInsertRequest = 0)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("objectId", objectId.ToString());
            // The optional IsInsertRequest defaults to 0 and is always sent, under the lower-case
            // key "isInsertRequest".
            parameters.Add("isInsertRequest", IsInsertRequest.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse wr = new HttpHelper(3, "").InvokeService(SubmittalResource + "/GetImportLogStatus", "GET", null, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is parsed into an ImportExportEntity regardless of the error string.
                var retVal = JsonConvert.DeserializeObject<ImportExportEntity>(HttpHelper.GetText(wr));
                var response = new GetImportExportEntityResponse()
                {
                    Status = String.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(error) ? null : new Exception(error),
                    objImportExportEntity = retVal
                };
                return response;
            }
        }

        #endregion

    }
}
