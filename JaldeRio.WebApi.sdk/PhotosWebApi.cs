/*
 * Sends photo, album, attribute, zip-status, sharing and annotation-link requests as HTTP calls
 * through HttpHelper.InvokeService to ExternalAPIs.CollaborationAPI, and turns the reply text into
 * response entities with Newtonsoft.Json. Each request method fills a query-parameter dictionary
 * and a header dictionary, most of them through addPinProjectIDToHeader. It then reads the body
 * with HttpHelper.GetText and parses it. The only shared state is PINProjectID, which is fixed at
 * construction and sent with most calls. Every request method catches its own exceptions, logs
 * them with LogManager.Trace, and returns a failure status, null, zero or a default value instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ChunkClient;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Each method creates a new HttpHelper for its own call and disposes the HttpWebResponse in a
    /// using block, so an instance keeps nothing between calls except the project ID it was built
    /// with.
    /// </summary>
    class PhotosWebApi
    {
        /// <summary>
        /// Relative resource paths handed to InvokeService. Some methods build on them: ZipResource
        /// and ZipGuestResource get "/GetAlbumZipStatusById" appended, and PhotoResource gets
        /// "/Save" plus a query string. A few methods pass a literal path instead of a constant.
        /// </summary>
        const string PhotoGridResource = "/PhotoAlbum/GetPhotoAlbumItems";
        const string PhotoAlbumResource = "/PhotoAlbum";
        const string PhotoResource = "/Photo";
        const string PhotoAttributesResource = "/Photo/GetAttributes";
        const string SaveAttributesResource = "/Photo/AddAttributes";
        const string UpdateAttributesResource = "/Photo/UpdateAttributes";

        const string GetPhotosPerProjectCountResource = "/Photo/GetProjectPhotosCount";
        const string GetAlbumPhotosCount = "/PhotoAlbum/GetAlbumPhotosCount";

        const string GetPhotosFolderIDResource = "/Zip/GetPhotosFolderIDByProjectID";
        const string GetPhotosFolderIDResourceGuest = "/ZipGuest/GetPhotosFolderIDByProjectID";
        const string PhotoDeleteResource = "/Photo/Delete";
        const string SaveUploadLogResource = "/Photo/CreateUploadLog";

        const string GetProjectAlbumResource = "/PhotoAlbum/GetProjectAlbum";
        const string GetPhotosByUploadLogIDResource = "/Photo/GetPhotosByUploadLogID";

        const string SharePhotoLinkResource = "/Photo/CreateShareLinks";
        const string SharePhotoLinkNewResource = "/Photo/CreateShareLinksPhoto";
        const string ShareAllPhotoLinkResource = "/Photo/CreateShareAllLink";

        const string LogPhotoUploadActivityResource = "/Photo/LogPhotoUploadActivity";
        const string PhotoSliderItemResource = "/Photo/GetPhotoSliderItems";

        const string ZipResource = "/Zip";
        const string ZipGuestResource = "/ZipGuest";
        const string MultiPhotoAttributesResource = "/Photo/GetMultiPhotoAttributes";
        const string PhotosExportResource = "/Photo/ExportPhotos";
        const string GetPhotosFolderNameResource = "/PhotoAlbum/GetPhotosFolderName";

        const string GetPhotoResource = "/Photo/GetImageByID";
        const string GetPhotoUrl = "/PhotoAlbum/GetImageServerImageUrl";

        const string _getPhotoCountOfOthersResource = "/Photo/GetPhotoCountOfOthers";
        const string _getAllAlbumImages = "/Photo/GetAllAlbumImages";
        const string _getPhotosByAlbumID = "/Photo/GetPhotosByAlbumID";
        const string _getPhotosFromGallerySearch = "/Photo/GetPhotosFromGallerySearch";

        /// <summary>
        /// Project scope for almost every request. It is sent as a plain query parameter or header
        /// and also, through addPinProjectIDToHeader, in transformed form. CreateUpdatePhotoAlbum,
        /// ShareAllPhotoLink and the guest zip-status call take their project ID from an argument
        /// instead.
        /// </summary>
        int PINProjectID;

        /// <summary>
        /// The default of 0 is stored as given and sent as "0". Nothing here checks that the ID is
        /// positive.
        /// </summary>
        internal PhotosWebApi(int pinProjectID = 0)
        {
            this.PINProjectID = pinProjectID;
        }

        /// <summary>
        /// Adds the three project-check headers to a header dictionary. Because Dictionary.Add
        /// throws on a duplicate key, each dictionary must pass through here only once, and callers
        /// must not add these three keys themselves. In the calls shown, pinprojectidqname names
        /// the key under which the plain project ID also travels ("pinProjectId", "pinProjectID" or
        /// "PinProjectId"), or is empty when the call sends it some other way, such as in the body
        /// or in the path's query string.
        /// </summary>
        private void addPinProjectIDToHeader(Dictionary<string, string> header, string pinprojectidqname, string value)
        {
            header.Add("checkpinprojectid", "1");
            // Only this header carries the ID after the Encript extension has been applied. The
            // qname header tells the service which plain parameter or header to compare it with.
            header.Add("pinprojectidxx", value.Encript());
            header.Add("pinprojectidqname", pinprojectidqname);
        }

        /// <summary>
        /// Creates or updates an album in one POST; which of the two happens depends on the ID
        /// inside the serialized album. Status stays Unknown when no response or an empty body
        /// comes back. It becomes Successful only after a non-empty body is read, and Failed only
        /// when an exception is caught.
        /// </summary>
        internal PhotoAlbumResponse CreateUpdatePhotoAlbum(PhotosAlbum album, bool autoRenameWhileUpdate = false)
        {
            PhotoAlbumResponse photoAlbumResponse = new PhotoAlbumResponse { Status = ResponseStatus.Unknown };
            try
            {
                string error = string.Empty;
                // The whole album, including its own ID and PINProjectID, travels as the JSON
                // body. No query parameters are sent.
                string jsonObject = JsonConvert.SerializeObject(album);

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                // The AutoRename flag is sent as the text "1" or "0", not as a boolean word.
                newHeader.Add("AutoRename", autoRenameWhileUpdate ? "1" : "0");
                // Uses album.PINProjectID rather than the instance field, so a caller must fill
                // that property even if the instance was built with the same project.
                addPinProjectIDToHeader(newHeader, "", album.PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotoAlbumResource, "POST", jsonObject, null, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                        {
                            JObject obj = JsonConvert.DeserializeObject<JObject>(text);
                            if (obj != null)
                            {
                                // A missing RENTANOProjectAlbumID key leaves AlbumID at 0. For
                                // example, a body of {"RENTANOProjectAlbumID":42} yields AlbumID
                                // 42, while {} yields 0 even though Status is still set to
                                // Successful.
                                photoAlbumResponse.AlbumID = (obj["RENTANOProjectAlbumID"] != null) ? Convert.ToInt32(obj["RENTANOProjectAlbumID"].ToString()) : 0;
                            }
                            photoAlbumResponse.Status = ResponseStatus.Successful;
                            // Create and update are told apart only by the ID the caller sent: 0
                            // gives the "created" text, any other value gives "updated". Despite
                            // its name, ErrorMessage also carries these success texts.
                            if (album.RENTANOProjectAlbumID == 0)
                            {
                                photoAlbumResponse.ErrorMessage = "Album successfully created.";
                            }
                            else
                            {
                                photoAlbumResponse.ErrorMessage = "Album successfully updated.";
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdatePhotoAlbum", TraceCategoryType.ERROR, ex.ToString());
                photoAlbumResponse.ErrorMessage = ex.Message;
                // Exception text that carries the service's "ErrorCode: 17 ErrorMessage:" marker
                // is replaced with the duplicate-name text. Any other exception keeps its raw
                // message.
                if (ex != null && !string.IsNullOrWhiteSpace(ex.Message) && ex.Message.Contains("ErrorCode: 17 ErrorMessage:"))
                {
                    photoAlbumResponse.ErrorMessage = "Album name already exists.";
                }
                // AlbumID -1 marks the exception path. The other outcomes leave 0 or the parsed
                // ID.
                photoAlbumResponse.AlbumID = -1;
                photoAlbumResponse.Status = ResponseStatus.Failed;
            }
            return photoAlbumResponse;
        }

        /// <summary>
        /// Deletes one album of this instance's project. The result starts as Failed and becomes
        /// Successful only when the reply body reads as true.
        /// </summary>
        internal ResponseStatus DeletePhotoAlbum(int projectAlbumId)
        {
            try
            {
                string error = string.Empty;
                ResponseStatus status = ResponseStatus.Failed;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("projectAlbumId", projectAlbumId.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                // This goes to the same PhotoAlbumResource path as CreateUpdatePhotoAlbum. The
                // difference is an empty body with pinProjectId and projectAlbumId sent as
                // parameters.
                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotoAlbumResource, "POST", string.Empty, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        // Convert.ToBoolean accepts only "true" or "false" (case-insensitive). Any
                        // other text throws FormatException, which the catch turns into Failed; an
                        // empty body leaves Failed without an exception.
                        if (!string.IsNullOrEmpty(text))
                            status = Convert.ToBoolean(text) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    }
                }

                return status;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePhotoAlbum", TraceCategoryType.ERROR, ex.ToString());
                return ResponseStatus.Failed;
            }
        }

        /// <summary>
        /// Returns one page of a folder view in which albums and images are mixed into PhotoItems.
        /// Item IDs are passed through EncriptInt before they reach the caller. When InvokeService
        /// reports an error, the method returns null; when an exception is thrown, it returns a
        /// Failed response that carries the exception.
        /// </summary>
        internal ProjectPhotosResponse GetPhotoAlbumItems(int albumId, int pwUserID = 0, string sortBy = "CreateDate", string sortOrder = "0", string start = "", int pageNo = 1, int pageSize = 0, int shareMode = 0)
        {
            string error = string.Empty;
            try
            {
                ProjectPhotosResponse photoItems = null;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("albumId", albumId.ToString());
                parameters.Add("pwUserId", pwUserID.ToString());
                // The start filter is sent only when it is non-empty. Every other parameter is
                // always sent.
                if (!string.IsNullOrEmpty(start))
                {
                    parameters.Add("start", start.ToString());
                }
                parameters.Add("SortBy", sortBy.ToString());
                parameters.Add("SortOrder", sortOrder.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                // Paging goes in headers, not in the query. Page is always sent, while PerPage is
                // left out when pageSize is 0 or negative (the default 0 omits it).
                newHeader.Add("Page", pageNo.ToString());
                if (pageSize > 0)
                {
                    newHeader.Add("PerPage", pageSize.ToString());
                }
                // The sharefolderprintorder header is added only when shareMode is exactly 1. Any
                // other value sends nothing extra.
                if (shareMode == 1)
                {
                    newHeader.Add("sharefolderprintorder", "true");
                }
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());


                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotoGridResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Parsing happens only when InvokeService left error empty. The webResponse
                    // itself is not checked for null here.
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        photoItems = new ProjectPhotosResponse();
                        photoItems.PhotoItems = new List<PhotoItem>();

                        #region Album & Image Items From JSon
                        // The reply must be a JSON object. A top-level array makes
                        // DeserializeObject<JObject> throw, which ends in the Failed response from
                        // the catch.
                        JObject wsItem = JsonConvert.DeserializeObject<JObject>(text);
                        if (wsItem != null)
                        {
                            // A missing count key yields 0. The (int) casts throw if a present
                            // value cannot convert to an integer.
                            photoItems.TotalItemCount = (wsItem["TotalItemCount"] != null) ? (int)wsItem["TotalItemCount"] : 0;
                            photoItems.TotalImageCount = (wsItem["TotalImageCount"] != null) ? (int)wsItem["TotalImageCount"] : 0;
                            photoItems.TotalAlbumCount = (wsItem["TotalAlbumCount"] != null) ? (int)wsItem["TotalAlbumCount"] : 0;
                            // Albums and Images are each deserialized from their own JSON
                            // sub-array. A missing key leaves that list null, and the matching
                            // block below is then skipped.
                            List<PhotosAlbum> albums = (wsItem["Albums"] != null) ? JsonConvert.DeserializeObject<List<PhotosAlbum>>(wsItem["Albums"].ToString()) : null;
                            List<Photo> photos = (wsItem["Images"] != null) ? JsonConvert.DeserializeObject<List<Photo>>(wsItem["Images"].ToString()) : null;

                            if (albums != null)
                            {
                                // Albums are added before images, so in the combined list all
                                // album entries come first whatever order the service used. For
                                // example, 2 albums and 3 images give items 0–1 as albums and
                                // items 2–4 as images.
                                albums.ForEach(a => photoItems.PhotoItems.Add(new PhotoItem
                                {
                                    ItemID = a.RENTANOProjectAlbumID.EncriptInt(),
                                    ItemType = PhotoItemType.Album,
                                    ItemName = a.AlbumName,
                                    ItemCreatedBy = a.CreateBy.EncriptInt(),
                                    ItemAlbumImageCount = a.PerAlbumImageCount,
                                }));
                            }

                            if (photos != null)
                            {
                                // Each image keeps the ID of its album as ContainerID. Here an
                                // empty attribute list is turned into null, so callers see either
                                // null or a non-empty list.
                                photos.ForEach(i => photoItems.PhotoItems.Add(new PhotoItem
                                {
                                    ItemID = i.RENTANOProjectAlbumImageID.EncriptInt(),
                                    ItemType = PhotoItemType.Image,
                                    ItemName = i.ImageName,
                                    ContainerID = i.RENTANOProjectAlbumID.EncriptInt(),
                                    ItemCreatedBy = i.CreateBy.EncriptInt(),
                                    StorageID = i.StorageID,
                                    FileSize = i.FileSize,
                                    ItemCreateDateStr = i.CreateDateStr,
                                    ItemCreateTimeStr = i.CreateTimeStr,
                                    ItemLongitude = i.Longitude,
                                    ItemLatitude = i.Latitude,
                                    ItemUserInfo = i.CreatedBy,
                                    ItemPhotoCustmPropts = (i.ImageAttributesValues != null && i.ImageAttributesValues.Count > 0) ? i.ImageAttributesValues : null,
                                    OriginalExtension = i.OriginalExtension,
                                    OriginalFileName = i.OriginalFileName
                                }));
                            }
                        }
                        #endregion
                    }

                    // photoItems is only ever created when error is empty, so this block in effect
                    // always marks Successful. A service error reaches the caller as a null return
                    // instead.
                    if (photoItems != null)
                    {
                        photoItems.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                        photoItems.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    }
                    return photoItems;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotoAlbumItems", TraceCategoryType.ERROR, ex.ToString());
                return new ProjectPhotosResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Fetches one album's details. If nothing is read, the caller gets a fresh PhotosAlbum
        /// whose Status is Failed, never null. An exception is logged and yields that same
        /// placeholder.
        /// </summary>
        internal PhotosAlbum GetProjectAlbum(int projectAlbumId)
        {
            PhotosAlbum photoAlbum = new PhotosAlbum();
            photoAlbum.Status = ResponseStatus.Failed;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectAlbumId", projectAlbumId.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                // The plain ID goes as a PinProjectId header rather than as a query parameter. Its
                // key differs from the three keys added next, so the Adds do not collide.
                newHeader.Add("PinProjectId", PINProjectID.ToString());
                addPinProjectIDToHeader(newHeader, "PinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetProjectAlbumResource, "GET", string.Empty, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                        {
                            // The deserialized object replaces the placeholder, and its Status is
                            // overwritten to Successful whatever the JSON held.
                            photoAlbum = JsonConvert.DeserializeObject<PhotosAlbum>(text);
                            photoAlbum.Status = ResponseStatus.Successful;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectAlbum", TraceCategoryType.ERROR, ex.ToString());
            }
            return photoAlbum;
        }

        /// <summary>
        /// Reads the state of an album zip job by its ID. No header dictionary is built, so the
        /// project-check headers are not sent on this call. It returns null when the body is empty
        /// or when an exception is caught.
        /// </summary>
        public ZipEntity GetAlbumZipStatusById(int ObjectZipId, int _fileRequestType, string DownloadUrl = "", int isPhotosFolder=0)
        {
            ZipEntity zip = null;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ObjectZipId", ObjectZipId.ToString());
                // isPhotosFolder is forwarded as its integer text, for example "1". The default 0
                // sends "0".
                parameters.Add("isPhotosFolder", isPhotosFolder.ToString());
                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotosWebApi.ZipResource + "/GetAlbumZipStatusById", "GET", null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string getText = HttpHelper.GetText(webResponse);
                    // Only the exact empty string is skipped. Any other text, including
                    // whitespace, is handed to the deserializer, and a failure there ends in the
                    // catch with a null result.
                    if (getText != string.Empty)
                    {
                        zip = JsonConvert.DeserializeObject<ZipEntity>(getText);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetZipStatusById", TraceCategoryType.ERROR, ex.ToString());
            }
            return zip;
        }

        /// <summary>
        /// The guest variant of the zip-status lookup. It uses the ZipGuest route, takes the
        /// project ID as an argument and sends it as PinProjectId together with a key parameter.
        /// Like the member version, it sends no headers and returns null on empty text or on an
        /// exception.
        /// </summary>
        public ZipEntity GetAlbumZipStatusByIdForGuestUser(int ObjectZipId, int _fileRequestType, int pinProjectId, string DownloadUrl = "", int isPhotosFolder = 0)
        {
            ZipEntity zip = null;
            try
            {
                string error = string.Empty;
                string Key = string.Empty;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ObjectZipId", ObjectZipId.ToString());
                parameters.Add("isPhotosFolder", isPhotosFolder.ToString());
                parameters.Add("PinProjectId", pinProjectId.ToString());
                parameters.Add("key", Key);

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotosWebApi.ZipGuestResource + "/GetAlbumZipStatusById", "GET", null, parameters, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string getText = HttpHelper.GetText(webResponse);
                    if (getText != string.Empty)
                    {
                        zip = JsonConvert.DeserializeObject<ZipEntity>(getText);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAlbumZipStatusByIdForGuestUser", TraceCategoryType.ERROR, ex.ToString());
            }
            return zip;
        }

        /// <summary>
        /// Opens an upload log for this project and returns its new ID. The reply is expected to be
        /// a bare integer. Status stays Unknown when no text arrives and becomes Failed when an
        /// exception is caught.
        /// </summary>
        internal PhotoUploadLogResponse CreateUploadLog(int status)
        {
            PhotoUploadLogResponse photoResponse = new PhotoUploadLogResponse { Status = ResponseStatus.Unknown };
            try
            {
                string error = string.Empty;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("status", status.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                newHeader.Add("PinProjectId", PINProjectID.ToString());
                addPinProjectIDToHeader(newHeader, "PinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(SaveUploadLogResource, "POST", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                        {
                            // Convert.ToInt32 throws on non-numeric text such as "abc", which the
                            // catch turns into Status Failed with ImageUploadLogID left at its
                            // default.
                            photoResponse.ImageUploadLogID = Convert.ToInt32(text);
                            photoResponse.Status = ResponseStatus.Successful;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUploadLog", TraceCategoryType.ERROR, ex.ToString());
                photoResponse.Status = ResponseStatus.Failed;
            }
            return photoResponse;
        }

        /// <summary>
        /// Saves one photo's record, creating or updating it depending on the ID in the serialized
        /// photo. It follows the same outcome rules as CreateUpdatePhotoAlbum: Unknown with no
        /// body, Successful with any non-empty body, and Failed with ImageID -1 on an exception.
        /// </summary>
        internal PhotoResponse CreateUpdatePhoto(Photo photo, bool autoRenameWhileUpdate = false, bool createChangeSet = true)
        {
            PhotoResponse photoResponse = new PhotoResponse { Status = ResponseStatus.Unknown };
            try
            {
                string error = string.Empty;
                string jsonObject = JsonConvert.SerializeObject(photo);

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                newHeader.Add("AutoRename", autoRenameWhileUpdate ? "1" : "0");
                // The CreateChangeSet flag is sent as "1" or "0". The default true sends "1".
                newHeader.Add("CreateChangeSet", createChangeSet ? "1" : "0");
                addPinProjectIDToHeader(newHeader, "", PINProjectID.ToString());

                // Besides the headers, the project ID is placed directly into the path's query
                // string. That is why the helper above is given an empty qname.
                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotoResource + "/Save?PINProjectID=" + PINProjectID.ToString(), "POST", jsonObject, null, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                        {
                            JObject obj = JsonConvert.DeserializeObject<JObject>(text);
                            if (obj != null)
                            {
                                // The new or existing image ID is read from the
                                // RENTANOProjectAlbumImageID key, and a missing key gives 0.
                                photoResponse.ImageID = (obj["RENTANOProjectAlbumImageID"] != null) ? Convert.ToInt32(obj["RENTANOProjectAlbumImageID"].ToString()) : 0;
                            }
                            photoResponse.Status = ResponseStatus.Successful;
                            // As with albums, the choice between the "created" and "updated" texts
                            // rests only on whether the caller's image ID was 0.
                            if (photo.RENTANOProjectAlbumImageID == 0)
                            {
                                photoResponse.ErrorMessage = "Photo successfully created.";
                            }
                            else
                            {
                                photoResponse.ErrorMessage = "Photo successfully updated.";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdatePhoto", TraceCategoryType.ERROR, ex.ToString());
                photoResponse.ErrorMessage = ex.Message;
                // The same service marker as the album path, mapped here to the duplicate-title
                // text.
                if (ex != null && !string.IsNullOrWhiteSpace(ex.Message) && ex.Message.Contains("ErrorCode: 17 ErrorMessage:"))
                {
                    photoResponse.ErrorMessage = "A photo exists with same title.";
                }
                photoResponse.ImageID = -1;
                photoResponse.Status = ResponseStatus.Failed;
            }
            return photoResponse;
        }

        /// <summary>
        /// Loads one photo by ID. When no text is read, it returns a new Photo with Status Failed.
        /// The CheckForDeleted header is "1" only when checkForDeleted is true.
        /// </summary>
        internal Photo GetPhotoByID(int imageID, bool checkForDeleted = false)
        {
            Photo photo = new Photo();
            photo.Status = ResponseStatus.Failed;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectID", PINProjectID.ToString());
                parameters.Add("imageID", imageID.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                newHeader.Add("CheckForDeleted", checkForDeleted ? "1" : "0");
                addPinProjectIDToHeader(newHeader, "pinProjectID", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetPhotoResource, "GET", string.Empty, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                        {
                            // The deserialized Photo replaces the placeholder, so any fields the
                            // JSON leaves out keep the entity's own defaults.
                            photo = JsonConvert.DeserializeObject<Photo>(text);
                            photo.Status = ResponseStatus.Successful;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("PhotosWebApi.GetPhotoByID", TraceCategoryType.ERROR, ex.ToString());
            }
            return photo;
        }

        /// <summary>
        /// Asks the service for an image-server URL for one image and one file type. It returns an
        /// empty string when nothing is read or when an exception is caught.
        /// </summary>
        internal string GetPhotoUrlByID(int imageId, int fileTypeValue)
        {
            string result = string.Empty;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectID", PINProjectID.ToString());
                parameters.Add("imageID", imageId.ToString());
                parameters.Add("fileTypeValue", fileTypeValue.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectID", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetPhotoUrl, "GET", string.Empty, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                        {
                            // The reply is a JSON string literal, so deserializing it as a string
                            // removes the surrounding quotes and unescapes it. For example, a body
                            // of "a\/b" becomes a/b.
                            result = JsonConvert.DeserializeObject<string>(text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("PhotosWebApi.GetImageServerImageUrl", TraceCategoryType.ERROR, ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Deletes several images in one call. The ID list is sent as a JSON array body, for
        /// example [4,7], and the reply must be the text true or false.
        /// </summary>
        internal ResponseStatus DeletePhotos(List<int> projectAlbumImageIds)
        {
            try
            {
                string error = string.Empty;
                ResponseStatus result = ResponseStatus.Failed;
                string jsonStr = JsonConvert.SerializeObject(projectAlbumImageIds);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotoDeleteResource, "POST", jsonStr, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                            result = Convert.ToBoolean(text) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePhotos", TraceCategoryType.ERROR, ex.ToString());
                return ResponseStatus.Failed;
            }
        }

        /// <summary>
        /// Counts the photos in this instance's project. The result is 0 on a service error, on an
        /// empty body (Convert.ToInt32 throws, which is caught) or on an exception.
        /// </summary>
        internal int GetPhotosPerProjectCount()
        {
            try
            {
                int count = 0;
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetPhotosPerProjectCountResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                        count = Convert.ToInt32(HttpHelper.GetText(webResponse));
                    return count;
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosPerProjectCount", TraceCategoryType.ERROR, ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Counts the photos in one album. The default albumID of 0 is still sent, as "0", so the
        /// service decides what that means. It follows the same zero-on-failure rules as the
        /// project count.
        /// </summary>
        internal int GetPhotosPerAlbumCount(int albumID = 0)
        {
            try
            {
                int count = 0;
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("albumId", albumID.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetAlbumPhotosCount, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                        count = Convert.ToInt32(HttpHelper.GetText(webResponse));
                    return count;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosPerAlbumCount", TraceCategoryType.ERROR, ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Fetches a photo count for an album from the GetPhotoCountOfOthers resource and returns 0
        /// on any failure. The return inside the using means the final return is reached only after
        /// an exception, when photoCount is still 0.
        /// </summary>
        internal int GetPhotoCountOfOthers(int albumID)
        {
            int photoCount = 0;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectID", PINProjectID.ToString());
                parameters.Add("albumID", albumID.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectID", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(_getPhotoCountOfOthersResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                        photoCount = Convert.ToInt32(HttpHelper.GetText(webResponse));

                    return photoCount;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotoCountOfOthers", TraceCategoryType.ERROR, ex.ToString());
            }
            return photoCount;
        }

        /// <summary>
        /// Looks up the project's photos folder ID through the Zip route and returns 0 on any
        /// failure.
        /// </summary>
        internal int GetPhotosFolderIDByProjectID()
        {
            try
            {
                int folderID = 0;
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetPhotosFolderIDResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                        folderID = Convert.ToInt32(HttpHelper.GetText(webResponse));

                    return folderID;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosFolderIDByProjectID", TraceCategoryType.ERROR, ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// The guest-route twin of the folder-ID lookup. The parameters and headers are identical
        /// to the member version; only the resource path differs.
        /// </summary>
        internal int GetPhotosFolderIDByProjectIDForGuestUser()
        {
            try
            {
                int folderID = 0;
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetPhotosFolderIDResourceGuest, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                        folderID = Convert.ToInt32(HttpHelper.GetText(webResponse));

                    return folderID;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosFolderIDByProjectIDForGuestUser", TraceCategoryType.ERROR, ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Returns one page of photos for an upload log. Unlike the folder view, the photos stay as
        /// Photo entities with their raw IDs. pageSize defaults to 10, so PerPage is sent unless a
        /// caller passes 0 or less.
        /// </summary>
        internal PhotoAttributesResponse GetPhotosByUploadLogID(int imageUploadLogID, int pwUserID = 0, string sortBy = "CreateDate", string sortOrder = "0", int pageNo = 1, int pageSize = 10)
        {
            PhotoAttributesResponse photoAttributeResponse = null;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("imageUploadLogID", imageUploadLogID.ToString());
                parameters.Add("pwUserId", pwUserID.ToString());
                parameters.Add("SortBy", sortBy.ToString());
                parameters.Add("SortOrder", sortOrder.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                newHeader.Add("Page", pageNo.ToString());
                if (pageSize > 0)
                {
                    newHeader.Add("PerPage", pageSize.ToString());
                }
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetPhotosByUploadLogIDResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        photoAttributeResponse = new PhotoAttributesResponse();
                        photoAttributeResponse.Photos = new List<Photo>();

                        JObject obj = JsonConvert.DeserializeObject<JObject>(text);
                        if (obj != null)
                        {
                            photoAttributeResponse.TotalItemCount = (obj["TotalItemCount"] != null) ? (int)obj["TotalItemCount"] : 0;
                            List<Photo> photos = (obj["Images"] != null) ? JsonConvert.DeserializeObject<List<Photo>>(obj["Images"].ToString()) : null;
                            // Photos is replaced by the deserialized list, which is null when the
                            // Images key is absent. Callers therefore cannot count on the empty
                            // list created just above.
                            photoAttributeResponse.Photos = photos;
                        }
                    }

                    // As in GetPhotoAlbumItems, a response object exists only when error was
                    // empty, so a service error comes back as null, not as Failed.
                    if (photoAttributeResponse != null)
                    {
                        photoAttributeResponse.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                        photoAttributeResponse.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    }
                    return photoAttributeResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotos", TraceCategoryType.ERROR, ex.ToString());
                return new PhotoAttributesResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Requests an export of a folder's photos and returns the URL text the service sends back.
        /// </summary>
        internal ExportProjectResponse ExportPhotos(int folderID, string SortBy = "CreateDate", string SortOrder = "0")
        {
            string error = string.Empty;
            try
            {
                string result = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("folderID", folderID.ToString());
                parameters.Add("key2", string.Empty);
                parameters.Add("key3", string.Empty);
                parameters.Add("key4", string.Empty);
                parameters.Add("key5", string.Empty);
                // The sort settings travel under the positional names key6 and key7, so their
                // position matters and renaming the parameters would change what the service
                // receives.
                parameters.Add("key6", SortBy);
                parameters.Add("key7", SortOrder);

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotosExportResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        // The reply is a JSON string, and deserializing it removes the quotes.
                        result = JsonConvert.DeserializeObject<string>(text);
                    }
                    // On a service error, URL stays an empty string while Status is Failed and
                    // Error wraps the error text.
                    return new ExportProjectResponse { URL = result, Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("PhotosWebApi.ExportPhotos", TraceCategoryType.ERROR, ex.ToString());
                return new ExportProjectResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Records upload activity for one upload log. It returns true only when the service
        /// replies with the text true; a service error, "false" or unreadable text all yield false.
        /// </summary>
        internal bool LogPhotoUploadActivity(int imageUploadLogID)
        {
            bool logStatus = false;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("imageUploadLogID", imageUploadLogID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(LogPhotoUploadActivityResource, "POST", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                        logStatus = Convert.ToBoolean(HttpHelper.GetText(webResponse));
                    return logStatus;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosPerProjectCount", TraceCategoryType.ERROR, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds custom property values to one image. The property list is the JSON body, and the
        /// image and project go as parameters.
        /// </summary>
        internal ResponseStatus CreatePhotoAttributes(int imageID, List<RENTANOProjectAlbumImageProperties> albumImageProperties)
        {
            ResponseStatus result = ResponseStatus.Failed;
            try
            {
                string error = string.Empty;
                string jsonStr = JsonConvert.SerializeObject(albumImageProperties);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("imageId", imageID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(SaveAttributesResource, "POST", jsonStr, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        // Any non-empty reply counts as success; the body's content is not
                        // inspected. Only an empty body, a null response or an exception leaves
                        // Failed.
                        if (!string.IsNullOrEmpty(text))
                            result = ResponseStatus.Successful;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreatePhotoAttributes", TraceCategoryType.ERROR, ex.ToString());
                result = ResponseStatus.Failed;

            }
            return result;
        }

        /// <summary>
        /// Updates an image's custom property values through a different resource from the create
        /// call, using the same success rule: any non-empty reply means Successful.
        /// </summary>
        internal ResponseStatus UpdatePhotoAttributes(int imageId, List<RENTANOProjectAlbumImageProperties> albumImageProperties)
        {
            ResponseStatus result = ResponseStatus.Failed;
            try
            {
                string error = string.Empty;
                string jsonStr = JsonConvert.SerializeObject(albumImageProperties);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("imageId", imageId.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(UpdateAttributesResource, "POST", jsonStr, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                            result = ResponseStatus.Successful;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePhotoAttributes", TraceCategoryType.ERROR, ex.ToString());
                result = ResponseStatus.Failed;

            }
            return result;
        }

        /// <summary>
        /// Deletes attribute rows by their own IDs, which are sent as a JSON array. Success
        /// requires the reply text to be true.
        /// </summary>
        internal ResponseStatus DeletePhotosAttributes(List<int> albumImagePropertiesIDs)
        {
            try
            {
                string error = string.Empty;
                ResponseStatus result = ResponseStatus.Failed;
                string jsonStr = JsonConvert.SerializeObject(albumImagePropertiesIDs);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService("/Photo/DeleteAttributes", "POST", jsonStr, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                            result = Convert.ToBoolean(text) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePhotosAttributes", TraceCategoryType.ERROR, ex.ToString());
                return ResponseStatus.Failed;
            }
        }

        /// <summary>
        /// Loads an image's custom attribute rows into a new Photo's ImageAttributesValues. On a
        /// service error it returns null; on an exception it returns a Photo marked Failed that
        /// carries the exception.
        /// </summary>
        internal Photo GetPhotoAttributes(int albumImageId)
        {
            Photo photo = null;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("albumImageId", albumImageId.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotoAttributesResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        photo = new Photo();
                        photo.ImageAttributesValues = new List<RENTANOProjectAlbumImageProperties>();

                        // The reply must be a JSON array of attribute rows. An empty array still
                        // yields a Photo with an empty list and Status Successful.
                        JArray jPhotoAttrs = JsonConvert.DeserializeObject<JArray>(text);
                        if (jPhotoAttrs != null && jPhotoAttrs.Count > 0)
                        {
                            foreach (var p in jPhotoAttrs)
                            {
                                if (p != null)
                                {
                                    // Each row must have all four keys. A missing key makes the
                                    // int cast or the ToString call throw, and the whole call then
                                    // falls to the catch. AlbumImageID is taken from the argument,
                                    // not from the row.
                                    photo.ImageAttributesValues.Add(new RENTANOProjectAlbumImageProperties
                                    {
                                        AlbumImageID = albumImageId,
                                        AlbumImagePropertyID = (int)p["AlbumImagePropertyID"],
                                        PropertyName = p["PropertyName"].ToString(),
                                        RENTANOProjectCustomPropertyID = (int)p["RENTANOProjectCustomPropertyID"],
                                        Value = p["Value"].ToString()
                                    });
                                }
                            }
                        }
                    }

                    if (photo != null)
                    {
                        photo.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                        photo.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    }
                    return photo;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotoAttributes", TraceCategoryType.ERROR, ex.ToString());
                return new Photo { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Lists an album's images as Photo stubs that hold only the ID, passed through Encript as
        /// a string, and the creator. It returns null on a service error, on an empty array or on
        /// an exception, and a non-empty list otherwise.
        /// </summary>
        internal List<Photo> GetAllAlbumImages(int albumId)
        {
            List<Photo> albumImageIds = null;

            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("albumId", albumId.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(_getAllAlbumImages, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        JArray jImageIds = JsonConvert.DeserializeObject<JArray>(text);
                        if (jImageIds != null && jImageIds.Count > 0)
                        {
                            albumImageIds = new List<Photo>();
                            foreach (var i in jImageIds)
                            {
                                if (i != null)
                                {
                                    albumImageIds.Add(new Photo
                                    {
                                        EncryptedRENTANOProjectAlbumImageID = i["RENTANOProjectAlbumImageID"].ToString().Encript(),
                                        CreateBy = (int)i["CreateBy"]
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAllAlbumImages", TraceCategoryType.ERROR, ex.ToString());
            }
            return albumImageIds;
        }

        /// <summary>
        /// Fetches the attributes of several images in one POST and groups the flat rows back into
        /// one Photo per image.
        /// </summary>
        internal PhotoWithAttrResponse GetPhotoAttributes(List<int> albumImageIds)
        {
            var photoResponse = new PhotoWithAttrResponse();
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());

                // The image IDs form the JSON body, for example [5,9], and the project goes as a
                // query parameter.
                string bodyParams = JsonConvert.SerializeObject(albumImageIds);

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(MultiPhotoAttributesResource, "POST", bodyParams, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        JArray jPhotoAttrs = JsonConvert.DeserializeObject<JArray>(text);
                        if (jPhotoAttrs != null && jPhotoAttrs.Count > 0)
                        {
                            // Output follows the order of albumImageIds, not the order of the
                            // rows. An ID with no rows gets no Photo, and an ID that appears twice
                            // in the input yields two Photos. For example, for [5,9] with two rows
                            // for 5 and none for 9, the result is one Photo with ID 5 that holds
                            // two properties.
                            albumImageIds.ForEach(i =>
                            {
                                // Where is re-scanned for each requested ID, and Count()
                                // enumerates the matches once more before the foreach. The cost
                                // grows as the number of IDs times the number of rows.
                                IEnumerable<JToken> jFilterAttrs = jPhotoAttrs.Where(p => (int)p["RENTANOProjectAlbumImageID"] == i);
                                if (jFilterAttrs != null && jFilterAttrs.Count() > 0)
                                {
                                    Photo photo = new Photo();
                                    photo.ImageAttributesValues = new List<RENTANOProjectAlbumImageProperties>();

                                    foreach (var p in jFilterAttrs)
                                    {
                                        if (p != null)
                                        {
                                            // Every matching row carries the same image ID, so
                                            // setting it again on each row leaves the Photo's ID
                                            // as that ID.
                                            photo.RENTANOProjectAlbumImageID = (int)p["RENTANOProjectAlbumImageID"];
                                            photo.ImageAttributesValues.Add(new RENTANOProjectAlbumImageProperties
                                            {
                                                AlbumImageID = (int)p["RENTANOProjectAlbumImageID"],
                                                AlbumImagePropertyID = (int)p["AlbumImagePropertyID"],
                                                PropertyName = p["PropertyName"].ToString(),
                                                RENTANOProjectCustomPropertyID = (int)p["RENTANOProjectCustomPropertyID"],
                                                Value = p["Value"].ToString()
                                            });
                                        }
                                    }

                                    photoResponse.Photos.Add(photo);
                                }
                            });
                        }
                    }
                }

                // Status and Error are assigned only when at least one Photo was collected.
                // Otherwise they keep whatever values a new PhotoWithAttrResponse starts with.
                if (photoResponse != null && photoResponse.Photos != null && photoResponse.Photos.Count > 0)
                {
                    photoResponse.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    photoResponse.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                }
                return photoResponse;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotoAttributes", TraceCategoryType.ERROR, ex.ToString());
                return new PhotoWithAttrResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Links the chosen images to an annotation object. The image IDs go as a JSON body, and
        /// the objectID and project go as parameters.
        /// </summary>
        internal ResponseStatus SaveSelPhotoAnnotationObjID(int objectID, List<int> albumImageIDs)
        {
            try
            {
                string error = string.Empty;
                ResponseStatus result = ResponseStatus.Failed;
                string jsonStr = JsonConvert.SerializeObject(albumImageIDs);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("objectID", objectID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService("/Photo/SaveSelPhotoAnnotationObjID", "POST", jsonStr, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                            result = Convert.ToBoolean(Convert.ToInt32(text)) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SaveSelPhotoAnnotationObjID", TraceCategoryType.ERROR, ex.ToString());
                return ResponseStatus.Failed;
            }
        }

        /// <summary>
        /// Relinks the chosen images for an upload log and a document annotation.
        /// </summary>
        internal UpdatePhotoResponse UpdateSelPhotoAnnotationObjID(int uploadLogID, List<int> albumImageIDs, int docAnnotationID)
        {
            try
            {
                string error = string.Empty;
                string jsonStr = JsonConvert.SerializeObject(albumImageIDs);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("uploadLogID", uploadLogID.ToString());
                parameters.Add("docAnnotationID", docAnnotationID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                // The reply body is never read. The outcome rests only on whether InvokeService
                // filled error.
                using (new HttpHelper().InvokeService("/Photo/UpdateSelPhotoAnnotationObjID", "POST", jsonStr, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new UpdatePhotoResponse { Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSelPhotoAnnotationObjID", TraceCategoryType.ERROR, ex.ToString());
                return new UpdatePhotoResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Links the images of a whole upload log to an annotation object, using the same
        /// integer-as-boolean reply rule as SaveSelPhotoAnnotationObjID.
        /// </summary>
        internal ResponseStatus SaveUplPhotoAnnotaionObjID(int imageUploadLogID)
        {
            try
            {
                string error = string.Empty;
                ResponseStatus result = ResponseStatus.Failed;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("imageUploadLogID", imageUploadLogID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService("/Photo/SaveUplPhotoAnnotaionObjID", "POST", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                            result = Convert.ToBoolean(Convert.ToInt32(text)) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SaveUplPhotoAnnotaionObjID", TraceCategoryType.ERROR, ex.ToString());
                return ResponseStatus.Failed;
            }
        }

        /// <summary>
        /// Moves the annotation link from one upload log to another for a given document
        /// annotation. As with UpdateSelPhotoAnnotationObjID, success depends only on the error
        /// text, not on the reply body.
        /// </summary>
        internal UpdatePhotoResponse UpdateUplPhotoAnnoObjID(int newUploadLogID, int existingUploadLogID, int docAnnotationID)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("newUploadLogID", newUploadLogID.ToString());
                parameters.Add("existingUploadLogID", existingUploadLogID.ToString());
                parameters.Add("docAnnotationID", docAnnotationID.ToString());
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (new HttpHelper().InvokeService("/Photo/UpdateUplPhotoAnnoObjID", "POST", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new UpdatePhotoResponse { Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateUplPhotoAnnoObjID", TraceCategoryType.ERROR, ex.ToString());
                return new UpdatePhotoResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Reads a per-project maximum of annotatable photos and returns 0 when nothing usable
        /// comes back.
        /// </summary>
        internal int GetMaxAnnotablePhotos()
        {
            int maxPhotos = 0;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService("/Photo/GetMaxAnnotablePhotos", "GET", null, null, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (webResponse != null)
                    {
                        string text = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrEmpty(text))
                            int.TryParse(text, out maxPhotos);
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetMaxAnnotablePhotos", TraceCategoryType.ERROR, ex.ToString());
            }
            return maxPhotos;
        }

        /// <summary>
        /// Returns all photos of an upload log, with no paging. Each photo is enriched with its
        /// creator, create date and properties, which are taken from extra fields in the same
        /// reply. sortBy defaults to "Name" here, unlike the other list calls.
        /// </summary>
        internal PhotoAttributesResponse GetPhotosByImgUploadLogID(int imageUploadLogID, string sortBy = "Name", string sortOrder = "0")
        {
            PhotoAttributesResponse photoAttributeResponse = null;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("imageUploadLogID", imageUploadLogID.ToString());
                parameters.Add("sortBy", sortBy.ToString());
                parameters.Add("sortOrder", sortOrder.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                // The sharefolderprintorder header is always sent on this call. In
                // GetPhotoAlbumItems it depends on shareMode.
                newHeader.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService("/Photo/GetPhotosByImgUploadLogID", "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        photoAttributeResponse = new PhotoAttributesResponse();
                        photoAttributeResponse.Photos = new List<Photo>();

                        if (!string.IsNullOrEmpty(text))
                        {
                            // The first pass fills the typed Photo fields that share names with
                            // the JSON. The extra Image* fields are read in the second pass below.
                            photoAttributeResponse.Photos = JsonConvert.DeserializeObject<List<Photo>>(text);
                        }

                        // The same text is parsed again as a raw array so that fields the typed
                        // entities do not bind can be reached by key.
                        JArray jPhotos = JsonConvert.DeserializeObject<JArray>(text);
                        if (jPhotos != null)
                        {
                            // createDate is shared across all photos. Because each TryParse
                            // overwrites it, DateTime.Now never survives into a photo.
                            DateTime createDate = DateTime.Now;
                            photoAttributeResponse.Photos.ForEach(p =>
                            {
                                // Raw rows are matched to typed photos by image ID. If two rows
                                // share an ID, only the first one found is used.
                                JToken jPhoto = jPhotos.FirstOrDefault(jp => (int)jp["RENTANOProjectAlbumImageID"] == p.RENTANOProjectAlbumImageID);
                                if (jPhoto != null)
                                {
                                    p.CreateBy = JsonConvert.DeserializeObject<int>(jPhoto["ImageCreateBy"].ToString());
                                    // The creator from the raw row is used only when the typed
                                    // pass left CreatedBy null. A value the first pass already set
                                    // is kept.
                                    if (p.CreatedBy == null)
                                    {
                                        p.CreatedBy = JsonConvert.DeserializeObject<User>(jPhoto["ImageCreatedBy"].ToString());
                                    }
                                    // When parsing fails, DateTime.TryParse sets createDate to
                                    // DateTime.MinValue, so an unreadable date becomes MinValue
                                    // rather than staying unset.
                                    DateTime.TryParse(jPhoto["ImageCreateDate"].ToString(), out createDate);
                                    p.CreateDate = createDate;
                                    p.ImageAttributesValues = JsonConvert.DeserializeObject<List<RENTANOProjectAlbumImageProperties>>(jPhoto["ImageProperties"].ToString());
                                }
                            });
                        }
                    }
                    else
                    {
                        // A service error produces a Failed response here instead of null. The
                        // block after the using then sets the same Status and Error again.
                        photoAttributeResponse = new PhotoAttributesResponse();
                        photoAttributeResponse.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                        photoAttributeResponse.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    }

                }

                if (photoAttributeResponse != null)
                {
                    photoAttributeResponse.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    photoAttributeResponse.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                }
                return photoAttributeResponse;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosbyUploadLogID", TraceCategoryType.ERROR, ex.ToString());
                return new PhotoAttributesResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Returns one page of an album's photos as Photo entities, following the same paging and
        /// null-Photos rules as GetPhotosByUploadLogID. The parameter keys here are lower-case
        /// sortBy and sortOrder.
        /// </summary>
        internal PhotoAttributesResponse GetPhotosByAlbumID(int albumID, string sortBy = "CreateDate", string sortOrder = "0", int pageNo = 1, int pageSize = 10)
        {
            PhotoAttributesResponse photoAttributeResponse = null;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("albumId", albumID.ToString());
                parameters.Add("sortBy", sortBy.ToString());
                parameters.Add("sortOrder", sortOrder.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                newHeader.Add("Page", pageNo.ToString());
                if (pageSize > 0)
                {
                    newHeader.Add("PerPage", pageSize.ToString());
                }
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(_getPhotosByAlbumID, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        photoAttributeResponse = new PhotoAttributesResponse();
                        photoAttributeResponse.Photos = new List<Photo>();

                        JObject obj = JsonConvert.DeserializeObject<JObject>(text);
                        if (obj != null)
                        {
                            photoAttributeResponse.TotalItemCount = (obj["TotalItemCount"] != null) ? (int)obj["TotalItemCount"] : 0;
                            List<Photo> photos = (obj["Images"] != null) ? JsonConvert.DeserializeObject<List<Photo>>(obj["Images"].ToString()) : null;
                            photoAttributeResponse.Photos = photos;
                        }
                    }

                    if (photoAttributeResponse != null)
                    {
                        photoAttributeResponse.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                        photoAttributeResponse.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    }
                    return photoAttributeResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosByAlbumID", TraceCategoryType.ERROR, ex.ToString());
                return new PhotoAttributesResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Creates share links for the given objects and returns the service's list of ObjectLink
        /// results. The duplicate, autoUpdate and enableViewer integers are forwarded as text, and
        /// operation is always "0".
        /// </summary>
        public ShareLinkResponse SharePhotoLink(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer)
        {
            try
            {
                string error = string.Empty;
                // result starts as an empty list, so on a service error the response carries an
                // empty objectLinks list rather than null.
                List<ObjectLink> result = new List<ObjectLink>();

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("duplicate", duplicate.ToString());
                parameters.Add("autoUpdate", autoUpdate.ToString());
                parameters.Add("enableViewer", enableViewer.ToString());
                parameters.Add("operation", "0");

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "", PINProjectID.ToString());

                string jsonString = JsonConvert.SerializeObject(sharelinks);

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(SharePhotoLinkResource, "POST", jsonString, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        result = JsonConvert.DeserializeObject<List<ObjectLink>>(text);
                    }
                    return new ShareLinkResponse { objectLinks = result, Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SharePhotoLink", TraceCategoryType.ERROR, ex.ToString());
                return new ShareLinkResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Takes the same inputs as SharePhotoLink but posts them to the CreateShareLinksPhoto
        /// resource and reads the reply as a single integer LogId. The LogId is 0 on a service
        /// error or an exception.
        /// </summary>
        public ShareLinkFileResponse SharePhotoLinkNew(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer)
        {
            try
            {
                string error = string.Empty;
                int result = 0;
                List<ObjectLink> sharelinksResult = new List<ObjectLink>();

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("duplicate", duplicate.ToString());
                parameters.Add("autoUpdate", autoUpdate.ToString());
                parameters.Add("enableViewer", enableViewer.ToString());
                parameters.Add("operation", "0");

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "", PINProjectID.ToString());

                string jsonString = JsonConvert.SerializeObject(sharelinks);

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(SharePhotoLinkNewResource, "POST", jsonString, parameters, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        result = JsonConvert.DeserializeObject<int>(text);
                    }
                    return new ShareLinkFileResponse { LogId = result, Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SharePhotoLinkNew", TraceCategoryType.ERROR, ex.ToString());
                return new ShareLinkFileResponse { LogId = 0, Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Shares every selected photo by sending the SelectionParam as the JSON body with no query
        /// parameters. It returns the integer LogId from the reply.
        /// </summary>
        public ShareLinkFileResponse ShareAllPhotoLink(SelectionParam param)
        {
            try
            {

                string error = string.Empty;
                string result = string.Empty;
                int resultForLogId = 0;

                string jsonString = JsonConvert.SerializeObject(param);

                Dictionary<string, string> header = new Dictionary<string, string>();
                // The project ID for the check headers comes from param.PINProjectID, not from
                // this instance, so the two may differ.
                addPinProjectIDToHeader(header, "", param.PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(ShareAllPhotoLinkResource, "POST", jsonString, null, header, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        // The reply must be a JSON integer. Other text throws, and the catch turns
                        // that into LogId 0 with Status Failed.
                        resultForLogId = JsonConvert.DeserializeObject<int>(text);
                    }
                    return new ShareLinkFileResponse { LogId = resultForLogId, Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ShareAllPhotoLink", TraceCategoryType.ERROR, ex.ToString());
                return new ShareLinkFileResponse { LogId = 0, Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Returns the images for a slider view of an album, chosen by photoIndexes. The pageSize
        /// value is sent as a query parameter, not in a PerPage header, and the default 0 is sent
        /// as "0".
        /// </summary>
        internal ProjectPhotosResponse GetPhotoSliderItems(int albumId, string photoIndexes, string sortBy = "CreateDate", string sortOrder = "0", int pageSize = 0)
        {
            string error = string.Empty;
            try
            {
                ProjectPhotosResponse photoItems = null;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", PINProjectID.ToString());
                parameters.Add("albumId", albumId.ToString());
                parameters.Add("SortBy", sortBy.ToString());
                parameters.Add("SortOrder", sortOrder.ToString());
                // photoIndexes is forwarded as given. A null value makes ToString throw, which
                // ends in a Failed response.
                parameters.Add("photoIndexes", photoIndexes.ToString());
                parameters.Add("pageSize", pageSize.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(PhotoSliderItemResource, "GET", null, parameters, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        photoItems = new ProjectPhotosResponse();
                        photoItems.PhotoItems = new List<PhotoItem>();

                        #region Image Items From JSon
                        JObject wsItem = JsonConvert.DeserializeObject<JObject>(text);
                        if (wsItem != null)
                        {
                            photoItems.TotalImageCount = (wsItem["TotalImageCount"] != null) ? (int)wsItem["TotalImageCount"] : 0;
                            List<Photo> photos = (wsItem["Images"] != null) ? JsonConvert.DeserializeObject<List<Photo>>(wsItem["Images"].ToString()) : null;

                            if (photos != null)
                            {
                                // Compared with GetPhotoAlbumItems, each item also gets ItemIndex
                                // and ItemExtension. An empty attribute list is kept as an empty
                                // list instead of being turned into null.
                                photos.ForEach(i => photoItems.PhotoItems.Add(new PhotoItem
                                {
                                    ItemID = i.RENTANOProjectAlbumImageID.EncriptInt(),
                                    ItemType = PhotoItemType.Image,
                                    ItemName = i.ImageName,
                                    ContainerID = i.RENTANOProjectAlbumID.EncriptInt(),
                                    ItemCreatedBy = i.CreateBy.EncriptInt(),
                                    ItemIndex = i.ImageIndex,
                                    ItemExtension = i.OriginalExtension,
                                    FileSize = i.FileSize,
                                    ItemPhotoCustmPropts = (i.ImageAttributesValues != null) ? i.ImageAttributesValues : null,
                                    ItemLatitude = i.Latitude,
                                    ItemLongitude = i.Longitude,
                                    ItemUserInfo = (i.CreatedBy != null) ? i.CreatedBy : null,
                                    ItemCreateTimeStr = i.CreateTimeStr,
                                    ItemCreateDateStr = i.CreateDateStr
                                }));
                            }
                        }

                        #endregion Image Items From JSon
                    }

                    if (photoItems != null)
                    {
                        photoItems.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                        photoItems.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    }
                    return photoItems;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotoSliderItems", TraceCategoryType.ERROR, ex.ToString());
                return new ProjectPhotosResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Loads full item data for the photo IDs a gallery search returned, mapping them to
        /// PhotoItems the same way as the slider view. It returns null on a service error and a
        /// Failed response on an exception.
        /// </summary>
        internal ProjectPhotosResponse GetPhotosFromGallerySearch(List<int> photoIDs)
        {
            string error = string.Empty;

            try
            {
                ProjectPhotosResponse photoItems = null;
                // Despite its name, this string is the POST body: the photo IDs as a JSON array.
                // The project ID travels separately in the query parameters.
                string parameters = JsonConvert.SerializeObject(photoIDs);

                Dictionary<string, string> pathParams = new Dictionary<string, string>();
                pathParams.Add("pinProjectID", PINProjectID.ToString());

                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(newHeader, "pinProjectID", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(_getPhotosFromGallerySearch, "POST", parameters, pathParams, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(webResponse);
                        photoItems = new ProjectPhotosResponse();
                        photoItems.PhotoItems = new List<PhotoItem>();

                        #region Image Items From JSon
                        JObject wsObj = JsonConvert.DeserializeObject<JObject>(text);
                        if (wsObj != null)
                        {
                            List<Photo> photos = (wsObj["Images"] != null) ? JsonConvert.DeserializeObject<List<Photo>>(wsObj["Images"].ToString()) : null;

                            if (photos != null)
                            {
                                photos.ForEach(i => photoItems.PhotoItems.Add(new PhotoItem
                                {
                                    ItemID = i.RENTANOProjectAlbumImageID.EncriptInt(),
                                    ItemType = PhotoItemType.Image,
                                    ItemName = i.ImageName,
                                    ContainerID = i.RENTANOProjectAlbumID.EncriptInt(),
                                    ItemCreatedBy = i.CreateBy.EncriptInt(),
                                    ItemIndex = i.ImageIndex,
                                    ItemExtension = i.OriginalExtension,
                                    FileSize = i.FileSize,
                                    ItemPhotoCustmPropts = (i.ImageAttributesValues != null) ? i.ImageAttributesValues : null,
                                    ItemLatitude = i.Latitude,
                                    ItemLongitude = i.Longitude,
                                    ItemUserInfo = (i.CreatedBy != null) ? i.CreatedBy : null,
                                    ItemCreateTimeStr = i.CreateTimeStr,
                                    ItemCreateDateStr = i.CreateDateStr
                                }));
                            }
                        }

                        #endregion Image Items From JSon
                    }

                    if (photoItems != null)
                    {
                        photoItems.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed;
                        photoItems.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);
                    }
                    return photoItems;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosFromGallerySearch", TraceCategoryType.ERROR, ex.ToString());
                return new ProjectPhotosResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Fetches the display name of the project's photos folder. "Gallery" is returned if the
        /// call throws or if the service reports an error.
        /// </summary>
        internal string GetPhotosFolderName()
        {
            string folder = "Gallery";
            try
            {
                string error = string.Empty;
                Dictionary<string, string> newHeader = new Dictionary<string, string>();
                // The plain ID is sent as a pinProjectId header, and no query parameters are sent.
                // The key differs from the helper's three keys, so the Adds do not clash.
                newHeader.Add("pinProjectId", PINProjectID.ToString());
                addPinProjectIDToHeader(newHeader, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse webResponse = new HttpHelper().InvokeService(GetPhotosFolderNameResource, "GET", null, null, newHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        folder = HttpHelper.GetText(webResponse);
                        if (!string.IsNullOrWhiteSpace(folder))
                        {
                            // The reply is taken to be a quoted JSON string, so the first and last
                            // characters are cut off by hand. For example, the 8-character text
                            // "Photos" with its quotes becomes the 6-character Photos. A blank
                            // reply is returned unchanged.
                            folder = folder.Substring(1, folder.Length - 2);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosPerProjectCount", TraceCategoryType.ERROR, ex.ToString());
            }
            return folder;
        }
    }
}
