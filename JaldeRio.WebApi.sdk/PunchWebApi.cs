/*
 * Wraps a set of punch-list endpoints on the collaboration service as synchronous methods, each
 * building its query parameters and headers, calling HttpHelper.InvokeService, and turning the
 * outcome into a response object. Failure is reported through the errors out string: empty means
 * success and yields ResponseStatus.Ok with a null Error, while any text gives
 * ResponseStatus.Error with that text wrapped in an Exception. Create calls POST the entity as
 * JSON and read the new ID back from the Location header, and read, update and delete calls use
 * GET with the identifiers in the query. Most methods attach the project-check headers through
 * addPinProjectIDToHeader before sending. No state passes between calls beyond the constant paths
 * and the project ID given at construction, so the methods can be called in any order.
 */
#region Namespace Directives

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Common;
using System.Net;

#endregion

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Each method creates its own HttpHelper and dictionaries, so one call leaves nothing behind
    /// that affects the next.
    /// </summary>
    class PunchWebApi
    {
        /// <summary>
        /// Prefix of every endpoint path used here; each method appends an action name, e.g.
        /// "/Punch" + "/GetPunchTrack" gives "/Punch/GetPunchTrack".
        /// </summary>
        const string PunchResource = "/Punch";
        const string SearchResource = "/Search";
        int PINProjectID;
        /// <summary>
        /// The project ID defaults to 0 when the caller omits it; the public methods below take the
        /// project ID as an argument instead of reading this field.
        /// </summary>
        internal PunchWebApi(int pinProjectID = 0)
        {
            this.PINProjectID = pinProjectID;

        }

        /// <summary>
        /// Adds the three project-check headers. Dictionary.Add throws ArgumentException on a
        /// repeated key, so this must run at most once per header dictionary and callers must not
        /// add these keys themselves. The ID is passed through the Encript extension;
        /// pinprojectidqname is "pinProjectId" for the GET calls, matching the query key that
        /// carries the same ID, and an empty string for the POSTs whose ID travels in the JSON
        /// body.
        /// </summary>
        void addPinProjectIDToHeader(Dictionary<string, string> header, string pinprojectidqname, string value)
        {
            header.Add("checkpinprojectid", "1");
            header.Add("pinprojectidxx", value.Encript());
            header.Add("pinprojectidqname", pinprojectidqname);
        }

        /// <summary>
        /// Create and Update Punch
        /// </summary>
        /// <param name="punchInfo"></param>
        /// <returns></returns>
        public GetCreatePunchResponse CreateUpdatePunch(Punch punchInfo)
        {
            // Stays empty on success; InvokeService fills it with the failure text, and every
            // status decision below depends only on whether it is empty.
            string errors = string.Empty;

            string json = JsonConvert.SerializeObject(punchInfo);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The project ID comes from the entity itself, so a null punchInfo throws
            // NullReferenceException here before any request is made.
            addPinProjectIDToHeader(header, "", punchInfo.PINProjectID.ToString());

            // A fresh HttpHelper is built for each call with the same constructor arguments used
            // throughout this class.
            HttpHelper _HttpHelper = new HttpHelper(3, "");
            // The response is disposed when this block ends, so the Location header has to be read
            // inside it.
            using (HttpWebResponse response = _HttpHelper.InvokeService(PunchResource + "/CreateUpdatePunch", "POST", json, null, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                int punchID = 0;
                if (string.IsNullOrEmpty(errors))
                {
                    // Expects a Location of the form path?name=value: for
                    // "/Punch/GetPunchById?punchId=42" the text after '?' is "punchId=42" and the
                    // text after '=' is "42". A Location lacking '?' or '=' throws
                    // IndexOutOfRangeException, and a missing header throws
                    // NullReferenceException.
                    string location = response.Headers["Location"].Split('?')[1];
                    // If the value is not an integer, TryParse leaves punchID at 0, so a success
                    // status can come back with a PunchID of 0.
                    int.TryParse(location.Split('=')[1].ToString(), out punchID);
                }
                // On failure PunchID stays 0 and Error carries the errors text; callers should
                // check Status before trusting the ID.
                GetCreatePunchResponse oResult = new GetCreatePunchResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors),
                    PunchID = punchID
                };
                return oResult;

            }
        }

        /// <summary>
        /// Create And Update PunchTitle
        /// </summary>
        /// <param name="punchTitleInfo"></param>
        /// <returns></returns>
        public GetCreatePunchTitleResponse CreateUpdatePunchTitle(PunchTitle punchTitleInfo)
        {
            string errors = string.Empty;

            string json = JsonConvert.SerializeObject(punchTitleInfo);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // As with CreateUpdatePunch, the project ID is taken from the entity, and the empty
            // qname marks that it is not in the query.
            addPinProjectIDToHeader(header, "", punchTitleInfo.PINProjectID.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse response = _HttpHelper.InvokeService(PunchResource + "/CreateUpdatePunchTitle", "POST", json, null, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                int punchId = 0;
                if (string.IsNullOrEmpty(errors))
                {
                    // Same Location parsing as CreateUpdatePunch; the number after '=' becomes
                    // PunchTitleID, or 0 when it does not parse or the call fails.
                    string location = response.Headers["Location"].Split('?')[1];
                    int.TryParse(location.Split('=')[1].ToString(), out punchId);
                }
                GetCreatePunchTitleResponse oResult = new GetCreatePunchTitleResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors),
                    PunchTitleID = punchId
                };
                return oResult;
            }
        }

        /// <summary>
        /// Get the List of PunchTitle
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public GetPunchTitleListResponse GetPunchTitleList(int pinProjectId, int? pageNo, int? pageSize)
        {
            string errors = string.Empty;

            // Query parameters appended to the GET request; the project ID is sent both here and,
            // encoded, in the headers.
            Dictionary<string, string> oWhereClause = new Dictionary<string, string>();
            oWhereClause.Add("pinProjectId", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();

            // Paging travels as request headers rather than query parameters; a null page number
            // or size simply leaves that header out.
            if (pageNo.HasValue)
                header.Add("Page", pageNo.ToString());

            if (pageSize.HasValue)
                header.Add("PerPage", pageSize.ToString());

            // The qname "pinProjectId" matches the key used in oWhereClause above.
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/GetPunchTitleList", "GET", null, oWhereClause, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is read and deserialized only on success; on failure the list is null.
                List<PunchTitle> punchTitleList = string.IsNullOrEmpty(errors) ? JsonConvert.DeserializeObject<List<PunchTitle>>(HttpHelper.GetText(oHttpWebResponse)) : null;

                // Each page number is read from a response header: a missing or empty header gives
                // -1, and any failure gives -1 for all three, e.g. a first page with no
                // Previous-Page header yields Previous = -1. A header holding non-numeric text
                // makes int.Parse throw FormatException. ContentRange is copied as sent, or empty
                // when absent or on error.
                GetPunchTitleListResponse GetPunchTitleListResponse = new GetPunchTitleListResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors),
                    PageRange = new PageRange()
                    {
                        Previous = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Previous-Page"]) ? -1 : int.Parse(oHttpWebResponse.Headers["Previous-Page"])) : -1,
                        Next = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Next-Page"]) ? -1 : int.Parse(oHttpWebResponse.Headers["Next-Page"])) : -1,
                        Last = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Max-Page"]) ? -1 : int.Parse(oHttpWebResponse.Headers["Max-Page"])) : -1,
                        ContentRange = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Content-Range"]) ? string.Empty : oHttpWebResponse.Headers["Content-Range"]) : string.Empty
                    },
                    PunchTitleList = punchTitleList
                };

                return GetPunchTitleListResponse;
            }

        }

        /// <summary>
        /// Get Punch by PunchId
        /// </summary>
        /// <param name="punchId"></param>
        /// <param name="pinProjectId"></param>
        /// <returns></returns>
        public Punch GetPunchById(int punchId, int pinProjectId)
        {
            // Stays null on failure or on an empty body, so a null result carries no error text
            // and does not say which of the two occurred.
            Punch punch = null;
            string errors = string.Empty;

            Dictionary<string, string> oWhereClause = new Dictionary<string, string>();
            oWhereClause.Add("punchId", punchId.ToString());
            oWhereClause.Add("pinProjectId", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/GetPunchById", "GET", null, oWhereClause, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                if (string.IsNullOrEmpty(errors))
                {
                    string json = HttpHelper.GetText(oHttpWebResponse);
                    // An empty body is treated as "not found" rather than handed to the
                    // deserializer.
                    if (!string.IsNullOrEmpty(json))
                    {
                        punch = JsonConvert.DeserializeObject<Punch>(json);
                    }
                }
                return punch;
            }

        }

        /// <summary>
        /// Get the List of Punch
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public GetPunchListResponse GetPunchListByPId(int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "",int criteria=0)
        {
            string errors = string.Empty;

            Dictionary<string, string> oWhereClause = new Dictionary<string, string>();
            oWhereClause.Add("pinProjectId", pinProjectId.ToString());
            // criteria is always sent, as 0 when the caller omits it.
            oWhereClause.Add("criteria", criteria .ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();

            if (pageNo.HasValue)
                header.Add("Page", pageNo.ToString());

            if (pageSize.HasValue)
                header.Add("PerPage", pageSize.ToString());

            if (!string.IsNullOrEmpty(SortBy))
            {
                // SortBy must be a GetPunchlistSortBy member name, matched case-sensitively, or a
                // numeric string; anything else makes Enum.Parse throw ArgumentException before
                // any request is sent.
                GetPunchlistSortBy sortByValue = (GetPunchlistSortBy)Enum.Parse(typeof(GetPunchlistSortBy), SortBy);
                // The header carries the parsed member's GetHashCode value as text, not its name.
                header.Add("SortBy",sortByValue.GetHashCode().ToString());
            }
            // SortOrder is forwarded exactly as the caller passed it.
            if (!string.IsNullOrEmpty(SortOrder))
                header.Add("SortOrder", SortOrder.ToString());

            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());


            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/GetPunchListByPId", "GET", null, oWhereClause, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // Deserialized only on success; on failure PunchList is null.
                Punch[] Punch = string.IsNullOrEmpty(errors) ? JsonConvert.DeserializeObject<Punch[]>(HttpHelper.GetText(oHttpWebResponse)) : null;

                // Paging values follow the same rules as in GetPunchTitleList: -1 for a missing
                // header or any failure, FormatException for non-numeric text.
                GetPunchListResponse getPunchListResponse = new GetPunchListResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors),
                    PageRange = new PageRange()
                    {
                        Previous = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Previous-Page"]) ? -1 : int.Parse(oHttpWebResponse.Headers["Previous-Page"])) : -1,
                        Next = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Next-Page"]) ? -1 : int.Parse(oHttpWebResponse.Headers["Next-Page"])) : -1,
                        Last = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Max-Page"]) ? -1 : int.Parse(oHttpWebResponse.Headers["Max-Page"])) : -1,
                        ContentRange = string.IsNullOrEmpty(errors) ? (string.IsNullOrEmpty(oHttpWebResponse.Headers["Content-Range"]) ? string.Empty : oHttpWebResponse.Headers["Content-Range"]) : string.Empty
                    },
                    PunchList = Punch
                };
                return getPunchListResponse;
            }
        }

        /// <summary>
        /// Starts an export of the punch list filtered by criteria and returns the URL string the
        /// service sends back.
        /// </summary>
        public ExportProjectResponse ExportPunchList(int pinProjectId, int criteria, int sortOrder=0, string sortBy="CreateDate")
        {
            string errors = string.Empty;
            string fileURL = "";

            Dictionary<string, string> oWhereClause = new Dictionary<string, string>();
            oWhereClause.Add("pinProjectId", pinProjectId.ToString());
            oWhereClause.Add("criteria", criteria.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            
            // Unlike GetPunchListByPId, sorting is always sent: sortBy defaults to "CreateDate"
            // and must parse as a GetPunchlistSortBy member, and sortOrder is an integer
            // defaulting to 0.
            GetPunchlistSortBy sortByValue = (GetPunchlistSortBy)Enum.Parse(typeof(GetPunchlistSortBy), sortBy);
            header.Add("SortBy", sortByValue.GetHashCode().ToString());
           
            header.Add("SortOrder", sortOrder.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/ExportPunchList", "GET", null, oWhereClause, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                if (string.IsNullOrEmpty(errors))
                {
                    string json = HttpHelper.GetText(oHttpWebResponse);
                    // The body is a JSON string literal, so DeserializeObject<string> removes its
                    // quotes and escapes; URL stays empty on failure.
                    fileURL = JsonConvert.DeserializeObject<string>(json);
                }
                ExportProjectResponse getPunchListResponse = new ExportProjectResponse()
                {
                    URL = fileURL,
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors)

                };
                return getPunchListResponse;
            }
        }

        /// <summary>
        /// Queries the export identified by fileName and returns whatever URL string the service
        /// reports for it.
        /// </summary>
        public ExportProjectResponse ExportPunchListStatus(int pinProjectId, string fileName)
        {
            string errors = string.Empty;
            string fileURL = "";

            Dictionary<string, string> oWhereClause = new Dictionary<string, string>();
            oWhereClause.Add("pinProjectId", pinProjectId.ToString());
            oWhereClause.Add("fileName", fileName);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/ExportPunchListStatus", "GET", null, oWhereClause, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // Only on success is the body read; fileURL keeps its empty default otherwise.
                if (string.IsNullOrEmpty(errors))
                {
                    string json = HttpHelper.GetText(oHttpWebResponse);
                    fileURL = JsonConvert.DeserializeObject<string>(json);
                }
            }

            // Built after the HTTP response has been disposed; fileURL and errors were captured
            // inside the block, so nothing here touches the closed response.
            ExportProjectResponse getPunchListResponse = new ExportProjectResponse()
            {
                URL = fileURL,
                Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors)

            };
            return getPunchListResponse;
        }

        /// <summary>
        /// Get the punch list report data
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="criteria"></param>
        /// <returns></returns>
        public GetPunchReportGenerateResponse PunchListReport(int pinProjectId, int criteria)
        {
            string errors = string.Empty;

            Dictionary<string, string> oWhereClause = new Dictionary<string, string>();
            oWhereClause.Add("pinProjectId", pinProjectId.ToString());
            oWhereClause.Add("criteria", criteria.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();

            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/PunchListReport", "GET", null, oWhereClause, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // Report rows are deserialized only when errors is empty; otherwise
                // PunchReportList is null.
                PunchReportgenerate[] PunchReportgenerate = string.IsNullOrEmpty(errors) ? JsonConvert.DeserializeObject<PunchReportgenerate[]>(HttpHelper.GetText(oHttpWebResponse)) : null;

                if (!string.IsNullOrEmpty(errors))
                {
                    string json = HttpHelper.GetText(oHttpWebResponse);
                    string exceptionMessage = JsonConvert.DeserializeObject<string>(json);
                }

                // Status and Error are derived from errors alone, as in the other methods.
                GetPunchReportGenerateResponse GetPunchReportGenerateResponse = new GetPunchReportGenerateResponse()
                {
                    PunchReportList = PunchReportgenerate,
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors)
                };

                return GetPunchReportGenerateResponse;
            }
        }
        /// <summary>
        /// Delete PunchTitle
        /// </summary>
        /// <param name="punchTitleId"></param>
        /// <param name="pinProjectId"></param>
        /// <returns></returns>
        public CommonResponse DeletePunchTitle(int punchTitleId, int pinProjectId)
        {
            string errors = string.Empty;
            Dictionary<string, string> oWhereClause = new Dictionary<string, string>();
            oWhereClause.Add("punchTitleId", punchTitleId.ToString());
            oWhereClause.Add("pinProjectId", pinProjectId.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            // Deletion is requested with GET and both IDs in the query; no body is read and only
            // the errors text decides the result.
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/DeletePunchTitle", "GET", null, oWhereClause, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                CommonResponse GetPunchTitleListResponse = new CommonResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors)
                };

                return GetPunchTitleListResponse;
            }
        }

        /// <summary>
        /// Insert Punch comment
        /// </summary>
        /// <param name="punchComment"></param>
        /// <returns></returns>
        public GetPunchCommentResponse InsertPunchComment(PunchComment punchComment)
        {
            string errors = string.Empty;
            // Remains null unless both the insert and the follow-up fetch succeed.
            PunchComment punchCommentResult = null;
            string json = JsonConvert.SerializeObject(punchComment);

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", punchComment.PINProjectID.ToString());
            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse response = _HttpHelper.InvokeService(PunchResource + "/InsertComment", "POST", json, null, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                int commentId = 0;
                if (string.IsNullOrEmpty(errors))
                {
                    // Same Location parsing as CreateUpdatePunch, yielding the new comment ID.
                    string location = response.Headers["Location"].Split('?')[1];
                    int.TryParse(location.Split('=')[1].ToString(), out commentId);
                }
                // The follow-up fetch runs only for a positive comment ID, so a failed insert or
                // an unparseable Location skips it and keeps the insert's errors.
                if (commentId > 0)
                {
                    var parameters = new Dictionary<string, string>();
                    parameters.Add("punchCommentId", commentId.ToString());
                    parameters.Add("pinProjectId", punchComment.PINProjectID.ToString());
                    // This second call writes into the same errors variable, so the final status
                    // reflects the fetch: e.g. insert returns ID 7 but the fetch fails, giving
                    // Status Error and a null PunchComment. It passes null for headers, so no
                    // project-check headers go with it.
                    using (HttpWebResponse responseComment = new HttpHelper(3, "").InvokeService(PunchResource + "/GetPunCommentByCommentId", "GET", null, parameters, null, out errors, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (string.IsNullOrEmpty(errors))
                        {
                            string commentjson = HttpHelper.GetText(responseComment);
                            if (!string.IsNullOrEmpty(commentjson))
                            {
                                punchCommentResult = JsonConvert.DeserializeObject<PunchComment>(commentjson);
                            }
                        }
                    }
                }
                GetPunchCommentResponse GetPunchCommentResponse = new GetPunchCommentResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors),
                    PunchComment = punchCommentResult
                };
                return GetPunchCommentResponse;
            }
        }

        /// <summary>
        /// Get Punch Track
        /// </summary>
        /// <param name="punchId"></param>
        /// <param name="pinProjectId"></param>
        /// <returns></returns>
        public GetPunchTrackResponse GetPunchTrack(int punchId, int pinProjectId)
        {
            string errors = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("punchId", punchId.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/GetPunchTrack", "GET", null, parameters, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // Track entries are deserialized only on success; on failure PunchTrackList is
                // null.
                PunchTrack[] punchTrackList = string.IsNullOrEmpty(errors) ? JsonConvert.DeserializeObject<PunchTrack[]>(HttpHelper.GetText(oHttpWebResponse)) : null;
                GetPunchTrackResponse GetPunchNotificationResponse = new GetPunchTrackResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors),
                    PunchTrackList = punchTrackList
                };
                return GetPunchNotificationResponse;
            }
        }

        /// <summary>
        /// Update Punch Status
        /// </summary>
        /// <param name="punchId"></param>
        /// <param name="status"></param>
        /// <param name="pinProjectId"></param>
        /// <returns></returns>
        public CommonResponse UpdatePunchStatus(int punchId, int status, int pinProjectId)
        {
            string errors = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("punchId", punchId.ToString());
            // status is sent as its integer text under the "status" query key.
            parameters.Add("status", status.ToString());
            parameters.Add("pinProjectId", pinProjectId.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            HttpHelper _HttpHelper = new HttpHelper(3, "");
            // Only the errors text decides the result; the response body is not read.
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/UpdatePunchStatus", "GET", null, parameters, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                CommonResponse GetPunchNotificationResponse = new CommonResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors)
                };
                return GetPunchNotificationResponse;
            }

        }

        /// <summary>
        /// Create Punch attachment
        /// </summary>
        /// <param name="punchTitleInfo"></param>
        /// <returns></returns>
        public GetCreatePunchAttachmentResponse CreatPunchAttachment(PunchAttachment punchTitleInfo)
        {
            string errors = string.Empty;

            string json = JsonConvert.SerializeObject(punchTitleInfo);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The parameter holds a PunchAttachment despite its name; its PINProjectID feeds the
            // headers.
            addPinProjectIDToHeader(header, "", punchTitleInfo.PINProjectID.ToString());
            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse response = _HttpHelper.InvokeService(PunchResource + "/CreatePunchAttachment", "POST", json, null, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                int punchId = 0;
                if (string.IsNullOrEmpty(errors))
                {
                    // The ID parsed from Location becomes PunchAttachmentID, or 0 when it does not
                    // parse or the call fails.
                    string location = response.Headers["Location"].Split('?')[1];
                    int.TryParse(location.Split('=')[1].ToString(), out punchId);
                }
                GetCreatePunchAttachmentResponse oResult = new GetCreatePunchAttachmentResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors),
                    PunchAttachmentID = punchId
                };
                return oResult;
            }
        }

        public CommonResponse UpdatePunchActive(int punchId, int status,int pinProjectId,bool isDraft=false)
        {
            string errors = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            parameters.Add("punchId", punchId.ToString());
            // The status value goes under the query key "x".
            parameters.Add("x", status.ToString());
            // bool.ToString sends "True" or "False".
            parameters.Add("isDraft", isDraft.ToString());

            
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());


            HttpHelper _HttpHelper = new HttpHelper(3, "");
            // The endpoint path is UpdateInActivePunch, which differs from this method's name;
            // only the errors text decides the result.
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/UpdateInActivePunch", "GET", null, parameters, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                CommonResponse GetPunchNotificationResponse = new CommonResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors)
                };
                return GetPunchNotificationResponse;
            }

        }
        public int UpdateAttachemntCountAfterCommentAttachmentupload(int pwAccountId, int PINProjectID, int PunchID)
        {
            string errors = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pwAccountId", pwAccountId.ToString());
            // The project ID goes into the query under the key "punchPINProjectID", and the punch
            // ID under "PunchID".
            parameters.Add("punchPINProjectID", PINProjectID.ToString());
            parameters.Add("PunchID",PunchID.ToString());


            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", PINProjectID.ToString());


            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/UpdateAttachemntCountAfterCommentAttachmentupload", "GET", null, parameters, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // Returns the integer parsed from the response body, whatever the errors text
                // holds; a body that is not a JSON integer makes DeserializeObject throw.
                int isDeleted = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(oHttpWebResponse));
                return isDeleted;
            }

        }
        /// <summary>
        /// Delete the punch
        /// </summary>
        /// <param name="PWAccountID"></param>
        /// <param name="pinProjectId"></param>
        /// <param name="iPunchDetailID"></param>
        /// <returns></returns>
        public UpdatePunchResponse DeletePunch(int PWAccountID, int pinProjectId,int iPunchDetailID)
        {
            string errors = string.Empty;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("pinProjectId", pinProjectId.ToString());
            // The punch is identified by iPunchDetailID, sent under the key "punchId"; PWAccountID
            // is not added to the query.
            parameters.Add("punchId", iPunchDetailID.ToString());

            // This header dictionary is sent without the project-check headers that the other
            // methods add.
            Dictionary<string, string> header = new Dictionary<string, string>();


            HttpHelper _HttpHelper = new HttpHelper(3, "");
            using (HttpWebResponse oHttpWebResponse = _HttpHelper.InvokeService(PunchResource + "/Delete", "GET", null, parameters, header, out errors, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is parsed as RFIDataforPDF before errors is checked; that value is not
                // placed in the returned UpdatePunchResponse.
                RFIDataforPDF getRFIDataforPDFResponse = JsonConvert.DeserializeObject<RFIDataforPDF>(HttpHelper.GetText(oHttpWebResponse));

                if (!string.IsNullOrEmpty(errors))
                {
                    string json = HttpHelper.GetText(oHttpWebResponse);
                    string exceptionMessage = JsonConvert.DeserializeObject<string>(json);
                }


                // The returned object carries only Status and Error, both derived from the errors
                // text.
                UpdatePunchResponse updatePunchResponse = new UpdatePunchResponse()
                {
                    Status = string.IsNullOrEmpty(errors) ? ResponseStatus.Ok : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(errors) ? null : new Exception(errors)
                };

                return updatePunchResponse;
            }
        }
    }
}
