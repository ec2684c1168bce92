/*
 * Uploads one byte range of a local file to an HTTP endpoint as a series of POST requests, each
 * carrying at most chunkSize bytes. A start call builds the request URL with the chunk offset,
 * first/last flags and file metadata in the query string. WriteToStream2 then copies bytes from
 * the shared file stream into the request body, and ReadHttpResponseCallback reads the server
 * reply asynchronously. On success the callback records the acknowledged position and queues the
 * next chunk on the thread pool until dataSent reaches dataLength, then closes the stream and
 * raises UploadFinished. Failures go to HandleError, which either fails the file or rewinds to the
 * last acknowledged byte and retries while retryCount allows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using Alphaleonis.Win32.Filesystem;
using JaldeRio.WebApi.sdk;

namespace JaldeRio.FileAPI
{
    public class HttpFileUploader : IFileUploader
    {
        /// <summary>
        /// Default bytes per request. The constructor replaces it only with a file.ChunkSize
        /// between 1 and 1048576. For example, a configured 512 KB is used, while a configured 2 MB
        /// leaves this 5 MB default.
        /// </summary>
        private long chunkSize = 5 * 1024 * 1024; //5MB
        /// <summary>
        /// Opened in the constructor with FileShare.ReadWrite. Each write pass repositions it, and
        /// it is closed only once every byte of the segment has been acknowledged.
        /// </summary>
        private FileStream stream;

        /// <summary>
        /// Request currently in flight, kept so CancelUpload can abort it. It is set to null on
        /// finish, on cancel and on each terminal error.
        /// </summary>
        private HttpWebRequest currentRequest;
        private UserFile file;
        private UserFileSegment segment;

        public UserFile File
        {
            get { return file; }
        }

        public UserFileSegment Segment
        {
            get { return segment; }
        }

        /// <summary>
        /// Bytes this uploader must send for its segment, fixed in the constructor.
        /// </summary>
        private long dataLength;
        /// <summary>
        /// Counted from segment.StartSegment, so the absolute file position is StartSegment +
        /// dataSent. It includes bytes written but not yet answered by the server.
        /// </summary>
        private long dataSent;
        /// <summary>
        /// Value of dataSent at the last OK response. HandleError rewinds dataSent to it before a
        /// retry, so a failed chunk is resent from its start.
        /// </summary>
        private long dataSentSuccess;

        private string initParams;
        private string uploadUrl;
        private string fileName;
        private int documentCount;
        private int headerID;
        /// <summary>
        /// HandleError decrements this before testing it, so a value of 2 allows two retries and
        /// the third non-classified failure becomes final.
        /// </summary>
        private int retryCount;

        /// <summary>
        /// Set by CancelUpload and checked at the start of each write pass and first in
        /// HandleError.
        /// </summary>
        private bool cancelled;
        private static object lockobj = new object();
        /// <summary>
        /// Server-reported failure class for the current response. Anything other than NONE makes
        /// HandleError fail the file instead of retrying.
        /// </summary>
        private PreUploadErrors errResponse = PreUploadErrors.NONE;

        /// <summary>
        /// Opening the file here means a missing or locked file throws from the constructor, before
        /// any request is made.
        /// </summary>
        public HttpFileUploader(UserFile file, UserFileSegment segment, string uploadUrl, int documentCount, int headerID, int retryCount)
        {
            this.file = file;
            this.documentCount = documentCount;
            this.headerID = headerID;
            this.retryCount = retryCount;


            this.segment = segment;
            stream = new Alphaleonis.Win32.Filesystem.FileInfo(file.FilePath).Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // Worked example with FileSize 3000: segment 0..1000 gives 1000 - 0 + 1 = 1001 bytes,
            // while segment 2000..3000 ends at FileSize and gives 1000 bytes.
            dataLength = segment.EndSegment - segment.StartSegment + (segment.EndSegment == file.FileSize ? 0 : 1);
            // Encoded once and sent as filenamehdr in every request. The later character
            // replacements on file.FileName do not change this field.
            fileName = HttpUtility.UrlEncode(file.FileName);

            this.uploadUrl = uploadUrl;

            dataSent = 0;

            if (file.ChunkSize > 0 && file.ChunkSize <= (1024 * 1024))
            {
                chunkSize = file.ChunkSize;
            }
        }

        /// <summary>
        /// Sends the first chunk on the caller's thread. Later chunks and retries are queued on the
        /// thread pool from the response callback or HandleError.
        /// </summary>
        public void StartUpload(string initParams)
        {
            this.initParams = initParams;
            StartUpload();
        }

        public void StartUploadAsync(string initParams)
        {
            this.initParams = initParams;
            // The worker is static, so this instance travels as the work-item state.
            ThreadPool.QueueUserWorkItem(StartUploadAsync2, this);
        }

        private static void StartUploadAsync2(object data)
        {
            HttpFileUploader thisUplaoder = (HttpFileUploader)data;
            try
            {
                Log.WriteLog("HttpFileUploader::StartUploadAsync2 - FileName:" + thisUplaoder.fileName + " - Segement:" + thisUplaoder.segment.SegmentIndex, Severity.Debug);

                // Nothing is sent once StartSegment + dataSent has reached EndSegment.
                if (thisUplaoder.segment.StartSegment + thisUplaoder.dataSent < thisUplaoder.segment.EndSegment)
                {
                    // True when the segment starts at byte 0 and its position is 0. This includes
                    // a retry that rewinds dataSent back to 0.
                    bool first = (thisUplaoder.segment.StartSegment == 0 && thisUplaoder.dataSent == 0);
                    // True only in the segment ending at FileSize, and only when the remaining
                    // bytes fit in one chunk. For example, dataLength 12 MB, chunkSize 5 MB and
                    // dataSent 10 MB give 15 MB >= 12 MB, so last is true.
                    bool last = ((thisUplaoder.segment.EndSegment == thisUplaoder.file.FileSize && (!((thisUplaoder.dataSent + thisUplaoder.chunkSize) < thisUplaoder.dataLength))));

                    UriBuilder uri = new UriBuilder(thisUplaoder.uploadUrl);

                    if (first)
                    {
                        // Modifies the shared file.FileName, so other readers of that property see
                        // the escaped form after the first chunk starts.
                        thisUplaoder.file.FileName = thisUplaoder.file.FileName.Replace("&", "%26").Replace("#", "%23").Replace("+", "%2b");
                    }

                    // Placeholder {16} keeps any query already on uploadUrl: its leading '?' is
                    // removed and '&' appended so the new parameters follow it. Offset is the
                    // absolute file position of this chunk. Content-Length here carries
                    // file.FileSize rather than the chunk length, and OrdinalIndex is the constant
                    // 1.
                    uri.Query = String.Format("{16}filenamehdr={0}&offset={1}&last={2}&first={3}&param={4}&fileGuid={5}&location={6}&size={7}&title={8}&desc={9}&searchtags={10}&OnDuplicateAction={11}&TotalCount={12}&HeaderID={13}&Content-Length={14}&OrdinalIndex={15}",
                        thisUplaoder.fileName,
                        (thisUplaoder.segment.StartSegment + thisUplaoder.dataSent),
                        last,
                        first,
                        thisUplaoder.initParams,
                        thisUplaoder.file.FileGuidName,
                        thisUplaoder.file.UploadServerLocation,
                        thisUplaoder.file.FileSize,
                        HttpUtility.UrlEncode(thisUplaoder.file.Title),
                        HttpUtility.UrlEncode(thisUplaoder.file.Description),
                        HttpUtility.UrlEncode(thisUplaoder.file.SearchTags),
                        thisUplaoder.file.DuplicateAction,
                        thisUplaoder.documentCount,
                        thisUplaoder.headerID,
                        thisUplaoder.file.FileSize,
                        1,
                        String.IsNullOrEmpty(uri.Query) ? "" : uri.Query.Remove(0, 1) + "&");
                    HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri.Uri);

                    // The customInfo headers are attached only to the request that sends the final
                    // chunk of the file.
                    if (last && !String.IsNullOrEmpty(thisUplaoder.file.FileCustomDataInfo))
                    {
                        webRequest.Headers["customInfo"] = thisUplaoder.file.FileCustomDataInfo;
                    }

                    webRequest.Method = "POST";

                    if (last && !String.IsNullOrEmpty(thisUplaoder.file.FileCustomInfo))
                    {
                        webRequest.Headers.Add("customInfo", thisUplaoder.file.FileCustomInfo);
                    }

                    // Stored before the body is written so CancelUpload can abort the request
                    // mid-copy.
                    thisUplaoder.currentRequest = webRequest;
                    Log.WriteLog("HttpFileUploader::StartUploadAsync2 - Before thisUplaoder.WriteToStream2 - FileName:" + thisUplaoder.fileName + " - Segement:" + thisUplaoder.segment.SegmentIndex, Severity.Debug);
                    thisUplaoder.WriteToStream2(webRequest);
                    Log.WriteLog("HttpFileUploader::StartUploadAsync2 - After thisUplaoder.WriteToStream2 - FileName:" + thisUplaoder.fileName + " - Segement:" + thisUplaoder.segment.SegmentIndex, Severity.Debug);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("HttpFileUploader::StartUploadAsync2 - Exception - FileName:" + thisUplaoder.fileName + " - Segement:" + thisUplaoder.segment.SegmentIndex + " Exception:" + ex.Message, Severity.Error);
                // Exceptions raised while building the request also take the HandleError path, so
                // they count against retryCount like transport failures.
                thisUplaoder.HandleError(ex);
            }
        }

        /// <summary>
        /// Same request building as StartUploadAsync2, but there is no catch here: an exception
        /// before WriteToStream2 reaches the caller of StartUpload(string).
        /// </summary>
        private void StartUpload()
        {
            if (segment.StartSegment + dataSent < segment.EndSegment)
            {
                bool first = (segment.StartSegment == 0 && dataSent == 0);
                bool last = (segment.EndSegment == file.FileSize && (!((dataSent + chunkSize) < dataLength)));

                UriBuilder uri = new UriBuilder(uploadUrl);

                if (first)
                {
                    file.FileName = file.FileName.Replace("&", "%26").Replace("#", "%23").Replace("+", "%2b");
                }

                uri.Query = String.Format("{16}filenamehdr={0}&offset={1}&last={2}&first={3}&param={4}&fileGuid={5}&location={6}&size={7}&title={8}&desc={9}&searchtags={10}&OnDuplicateAction={11}&TotalCount={12}&HeaderID={13}&Content-Length={14}&OrdinalIndex={15}",
                    fileName,
                    (segment.StartSegment + dataSent),
                    last,
                    first,
                    initParams,
                    file.FileGuidName,
                    file.UploadServerLocation,
                    file.FileSize,
                    HttpUtility.UrlEncode(file.Title),
                    HttpUtility.UrlEncode(file.Description),
                    HttpUtility.UrlEncode(file.SearchTags),
                    file.DuplicateAction,
                    documentCount,
                    headerID,
                    file.FileSize,
                    1,
                    String.IsNullOrEmpty(uri.Query) ? "" : uri.Query.Remove(0, 1) + "&");





                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri.Uri);

                if (last && !String.IsNullOrEmpty(file.FileCustomDataInfo))
                {
                    webRequest.Headers["customInfo"] = file.FileCustomDataInfo;
                }

                webRequest.Method = "POST";

                if (last && !string.IsNullOrEmpty(file.FileCustomInfo))
                {
                    webRequest.Headers.Add("customInfo", file.FileCustomInfo);
                }

                currentRequest = webRequest;

                WriteToStream2(webRequest);
            }
        }

        /// <summary>
        /// The flag is set before Abort, so the exception that the abort raises in a pending call
        /// reaches HandleError's cancelled branch. There the file is marked Cancel and no retry is
        /// queued.
        /// </summary>
        public void CancelUpload()
        {
            try
            {
                cancelled = true;
                if (currentRequest != null)
                {
                    currentRequest.Abort();
                    currentRequest = null;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("HttpFileUploader.CancelUpload - " + ex.ToString(), Severity.Info);
            }
        }

        /// <summary>
        /// Raised once, after the response to the segment's final chunk is OK and the stream is
        /// closed.
        /// </summary>
        public event EventHandler UploadFinished;

        /// <summary>
        /// Writes one chunk synchronously into the request body, then hands the response to
        /// ReadHttpResponseCallback. It returns at once if the upload was cancelled.
        /// </summary>
        private void WriteToStream2(HttpWebRequest webRequest)
        {
            if (cancelled)
            {
                return;
            }
            Log.WriteLog("HttpFileUploader::WriteToStream2 - Started - FileName:" + fileName + " - Segement:" + segment.SegmentIndex, Severity.Debug);

            long bufferSize = 32768;

            try
            {
                // Lesser of chunkSize and the remaining bytes. For example, dataLength 12 MB,
                // dataSent 10 MB and chunkSize 5 MB give 2 MB.
                webRequest.ContentLength = ((dataLength - dataSent > chunkSize) ? (long)chunkSize : dataLength - dataSent);
                // With buffering off and chunked transfer on, each Write is streamed to the
                // connection instead of being held in memory.
                webRequest.AllowWriteStreamBuffering = false;
                webRequest.SendChunked = true;
                webRequest.KeepAlive = true;
                // No overall request timeout; only the 5-minute limit on each individual read or
                // write applies.
                webRequest.Timeout = -1;
                webRequest.ReadWriteTimeout = 300000; //5 mins

                long bytesWritten = 0;

                using (Stream postStream = webRequest.GetRequestStream())
                {
                    byte[] buffer = new Byte[bufferSize];
                    int bytesRead = 0;

                    Log.WriteLog("HttpFileUploader::WriteToStream2 - Before Write - FileName:" + fileName + " - Segement:" + segment.SegmentIndex + " Start Position:" + (segment.StartSegment + dataSent), Severity.Debug);

                    do
                    {
                        // Set from dataSent on every pass, so reading resumes at the exact byte
                        // even after HandleError has rewound dataSent.
                        stream.Position = segment.StartSegment + dataSent;
                        // The count is capped so reading never passes dataLength. For example,
                        // dataLength 40000 and dataSent 32768 give a 7232-byte read.
                        bytesRead = stream.Read(buffer, 0, (dataSent + buffer.Length >
                                                             dataLength)
                                                                ? (int)(dataLength - dataSent)
                                                                : buffer.Length);

                        if (bytesRead > 0)
                        {
                            dataSent += bytesRead;
                            bytesWritten += bytesRead;
                            // File-wide counter. HandleError subtracts the unacknowledged part
                            // again before a retry.
                            file.DataUploaded += bytesRead;
                            postStream.Write(buffer, 0, bytesRead);
                            postStream.Flush();
                        }
                    } while ((bytesRead != 0) && (bytesWritten < chunkSize) && (!file.IsDeleted) &&
                             (file.State != FileStates.Error));
                }
                // The loop ends when a read returns 0, when chunkSize bytes are written (160 full
                // buffers for the 5 MB default), when the file is deleted, or when the file is in
                // Error.
                Log.WriteLog("HttpFileUploader::WriteToStream2 - After  Write - FileName:" + fileName + " - Segement:" + segment.SegmentIndex + " BytesWritten:" + bytesWritten, Severity.Debug);
                // The response is processed on a callback thread, and the next chunk is started
                // from there.
                webRequest.BeginGetResponse(ReadHttpResponseCallback, webRequest);
            }
            catch (Exception ex)
            {
                Log.WriteLog("HttpFileUploader::WriteToStream2 - Exception - FileName:" + fileName + " - Segement:" + segment.SegmentIndex + " Exception:" + ex.Message, Severity.Debug);

                HandleError(ex);
            }
        }

        /// <summary>
        /// Variant of the body copy for a request stream obtained with BeginGetRequestStream, with
        /// the request passed as AsyncState. It uses a 16 KB buffer and stops when the next read
        /// would push bytesWritten past chunkSize.
        /// </summary>
        private void WriteToStreamCallback(IAsyncResult asynchronousResult)
        {
            if (cancelled)
            {
                return;
            }

            HttpWebRequest webRequest = ((HttpWebRequest)asynchronousResult.AsyncState);

            try
            {
                using (Stream postStream = webRequest.EndGetRequestStream(asynchronousResult))
                {

                    byte[] buffer = new Byte[16384];
                    int bytesRead = 0;
                    int bytesWritten = 0;

                    do
                    {
                        stream.Position = segment.StartSegment + dataSent;

                        bytesRead = stream.Read(buffer, 0, (dataSent + buffer.Length > dataLength) ? (int)(dataLength - dataSent) : buffer.Length);

                        if (bytesRead > 0)
                        {
                            dataSent += bytesRead;
                            bytesWritten += bytesRead;

                            file.DataUploaded += bytesRead;

                            postStream.Write(buffer, 0, bytesRead);
                            postStream.Flush();
                        }

                    } while ((bytesRead != 0) && (bytesWritten + bytesRead <= chunkSize) && (!file.IsDeleted) && (file.State != FileStates.Error));
                }

                webRequest.BeginGetResponse(ReadHttpResponseCallback, webRequest);
            }
            catch (Exception ex)
            {
                Log.WriteLog("WriteToStreamCallback - Error", Severity.Debug);
                HandleError(ex);
            }
        }        

        private void ReadHttpResponseCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - Started - FileName:" + fileName + " - Segement:" + segment.SegmentIndex, Severity.Debug);

                HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
                string URI = webRequest.RequestUri.AbsoluteUri;

                // Reset so a classification left over from an earlier response cannot block a
                // retry.
                errResponse = PreUploadErrors.NONE;

                // EndGetResponse throws WebException for non-success HTTP statuses, which the
                // WebException handler below classifies.
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);
                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                {
                    sr.ReadToEnd();

                    // Server-specific code sent on otherwise normal responses. A non-numeric value
                    // is only traced, and codes outside the checked set are treated as success.
                    // Each checked code sets errResponse and throws, so HandleError fails the file
                    // instead of retrying; 404 is grouped with 400 as BAD_REQUEST.
                    string strErrCode = webResponse.Headers["ResponseCode"];

                    int errCode;

                    if (strErrCode != null)
                    {
                        if (!int.TryParse(strErrCode, out errCode))
                        {
                            Trace.TraceError("Invalid error code received for upload request for FileName:{0}; Segement:{1}; CustomError:{2}!", fileName, segment.SegmentIndex, strErrCode);
                        }
                        else
                        {
                            if (errCode == 400)
                            {
                                errResponse = PreUploadErrors.BAD_REQUEST;

                                string errMessage = string.Format("Failed to upload file: {0}; Segement:{1}; Custom Error Code:{2}; Possible cause: invalid information sent by client", fileName, segment.SegmentIndex, errCode);
                                throw new Exception(errMessage);
                            }
                            else if (errCode == 401)
                            {
                                errResponse = PreUploadErrors.UNAUTHORIZED_ACCESS;

                                string errMessage = string.Format("Failed to upload file: {0}; Segement:{1}; Custom Error Code:{2}; Possible cause: invalid token ",
                                    fileName, segment.SegmentIndex, errCode);
                                throw new Exception(errMessage);
                            }
                            else if (errCode == 404)
                            {
                                errResponse = PreUploadErrors.BAD_REQUEST;

                                string errMessage = string.Format("Failed to upload file: {0}; Segement:{1}; Custom Error Code:{2}; Possible cause: resource not found", fileName, segment.SegmentIndex, errCode);
                                throw new Exception(errMessage);
                            }
                            else if (errCode == 1001)
                            {
                                errResponse = PreUploadErrors.DUPLICATE_FILE;

                                string errMessage = string.Format("Failed to upload file: {0}; Segement:{1}; Custom Error Code:{2}; Possible cause: duplicate file", fileName, segment.SegmentIndex, errCode);
                                throw new Exception(errMessage);
                            }
                            else if (errCode == 1003 || errCode == 1004)
                            {
                                errResponse = PreUploadErrors.SERVER_ERROR;

                                string errMessage = string.Format("Failed to upload file: {0}; Segement:{1}; Custom Error Code:{2}; Possible cause: server error: advanced validation failed on server ",
                                    fileName, segment.SegmentIndex, errCode);
                                throw new Exception(errMessage);
                            }
                            else if (errCode == 1005)
                            {
                                errResponse = PreUploadErrors.STORAGE_SPACE_EXHAUSTED;

                                string errMessage = string.Format("Failed to upload file: {0}; Segment:{1}; Custom Error Code:{2}; Possible cause: storage space exhausted", fileName, segment.SegmentIndex, errCode);
                                throw new Exception(errMessage);
                            }
                        }
                    }

                    // Positive IDs are stored on the file. A non-numeric header makes int.Parse
                    // throw, and that failure takes the generic catch and the retry path.
                    string strDocID = webResponse.Headers["DocumentID"];

                    if (strDocID != null && int.Parse(strDocID) > 0)
                    {
                        file.FileID = int.Parse(strDocID);
                    }

                    string strDocRev = webResponse.Headers["RevisionID"];

                    if (strDocRev != null && int.Parse(strDocRev) > 0)
                    {
                        file.FileRevisionID = int.Parse(strDocRev);
                    }
                }
                Log.WriteLog("HttpUploadHandler.ReadHttpResponseCallback - " + string.Format("{0}-->{1}--Segment={2},Sent={3}", URI, webResponse.StatusCode.ToString(), segment.SegmentIndex, (dataSent - dataSentSuccess)), Severity.Debug);

                // A non-OK status that did not raise a WebException is turned into an exception,
                // so it is retried like a transport failure.
                if (webResponse.StatusCode != HttpStatusCode.OK)
                {
                    Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback -  FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "HTTPStatusCode:" + webResponse.StatusCode.ToString(), Severity.Debug);

                    throw new Exception("Webresponse Error: " + file.ErrorMessage);
                }
                Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - HTTPStatus OK FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "dataSent:" + dataSent, Severity.Debug);
                // Marks this chunk as acknowledged; a later retry resumes from this position.
                dataSentSuccess = dataSent;

                // Progress is published after every acknowledged chunk, not only at the end.
                OnProgressChanged();
                Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - After OnProgressChanged - FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "dataSent:" + dataSent, Severity.Debug);

                // More bytes remain: the next chunk is queued on the thread pool unless the file
                // was put into Error meanwhile.
                if (dataSent < dataLength)
                {
                    if (file.State != FileStates.Error)
                    {
                        Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - Before StartUploadAsync- FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "dataSent:" + dataSent, Severity.Debug);

                        StartUploadAsync(initParams);
                    }
                }
                else
                {
                    Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - Finished- FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "dataSent:" + dataSent, Severity.Debug);

                    // The stream is released only after the whole segment is acknowledged.
                    if (stream != null && stream.CanRead)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                    Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - Before UploadFinished- FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "dataSent:" + dataSent, Severity.Debug);

                    // UploadFinished is called directly with a null EventArgs. A handler must be
                    // attached, or this call throws and the generic catch sends it to HandleError.
                    UploadFinished(this, null);

                    OnProgressChanged();

                    Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - After OnProgressChanged- FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "dataSent:" + dataSent, Severity.Debug);

                    currentRequest = null;
                }
            }
            catch (WebException webex)
            {
                // HTTP 406 is classed as a duplicate and 400 as a bad request, both permanent.
                // Other statuses and failures without a response leave errResponse at NONE and are
                // retried.
                HttpWebResponse response = webex.Response as HttpWebResponse;

                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.NotAcceptable)
                    {
                        errResponse = PreUploadErrors.DUPLICATE_FILE;
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        errResponse = PreUploadErrors.BAD_REQUEST;
                    }
                }

                HandleError(webex);
            }
            catch (Exception ex)
            {
                Log.WriteLog("HttpFileUploader::ReadHttpResponseCallback - Exception- FileName:" + fileName + " - Segement:" + segment.SegmentIndex + "Exception:" + ex.Message, Severity.Debug);

                HandleError(ex);
            }
        }

        /// <summary>
        /// The checks run in order: cancellation first, then the permanent server classifications,
        /// then retry exhaustion. Only the last branch requeues the chunk.
        /// </summary>
        private void HandleError(Exception ex)
        {
            // The whole body is wrapped in a catch that logs and swallows, so HandleError never
            // throws back into a callback thread.
            Log.WriteLog("***HttpUploadHandler.HandleError -Started -Filename:" + fileName + " - Segement:" + segment.SegmentIndex + "Error:" + ex.Message, Severity.Error);

            try
            {
                if (cancelled)
                {
                    Log.WriteLog("***HttpUploadHandler.HandleError - In cancelled Loop: - FilePath:" + file.FilePath + "-Segment=" + segment.SegmentIndex + " Sent=" + (dataSent - dataSentSuccess), Severity.Debug);
                    file.SetErrorState(FileStates.Cancel);
                    currentRequest = null;
                }
                else if (errResponse == PreUploadErrors.DUPLICATE_FILE)
                {
                    Log.WriteLog("***HttpUploadHandler.HandleError -an attempt to upload duplicate file : - FilePath:" + file.FilePath, Severity.Debug);

                    file.ErrorMessage = PreUploadErrors.DUPLICATE_FILE.ToString();
                    file.SetErrorState(FileStates.Error);
                    currentRequest = null;
                }
                else if (errResponse == PreUploadErrors.BAD_REQUEST)
                {
                    file.ErrorMessage = PreUploadErrors.BAD_REQUEST.ToString();
                    file.SetErrorState(FileStates.Error);
                    currentRequest = null;
                }
                else if (errResponse == PreUploadErrors.SERVER_ERROR)
                {
                    file.ErrorMessage = PreUploadErrors.SERVER_ERROR.ToString();
                    file.SetErrorState(FileStates.Error);
                    currentRequest = null;
                }
                else if (errResponse == PreUploadErrors.UNAUTHORIZED_ACCESS)
                {
                    file.ErrorMessage = PreUploadErrors.UNAUTHORIZED_ACCESS.ToString();
                    file.SetErrorState(FileStates.Error);
                    currentRequest = null;
                }
                else if (errResponse == PreUploadErrors.STORAGE_SPACE_EXHAUSTED)
                {
                    file.ErrorMessage = PreUploadErrors.STORAGE_SPACE_EXHAUSTED.ToString();
                    file.SetErrorState(FileStates.Error);
                    currentRequest = null;
                }
                else if (--retryCount < 0)
                {
                    Log.WriteLog("***HttpUploadHandler.HandleError - Before SetErrorState: - FilePath:" + file.FilePath + "-Segment=" + segment.SegmentIndex + " Sent=" + (dataSent - dataSentSuccess), Severity.Info);

                    file.ErrorMessage = ex.Message;
                    file.SetErrorState(FileStates.Error);
                    currentRequest = null;
                }
                else
                {
                    // Rollback example: DataUploaded 12 MB, dataSentSuccess 5 MB, dataSent 8 MB.
                    // DataUploaded becomes 9 MB, dataSent becomes 5 MB, and the retry resends the
                    // segment's bytes from 5 MB.
                    double temp = file.DataUploaded;
                    long tempSent = dataSent;

                    file.DataUploaded += dataSentSuccess - dataSent;
                    dataSent = dataSentSuccess;

                    string msg = string.Format("File = {0}, Retryleft = {1}, PreDataUploaded = {2}, PreDatasent = {3}, PostDataUploaded = {4}, PostDatasent = {5}", file.FileName, retryCount, temp, tempSent, file.DataUploaded, dataSent);
                    Log.WriteLog("***HttpUploadHandler.HandleError - Else loop: - FilePath:" + file.FilePath + "-Segment=" + segment.SegmentIndex + " message:" + msg, Severity.Debug);

                    // The retry is queued on the thread pool from the rewound position, unless the
                    // file is already in Error.
                    if (dataSent < dataLength)
                    {
                        if (file.State != FileStates.Error)
                        {
                            Log.WriteLog("***HttpUploadHandler.HandleError - Before StartUploadAsync: - FilePath:" + file.FilePath + "-Segment=" + segment.SegmentIndex + " Sent=" + (dataSent - dataSentSuccess), Severity.Debug);

                            StartUploadAsync(initParams);
                        }
                    }
                }
            }
            catch (Exception)
            {
                Log.WriteLog("***HttpUploadHandler.HandleError - Exception: " + ex.ToString() + " - cancelled:" + cancelled + " - retryCount:" + retryCount + " - FilePath:" + file.FilePath + "-Segment=" + segment.SegmentIndex, Severity.Error);
            }
        }

        /// <summary>
        /// Progress includes bytes that were sent but not yet acknowledged, because DataUploaded
        /// counts them as soon as they are written.
        /// </summary>
        private void OnProgressChanged()
        {
            file.BytesUploaded = file.DataUploaded;
        }
    }
}
