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
        /// <summary>
        /// Added for RENTANO-10582 
        /// </summary>
        public void ClearServerCacheOnAddChangeCreditCardRequest()
        {
            try
            {
                string exception = string.Empty;
                using (var response = new HttpHelper(3, "").InvokeService("/ProjectCommon/ClearServerCacheOnAddChangeCreditCardRequest", "Get", null, null, null, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var text = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(response));
                    if (text == 1)
                        LogManager.Trace("JaldeRioWebApi.ClearServerCacheOnAddChangeCreditCardRequest - server cache cleared", TraceCategoryType.Info);
                    else
                        LogManager.Trace("JaldeRioWebApi.ClearServerCacheOnAddChangeCreditCardRequest - ", TraceCategoryType.Error, "Unable to clear server cache");
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ClearServerCacheOnAddChangeCreditCardRequest - Unable to clear server cache - ", TraceCategoryType.Error, ex.ToString());
            }
        }
        #endregion Cache
        #region ProjectFolder
        /// <summary>
        /// Retrieving folder Info by Folder Path in Project
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="absolutePath"></param>
        /// <param name="folderName"></param>
        /// <param name="forShareUser"></param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetFolderInfoByFolderPath(int pinProjectId, string absolutePath, string folderName, bool forShareUser = false)
        {
            try
            {
                string exception = string.Empty;
                Dictionary<string, string> optParam = new Dictionary<string, string>();
                optParam.Add("pinProjectId", pinProjectId.ToString());
                optParam.Add("absolutePath", absolutePath);
                optParam.Add("start", folderName);//PWOS-3415
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                using (var response = new HttpHelper(3, "").InvokeService("/ProjectFolder/GetFolderInfoByFolderPath", "GET", null, optParam, headerParam, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetFolderDetailsResponse()
                    {
                        Status = string.IsNullOrEmpty(exception) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(exception) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(exception) ? null : new Exception(exception)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderInfoByFolderPath", TraceCategoryType.Error, ex.ToString());
                return new GetFolderDetailsResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        ///  Retrieving folder Info by Folder Name of Project's Root Directory 
        /// </summary>        
        /// <param name="pinProjectId"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetrootlevelfolderInfoByFolderName(int pinProjectId, string folderName)
        {
            try
            {
                string exception = string.Empty;
                Dictionary<string, string> optParam = new Dictionary<string, string>();
                optParam.Add("pinProjectId", pinProjectId.ToString());
                optParam.Add("folderName", folderName);
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                using (var response = new HttpHelper(3, "").InvokeService("/ProjectFolder/GetrootlevelfolderInfoByFolderName", "GET", null, optParam, headerParam, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetFolderDetailsResponse()
                    {
                        Status = string.IsNullOrEmpty(exception) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(exception) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(exception) ? null : new Exception(exception)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetrootlevelfolderInfoByFolderName", TraceCategoryType.Error, ex.ToString());
                return new GetFolderDetailsResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion ProjectFolder

        #region Location
        /// <summary>
        /// Retrieving country by stateId
        /// </summary>
        /// <param name="StateId"></param>
        /// <returns></returns>
        public CountryInfo GetCountryByStateId(int StateId)
        {
            CountryInfo country = null;
            try
            {
                
                string exception = string.Empty;
                Dictionary<string, string> OptParam = new Dictionary<string, string>();
                OptParam.Add("StateId", StateId.ToString());

                using (var response = new HttpHelper(3, "").InvokeService("/Location/GetCountryByStateId", "GET", null, OptParam, null, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    country = JsonConvert.DeserializeObject<CountryInfo>(HttpHelper.GetText(response));
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetCountryByStateId", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return country;
        }
        #endregion
        #region ProjectDocument

        public ProjectDocumentSummaryRespose GetProjectDocumentSummery(string ProjectID, int ProjectFolderID)
        {
            try
            {
                string exception = string.Empty;
                var optParam = new Dictionary<string, string>();
                optParam.Add("ProjectID", ProjectID);
                optParam.Add("ProjectFolderID", ProjectFolderID.ToString());

                var urlPath = "/ProjectDocument/GetProjectDocumentSummery";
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
                optParam.Add("ProjectID", ProjectID);

                var urlPath = "/ProjectDocument/GetEntierProjectDocumentSummery";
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
            List<Document> result = null;
            try
            {
                if (obj != null)
                {

                    string exception = string.Empty;
                    var method = "POST";
                    string urlpath = "/ProjectDocument/GetAllDocumentsWithRespectToFolderIds";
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
            return result;
        }
        #endregion ProjectDocument
    }
}
