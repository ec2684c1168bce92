using System;
using System.Collections.Generic;
using JaldeRio.WebApi.sdk.Entities;
using System.Web;
using Newtonsoft.Json;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;
#if NET4
using System.Net.Http.Formatting;
#endif
using System.Net.Http;
using System.Net.Http.Headers;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// To communicate with Monolithic Web Services
    /// </summary>
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        RFIWebApi objRFIWebApi;
        PunchWebApi objPunchWebApi;
        PhotosWebApi photosWebApi;

        public UpdateRFIResponse UpdateRFISettingByRFISettingID(RFISetting item)
        {
            try
            {
                objRFIWebApi = new RFIWebApi();
                return objRFIWebApi.UpdateRFISettingByRFISettingID(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateRFISettingByRFISettingID", TraceCategoryType.Error, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetRFISettingResponse GetRFISettingByPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi();
                return objRFIWebApi.GetRFISettingByPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFISettingByPINProjectID", TraceCategoryType.Error, ex.ToString());
                return new GetRFISettingResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetRFISettingResponseList GetRFISettingByListPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi();
                return objRFIWebApi.GetRFISettingByListPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFISettingByListPINProjectID", TraceCategoryType.Error, ex.ToString());
                return new GetRFISettingResponseList() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetRFIResponse GetRFIDetailByRFIDetailID(int rfiDetailId, int pid)
        {
            try
            {
                objRFIWebApi = new RFIWebApi();
                return objRFIWebApi.GetRFIDetailByRFIDetailID(rfiDetailId, pid);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIDetailByRFIDetailID", TraceCategoryType.Error, ex.ToString());
                return new GetRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetRFISettingPWAccountIDAndPCModuleIDResponseList GetRFISettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi();
                return objRFIWebApi.GetRFISettingListByPWAccountIDAndPCModuleID(PWAccountID, pinProjectId, PCModuleID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFISettingListByPWAccountIDAndPCModuleID", TraceCategoryType.Error, ex.ToString());
                return new GetRFISettingPWAccountIDAndPCModuleIDResponseList() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public CommonResponse UpdateProjectRFICount(int RFIId, int pinProjectId, int assigneePwUserId, int ModeOfOperation)
        {
            try
            {
                objRFIWebApi = new RFIWebApi();
                return objRFIWebApi.UpdateProjectRFICount(RFIId, pinProjectId, assigneePwUserId, ModeOfOperation);

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePunchTitle", TraceCategoryType.Error, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public CommonResponse ActivateRFIPostUpload(int RFIId, int status, int pinProjectId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi();
                return objRFIWebApi.ActivateRFIPostUpload(RFIId, status, pinProjectId);

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ActivateRFIPostUpload", TraceCategoryType.Error, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        public GetCreatePunchResponse CreateUpdatePunch(Punch punchInfo)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.CreateUpdatePunch(punchInfo);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdatePunch", TraceCategoryType.Error, ex.ToString());
                return new GetCreatePunchResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetCreatePunchTitleResponse CreateUpdatePunchTitle(PunchTitle punchTitleInfo)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.CreateUpdatePunchTitle(punchTitleInfo);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdatePunchTitle", TraceCategoryType.Error, ex.ToString());
                return new GetCreatePunchTitleResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetPunchTitleListResponse GetPunchTitleList(int pinProjectId, int? pageNo, int? pageSize)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.GetPunchTitleList(pinProjectId, pageNo, pageSize);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchTitleList", TraceCategoryType.Error, ex.ToString());
                return new GetPunchTitleListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }

        }

        public Punch GetPunchById(int punchId, int pinProjectId)
        {
            Punch punch = null;
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.GetPunchById(punchId, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchById : ", TraceCategoryType.Error, ex.ToString());
                return punch;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        public GetPunchListResponse GetPunchListByPId(int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.GetPunchListByPId(pinProjectId, pageNo, pageSize, SortBy, SortOrder, criteria);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchListByPId", TraceCategoryType.Error, ex.ToString());
                return new GetPunchListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        public ExportProjectResponse ExportPunchList(int pinProjectId, int criteria = 3, int sortOrder = 0, string sortBy = "CreateDate")
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.ExportPunchList(pinProjectId, criteria, sortOrder, sortBy);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportPunchList", TraceCategoryType.Error, ex.ToString());
                return new ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetPunchReportGenerateResponse PunchListReport(int pinProjectId, int criteria = 3)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.PunchListReport(pinProjectId, criteria);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.PunchListReport", TraceCategoryType.Error, ex.ToString());
                return new GetPunchReportGenerateResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public CommonResponse DeletePunchTitle(int punchTitleId, int pinProjectId)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.DeletePunchTitle(punchTitleId, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePunchTitle", TraceCategoryType.Error, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetPunchCommentResponse InsertPunchComment(PunchComment punchComment)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.InsertPunchComment(punchComment);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.InsertPunchComment", TraceCategoryType.Error, ex.ToString());
                return new GetPunchCommentResponse() { Status = ResponseStatus.Failed, Error = ex, PunchComment = null };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public CommonResponse UpdatePunchStatus(int punchId, int status, int pinProjectId)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.UpdatePunchStatus(punchId, status, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePunchStatus", TraceCategoryType.Error, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetPunchTrackResponse GetPunchTrack(int punchId, int pinProjectId)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.GetPunchTrack(punchId, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchTrack", TraceCategoryType.Error, ex.ToString());
                return new GetPunchTrackResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetCreatePunchAttachmentResponse CreatPunchAttachment(PunchAttachment objAttachment)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.CreatPunchAttachment(objAttachment);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetCreatePunchAttachmentResponse", TraceCategoryType.Error, ex.ToString());
                return new GetCreatePunchAttachmentResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        public CommonResponse UpdatePunchActive(int punchId, int status, int pinProjectId, bool isDraft = false)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.UpdatePunchActive(punchId, status, pinProjectId, isDraft);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePunchActive", TraceCategoryType.Error, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        public int UpdateAttachemntCountAfterCommentAttachmentupload(int pwAccountId, int PINProjectID, int PunchID)
        {
            try
            {
                objPunchWebApi = new PunchWebApi();
                return objPunchWebApi.UpdateAttachemntCountAfterCommentAttachmentupload(pwAccountId, PINProjectID, PunchID);
            }
            catch (Exception)
            {
                return 1;
            }
        }
        public GetProjectDocumentRevisionsExtRespose GetProjectDocumentRevisionExt(int projectDocRevId, int pinProjectId)
        {
            try
            {
                ProjectDocumentRevisionsExt projectDocumentRevisionsExt = null;
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("docrevId", projectDocRevId.ToString());
                parameters.Add("pinprojectId", pinProjectId.ToString());

                Dictionary<string, string> headerdata = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(headerdata, "pinprojectId", pinProjectId.ToString());

                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/ProjectDocumentRevision/GetExtraInfoByRevId", "GET", null, parameters, headerdata, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string serializedResponse = HttpHelper.GetText(response);
                        projectDocumentRevisionsExt = Newtonsoft.Json.JsonConvert.DeserializeObject<ProjectDocumentRevisionsExt>(serializedResponse);
                    }
                    return new GetProjectDocumentRevisionsExtRespose()
                    {
                        DocumentRevExt = projectDocumentRevisionsExt,
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionExt", TraceCategoryType.Error, ex.ToString());
                return new GetProjectDocumentRevisionsExtRespose() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Retrieves the project users for an Hybrid Project
        /// </summary>
        /// <param name="pinProjectId">The project's Id</param>
        /// <param name="pageNo">The pagination num</param>
        /// <param name="pageSize">the pagination's page size</param>
        /// <param name="filter">The Filter (if any)</param>
        /// <returns>A collection of UserInfo against the project</returns>
        public GetUserInfoListResponse GetProjectUsers(int pinProjectId, int? pageNo, int? pageSize, string filter = "")
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("filter", filter);

                Dictionary<string, string> headerdata = new Dictionary<string, string>();
                //Need to provide the wire customer profileId, which is being passed at AccessManagement module at the 
                //time of retrieving the Dalnotix4 users
                //Since Dalnotix6 does not have provision to provide Dalnotix4 Customer/Account Id, we'll pass a fixed 
                //Id "RENTANO" to retrieve the Dalnotix4 Project owned users
                headerdata.Add("ModuleID", "RENTANO");

                if (pageNo.HasValue)
                    headerdata.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headerdata.Add("PerPage", pageSize.ToString());

                this.addPinProjectIDToHeader(headerdata, "pinProjectId", pinProjectId.ToString());

                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/UserExt/GetProjectUsers", "GET", null, parameters, headerdata, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    List<UserInfo> userInfoList = null;

                    if (string.IsNullOrEmpty(error))
                    {
                        string serializedResponse = HttpHelper.GetText(response);
                        userInfoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UserInfo>>(serializedResponse);
                    }

                    return new GetUserInfoListResponse()
                    {
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error),
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        userInfoList = userInfoList
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectUserResponse", TraceCategoryType.Error, ex.ToString());
                return new GetUserInfoListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }


        #region Photo Methods

        public PhotoAlbumResponse CreateUpdatePhotoAlbum(PhotosAlbum album, bool autoRenameWhileUpdate = false)
        {
            photosWebApi = new PhotosWebApi(album.PINProjectID);
            return photosWebApi.CreateUpdatePhotoAlbum(album, autoRenameWhileUpdate);
        }

        public ResponseStatus DeletePhotoAlbum(int pinProjectId, int projectAlbumId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.DeletePhotoAlbum(projectAlbumId);
        }

        public PhotosAlbum GetProjectAlbum(int pinProjectId, int projectAlbumId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetProjectAlbum(projectAlbumId);
        }

        public Photo GetPhotoProperties(int pinProjectId, int albumImageID)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotoAttributes(albumImageID);
        }
        public List<Photo> GetAllAlbumImages(int pinProjectId, int albumImageID)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetAllAlbumImages(albumImageID);
        }

        public PhotoAttributesResponse GetPhotosByAlbumId(int pinProjectId, int albumId, string sortBy = "CreateDate", string sortOrder = "0", int pageNo = 1, int pageSize = 10)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosByAlbumID(albumId, sortBy, sortOrder, pageNo, pageSize);
        }

        public PhotoWithAttrResponse GetPhotoProperties(int pinProjectId, List<int> albumImageIDs)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotoAttributes(albumImageIDs);
        }

        public ProjectPhotosResponse GetPhotoAlbumItems(int pinProjectId, int albumId, int pwUserID, string sortBy, string sortOrder, string start, int pageNo, int pageSize, int shareMode)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotoAlbumItems(albumId, pwUserID, sortBy, sortOrder, start, pageNo, pageSize, shareMode);
        }

        public ProjectPhotosResponse GetPhotoSliderItems(int pinProjectId, int albumId, string photoIndexes, string sortBy, string sortOrder, int pageSize)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotoSliderItems(albumId, photoIndexes, sortBy, sortOrder, pageSize);
        }

        public ProjectPhotosResponse GetPhotosFromGallerySearch(int pinProjectId, List<int> photoIDs)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosFromGallerySearch(photoIDs);
        }

        public PhotoUploadLogResponse CreateUploadLog(int pinProjectId, int status)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.CreateUploadLog(status);
        }

        public PhotoResponse CreateUpdatePhoto(int pinProjectId, Photo photo, bool autoRenameWhileUpdate = false, bool createChangeSet = true)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.CreateUpdatePhoto(photo, autoRenameWhileUpdate, createChangeSet);
        }

        public ResponseStatus DeletePhotos(int pinProjectId, List<int> projectAlbumImageIds)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.DeletePhotos(projectAlbumImageIds);
        }

        public int GetPhotosPerProject(int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosPerProjectCount();
        }

        public int GetPhotosPerAlbumCount(int pinProjectId, int albumID = 0)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosPerAlbumCount(albumID);
        }

        public int GetPhotoCountOfOthers(int pinProjectID, int albumID)
        {
            photosWebApi = new PhotosWebApi(pinProjectID);
            return photosWebApi.GetPhotoCountOfOthers(albumID);
        }

        public int GetPhotosFolderIDByProjectID(int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosFolderIDByProjectID();
        }

        public int GetPhotosFolderIDByProjectIDForGuestUser(int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosFolderIDByProjectIDForGuestUser();
        }

        public ResponseStatus CreatePhotoAttributes(int pinProjectId, int imageID, List<RENTANOProjectAlbumImageProperties> albumImageProperties)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.CreatePhotoAttributes(imageID, albumImageProperties);
        }

        public ResponseStatus UpdatePhotoAttributes(int pinProjectId, int imageId, List<RENTANOProjectAlbumImageProperties> albumImageProperties)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.UpdatePhotoAttributes(imageId, albumImageProperties);
        }

        public ResponseStatus DeletePhotosAttributes(int pinProjectId, List<int> albumImagePropertiesIDs)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.DeletePhotosAttributes(albumImagePropertiesIDs);
        }

        public PhotoAttributesResponse GetPhotosByUploadLogID(int pinProjectId, int imageUploadLogID, int pwUserID = 0, string sortBy = "CreateDate", string sortOrder = "0", int pageNo = 1, int pageSize = 10)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosByUploadLogID(imageUploadLogID, pwUserID, sortBy, sortOrder, pageNo, pageSize);
        }

        public bool LogPhotoUploadActivity(int pinProjectId, int imageUploadLogID)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.LogPhotoUploadActivity(imageUploadLogID);
        }

        public ZipEntity GetAlbumZipStatusById(int ObjectZipId, int _fileRequestType, string DownloadUrl = "", int isPhotosFolder = 0)
        {
            photosWebApi = new PhotosWebApi(0);
            ZipEntity zipEntity = photosWebApi.GetAlbumZipStatusById(ObjectZipId, _fileRequestType, DownloadUrl, isPhotosFolder);
            GetZipURL(ref zipEntity, _fileRequestType, DownloadUrl, isPhotosFolder);
            return zipEntity;
        }

        #endregion

    }
}
