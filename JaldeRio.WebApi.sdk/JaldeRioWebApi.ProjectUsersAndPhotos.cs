/*
 * Provides one part of the JaldeRio web API client: listing project users and reading and writing
 * document annotations over HTTP, plus a set of photo and album operations that are handed to a
 * PhotosWebApi object. The HTTP methods share one pattern. Each builds a dictionary of query
 * values and a dictionary of headers, then calls HttpHelper.InvokeService, which reports failure
 * through an out Error string. When Error is empty, the method deserializes the JSON body with
 * Newtonsoft and wraps it in a response object with a Status and an Error. Exceptions are logged
 * through LogManager.Trace and returned as a Failed response, and the annotation methods also call
 * InvokeDisposer in their finally blocks. Each photo method first replaces the shared photosWebApi
 * field with a new instance for the given project, then delegates to it.
 */
namespace JaldeRio.WebApi.sdk
{
    using Mirrorplus.FrameWork.LogManagement;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using JaldeRio.WebApi.sdk.Entities;
    using JaldeRio.WebApi.sdk.Common;
    using System;
    using System.Net.Http;
    using System.Net;
    using System.Collections.Generic;

    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region | Get Project Users |

        /// <summary>
        /// Gets the get project users.
        /// </summary>
        /// <param name="pinProjectId">The PIN project identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public GetUserInfoListResponse GetProjectUsers(int pinProjectId, Nullable<int> pageNo, Nullable<int> pageSize, string filter = "")
        {
            // Any exception raised while building the request, reading the body or parsing the
            // paging headers is turned into a Failed response by the catch below, so callers see
            // the failure in Status and Error.
            try
            {
                // InvokeService fills this string through its out parameter; null or empty means
                // success, and every later branch tests it that way.
                string Error = string.Empty;

                // These go out as query values; filter is always added, so an omitted filter is
                // still sent as an empty value under the "filter" key.
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("pinProjectId", pinProjectId.ToString());
                paras.Add("filter", filter);

                // The ModuleID header is set to a fixed value on every call of this method.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("ModuleID", "RENTANO");
                // Nullable<int>.ToString gives the plain digits, so pageNo 2 becomes "2"; when
                // pageNo is null no Page header is added at all.
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());
                // The project id is passed to the shared header helper here, in addition to being
                // sent as a query value above.
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());

               
                // The response stays open until the end of the using block, because the returned
                // object still reads its paging headers; it is disposed after that object has been
                // built.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/UserExt/GetProjectUsers", "GET", null, paras, headers, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // This stays null on failure, so callers get a null userInfoList rather than
                    // an empty list.
                    List<UserInfo> userInfoLst = null;

                    if (string.IsNullOrEmpty(Error))
                    {
                        // The body is read only when no error was reported.
                        string jsonContent = HttpHelper.GetText(response);
                        userInfoLst = JsonConvert.DeserializeObject<List<UserInfo>>(jsonContent);
                    }

                    // Each paging field follows the same rule: on success a header such as
                    // Next-Page "3" gives Next = 3, and a missing or empty header gives -1; on
                    // error the headers are never read and the fields are -1 or empty. A
                    // non-numeric header makes int.Parse throw, and the catch turns that into
                    // Failed.
                    return new GetUserInfoListResponse
                    {
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        userInfoList = userInfoLst
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is logged in full, including its stack trace, before it is
                // returned to the caller.
                LogManager.Trace("JaldeRioWebApi.GetProjectUserResponse", TraceCategoryType.Error, ex.ToString());
                // PageRange and userInfoList keep their defaults here, so callers must check
                // Status before using them.
                return new GetUserInfoListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }
        #endregion

        #region | Get Project Users - ForSearch |

