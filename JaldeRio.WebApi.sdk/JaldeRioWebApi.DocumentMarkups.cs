/*
 * Wraps HTTP calls to the collaboration service for document markups, link-group recipients and
 * project document lists. Each method builds its own query and header dictionaries, sends them
 * through a new HttpHelper, and turns the body into entities, a number or a boolean. Every call
 * treats an empty responseText out value as success; a non-empty value is the error text and
 * becomes a Failed status with an Exception built from it. Each method catches exceptions, traces
 * them through LogManager and maps them to a Failed response, 0 or false instead of letting them
 * propagate. InvokeDisposer runs in every method's finally block, so it follows success, service
 * error and exception alike. The shared _pinprojectid field is read only by the recipient and
 * create/update calls; the others take the project id as an argument.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using System.Net.Http;
using Newtonsoft.Json.Converters;
#endregion Using Directives

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Document Markup

        /// <summary>
        /// Fetches the recipients of one link group and copies them into an array for the response.
        /// linkGroupID is always sent, and the result's Status is Success exactly when the out
        /// responseText comes back empty.
        /// </summary>
        public GetRENTANOObjectLinkRecipientResponse GetRecipientListByLinkGroupID(int linkGroupID)
        {
            try
            {
                var responseText = string.Empty;
                IEnumerable<RENTANOObjectLinkRecipient> responseList = null;
                RENTANOObjectLinkRecipient[] pwplist = null;
                var queryParams = new Dictionary<string, string>();

                queryParams.Add("linkGroupID", linkGroupID.ToString());

                // PinProjectId is added only when the shared _pinprojectid field is positive, so a
                // zero or negative field leaves the key out of the query entirely.
                if (_pinprojectid > 0)
                {
                    queryParams.Add("PinProjectId", _pinprojectid.ToString());
                }
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(RENTANOObjectLinkRecipientResource, "GET",
                null, queryParams, null, out responseText, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only when responseText is empty, because responseText is
                    // the call's error channel: a non-empty value becomes both the Failed status
                    // and the Exception message below.
                    if (string.IsNullOrEmpty(responseText))
                    {

                        var result = HttpHelper.GetText(responseMessage);

                        responseList = JsonConvert.DeserializeObject<IEnumerable<RENTANOObjectLinkRecipient>>(result);
                    }

                    // Count() is taken before copying so the array is sized exactly; three
                    // recipients give a length-3 array filled at indexes 0, 1 and 2 in enumeration
                    // order.
                    var i = 0;
                    pwplist = new RENTANOObjectLinkRecipient[responseList.Count()];

                    foreach (var responseModel in responseList)
                    {

                        pwplist[i++] = responseModel;


                    }

                    return new GetRENTANOObjectLinkRecipientResponse
                    {
                        recipentList = pwplist,
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)

                    };
                }

            }
            catch (Exception ex)
            {
                // Any exception from the call, the JSON parsing or the copy ends here; the
                // response carries the exception itself and leaves recipentList unset.
                LogManager.Trace("JaldeRioWebApi.GetRENTANOObjectLinkRecipientResponse", TraceCategoryType.Exception, ex.ToString());
                return new GetRENTANOObjectLinkRecipientResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,

                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Asks the service whether a document name and revision name already exist in a project.
        /// Every failure returns false, so an error looks the same to the caller as "not a
        /// duplicate".
        /// </summary>
        public bool ValidateDuplicateDocumentName(int ProjectID, string documentName, string RevisionName)
        {
            bool isDuplicate = false;
            try
            {

                var responseText = string.Empty;
                var queryParams = new Dictionary<string, string>();
                // The project id travels under the query key SessionID and is passed to
                // addPinProjectIDToHeader under that same key.
                queryParams.Add("SessionID", ProjectID.ToString());
                queryParams.Add("documentName", documentName);
                queryParams.Add("RevisionName", RevisionName);
                // Three fixed flags are sent as the string "False", the text bool.ToString()
                // produces for false.
                queryParams.Add("ModuleType2", false.ToString());
                queryParams.Add("ModuleType3", false.ToString());
                queryParams.Add("ModuleType4", false.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "SessionID", ProjectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(ProjectDocumentUploadResource, "GET", null,
                queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case; any other
                    // body, such as "1", throws FormatException and the catch leaves the result
                    // false.
                    if (string.IsNullOrEmpty(responseText))
                    {
                        isDuplicate = Convert.ToBoolean(HttpHelper.GetText(responseMessage));
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                this.InvokeDisposer();
            }
            // isDuplicate keeps its false start value unless the service answered without error
            // and with a boolean body.
            return isDuplicate;
        }
        /// <summary>
        /// Posts a markup as JSON and reads the resulting id and delete flag from response headers,
        /// not from the body. When _pinprojectid is not positive, headers stays null and is passed
        /// to the service call as null.
        /// </summary>
        public GetDocumentMarkupDetailsResponse CreateUpdateDocumentMarkup(DocumentMarkup markupInfo)
        {

            try
            {
                var responseText = string.Empty;
                // The whole DocumentMarkup object is serialized, so every property set on it
                // reaches the service unchanged.
                var serializedMarkup = JsonConvert.SerializeObject(markupInfo);
                Dictionary<string, string> headers = null;
                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());

                }
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService("/DocumentMarkup/CreateUpdateMarkup", "POST",
                serializedMarkup, null,
                headers, out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // Both values default to 0, so a missing header yields DocumentMarkupID 0 and
                    // IsDeleted false.
                    int documentMarkupID = 0;
                    int isDeleted = 0;
                    // The id comes from the query part of the Location header: for
                    // "…/Markup?id=42", splitting on '?' gives "id=42", splitting that on '='
                    // gives "42", and TryParse sets 42. A value with no '?' or no '=' throws
                    // IndexOutOfRangeException into the catch; non-numeric text just leaves 0.
                    if (responseMessage.Headers["Location"] != null)
                    {
                        var url = responseMessage.Headers["Location"].Split('?')[1];
                        int.TryParse(url.Split('=')[1].ToString(), out documentMarkupID);
                    }
                    // The delete flag uses the same two splits: a value ending in "?deleted=1"
                    // makes IsDeleted true, while 0, any other number or unparsable text gives
                    // false.
                    if (responseMessage.Headers["MarkupDeleted"] != null)
                    {
                        var isDeletedValue = responseMessage.Headers["markupDeleted"].Split('?')[1];
                        int.TryParse(isDeletedValue.Split('=')[1].ToString(), out isDeleted);
                    }
                    // The returned markup carries only the id and the delete flag; other fields of
                    // the posted markup are not echoed back. Status still follows responseText, so
                    // an error can come with id 0.
                    var resultSet = new GetDocumentMarkupDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText),
                        DocumentMarkup = new DocumentMarkup
                        {
                            DocumentMarkupID = documentMarkupID,
                            IsDeleted = isDeleted == 1 ? true : false
                        }
                    };
                    return resultSet;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdateDocumentMarkup", TraceCategoryType.Exception, ex.ToString());

                // On an exception the response has no DocumentMarkup at all, unlike the
                // service-error case above, which still returns one with id 0.
                return new GetDocumentMarkupDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
        /// <summary>
        /// Lists markups on one document revision, choosing one of three endpoints. It returns
        /// either parsed markups with paging info or, for predefined lists, the raw JSON text.
        /// Paging goes through the Page and PerPage headers rather than query values, and each is
        /// sent only when its nullable argument has a value.
        /// </summary>
        public GetDocumentMarkupListResponse GetDocumentMarkupList(int projectID, int documentRevisionId,
            int? pageNo, int? pageSize, int markupPageNo, int orderBy = 0, int markupType = 1, bool isPredefined = false,
            bool hasHyperlink = false, int folderType = 0)
        {
            try
            {
                var responseText = string.Empty;
                DocumentMarkup[] responseList = null;

                var queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                queryParams.Add("markupPageNo", markupPageNo.ToString());
                // The same fixed sharefolderprintorder header is sent by the listing, counting,
                // delete, publish and single-markup calls in this region.
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");

                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());

                string url = string.Empty;
                // markupType and folderType are sent only for predefined lists; the regular list
                // request never includes them.
                if (isPredefined)
                {
                    queryParams.Add("markupType", markupType.ToString());
                    queryParams.Add("folderType", folderType.ToString());
                    url = "/DocumentMarkup/GetMarkupListPreDefined";
                }
                else
                {
                    url = "/DocumentMarkup/GetMarkupList";
                }
                // The hyperlink endpoint overrides both choices above. With isPredefined and
                // hasHyperlink both true, the URL is the hyperlink one, yet the predefined query
                // values are still attached and the raw-JSON branch below is still taken.
                if (hasHyperlink)
                {
                    url = "/DocumentMarkup/GetMarkupListHasHyperlink";
                }
                // The project id goes out both as the pinProjectId query value and through
                // addPinProjectIDToHeader under the same key.
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(url, "GET",
                null, queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseText))
                    {

                        var result = HttpHelper.GetText(responseMessage);

                        // Strips one surrounding double quote from each end when the body arrives
                        // as a JSON string, so "\"[…]\"" becomes "[…]". Each end is checked on its
                        // own, so a lone leading or trailing quote is removed too. An empty body
                        // makes result[0] throw, and the catch returns Failed.
                        if (result[0] == '"')
                        {
                            result = result.Substring(1, result.Length - 1);
                        }
                        if (result[result.Length - 1] == '"')
                        {
                            result = result.Substring(0, result.Length - 1);
                        }
                        // Predefined lists return early with the trimmed text in
                        // PreExistingMarkupJson and with DocumentMarkups and PageRange both null;
                        // the caller parses that JSON itself. This branch runs only when
                        // responseText is empty, so its status is Success.
                        if (isPredefined)
                        {
                            return new GetDocumentMarkupListResponse
                            {
                                DocumentMarkups = responseList,
                                PageRange = null,
                                PreExistingMarkupJson = result,
                                Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                                Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)

                            };
                        }
                        // Regular lists are parsed into DocumentMarkup objects and copied, in
                        // order, into an array of the same length.
                        IList<DocumentMarkup> list = JsonConvert.DeserializeObject<List<DocumentMarkup>>(result);

                        responseList = new DocumentMarkup[list.Count];

                        var i = 0;
                        foreach (var responseModel in list)
                        {

                            responseList[i++] = responseModel;


                        }

                    }

                    // Paging values come from response headers. Previous-Page, Next-Page and
                    // Max-Page become -1 when absent; otherwise they go through int.Parse, so
                    // "Next-Page: 3" gives Next 3 and a non-numeric value throws into the catch.
                    // When responseText reports an error, every field is -1 or empty and
                    // DocumentMarkups stays null.
                    return new GetDocumentMarkupListResponse
                    {
                        DocumentMarkups = responseList,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Previous-Page"]) ? -1 : int.Parse(responseMessage.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Next-Page"]) ? -1 : int.Parse(responseMessage.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Max-Page"]) ? -1 : int.Parse(responseMessage.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Content-Range"]) ? string.Empty : responseMessage.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)

                    };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentMarkupList", TraceCategoryType.Exception, ex.ToString());
                return new GetDocumentMarkupListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Reads all user-defined hyperlinks of a revision from one fixed endpoint and hands back
        /// the body as raw JSON text. It sends the same query values and paging headers as
        /// GetDocumentMarkupList.
        /// </summary>
        public GetDocumentMarkupListResponse GetMarkupListHasHyperlink(int projectID, int documentRevisionId, int? pageNo, int? pageSize, int markupPageNo,
            int orderBy = 0)
        {
            try
            {
                var responseText = string.Empty;
                DocumentMarkup[] responseList = null;

                var queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                queryParams.Add("markupPageNo", markupPageNo.ToString());

                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());

                string url = string.Empty;
                url = "/DocumentMarkup/GetAllUserDefinedHyperlinks";

                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(url, "GET",
                null, queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // On success the method always returns here, with quotes trimmed as in
                    // GetDocumentMarkupList, PageRange null and the markup array null.
                    if (string.IsNullOrEmpty(responseText))
                    {

                        var result = HttpHelper.GetText(responseMessage);
                        if (result[0] == '"')
                        {
                            result = result.Substring(1, result.Length - 1);
                        }
                        if (result[result.Length - 1] == '"')
                        {
                            result = result.Substring(0, result.Length - 1);
                        }

                        return new GetDocumentMarkupListResponse
                        {
                            DocumentMarkups = responseList,
                            PageRange = null,
                            PreExistingMarkupJson = result,
                            Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)

                        };

                    }

                    // Reached only when responseText is non-empty, so each paging field resolves
                    // to -1 or empty, DocumentMarkups is null and the status is Failed.
                    return new GetDocumentMarkupListResponse
                    {
                        DocumentMarkups = responseList,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Previous-Page"]) ? -1 : int.Parse(responseMessage.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Next-Page"]) ? -1 : int.Parse(responseMessage.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Max-Page"]) ? -1 : int.Parse(responseMessage.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseText) ? string.IsNullOrEmpty(responseMessage.Headers["Content-Range"]) ? string.Empty : responseMessage.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)

                    };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetMarkupListHasHyperlink", TraceCategoryType.Exception, ex.ToString());
                return new GetDocumentMarkupListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Requests a single number from the markup resource and parses the body as an integer. A
        /// service error, a non-numeric body or an exception all give 0, the same value as a
        /// revision with no markups.
        /// </summary>
        public int GetDocumentMarkupCount(int projectID, int documentRevisionId)
        {
            try
            {
                int returnValue = 0;
                var responseText = string.Empty;

                var queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                // fetchCount=true is what sets this GET apart from the other calls to
                // DocumentMarkupResource in this region.
                queryParams.Add("fetchCount", "true");
                queryParams.Add("key", "");
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");

                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(DocumentMarkupResource, "GET",
                null, queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseText))
                    {

                        // Convert.ToInt32 turns a body such as "17" into 17; text that is not an
                        // integer throws FormatException, and the catch returns 0.
                        returnValue = Convert.ToInt32(HttpHelper.GetText(responseMessage));


                    }

                    return returnValue;
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentMarkupList", TraceCategoryType.Exception, ex.ToString());
                return 0;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Counts hyperlinks on one page of a revision, using the same 0-on-any-failure rule as
        /// GetDocumentMarkupCount. pageNo is sent as a query value here, not as the Page header the
        /// list calls use.
        /// </summary>
        public int GetDocumentHyperlinkCountForPage(int projectID, int documentRevisionId, int pageNo)
        {
            try
            {
                int returnValue = 0;
                var responseText = string.Empty;

                var queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                queryParams.Add("pageNo", pageNo.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");

                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService("/DocumentMarkup/GetHyperlinkCountByRevisionIdAndPage", "GET",
                null, queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseText))
                    {

                        // A body such as "4" becomes 4; a non-integer body throws, and the catch
                        // returns 0.
                        returnValue = Convert.ToInt32(HttpHelper.GetText(responseMessage));


                    }

                    return returnValue;
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentMarkupList", TraceCategoryType.Exception, ex.ToString());
                return 0;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends a POST with no body: markupId, isDelete and pinProjectId travel only in the query
        /// string, with isDelete as "True" or "False". The response carries a status only, and the
        /// body is never read.
        /// </summary>
        public GetDocumentMarkupDetailsResponse DeleteDocumentMarkup(int pinProjectId, int markupId, bool isDelete)
        {
            try
            {
                var responseText = string.Empty;
                var queryParams = new Dictionary<string, string>();
                queryParams.Add("markupId", markupId.ToString());
                queryParams.Add("isDelete", isDelete.ToString());
                queryParams.Add("pinProjectId", pinProjectId.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(DocumentMarkupResource, "POST",
                null, queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    return new GetDocumentMarkupDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)
                    };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteDocumentMarkup", TraceCategoryType.Exception, ex.ToString());

                return new GetDocumentMarkupDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts to the same resource as DeleteDocumentMarkup, but without the isDelete value, and
        /// reduces the outcome to a boolean.
        /// </summary>
        public bool PublishMarkup(int pinProjectId, int markupId)
        {

            bool publishResult = false;
            try
            {
                var responseText = string.Empty;
                var queryParams = new Dictionary<string, string>();
                queryParams.Add("markupId", markupId.ToString());
                queryParams.Add("pinProjectId", pinProjectId.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(DocumentMarkupResource, "POST", null,
                queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // The result is true only when responseText is empty; the response body is not
                    // inspected.
                    publishResult = string.IsNullOrEmpty(responseText);
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.PublishMarkup", TraceCategoryType.Exception, ex.ToString());

                // Any exception also gives false, so callers cannot tell a thrown error from one
                // the service reported.
                publishResult = false;
            }
            finally
            {
                this.InvokeDisposer();
            }
            return publishResult;
        }

        /// <summary>
        /// Loads one markup by id, sending the revision, the viewer flag and a fixed
        /// markuppdfdownload=true value as query parameters.
        /// </summary>
        public GetDocumentMarkupDetailsResponse GetDocumentMarkup(int documentMarkupId, int pinProjectID, int documentRevisionId,
            bool isNewViewer = false)
        {
            try
            {

                var responseText = string.Empty;
                var queryParams = new Dictionary<string, string>();
                queryParams.Add("documentMarkupId", documentMarkupId.ToString());
                queryParams.Add("pinProjectID", pinProjectID.ToString());
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                queryParams.Add("isNewViewer", isNewViewer.ToString());
                queryParams.Add("markuppdfdownload", "true");
                var headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(headers, "pinProjectID", pinProjectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService("/DocumentMarkup/GetMarkup", "GET",
                null, queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {


                    // The body is deserialized whether or not responseText is empty. If that text
                    // is not markup JSON, the exception goes to the catch and the response is
                    // Failed with that exception.
                    return new GetDocumentMarkupDetailsResponse
                    {
                        DocumentMarkup = JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(responseMessage)),
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentMarkup", TraceCategoryType.Exception, ex.ToString());

                return new GetDocumentMarkupDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        #endregion Document Markup

        #region Document List

        /// <summary>
        /// Lists the documents of one folder in a project, optionally narrowed by name. Only a null
        /// fileNameContains leaves the docName filter out of the query.
        /// </summary>
        public GetDocumentListResponse GetDocumentListEx(int projectID, int folderID, string fileNameContains)
        {
            try
            {
                var responseText = string.Empty;
                Document[] responseList = null;

                var queryParams = new Dictionary<string, string>();
                queryParams.Add("projectID", projectID.ToString());
                queryParams.Add("folderID", folderID.ToString());
                if (fileNameContains != null)
                {
                    queryParams.Add("docName", fileNameContains.ToString());
                }


                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(ProjectDocumentResource, "GET", null,
                queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseText))
                    {


                        var result = HttpHelper.GetText(responseMessage);


                        // Parsed documents are copied into an array in the order received. When
                        // responseText reports an error, Documents stays null and Status is
                        // Failed.
                        IList<Document> list = JsonConvert.DeserializeObject<List<Document>>(result);

                        responseList = new Document[list.Count];

                        var i = 0;
                        foreach (var doc in list)
                        {

                            responseList[i++] = doc;


                        }
                    }

                    return new GetDocumentListResponse
                    {
                        Documents = responseList,
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)
                    };


                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.Exception, ex.ToString());
                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }

        }

        /// <summary>
        /// Returns a document count from the same ProjectDocumentResource the list overloads use,
        /// but sends no folderID or page indexes. The body is parsed with Int32.Parse, and any
        /// failure gives 0.
        /// </summary>
        public int GetDocumentListExCount(int projectID, string fileNameContains, bool IsOnlyfromLatestSet = false)
        {
            try
            {
                var responseText = string.Empty;
                var queryParams = new Dictionary<string, string>();
                queryParams.Add("projectID", projectID.ToString());
                if (fileNameContains != null)
                {
                    queryParams.Add("docName", fileNameContains.ToString());
                }
                // isOnlyfromLatestSet is sent as "1" only when true; false omits the key rather
                // than sending "0".
                if (IsOnlyfromLatestSet)
                {
                    queryParams.Add("isOnlyfromLatestSet", "1");
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(ProjectDocumentResource, "GET", null,
                queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI
                ))
                {
                    if (string.IsNullOrEmpty(responseText))
                    {
                        var result = HttpHelper.GetText(responseMessage);
                        // Int32.Parse turns a body such as "250" into 250; any non-integer text
                        // throws, and the catch returns 0.
                        return Int32.Parse(result);
                    }
                    return 0;

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentListExCount", TraceCategoryType.Exception, ex.ToString());
                return 0;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches one range of a project's documents, bounded by start and last page index, then
        /// drops latest-set documents before returning. Name filtering and the latest-set flag are
        /// sent exactly as in GetDocumentListExCount.
        /// </summary>
        public GetDocumentListResponse GetDocumentListEx(int projectID, string fileNameContains, int startPageindex, int lastPageindex, bool IsOnlyfromLatestSet = false)
        {
            try
            {
                var responseText = string.Empty;
                Document[] responseList = null;

                var queryParams = new Dictionary<string, string>();
                queryParams.Add("projectID", projectID.ToString());
                if (fileNameContains != null)
                {
                    queryParams.Add("docName", fileNameContains.ToString());
                }
                // Both page indexes are always sent; this method does no range checking and passes
                // the caller's values through unchanged.
                queryParams.Add("startPageindex", startPageindex.ToString());
                queryParams.Add("lastPageindex", lastPageindex.ToString());
                if (IsOnlyfromLatestSet)
                {
                    queryParams.Add("isOnlyfromLatestSet", "1");
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());
                var httpHelper = new HttpHelper();
                using (var responseMessage = httpHelper.InvokeService(ProjectDocumentResource, "GET", null,
                queryParams, headers,
                out responseText, 2, true, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseText))
                    {


                        var result = HttpHelper.GetText(responseMessage);


                        IList<Document> list = JsonConvert.DeserializeObject<List<Document>>(result);
                        // Only documents whose RefDocumentRevisionID is 0 are kept; for three
                        // documents with values 0, 5 and 0, the response holds two. The filtering
                        // happens after the service has paged the results, so a page can come back
                        // shorter than the requested range.
                        if (list != null && list.Count() > 0)
                        {
                            // without consider latestset doc(refdocumentid !=0 is considered as latestset doc)
                            list = list.Where(x => x.RefDocumentRevisionID == 0).ToList();
                        }
                        // The array is sized from the filtered list, so its length matches the
                        // documents kept, not the count the service returned.
                        responseList = new Document[list.Count];

                        var i = 0;
                        foreach (var doc in list)
                        {

                            responseList[i++] = doc;

                        }
                    }

                    // Status and Error follow responseText exactly as in the folder overload, with
                    // Documents null on a service error.
                    return new GetDocumentListResponse
                    {
                        Documents = responseList,
                        Status = string.IsNullOrEmpty(responseText) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseText) ? null : new Exception(responseText)
                    };


                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.Exception, ex.ToString());
                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }

        }



        #endregion



    }
}
