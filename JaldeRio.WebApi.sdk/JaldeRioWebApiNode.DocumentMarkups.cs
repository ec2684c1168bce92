/*
 * Wraps calls to the collaboration web API for document markups, link-group recipients, hyperlink
 * counts and project document lists. Each method fills a query dictionary or a JSON body, and most
 * also fill a header dictionary, sends them through HttpHelper.InvokeService and turns the reply
 * into a response object, a count or a bool. InvokeService signals success through its out
 * statusString: an empty string means success, and any other text becomes a Failed status with an
 * Exception carrying that text. Any exception inside a call is logged through LogManager.Trace and
 * turned into a Failed response, a zero or false instead of being rethrown. Every method calls
 * InvokeDisposer in its finally block, so it runs on both paths after the result is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region RENTANOObjectLinkRecipient

        /// <summary>
        /// Fetches the recipients of a link group. The group id is always sent as linkGroupID, and
        /// the class field _pinprojectid is added as PinProjectId only when it is positive, so a
        /// zero or negative value sends the group id alone. The deserialized sequence is copied
        /// into an array. The result carries OK with that array, or Failed with the status text or
        /// the caught exception.
        /// </summary>
        public GetRENTANOObjectLinkRecipientResponse GetRecipientListByLinkGroupID(Int32 linkGroupID)
        {
            string statusString;
            // recipientList holds the deserialized sequence and recipentList, spelled one letter
            // shorter, holds the array that is returned; the two names are easy to mix up when
            // editing.
            IEnumerable<RENTANOObjectLinkRecipient> recipientList = null;
            RENTANOObjectLinkRecipient[] recipentList = null;

            try
            {
                statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("linkGroupID", linkGroupID.ToString());
                if (_pinprojectid > 0)
                {
                    queryString.Add("PinProjectId", _pinprojectid.ToString());
                }
                // The using block disposes the response once the result object has been built,
                // before the finally block runs.
                using (
                    var response = new HttpHelper(3, "").InvokeService(RENTANOObjectLinkRecipientResource, "GET", null,
                                                             queryString, null, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only on success is the body read; on failure recipientList stays null, so
                    // the array stays null as well.
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var json = HttpHelper.GetText(response);
                        recipientList = JsonConvert.DeserializeObject<IEnumerable<RENTANOObjectLinkRecipient>>(json);
                    }
                    // This also covers a body of JSON null, which deserializes to null; the
                    // response then still reports OK but with a null array. Count() sizes the
                    // array and the loop fills it in order, so three recipients land at indexes 0,
                    // 1 and 2.
                    if (recipientList != null)
                    {
                        int iterator = 0;
                        recipentList = new RENTANOObjectLinkRecipient[recipientList.Count()];
                        foreach (var nodeinfo in recipientList)
                        {
                            recipentList[iterator++] = nodeinfo;
                        }
                    }
                    
                    return new GetRENTANOObjectLinkRecipientResponse
                    {
                        recipentList = recipentList,
                        Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                    };
                }
            }
            catch (Exception exp)
            {
                // Any exception, including a JSON parse failure, is logged and returned as Failed
                // with the exception itself as Error and no recipient array.
                LogManager.Trace(
                    "JaldeRioWebApi.GetRENTANOObjectLinkRecipientResponse",
                    TraceCategoryType.ServerTrace, exp.ToString());
                return new GetRENTANOObjectLinkRecipientResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {

                // Runs after the return value has been built, on both the success path and the
                // exception path.
                InvokeDisposer();
            }
        }
        #endregion




        /// <summary>
        /// Asks the server whether a document name and revision name already exist in a project and
        /// returns its boolean answer. The project id is sent under the key SessionID, both in the
        /// query and to addPinProjectIDToHeader. Every kind of failure yields false: a non-empty
        /// status, an exception, or a body Convert.ToBoolean cannot read. A caller therefore can't
        /// tell a failed check from a name that is free.
        /// </summary>
        public bool ValidateDuplicateDocumentName(int ProjectID,  string documentName,string RevisionName)
        {
            bool result = false;
            string statusString;
            try
            {
                statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("SessionID", ProjectID.ToString());
                queryString.Add("documentName", documentName);
                queryString.Add("RevisionName", RevisionName);
                // The three ModuleType flags are always sent as the text False, because
                // bool.ToString gives a capitalised value.
                queryString.Add("ModuleType2", false.ToString());
                queryString.Add("ModuleType3", false.ToString());
                queryString.Add("ModuleType4", false.ToString());
                var headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "SessionID", ProjectID.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty (statusString))
                    {
                        // Convert.ToBoolean accepts True or False in any letter case; any other
                        // text throws FormatException, which the catch below turns into false.
                        result = Convert.ToBoolean(HttpHelper.GetText(response));
                    }

                }
            }
            catch (Exception exp)
            {
                // The exception is only logged, and result keeps its initial false.
                LogManager.Trace(
                    "JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.ServerTrace, exp.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return result;
        }
        
        /// <summary>
        /// Sends a markup as JSON in a POST body and reads the saved id and a deleted flag from
        /// response headers, not from the body. The returned DocumentMarkup holds only
        /// DocumentMarkupID and IsDeleted, and every other field keeps its default. A caller that
        /// needs the full markup has to fetch it again, for example with GetDocumentMarkup.
        /// </summary>
        public GetDocumentMarkupDetailsResponse CreateUpdateDocumentMarkup(DocumentMarkup markupInfo)
        {
            try
            {

                string statusString = string.Empty;
                string serializedData = JsonConvert.SerializeObject(markupInfo);
                // headers stays null, and null is passed on, unless _pinprojectid is positive; in
                // that case addPinProjectIDToHeader is given an empty key along with the field's
                // value.
                Dictionary<string, string> headers = null;
                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }
                using (
                    var response = new HttpHelper(3, "").InvokeService("/DocumentMarkup/CreateUpdateMarkup", "POST",
                                                             serializedData, null, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    int id = 0;
                    int markupDeleted = 0;
                    // The id is taken from the text after the first question mark, then after the
                    // first equals sign. For a Location of /DocumentMarkup?id=42 the splits give
                    // id=42 and then 42, so id becomes 42. A Location without a question mark
                    // makes the [1] index throw and ends in the catch, while a value TryParse
                    // can't read leaves id at 0.
                    if (response.Headers["Location"] != null)
                    {
                        string location = response.Headers["Location"].Split('?')[1];
                        int.TryParse(location.Split('=')[1].ToString(), out id);

                    }
                    // The deleted flag is split the same way as Location. Only the value 1 marks
                    // the markup as deleted; any other or unreadable value leaves markupDeleted at
                    // 0 and IsDeleted false.
                    if (response.Headers["MarkupDeleted"] != null)
                    {
                        string deleteMarkup = response.Headers["markupDeleted"].Split('?')[1];
                        int.TryParse(deleteMarkup.Split('=')[1].ToString(), out markupDeleted);
                        
                    }
                    return new GetDocumentMarkupDetailsResponse
                               {
                                   Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                                   Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString),
                                   DocumentMarkup = new DocumentMarkup {DocumentMarkupID = id,IsDeleted=(markupDeleted==1?true:false)}
                               };
                }
            }
            catch (Exception exp)
            {
                // On an exception the response is Failed and carries no DocumentMarkup, so callers
                // must check Status before reading the id.
                LogManager.Trace(
                    "JaldeRioWebApi.CreateUpdateDocumentMarkup", TraceCategoryType.ServerTrace, exp.ToString());
                return new GetDocumentMarkupDetailsResponse
                           {
                               Status = ResponseStatus.Failed,
                               Error = exp
                           };
            }
            finally
            {
                // This also runs when SerializeObject throws, before any request has been made.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists the markups of one page of a document revision, choosing one of three endpoints
        /// from the flags. With isPredefined the raw JSON goes back untouched in
        /// PreExistingMarkupJson, with no markup array and no page range. Otherwise the JSON is
        /// parsed into DocumentMarkup objects and paging values are read from response headers.
        /// </summary>
        public GetDocumentMarkupListResponse GetDocumentMarkupList(int projectID, int documentRevisionId, int? pageNo, int? pageSize,int markupPageNo,int orderBy = 0,  int markupType = 1, bool isPredefined = false, bool hasHyperlink = false, int folderType = 0)
        {
            try
            {
                string statusString = string.Empty;
                DocumentMarkup[] documentMarkups = null;
                var queryString = new Dictionary<string, string>();
                queryString.Add("pinProjectId", projectID.ToString());
                queryString.Add("documentRevisionId",documentRevisionId.ToString());
                queryString.Add("markupPageNo", markupPageNo.ToString());
                var headers = new Dictionary<string, string>();
                // Paging travels in headers, not in the query: Page and PerPage are added only
                // when the nullable arguments have values, so null arguments send neither header.
                headers.Add("sharefolderprintorder", "true");
                if (pageNo.HasValue)
                {
                    headers.Add("Page", pageNo.ToString() );
                }
                if (pageSize.HasValue)
                {
                    headers.Add("PerPage", pageSize.ToString());
                }

                string requestUrl = string.Empty;

                // markupType is sent only with the predefined endpoint. hasHyperlink is checked
                // afterwards and replaces whichever URL was chosen. With both flags set, the
                // hyperlink URL is called, yet the markupType query and the early raw-JSON return
                // still follow isPredefined.
                if (isPredefined)
                { queryString.Add("markupType", markupType.ToString());
                    requestUrl = @"/DocumentMarkup/GetMarkupListPreDefined"; }
                else
                { requestUrl = @"/DocumentMarkup/GetMarkupList"; }
                if (hasHyperlink)
                {
                    requestUrl = @"/DocumentMarkup/GetMarkupListHasHyperlink";
                }
                // The project id goes both into the query as pinProjectId and to
                // addPinProjectIDToHeader under the same key.
                addPinProjectIDToHeader(headers,"pinProjectId",projectID.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(requestUrl, "GET", null,queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var json = HttpHelper.GetText(response);
                        // One leading and one trailing double quote are stripped, so a body sent
                        // as a quoted JSON string, such as a quote, then [..], then a quote,
                        // becomes the bare [..] text. An empty body makes json[0] throw, and the
                        // catch turns that into a Failed response.
                        if(json[0] == '\"')
                            json = json.Substring(1,json.Length-1);
                        if (json[json.Length-1] == '\"')
                            json = json.Substring(0, json.Length-1);

                        // The predefined path returns here, before any parsing, with PageRange
                        // null. Its Status is always OK, because this branch only runs on success.
                        if (isPredefined)
                        {
                            return new GetDocumentMarkupListResponse
                            {
                                DocumentMarkups = documentMarkups,
                                PageRange = null,
                                PreExistingMarkupJson = json,
                                Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                                Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                            };
                        }
                        
                        // The parsed list is copied into an array of the same length, keeping the
                        // server's order.
                        IList<DocumentMarkup> list = JsonConvert.DeserializeObject<List<DocumentMarkup>>(json);
                        documentMarkups = new DocumentMarkup[list.Count];
                        int iterator = 0;
                        foreach (DocumentMarkup nodeinfo in list)
                        {
                            documentMarkups[iterator++] = nodeinfo;
                        }

                    }

                    // This return is reached by the regular and hyperlink endpoints on success,
                    // and by every endpoint on failure. On success each paging header is parsed
                    // with int.Parse, and a missing or empty one gives -1: a Next-Page of 3 gives
                    // Next 3, while no Max-Page gives Last -1. A non-numeric value throws and ends
                    // in the catch. On failure all three numbers are -1, ContentRange is empty and
                    // DocumentMarkups is null.
                    return new GetDocumentMarkupListResponse
                               {
                                   DocumentMarkups = documentMarkups,
                                   PageRange = new PageRange
                                                   {
                                                       Previous =
                                                           string.IsNullOrEmpty(statusString) ?
                                                                                                  (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                                                       Next =
                                                           string.IsNullOrEmpty(statusString)?(string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])):-1,
                                                       Last =
                                                           string.IsNullOrEmpty(statusString) ?(string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                                                       ContentRange =
                                                           string.IsNullOrEmpty(statusString) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? String.Empty : response.Headers["Content-Range"]) : String.Empty
                                                   },
                                   Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                                   Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                               };
                }
            }
            catch (Exception exp)
            {
                // Header parse errors and JSON errors both arrive here and come back as Failed
                // with no markups and no page range.
                LogManager.Trace(
                    "JaldeRioWebApi.GetDocumentMarkupList", TraceCategoryType.ServerTrace, exp.ToString());
                return new GetDocumentMarkupListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches the user-defined hyperlinks of a document revision page from
        /// GetAllUserDefinedHyperlinks. It builds the same query and headers as
        /// GetDocumentMarkupList. On success it always hands back the raw JSON in
        /// PreExistingMarkupJson, with no parsed markups and no page range.
        /// </summary>
        public GetDocumentMarkupListResponse GetMarkupListHasHyperlink(int projectID, int documentRevisionId, int? pageNo, int? pageSize, int markupPageNo, int orderBy = 0)
        {
            try
            {
                string statusString = string.Empty;
                DocumentMarkup[] documentMarkups = null;
                var queryString = new Dictionary<string, string>();
                queryString.Add("pinProjectId", projectID.ToString());
                queryString.Add("documentRevisionId", documentRevisionId.ToString());
                queryString.Add("markupPageNo", markupPageNo.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                if (pageNo.HasValue)
                {
                    headers.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headers.Add("PerPage", pageSize.ToString());
                }

                string requestUrl = string.Empty;
                    requestUrl = @"/DocumentMarkup/GetAllUserDefinedHyperlinks";
                
                 
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(requestUrl, "GET", null, queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var json = HttpHelper.GetText(response);
                        // Strips one double quote at each end, as in GetDocumentMarkupList; an
                        // empty body throws here and is reported as Failed.
                        if (json[0] == '\"')
                            json = json.Substring(1, json.Length - 1);
                        if (json[json.Length - 1] == '\"')
                            json = json.Substring(0, json.Length - 1);

                        return new GetDocumentMarkupListResponse
                        {
                            DocumentMarkups = documentMarkups,
                            PageRange = null,
                            PreExistingMarkupJson = json,
                            Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                            Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                        };
                    }

                    // This is only reached when statusString is non-empty, so every condition
                    // below takes its failure branch: Previous, Next and Last are -1, ContentRange
                    // is empty and Status is Failed.
                    return new GetDocumentMarkupListResponse
                    {
                        DocumentMarkups = documentMarkups,
                        PageRange = new PageRange
                        {
                            Previous =
                                string.IsNullOrEmpty(statusString) ?
                                                                       (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next =
                                string.IsNullOrEmpty(statusString) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last =
                                string.IsNullOrEmpty(statusString) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange =
                                string.IsNullOrEmpty(statusString) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? String.Empty : response.Headers["Content-Range"]) : String.Empty
                        },
                        Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
                    "JaldeRioWebApi.GetMarkupListHasHyperlink", TraceCategoryType.ServerTrace, exp.ToString());
                return new GetDocumentMarkupListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns how many markups a document revision has. It calls DocumentMarkupResource with
        /// fetchCount set to true and an empty key, then converts the plain-text body to an int. A
        /// failed status, an exception or an unreadable body all give 0, the same value as a
        /// revision with no markups.
        /// </summary>
        public int GetDocumentMarkupCount(int projectID, int documentRevisionId)
        {
            try
            {
                int total = 0;
                string statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("pinProjectId", projectID.ToString());
                queryString.Add("documentRevisionId", documentRevisionId.ToString());
                queryString.Add("fetchCount", "true");
                queryString.Add("key", "");
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers,"pinProjectId",projectID.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(DocumentMarkupResource, "GET", null, queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var content = HttpHelper.GetText(response);
                        // Text such as 12 gives 12; text with letters or a decimal point throws,
                        // and the catch returns 0.
                        total = Convert.ToInt32(content);

                    }
                    return total;
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
                    "JaldeRioWebApi.GetDocumentMarkupList", TraceCategoryType.ServerTrace, exp.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Counts the hyperlinks on one page of a document revision through
        /// GetHyperlinkCountByRevisionIdAndPage. It follows the same pattern as
        /// GetDocumentMarkupCount, so any failure also gives 0 rather than an error.
        /// </summary>
        public int GetDocumentHyperlinkCountForPage(int projectID, int documentRevisionId, int pageNo)
        {
            try
            {
                int total = 0;
                string statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("pinProjectId", projectID.ToString());
                queryString.Add("documentRevisionId", documentRevisionId.ToString());
                queryString.Add("pageNo", pageNo.ToString());
              
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                using (var response = new HttpHelper(3, "").InvokeService("/DocumentMarkup/GetHyperlinkCountByRevisionIdAndPage", "GET", null, queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var content = HttpHelper.GetText(response);
                        // The body must be the bare count as text; anything Convert.ToInt32 can't
                        // read throws and ends in the catch.
                        total = Convert.ToInt32(content);

                    }
                    return total;
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
                    "JaldeRioWebApi.GetDocumentMarkupList", TraceCategoryType.ServerTrace, exp.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// delete document markup by id
        /// </summary>
        public GetDocumentMarkupDetailsResponse DeleteDocumentMarkup(int pinProjectId,int markupId,bool isDelete)
        {
            try
            {
                string statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                // All arguments go in the query of a bodyless POST to DocumentMarkupResource, and
                // isDelete is sent as True or False. The response body is never read, so the
                // result carries only Status and Error and no markup.
                queryString.Add("markupId", markupId.ToString());
                queryString.Add("isDelete", isDelete.ToString());
                queryString.Add("pinProjectId", pinProjectId.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers,"pinProjectId",pinProjectId.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(DocumentMarkupResource, "POST", null, queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetDocumentMarkupDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
                    "JaldeRioWebApi.DeleteDocumentMarkup", TraceCategoryType.ServerTrace, exp.ToString());
                return new GetDocumentMarkupDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {

                InvokeDisposer();
            }
        }
        /// <summary>
        /// POSTs the markup id and project id to DocumentMarkupResource, the resource
        /// DeleteDocumentMarkup also posts to, but without an isDelete parameter. It reports true
        /// only when statusString comes back empty; a failed status or an exception gives false.
        /// </summary>
        public bool PublishMarkup(int pinProjectId, int markupId)
        {
            bool result = false;
            try
            {
                string statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("markupId", markupId.ToString());
                queryString.Add("pinProjectId", pinProjectId.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers,"pinProjectId",pinProjectId.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(DocumentMarkupResource, "POST", null, queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    result = string.IsNullOrEmpty(statusString);
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
    "JaldeRioWebApi.PublishMarkup", TraceCategoryType.ServerTrace, exp.ToString());

                result = false;
            }
            finally
            {

                InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// get markup detail
        /// </summary>
        public GetDocumentMarkupDetailsResponse GetDocumentMarkup(int documentMarkupId,int pinProjectID,int documentRevisionId,  bool isNewViewer = false)
        {
            try
            {
                string statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("documentMarkupId",documentMarkupId.ToString());
                queryString.Add("pinProjectID",pinProjectID.ToString());
                queryString.Add("documentRevisionId",documentRevisionId.ToString());
                // isNewViewer is sent as True or False, and markuppdfdownload is always sent as
                // true.
                queryString.Add("isNewViewer", isNewViewer.ToString());
                queryString.Add("markuppdfdownload", "true");
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers,"pinProjectID",pinProjectID.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(@"/DocumentMarkup/GetMarkup", "GET", null, queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is deserialized into a single DocumentMarkup before Status is set
                    // from statusString. If that text isn't valid JSON, the deserializer throws
                    // and the catch returns Failed with no markup.
                    return new GetDocumentMarkupDetailsResponse
                    {
                        DocumentMarkup =
                            JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(response)),
                        Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
                    "JaldeRioWebApi.GetDocumentMarkup", TraceCategoryType.ServerTrace, exp.ToString());
                return new GetDocumentMarkupDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {

                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists the documents of one folder in a project from ProjectDocumentResource. The docName
        /// filter is sent only when fileNameContains is not null, so an empty string still sends an
        /// empty filter while null leaves it out. The parsed list is copied into an array, and on
        /// failure Documents stays null.
        /// </summary>
        public GetDocumentListResponse GetDocumentListEx(int projectID, int folderID, string fileNameContains)
        {
            string statusString;
            Document[] documents = null;

            try
            {
                statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("projectID", projectID.ToString());
                queryString.Add("folderID", folderID.ToString());
                if (fileNameContains != null)
                {
                    queryString.Add("docName", fileNameContains.ToString());
                }
                var headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());
                using (
                    var response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null,
                                                             queryString,headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var json = HttpHelper.GetText(response);
                        // The body must be a JSON array; each element becomes one Document in the
                        // server's order.
                        IList<Document> list = JsonConvert.DeserializeObject<List<Document>>(json);
                        documents = new Document[list.Count];
                        int iterator = 0;
                        foreach (Document nodeinfo in list)
                        {
                            documents[iterator++] = nodeinfo;
                        }
                    }

                    return new GetDocumentListResponse
                               {
                                   Documents = documents,
                                   Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                                   Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                               };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
                    "JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.ServerTrace, exp.ToString());
                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {

                InvokeDisposer();
            }
        }

        /// <summary>
        /// Counts a project's documents through ProjectDocumentResource, the resource the listing
        /// overloads use, but without folder or page indexes. The plain-text body is parsed with
        /// int.Parse. isOnlyfromLatestSet is sent as 1 only when the flag is true; a false flag
        /// leaves it out. Any failure gives 0.
        /// </summary>
        public int GetDocumentListExCount(int projectID, string fileNameContains, bool IsOnlyfromLatestSet = false)
        {
            try
            {
                string statusString;
                var queryString = new Dictionary<string, string>();
                queryString.Add("projectID", projectID.ToString());
                if (fileNameContains != null)
                {
                    queryString.Add("docName", fileNameContains.ToString());
                }
                if (IsOnlyfromLatestSet)
                {
                    queryString.Add("isOnlyfromLatestSet", "1");
                }
                var headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());

                statusString = string.Empty;
                using (
                    var response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null,
                                                             queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var json = HttpHelper.GetText(response);
                        // int.Parse throws on anything but a whole number, and the catch then
                        // returns 0.
                        return int.Parse(json);                       
                    }

                    return 0;
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace(
                    "JaldeRioWebApi.GetDocumentListExCount", TraceCategoryType.ServerTrace, exp.ToString());
                return 0;
            }
            finally
            {

                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists one span of a project's documents between startPageindex and lastPageindex, with
        /// the same optional docName and isOnlyfromLatestSet parameters as GetDocumentListExCount.
        /// Only documents whose RefDocumentRevisionID is 0 are kept.
        /// </summary>
        public GetDocumentListResponse GetDocumentListEx(int projectID, string fileNameContains,int startPageindex,int lastPageindex, bool IsOnlyfromLatestSet = false)
        {
            string statusString;
            Document[] documents = null;

            try
            {
                statusString = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("projectID", projectID.ToString());
                if (fileNameContains != null)
                {
                    queryString.Add("docName", fileNameContains.ToString());
                }
                queryString.Add("startPageindex", startPageindex.ToString());
                queryString.Add("lastPageindex", lastPageindex.ToString());
                if (IsOnlyfromLatestSet)
                {
                    queryString.Add("isOnlyfromLatestSet", "1");
                }
                var headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());
                using (
                    var response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null,
                                                             queryString, headers, out statusString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusString))
                    {
                        var json = HttpHelper.GetText(response);
                        IList<Document> list = JsonConvert.DeserializeObject<List<Document>>(json);
                        // Documents with a non-zero RefDocumentRevisionID are dropped after
                        // download, so the array can be shorter than what the server sent. For
                        // example, five items of which two have RefDocumentRevisionID 7 leave
                        // three.
                        if (list != null && list.Count() > 0)
                        {
                            list = list.Where(x => x.RefDocumentRevisionID ==0).ToList();
                        }
                        // The filtered list sets the array length, and the loop copies the
                        // remaining documents in their original order.
                        documents = new Document[list.Count];
                        int iterator = 0;
                        foreach (Document nodeinfo in list)
                        {
                            documents[iterator++] = nodeinfo;
                        }
                    }

                    return new GetDocumentListResponse
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(statusString) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(statusString) ? null : new Exception(statusString)
                    };
                }
            }
            catch (Exception exp)
            {
                // Parse failures and request exceptions both end here as a Failed response with
                // Documents left null.
                LogManager.Trace(
                    "JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.ServerTrace, exp.ToString());
                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {

                InvokeDisposer();
            }
        }
    }
}
