/*
 * Calls the collaboration service for project document summaries and document lists. The three
 * summary methods put their arguments into a query dictionary, send a GET through
 * HttpHelper.InvokeService to ExternalAPIs.CollaborationAPI, and fold the returned error text into
 * a ProjectDocumentSummaryRespose with a status and error. The two list methods serialize a
 * PrintCartProjectIDWithFolderID to JSON, POST it, and deserialize a List<Document>. No state is
 * shared between calls: each method creates its own HttpHelper and disposes the response through a
 * using block.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Linq.Expressions;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;
using System.Net.Http;
using PWFrameworkHttpClient = Mirrorplus.FrameWork.Https;
using System.IO.Compression;
using System.Xml.Serialization;
using JaldeRio.FileAPI;
namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Cache
        #endregion Cache
        #region ProjectFolder
        #endregion ProjectFolder

        #region Location
        #endregion
        #region ProjectDocument

        /// <summary>
        /// Returns the summary for one folder of a project; ProjectFolderID is sent as its decimal
        /// string, so 42 becomes "42". Status is Success only when InvokeService leaves the out
        /// exception string null or empty.
        /// </summary>
        public ProjectDocumentSummaryRespose GetProjectDocumentSummery(string ProjectID, int ProjectFolderID)
        {
            try
            {
                // InvokeService overwrites this through its out argument; non-empty text means the
                // call reported a failure as text instead of throwing.
                string exception = string.Empty;
                var optParam = new Dictionary<string, string>();
                optParam.Add("ProjectID", ProjectID);
                optParam.Add("ProjectFolderID", ProjectFolderID.ToString());

                var urlPath = "/ProjectDocument/GetProjectDocumentSummery";
                var method = "GET";
                var dataToPost = string.Empty;
                // Stays null on failure, so a Failed response carries no summary.
                ProjectDocumentSummary data = null;
                using (var response = new HttpHelper(3, "").InvokeService(urlPath, method, dataToPost, optParam, null, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read and parsed only when no error text came back; any error
                    // text skips deserialization entirely.
                    if (string.IsNullOrEmpty(exception))
                        data = JsonConvert.DeserializeObject<ProjectDocumentSummary>(HttpHelper.GetText(response));
                    // Returned inside the using block, so the response is disposed after this
                    // object is built. The error text is wrapped in a new Exception, giving
                    // callers the same shape as the catch path below.
                    return new ProjectDocumentSummaryRespose()
                    {
                        DocumentSummary = data,
                        Status = string.IsNullOrEmpty(exception) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exception) ? null : new Exception(exception)
                    };
                }
            }
            catch (Exception ex)
            {
                // Anything thrown while building the request, making the call or parsing JSON is
                // logged with its full text and reported as Failed with no summary.
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentSummery", TraceCategoryType.Error, ex.ToString());
                return new ProjectDocumentSummaryRespose() { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Get ProjectDocumentSummery by projectID
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        public ProjectDocumentSummaryRespose GetEntierProjectDocumentSummery(string ProjectID)
        {
            try
            {
                string exception = string.Empty;
                var optParam = new Dictionary<string, string>();
                // Only ProjectID goes into the query, so unlike the folder-level method no folder
                // filter is sent.
                optParam.Add("ProjectID", ProjectID);

                var urlPath = "/ProjectDocument/GetEntierProjectDocumentSummery";
                var method = "GET";
                var dataToPost = string.Empty;
                ProjectDocumentSummary data = null;
                // Same request and response handling as GetProjectDocumentSummery; only the path
                // and query differ.
                using (var response = new HttpHelper(3, "").InvokeService(urlPath, method, dataToPost, optParam, null, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exception))
                        data = JsonConvert.DeserializeObject<ProjectDocumentSummary>(HttpHelper.GetText(response));
                    return new ProjectDocumentSummaryRespose()
                    {
                        DocumentSummary = data,
                        Status = string.IsNullOrEmpty(exception) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exception) ? null : new Exception(exception)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetEntierProjectDocumentSummery", TraceCategoryType.Error,ex.ToString());
                return new ProjectDocumentSummaryRespose() { Status = ResponseStatus.Failed, Error = ex };
            }
        }
        /// <summary>
        /// Method to get the all document with respect to projectid and folderid
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>List of documents</returns>
        public List<Document> GetAllProjectDocumentDetails(PrintCartProjectIDWithFolderID obj)
        {
            // A null argument and a thrown exception both end with this null, so callers cannot
            // tell them apart from the return value.
            List<Document> result = null;
            try
            {
                // With a null argument no request is made at all.
                if (obj != null)
                {

                    string exception = string.Empty;
                    var method = "POST";
                    string urlpath = "/ProjectDocument/GetAllDocumentsWithRespectToFolderIds";
                    // Empty query and header dictionaries are passed, whereas the GET methods pass
                    // null headers; all input travels in the JSON body.
                    Dictionary<string, string> optParam = new Dictionary<string, string>();
                    Dictionary<string, string> headerParam = new Dictionary<string, string>();
                    // The whole PrintCartProjectIDWithFolderID object is serialized with
                    // Newtonsoft defaults and posted as the body.
                    var dataToPost = JsonConvert.SerializeObject(obj);
                    using (var response = new HttpHelper(3, "").InvokeService(urlpath, method, dataToPost, optParam, headerParam, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        // The out exception text is not consulted; the response text is parsed
                        // directly. Invalid JSON throws and is caught below, leaving result null.
                        result = JsonConvert.DeserializeObject<List<Document>>(HttpHelper.GetText(response));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the method falls through to return
                // null.
                LogManager.Trace("JaldeRioWebApi.GetAllProjectDocumentDetails", TraceCategoryType.Error, ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Get Latest ProjectDocumentSummery by latest projectID
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        public ProjectDocumentSummaryRespose GetProjectLatestDocumentSummery(string ProjectID)
        {
            try
            {
                string exception = string.Empty;
                var optParam = new Dictionary<string, string>();
                optParam.Add("ProjectID", ProjectID);

                // Latest summary for the whole project, sent with only ProjectID, following the
                // same pattern as GetEntierProjectDocumentSummery.
                var urlPath = "/ProjectDocument/GetProjectLatestDocumentSummery";
                var method = "GET";
                var dataToPost = string.Empty;
                ProjectDocumentSummary data = null;
                using (var response = new HttpHelper(3, "").InvokeService(urlPath, method, dataToPost, optParam, null, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exception))
                        data = JsonConvert.DeserializeObject<ProjectDocumentSummary>(HttpHelper.GetText(response));
                    return new ProjectDocumentSummaryRespose()
                    {
                        DocumentSummary = data,
                        Status = string.IsNullOrEmpty(exception) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exception) ? null : new Exception(exception)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentSummery", TraceCategoryType.Error, ex.ToString());
                return new ProjectDocumentSummaryRespose() { Status = ResponseStatus.Failed, Error = ex };
            }
        }
        /// <summary>
        /// Method to get the latest documents with respect to projectid and folderid
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>List of documents</returns>
        public List<Document> GetLatestDocumentPCart(PrintCartProjectIDWithFolderID obj)
        {
            List<Document> result = null;
            try
            {
                if (obj != null)
                {

                    string exception = string.Empty;
                    var method = "POST";
                    // Same POST flow as GetAllProjectDocumentDetails, sent to the latest-documents
                    // endpoint instead.
                    string urlpath = "/ProjectDocument/GetLatestDocumentPCart";
                    Dictionary<string, string> optParam = new Dictionary<string, string>();
                    Dictionary<string, string> headerParam = new Dictionary<string, string>();
                    var dataToPost = JsonConvert.SerializeObject(obj);
                    using (var response = new HttpHelper(3, "").InvokeService(urlpath, method, dataToPost, optParam, headerParam, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        result = JsonConvert.DeserializeObject<List<Document>>(HttpHelper.GetText(response));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAllProjectDocumentDetails", TraceCategoryType.Error, ex.ToString());
            }
            // Null when obj is null or a call throws; otherwise whatever the response text
            // deserialized to.
            return result;
        }
        #endregion ProjectDocument
    }
}