        /// <summary>
        /// Gets the get project users.
        /// </summary>
        /// <param name="pinProjectId">The PIN project identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public GetUserInfoListResponse GetProjectUsersForSearch(int pinProjectId, Nullable<int> pageNo, Nullable<int> pageSize, string filter = "")
        {
            // This method matches GetProjectUsers step for step except for the endpoint, so any
            // change to the request or the paging mapping has to be made in both.
            try
            {
                // Filled by InvokeService; empty means success.
                string Error = string.Empty;

                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("pinProjectId", pinProjectId.ToString());
                paras.Add("filter", filter);

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The same fixed ModuleID header is sent as for GetProjectUsers.
                headers.Add("ModuleID", "RENTANO");
                // Paging headers are added only for values the caller supplies.
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());


                // This call differs from GetProjectUsers only in the endpoint path it sends.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/UserExt/GetProjectUsersForSearch", "GET", null, paras, headers, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // This stays null when Error is set.
                    List<UserInfo> userInfoLst = null;

                    if (string.IsNullOrEmpty(Error))
                    {
                        string jsonContent = HttpHelper.GetText(response);
                        userInfoLst = JsonConvert.DeserializeObject<List<UserInfo>>(jsonContent);
                    }

                    // The paging headers map to PageRange as in GetProjectUsers: a missing header
                    // gives -1, any error gives -1 for all fields, and a non-numeric header throws
                    // into the catch.
                    return new GetUserInfoListResponse
                    {
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        userInfoList = userInfoLst
                    };
                }
            }
            catch (Exception ex)
            {
                // This uses the same trace tag as GetProjectUsers.
                LogManager.Trace("JaldeRioWebApi.GetProjectUserResponse", TraceCategoryType.Error, ex.ToString());
                return new GetUserInfoListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }
        #endregion 

        #region | RENTANO Photos |

        /// <summary>
        /// The project id comes from album.PINProjectID, so a null album throws a
        /// NullReferenceException, which this method does not catch.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotoAlbumResponse CreateUpdatePhotoAlbum(JaldeRio.WebApi.sdk.Entities.PhotosAlbum album, bool autoRenameWhileUpdate = false)
        {
            // The photosWebApi field is overwritten here and in every other photo method, so
            // afterwards it holds the instance for whichever project was used most recently.
            this.photosWebApi = new PhotosWebApi(album.PINProjectID);
            return this.photosWebApi.CreateUpdatePhotoAlbum(album, autoRenameWhileUpdate);
        }

        /// <summary>
        /// Deletes one album by passing only the album id to the project-scoped instance.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.ResponseStatus DeletePhotoAlbum(int pinProjectId, int projectAlbumId)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.DeletePhotoAlbum(projectAlbumId);
        }

        /// <summary>
        /// Reads one album through a new instance scoped to pinProjectId.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotosAlbum GetProjectAlbum(int pinProjectId, int projectAlbumId)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetProjectAlbum(projectAlbumId);
        }

        /// <summary>
        /// This overload takes one image id and returns a Photo; the overload that takes a list
        /// returns a PhotoWithAttrResponse instead.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.Photo GetPhotoProperties(int pinProjectId, int albumImageID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotoAttributes(albumImageID);
        }

        /// <summary>
        /// The id is passed unchanged to PhotosWebApi.GetAllAlbumImages under the same parameter
        /// name.
        /// </summary>
        public List<JaldeRio.WebApi.sdk.Entities.Photo> GetAllAlbumImages(int pinProjectId, int albumImageID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetAllAlbumImages(albumImageID);
        }
        /// <summary>
        /// With the defaults, results are sorted by "CreateDate" with sortOrder "0" and start at
        /// page 1 with 10 items per page.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotoAttributesResponse GetPhotosByAlbumId(int pinProjectId, int albumId, string sortBy = "CreateDate", string sortOrder = "0", int pageNo = 1, int pageSize = 10)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosByAlbumID(albumId, sortBy, sortOrder,pageNo,pageSize);
        }

        /// <summary>
        /// The batch form of GetPhotoProperties forwards the whole id list in a single call.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotoWithAttrResponse GetPhotoProperties(int pinProjectId, List<int> albumImageIDs)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotoAttributes(albumImageIDs);
        }

        /// <summary>
        /// All nine arguments after the project id are passed through unchanged, in the same order.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.ProjectPhotosResponse GetPhotoAlbumItems(int pinProjectId, 
                                                                                                int albumId, 
                                                                                                int pwUserID, 
                                                                                                string sortBy, 
                                                                                                string sortOrder, 
                                                                                                string start, 
                                                                                                int pageNo, 
                                                                                                int pageSize, 
                                                                                                int shareMode)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotoAlbumItems(albumId, pwUserID, sortBy, sortOrder, start, pageNo, pageSize, shareMode);
        }

        /// <summary>
        /// photoIndexes is forwarded as a string without being parsed here.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.ProjectPhotosResponse GetPhotoSliderItems(int pinProjectId, int albumId, string photoIndexes, string sortBy, string sortOrder, int pageSize)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotoSliderItems(albumId, photoIndexes, sortBy, sortOrder, pageSize);
        }

        /// <summary>
        /// Only the photo id list is forwarded; the project scope comes from the constructor
        /// argument.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.ProjectPhotosResponse GetPhotosFromGallerySearch(int pinProjectId, List<int> photoIDs)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosFromGallerySearch(photoIDs);
        }

        /// <summary>
        /// Returns whatever PhotosWebApi.CreateUploadLog produces for the given status value.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotoUploadLogResponse CreateUploadLog(int pinProjectId, int status)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.CreateUploadLog(status);
        }

        /// <summary>
        /// autoRenameWhileUpdate defaults to false and createChangeSet to true, and both are passed
        /// through unchanged.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotoResponse CreateUpdatePhoto(int pinProjectId, Photo photo, bool autoRenameWhileUpdate = false,bool createChangeSet=true)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.CreateUpdatePhoto(photo, autoRenameWhileUpdate, createChangeSet);
        }

        /// <summary>
        /// Deletes several photos in one delegated call.
        /// </summary>
        public Entities.ResponseStatus DeletePhotos(int pinProjectId, List<int> projectAlbumImageIds)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.DeletePhotos(projectAlbumImageIds);
        }

        /// <summary>
        /// Returns the count from GetPhotosPerProjectCount directly as an int.
        /// </summary>
        public int GetPhotosPerProject(int pinProjectId)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosPerProjectCount();
        }

        /// <summary>
        /// albumID defaults to 0 when the caller does not give one.
        /// </summary>
        public int GetPhotosPerAlbumCount(int pinProjectId, int albumID = 0)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosPerAlbumCount(albumID);
        }
        /// <summary>
        /// The project and album ids are passed in the same way as for GetPhotosPerAlbumCount.
        /// </summary>
        public int GetPhotoCountOfOthers(int pinProjectID,int albumID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectID);
            return this.photosWebApi.GetPhotoCountOfOthers(albumID);
        }

        /// <summary>
        /// Create and update take the same arguments and differ only in which delegated method they
        /// call.
        /// </summary>
        public Entities.ResponseStatus CreatePhotoAttributes(int pinProjectId, int imageID, List<RENTANOProjectAlbumImageProperties> albumImageProperties)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.CreatePhotoAttributes(imageID, albumImageProperties);
        }

        public Entities.ResponseStatus UpdatePhotoAttributes(int pinProjectId, int imageId, List<RENTANOProjectAlbumImageProperties> albumImageProperties)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.UpdatePhotoAttributes(imageId, albumImageProperties);
        }

        /// <summary>
        /// Attribute rows are deleted by their own ids, with no image id.
        /// </summary>
        public Entities.ResponseStatus DeletePhotosAttributes(int pinProjectId, List<int> albumImagePropertiesIDs)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.DeletePhotosAttributes(albumImagePropertiesIDs);
        }

        /// <summary>
        /// The defaults match GetPhotosByAlbumId: "CreateDate", "0", page 1, size 10, with pwUserID
        /// 0.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotoAttributesResponse GetPhotosByUploadLogID(int pinProjectId, int imageUploadLogID, int pwUserID = 0, string sortBy = "CreateDate", string sortOrder = "0", int pageNo = 1, int pageSize = 10)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosByUploadLogID(imageUploadLogID, pwUserID, sortBy, sortOrder, pageNo, pageSize);

        }

        /// <summary>
        /// Returns the bool from the delegated call unchanged.
        /// </summary>
        public bool LogPhotoUploadActivity(int pinProjectId, int imageUploadLogID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.LogPhotoUploadActivity(imageUploadLogID);
        }
        /// <summary>
        /// The instance is built with project id 0 because the zip is looked up by its own id;
        /// GetZipURL then fills in the URL fields on the returned entity.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.ZipEntity GetAlbumZipStatusById(int ObjectZipId, int _fileRequestType, string DownloadUrl = "",int isPhotosFolder = 0)
        {
            // This also replaces the shared photosWebApi field, so afterwards it holds an instance
            // for project 0.
            this.photosWebApi = new PhotosWebApi(0);
            ZipEntity _ziPEntity = this.photosWebApi.GetAlbumZipStatusById(ObjectZipId, _fileRequestType, DownloadUrl, isPhotosFolder);
            // GetZipURL changes fields of the same entity object, and that object is what gets
            // returned.
            GetZipURL(ref _ziPEntity, _fileRequestType,DownloadUrl, isPhotosFolder);
            return _ziPEntity;
        }
        /// <summary>
        /// Gets the album zip status by identifier.
        /// </summary>
        /// <param name="ObjectZipId">The object zip identifier.</param>
        /// <param name="_fileRequestType">Type of the file request.</param>
        /// <returns></returns>
        public JaldeRio.WebApi.sdk.Entities.ZipEntity GetAlbumZipStatusByIdForGuestUser(int ObjectZipId, int _fileRequestType, int pinProjectId, string DownloadUrl = "", int isPhotosFolder = 0)
        {
            // As for the non-guest method, the constructor gets 0, and pinProjectId is passed to
            // the lookup call instead.
            this.photosWebApi = new PhotosWebApi(0);
            ZipEntity _ziPEntity = this.photosWebApi.GetAlbumZipStatusByIdForGuestUser(ObjectZipId, _fileRequestType,pinProjectId, DownloadUrl, isPhotosFolder);
            // The same URL rules apply to guest and non-guest zip lookups.
            GetZipURL(ref _ziPEntity, _fileRequestType, DownloadUrl, isPhotosFolder);
            return _ziPEntity;
        }
        /// <summary>
        /// SortBy and SortOrder default to "CreateDate" and "0", as in the other photo listings.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.ExportProjectResponse ExportPhotos(int pinProjectId, int folderID, string SortBy = "CreateDate", string SortOrder = "0")
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.ExportPhotos(folderID, SortBy, SortOrder);
        }

        /// <summary>
        /// Gets the photos folder identifier by project identifier.
        /// </summary>
        /// <param name="pinProjectId">The pin project identifier.</param>
        /// <returns></returns>
        public int GetPhotosFolderIDByProjectID(int pinProjectId)
        {
            // Returns the folder id from the delegated call unchanged.
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosFolderIDByProjectID();
        }

        /// <summary>
        /// Gets the photos folder identifier by project identifier for guest user.
        /// </summary>
        /// <param name="pinProjectId">The pin project identifier.</param>
        /// <returns></returns>
        public int GetPhotosFolderIDByProjectIDForGuestUser(int pinProjectId)
        {
            // The guest variant differs only in which PhotosWebApi method it calls.
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosFolderIDByProjectIDForGuestUser();
        }

        /// <summary>
        /// Returns the folder name string as the delegated call gives it.
        /// </summary>
        public string GetPhotosFolderName(int pinProjectId)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosFolderName();
        }

        /// <summary>
        /// Gets the photo by identifier.
        /// </summary>
        /// <param name="pinProjectId">The PIN project identifier.</param>
        /// <param name="imageId">The image identifier.</param>
        /// <param name="checkForDeleted">Whether deleted photos are checked.</param>
        /// <returns></returns>
        public Entities.Photo GetPhotoByID(int pinProjectId, int imageId, bool checkForDeleted = false)
        {
            // checkForDeleted defaults to false and is forwarded unchanged.
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotoByID(imageId, checkForDeleted);
        }

        /// <summary>
        /// Gets the photo URL by identifier.
        /// </summary>
        /// <param name="pinProjectId">The pin project identifier.</param>
        /// <param name="imageId">The image identifier.</param>
        /// <param name="fileTypeValue">The file type value.</param>
        /// <returns></returns>
        public string GetPhotoUrlByID(int pinProjectId, int imageId, int fileTypeValue)
        {
            // fileTypeValue is forwarded as a plain int.
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotoUrlByID(imageId, fileTypeValue); 
        }

        /// <summary>
        /// Does nothing for a null entity. For a non-null entity it always sets
        /// EncryptedRENTANOObjectZipID, and it sets ZipURL only when the zip status is Available.
        /// </summary>
        private void GetZipURL( ref ZipEntity objZipEntity, int _fileRequestType, string DownloadUrl ="",int isPhotosFolder = 0)
        {
            if (objZipEntity != null)
            {
                // For any other status, ZipURL is left as it was, and only the encrypted id below
                // is set.
                if (objZipEntity.ZipStatus == (int)FileZipStatus.Available)
                {
                    // The query text "ObjectZipId={id}&rtype={type}&isPhotosFolder={flag}" is
                    // scrambled by ColEncryption, and "Key=" is put in front of the result.
                    string ZipURL = "Key=" + new ColEncryption().Scramble(string.Format("ObjectZipId={0}&rtype={1}&isPhotosFolder={2}", objZipEntity.RENTANOObjectZipID, _fileRequestType, isPhotosFolder));
                    // A DownloadUrl already on the entity takes priority over the caller's
                    // DownloadUrl argument.
                    if (string.IsNullOrEmpty(objZipEntity.DownloadUrl))
                    {
                        if (!string.IsNullOrEmpty(DownloadUrl))
                        {
                            // The base is joined to the key with no separator, so a base of "abc/"
                            // gives "abc/Key=" followed by the scrambled text; the caller must
                            // supply any trailing "?" or "/".
                            objZipEntity.ZipURL = string.Format("{0}{1}", DownloadUrl, ZipURL);
                        }
                        else
                        {
                            // With no base at all, ZipURL is the bare "Key=..." query fragment.
                            objZipEntity.ZipURL = ZipURL;
                        }
                    }
                    else
                    {
                        // In this branch the scrambled key built above is not used.
                        objZipEntity.ZipURL = objZipEntity.DownloadUrl;
                    }
                }
                // This is set whenever the entity is non-null, including when the zip is not yet
                // Available.
                objZipEntity.EncryptedRENTANOObjectZipID = objZipEntity.RENTANOObjectZipID.EncriptInt();
            }

        }

        /// <summary>
        /// Links the selected album images to objectID by passing both to the project-scoped
        /// instance.
        /// </summary>
        public Entities.ResponseStatus SaveSelPhotoAnnotationObjID(int pinProjectId, int objectID, List<int> albumImageIds)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.SaveSelPhotoAnnotationObjID(objectID, albumImageIds);
        }

        /// <summary>
        /// Returns the UpdatePhotoResponse from the delegated call unchanged.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.UpdatePhotoResponse UpdateSelPhotoAnnotationObjID(int pinProjectId, int uploadLogID, List<int> albumImageIds, int docAnnotationID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.UpdateSelPhotoAnnotationObjID(uploadLogID, albumImageIds, docAnnotationID);
        }

        /// <summary>
        /// Only the upload log id is forwarded.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.ResponseStatus SaveUplPhotoAnnotaionObjID(int pinProjectId,int imageUploadLogID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.SaveUplPhotoAnnotaionObjID(imageUploadLogID);
        }

        /// <summary>
        /// Both upload log ids and the annotation id are passed through in the same order.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.UpdatePhotoResponse UpdateUplPhotoAnnoObjID(int pinProjectId, int newUploadLogID, int existingUploadLogID, int docAnnotationID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.UpdateUplPhotoAnnoObjID(newUploadLogID, existingUploadLogID, docAnnotationID);
        }

        /// <summary>
        /// Returns the delegated count as an int.
        /// </summary>
        public int GetMaxAnnotablePhotos(int pinProjectID)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectID);
            return this.photosWebApi.GetMaxAnnotablePhotos();
        }

        /// <summary>
        /// Unlike GetPhotosByUploadLogID, this takes no paging or user arguments.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.PhotoAttributesResponse GetPhotosByImgUploadLogID(int pinProjectId, int imageUploadLogID, string sortBy, string sortOrder)
        {
            this.photosWebApi = new PhotosWebApi(pinProjectId);
            return this.photosWebApi.GetPhotosByImgUploadLogID(imageUploadLogID, sortBy, sortOrder);
        }
        #endregion

        #region DocumentAnnotation

        /// <summary>
        /// The new annotation's id is read from the Location header, and the returned
        /// DocumentAnnotation carries only that id.
        /// </summary>
        public DocumentAnnotDtlResponse CreateDocumentAnnotation(DocumentAnnotation documentAnnotInfo)
        {
            try
            {
                string Error = string.Empty;
                Dictionary<string, string> headers = null;
                // The headers dictionary is created only when _pinprojectid is positive; otherwise
                // null is passed to InvokeService and no extra headers are sent.
                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }
                // The whole annotation object is sent as the JSON body of the POST.
                string jsonObject = JsonConvert.SerializeObject(documentAnnotInfo);
                // Status comes from Error alone, so a request with no error still reports Success
                // even if no id could be read.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/DocumentAnnotation/CreateUpdateAnnotation", "POST", jsonObject, null, headers, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The id stays 0 when Location is absent or its value does not parse.
                    int docAnnotationID = 0;
                    // WebHeaderCollection returns null for a missing header, so without a Location
                    // header the id stays 0.
                    if (response.Headers["Location"] != null)
                    {
                        // A Location ending in "?id=57" splits on "?" and then on "=" to give
                        // "57", which becomes 57. A Location with no "?" or no "=" makes the array
                        // index throw, and the catch turns that into Failed.
                        string[] resUrl = response.Headers["Location"].Split(new char[] { Convert.ToChar("?") });
                        string[] strID = resUrl[1].Split(new char[] { Convert.ToChar("=") });
                        // TryParse leaves the id at 0 instead of throwing when the text is not a
                        // number.
                        int.TryParse(strID[1].ToString(), out docAnnotationID);
                    }

                    return new DocumentAnnotDtlResponse
                    {
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                        documentAnnotation = new DocumentAnnotation { DocumentAnnotationID = docAnnotationID }
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateDocumentAnnotation", TraceCategoryType.Error, ex.ToString());
                // documentAnnotation is set to null explicitly, so on failure callers get no id
                // object at all.
                return new DocumentAnnotDtlResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                    documentAnnotation = null
                };
            }
            finally
            {
                // Runs after the return value has been built and also on the exception path, so
                // every call of this method ends with InvokeDisposer.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// pageNo and pageSize control paging of the result list through headers, while annotpageNo
        /// is sent as the "annotPageNo" query value.
        /// </summary>
        public AnnotationListResponse GetAnnotationList(string TokenKey, int projectID, int documentRevisionId, int objectType, Nullable<int> pageNo, Nullable<int> pageSize, int annotpageNo, int orderBy = 0)
        {
            try
            {
                string Error = string.Empty;
                Entities.DocumentAnnotation[] docAnnotations = null;
                // Project, revision, object type and annotation page are all sent as query
                // strings.
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("pinProjectId", projectID.ToString());
                paras.Add("documentRevisionId", documentRevisionId.ToString());
                paras.Add("objectType", objectType.ToString());
                paras.Add("annotPageNo", annotpageNo.ToString());

                // Paging headers are added only for values the caller supplies.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());
                // The "sharefolderprintorder" header is sent as "true" here and in the other
                // annotation reads below.
                headers.Add("sharefolderprintorder", "true");

                string actionURL = "/DocumentAnnotation/GetAnnotationList";
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(actionURL, "GET", null, paras, headers, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Annotations stays null when Error is set.
                    if (string.IsNullOrEmpty(Error))
                    {
                        string jsonContent = HttpHelper.GetText(response);
                        docAnnotations = JsonConvert.DeserializeObject<Entities.DocumentAnnotation[]>(jsonContent);
                    }

                    // Paging uses the same header mapping as the project-user calls: a missing
                    // header gives -1, an error gives -1 for all fields, and a non-numeric header
                    // throws into the catch.
                    return new AnnotationListResponse
                    {
                        Annotations = docAnnotations,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(Error) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAnnotationList", TraceCategoryType.Error, ex.ToString());
                return new AnnotationListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit from this method, including exceptions.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns 0 both when the service reports an error and when an exception is caught, so a
        /// result of 0 does not by itself show whether the call succeeded.
        /// </summary>
        public int GetAnnotationCount(string TokenKey, int docRevisionId, int projectId, int objectType)
        {
            try
            {
                int annotationCount = 0;
                string Error = string.Empty;
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("documentRevisionId", docRevisionId.ToString());
                paras.Add("pinProjectId", projectId.ToString());
                paras.Add("objectType", objectType.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");

                string actionURL = "/DocumentAnnotation/GetAnnotationCount";
                addPinProjectIDToHeader(headers, "pinProjectId", projectId.ToString());
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(actionURL, "GET", null, paras, headers, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(Error))
                    {
                        // The body must be plain integer text. Convert.ToInt32 throws a
                        // FormatException on anything else, which the catch turns into 0.
                        annotationCount = Convert.ToInt32(HttpHelper.GetText(response));
                    }

                    return annotationCount;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAnnotationCount", TraceCategoryType.Error, ex.ToString());
                // The exception is logged but not returned, since this method returns only an int.
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// The body is deserialized whether or not Error is set; any exception this raises is
        /// logged and reported as Failed by the catch.
        /// </summary>
        public DocumentAnnotDtlResponse GetAnnotationInfo(string tokenKey, int annotationId, int projectId, int objectType)
        {
            try
            {
                string Error = string.Empty;
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("documentAnnotationId", annotationId.ToString());
                paras.Add("pinProjectID", projectId.ToString());
                paras.Add("objectType", objectType.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");

                string actionURL = "/DocumentAnnotation/GetAnnotationInfo";
                // The id is sent under the key "pinProjectID" here, both in the query and through
                // the header helper.
                addPinProjectIDToHeader(headers, "pinProjectID", projectId.ToString());

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(actionURL, "GET", null, paras, headers, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // documentAnnotation is filled from the body even when Status is Failed, so
                    // callers should check Status first.
                    return new DocumentAnnotDtlResponse
                    {
                        documentAnnotation = JsonConvert.DeserializeObject<DocumentAnnotation>(HttpHelper.GetText(response)),
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAnnotationInfo", TraceCategoryType.Error, ex.ToString());
                return new DocumentAnnotDtlResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit, as in the other annotation methods.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up an annotation by its owning object's id and type, not by the annotation's own
        /// id.
        /// </summary>
        public DocumentAnnotDtlResponse GetAnnotationByObjectID(string tokenKey, int projectId, int objectId, int objectType)
        {
            try
            {
                string Error = string.Empty;
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("pinProjectID", projectId.ToString());
                paras.Add("objectID", objectId.ToString());
                paras.Add("objectType", objectType.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("sharefolderprintorder", "true");
                string actionURL = "/DocumentAnnotation/GetAnnotationByObjectID";
                addPinProjectIDToHeader(headers, "pinProjectID", projectId.ToString());

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(actionURL, "GET", null, paras, headers, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // As in GetAnnotationInfo, the body is deserialized whether or not Error is
                    // set.
                    return new DocumentAnnotDtlResponse
                    {
                        documentAnnotation = JsonConvert.DeserializeObject<DocumentAnnotation>(HttpHelper.GetText(response)),
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error)
                    };
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged under the "JaldeRioWebApi.GetAnnotationInfo" tag.
                LogManager.Trace("JaldeRioWebApi.GetAnnotationInfo", TraceCategoryType.Error, ex.ToString());
                return new DocumentAnnotDtlResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // InvokeDisposer runs after the response has been built, on both the success and
                // failure paths.
                InvokeDisposer();
            }
        }

        #endregion
    }
}
