/*
 * Builds request bodies for a chunk-storage web service, sends them as form-encoded POSTs and maps
 * the JSON replies into dao types. Each action method resets the shared queryBody builder and
 * writes an object whose action field names the operation. It then calls getResponse, which
 * URL-encodes that text into a jsondata field, posts it to the base URL, logs timing and body
 * through EventManager and returns the reply text. getPresignedUrl instead posts plain form fields
 * to a separate presign URL, under a lock. queryBody, body and responseHeaders are instance fields
 * shared by all calls, so each body must be built and then sent with no other call on the same
 * instance in between.
 */
using ChunkClient.dao;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ChunkClient.ChunkClient
{
	public class QueryAndResponseBuilderHBase
	{
        
        /// <summary>
        /// Key names written into request bodies; most are appended bare, without surrounding
        /// quotes, so a key such as accountId appears as accountId:5 rather than "accountId":5.
        /// </summary>
        private  const string CHUNK_HASH = "chunkHash";
        private const string CHUNK_HEADER = "chunkHeader";
        private const string CHUNKS_JSON = "chunksJSON";
        private const string CHUNK_OFFSET_JSON = "chunkOffsetJSON";
        private const string S3_CONTAINER_PATH = "s3ContainerPath";
        private const string ACCOUNT_ID = "accountId";
        private const string PROJECT_ID = "projectId";
        private const string REVISION = "revision";
        private const string FILE_ID = "fileId";
        private const string FILE_LENGTH = "fileLength";
        private const string END_BYTE = "endByte";
        private const string START_BYTE = "startByte";
        private const string MAGIC_HEADER = "magicHeader";
        private const string THUMBNAIL_TYPE = "thumbnailType";
        private const string CHUNKS_UPLOADED = "chunksUploaded";
        private const string CHUNKS_REFERENCED = "chunksReferenced";

        /// <summary>
        /// Single characters used to assemble bodies by hand with StringBuilder rather than a
        /// serializer, so bracket, comma and quote placement below is all that shapes the output.
        /// </summary>
        private const char SQUARE_BRACKET_START = '[';
		private const char SQUARE_BRACKET_END = ']';
		private const char CURLY_BRACE_START = '{';
		private const char CURLY_BRACE_END = '}';
		/// <summary>
		/// Despite its name this is a backslash; it is written before a QUOTE inside values that
		/// are themselves wrapped in quotes, so the inner quotes come out as \" escapes.
		/// </summary>
		private const char SLASH = '\\';
		private const char COMMA = ',';
		private const char COLON = ':';
		private const char QUOTE = '\"';
        /// <summary>
        /// Value sent as thumbnailType by both upload methods.
        /// </summary>
        private const char NEW_FILE_THUMBNAIL = 'N';
		/// <summary>
		/// Key of the field that selects the server-side operation; every body built for
		/// getResponse starts with it.
		/// </summary>
		private string ACTION = "action";
        private readonly string _baseUrl;
        private readonly string _bucketName;
		/// <summary>
		/// Holds the body for the next getResponse call; each action method replaces it with a
		/// fresh builder, fills it and then calls getResponse, which reads it but does not reset
		/// it.
		/// </summary>
		private StringBuilder queryBody = new StringBuilder();
		/// <summary>
		/// Last form body sent, kept so it can be passed to the web logger on both success and
		/// failure; getPresignedUrl writes it too.
		/// </summary>
		private string body = string.Empty;
		private string ContentTypeVal = "application/x-www-form-urlencoded";
        private string FOLDER_NAME = "folderName";
        private readonly string mimetypeValue = "text/*";
        private readonly string mimetype = "Mimetype";
        /// <summary>
        /// Copy of the headers of the most recent response, overwritten by each call.
        /// </summary>
        private IDictionary<string, string> responseHeaders = new Dictionary<string, string>();
        private IDictionary<string, string> requestHeaders = new Dictionary<string, string>();
        string BASE_REVISION = "baseRevision";
        string FILE_EXTENSION = "ext";
        private readonly String _baseUrlPresign;
        /// <summary>
        /// Shared by every instance; when set before a call, that request is routed through it.
        /// </summary>
        public static WebProxy Proxy = null;
        /// <summary>
        /// Guards getPresignedUrl only; getResponse and the action methods do not take it.
        /// </summary>
        private readonly object lockObject = new object();
        
        /// <summary>
        /// Stores the action and presign endpoints; no request is made here.
        /// </summary>
        public QueryAndResponseBuilderHBase(string baseUrl, string baseUrlPresign)
        {
            _baseUrlPresign = baseUrlPresign;
            _baseUrl = baseUrl;
            // Process-wide setting: stops HttpWebRequest from sending an Expect: 100-continue
            // header and waiting for the interim reply before writing POST bodies.
            ServicePointManager.Expect100Continue = false;       
            // Literal key name, used as the key for the bucket value in uploadNewFile.
            _bucketName = "bucketName";
		}

		/// <summary>
		/// Sends the current queryBody to the action endpoint and returns the raw reply text, so
		/// callers must fill queryBody first. Any exception, including the WebException raised for
		/// an error HTTP status, is logged and rethrown.
		/// </summary>
		private string getResponse()
		{
            Stopwatch sw = new Stopwatch();
            var query = string.Empty;
            try
            {
                // Set on every call and applies to all connections in the process, not only this
                // request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                body = string.Empty;
                var request = (HttpWebRequest)WebRequest.Create(_baseUrl);

                if (Proxy != null)
                    request.Proxy = Proxy;

                // Only the path part of the URL is logged, not the host.
                query = request.RequestUri.AbsolutePath;
                var responseString = string.Empty;

                Dictionary<string, string> headers = new Dictionary<string, string>();

                headers.Add(mimetype, mimetypeValue);
                request.ContentType = ContentTypeVal;
                foreach (var kvp in headers)
                {
                    request.Headers.Set(kvp.Key, kvp.Value);
                }

                request.Method = "POST";
                // The JSON text travels URL-encoded in a single jsondata form field to match the
                // form content type; for example {"action":"GET_FILE_ID"} becomes
                // jsondata=%7B%22action%22%3A%22GET_FILE_ID%22%7D.
                body = "jsondata=" + WebUtility.UrlEncode(queryBody.ToString());
                if (string.IsNullOrEmpty(body))
                    request.ContentLength = 0;
                else
                {
                    // ContentLength has to be set before the request stream is opened, which is
                    // why the bytes are computed first.
                    var byteArray = Encoding.UTF8.GetBytes(body);
                    request.ContentLength = byteArray.Length;
                    var writer = request.GetRequestStream();
                    writer.Write(byteArray, 0, byteArray.Length);
                }

                // Timing starts after the body is written, so the logged duration covers waiting
                // for and reading the response.
                sw.Start();
                using (var response = request.GetResponse())
                {
                    // Cleared first because Add throws on a key already present from an earlier
                    // response.
                    responseHeaders.Clear();
                    if (response.Headers.Count > 0)
                    {
                            for (int i = 0; i < response.Headers.Count - 1; i++)
                            {
                                responseHeaders.Add(response.Headers.Keys[i], response.Headers[i]);
                            }
                    }

                    // StreamReader decodes as UTF-8 unless the body starts with a byte order mark
                    // naming another encoding.
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            responseString = reader.ReadToEnd();
                        }
                    }
                }

                sw.Stop();
                // Success is logged with the elapsed milliseconds, path and sent body under the
                // REST channel label; the failure path below uses the same label.
                EventManager.NotifyWebLogger(string.Empty, sw.ElapsedMilliseconds, query, (int)WebAPICallResult.Success, "File Chunk - Rest", body, string.Empty);
                return responseString;
            }
            catch (Exception ex)
            {
                sw.Stop();
                EventManager.NotifyWebLogger(ex.Message, sw.ElapsedMilliseconds, query, (int)WebAPICallResult.Error, "File Chunk - Rest", body, string.Empty);
                // Rethrows with the original stack trace so callers see the real failure after it
                // has been logged.
                throw;
            }
		}

		/// <summary>
		/// Asks the server to allocate a file id and returns the fileId of the first values entry;
		/// First throws InvalidOperationException when values is empty.
		/// </summary>
		public long getFileId()
		{
			queryBody = new StringBuilder();
			string GET_FILE_ID = "GET_FILE_ID";
			queryBody.Append(CURLY_BRACE_START).Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(GET_FILE_ID).Append(QUOTE).Append(CURLY_BRACE_END);
			var response = getResponse();

			var deserializedResult = JsonConvert.DeserializeObject<ListFileIdResponse>(response);
			var fileId = deserializedResult.values.First().fileId;
			return fileId;
		}

		/// <summary>
		/// Same exchange as getFileId with GET_REVISION_ID, reading RevisionId from the first entry
		/// of a ListRevisionIdResponse.
		/// </summary>
		public long getRevisionId()
		{
			queryBody = new StringBuilder();
			string GET_REVISION_ID = "GET_REVISION_ID";
			queryBody.Append(CURLY_BRACE_START).Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(
				QUOTE).Append(GET_REVISION_ID).Append(QUOTE).Append(CURLY_BRACE_END);
			var response = getResponse();

			var deserializedResult = JsonConvert.DeserializeObject<ListRevisionIdResponse>(response);
			var fileId = deserializedResult.values.First().RevisionId;
			return fileId;
		}

		/// <summary>
		/// Registers a file revision with its chunk list: scalar file fields first, then three
		/// chunk arrays built in one pass over fileChunkMetaL. The reply is read but not returned.
		/// </summary>
		public void UploadFileWithChunks(long accountId, string magicHeader, int startByte, int endByte, long fileLength,
			long fileId, long baseRevision, long currentRevision, long projectId,
			List<FileChunkMeta> fileChunkMetaL, List<ChunkMeta> uploadedChunks)
		{
			queryBody = new StringBuilder();
			string UPLOAD_FILE = "UPLOAD_FILE";
			// Only action and thumbnailType have quoted keys; numeric fields go in as bare numbers
			// and magicHeader is the only quoted value.
			queryBody.Append(CURLY_BRACE_START)
				.Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(UPLOAD_FILE).Append(QUOTE)
				.Append(COMMA)
				.Append(QUOTE).Append(THUMBNAIL_TYPE).Append(QUOTE).Append(COLON).Append(QUOTE).Append(NEW_FILE_THUMBNAIL)
				.Append(QUOTE)
				.Append(COMMA)
				.Append(ACCOUNT_ID).Append(COLON).Append(accountId)
				.Append(COMMA)
				.Append(MAGIC_HEADER).Append(COLON).Append(QUOTE).Append(magicHeader).Append(QUOTE)
				.Append(COMMA)
				.Append(START_BYTE).Append(COLON).Append(startByte)
				.Append(COMMA)
				.Append(END_BYTE).Append(COLON).Append(endByte)
				.Append(COMMA)
				.Append(FILE_LENGTH).Append(COLON).Append(fileLength)
				.Append(COMMA)
				.Append(FILE_ID).Append(COLON).Append(fileId)
				.Append(COMMA)
				.Append(REVISION).Append(COLON).Append(currentRevision)
				.Append(COMMA)
				.Append(BASE_REVISION).Append(COLON).Append(baseRevision)
				.Append(COMMA)
				.Append(PROJECT_ID).Append(COLON).Append(projectId)
				.Append(COMMA);

			// The three lists are written in step, so the i-th entries of chunkOffsetJSON,
			// chunksJSON and chunksReferenced describe the same chunk; the first pass opens each
			// list with a bracket and later passes prefix a comma.
			bool firstChunk = true;
			var chunkOffsetJSONList = new StringBuilder();
			var chunkJSONList = new StringBuilder();
			var chunkReferencesJSONList = new StringBuilder();

			foreach (var fileChunkMeta in fileChunkMetaL)
			{
				if (firstChunk)
				{
					chunkOffsetJSONList.Append(SQUARE_BRACKET_START);
					chunkJSONList.Append(SQUARE_BRACKET_START);
					chunkReferencesJSONList.Append(SQUARE_BRACKET_START);
					firstChunk = false;
				}
				else
				{
					chunkOffsetJSONList.Append(COMMA);
					chunkJSONList.Append(COMMA);
					chunkReferencesJSONList.Append(COMMA);
				}

				// For chunks at offset 0 with length 100 and offset 100 with length 50 this yields
				// [{chunkOffset:0,chunkLength:100},{chunkOffset:100,chunkLength:50}].
				chunkOffsetJSONList.Append(CURLY_BRACE_START)
					.Append("chunkOffset").Append(COLON).Append(fileChunkMeta.offset).Append(COMMA)
					.Append("chunkLength").Append(COLON).Append(fileChunkMeta.chunkLength)
					.Append(CURLY_BRACE_END);

				// Quotes here are preceded by a backslash because this list is later placed inside
				// a quoted string, giving for example
				// chunksJSON:"[{chunkHeader:\"H\",chunkHash:\"X\"}]".
				chunkJSONList.Append(CURLY_BRACE_START)
					.Append("chunkHeader").Append(COLON).Append(SLASH).Append(QUOTE)
					.Append(fileChunkMeta.chunkHeaderBase64).Append(SLASH).Append(QUOTE)
					.Append(COMMA)
					.Append("chunkHash").Append(COLON).Append(SLASH).Append(QUOTE)
					.Append(fileChunkMeta.chunkHashBase64).Append(SLASH).Append(QUOTE)
					.Append(CURLY_BRACE_END);

				// The same header and hash with plain quotes, because this list is appended as a
				// nested array rather than as a string.
				chunkReferencesJSONList.Append(CURLY_BRACE_START)
					.Append(CHUNK_HEADER).Append(COLON).Append(QUOTE)
					.Append(fileChunkMeta.chunkHeaderBase64).Append(QUOTE)
					.Append(COMMA)
					.Append(CHUNK_HASH).Append(COLON).Append(QUOTE)
					.Append(fileChunkMeta.chunkHashBase64).Append(QUOTE)
					.Append(CURLY_BRACE_END);
			}

			chunkOffsetJSONList.Append(SQUARE_BRACKET_END);
			chunkJSONList.Append(SQUARE_BRACKET_END);
			chunkReferencesJSONList.Append(SQUARE_BRACKET_END);

			// chunkOffsetJSON and chunksJSON are sent as strings holding array text, while
			// chunksReferenced is a real nested array; the closing brace ends the object opened at
			// the start.
			queryBody.Append(CHUNK_OFFSET_JSON).Append(COLON).Append(QUOTE)
				.Append(chunkOffsetJSONList.ToString()).Append(QUOTE).Append(COMMA)
				.Append(CHUNKS_JSON).Append(COLON).Append(QUOTE)
				.Append(chunkJSONList.ToString()).Append(QUOTE).Append(COMMA)
				.Append(CHUNKS_REFERENCED).Append(COLON)
				.Append(chunkReferencesJSONList.ToString())
				.Append(CURLY_BRACE_END);

			// Result discarded; a failure surfaces only as the exception getResponse rethrows.
			getResponse();
		}
        /// <summary>
        /// Requests a presigned URL from the presign endpoint and returns the reply text unparsed.
        /// Unlike the action methods it sends ordinary form fields rather than jsondata, and it
        /// runs under lockObject, so concurrent calls on one instance go out one at a time.
        /// </summary>
        public string getPresignedUrl(string accountId, string ProjectId, string fileName, string urlType, string bucketName, string logicalFileName ="")
        {
            lock (lockObject)
            {
                var responseString = string.Empty;              
                var sw = new Stopwatch();
                var query = string.Empty;
                try
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // Posts to the presign endpoint rather than _baseUrl; the remaining request
                    // setup mirrors getResponse.
                    var request = (HttpWebRequest)WebRequest.Create(_baseUrlPresign);

                    if (Proxy != null)
                        request.Proxy = Proxy;

                    query = request.RequestUri.AbsolutePath;

                    var headers = new Dictionary<string, string>();

                    headers.Add(mimetype, mimetypeValue);
                    request.ContentType = ContentTypeVal;
                    foreach (var kvp in headers)
                    {
                        request.Headers.Set(kvp.Key, kvp.Value);
                    }

                    request.Method = "POST";
                    // Each field is URL-encoded separately and joined with &; logicalFileName
                    // defaults to empty, so it is sent as an empty value when omitted.
                    body = "accountId=" + WebUtility.UrlEncode(accountId) + "&projectId=" + WebUtility.UrlEncode(ProjectId) + "&fileName=" + WebUtility.UrlEncode(fileName) + "&urlType=" + WebUtility.UrlEncode(urlType) + "&bucketName=" + WebUtility.UrlEncode(bucketName) + "&logicalFileName=" + WebUtility.UrlEncode(logicalFileName);
               
                    if (string.IsNullOrEmpty(body))
                        request.ContentLength = 0;
                    else
                    {
                        var byteArray = Encoding.UTF8.GetBytes(body);
                        request.ContentLength = byteArray.Length;
                        var writer = request.GetRequestStream();
                        writer.Write(byteArray, 0, byteArray.Length);
                    }

                    sw.Start();
                    using (var response = request.GetResponse())
                    {
                        responseHeaders.Clear();
                        if (response.Headers.Count > 0)
                        {
                            for (int i = 0; i < response.Headers.Count - 1; i++)
                            {
                                responseHeaders.Add(response.Headers.Keys[i], response.Headers[i]);
                            }
                        }

                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                responseString = reader.ReadToEnd();
                            }
                        }
                    }

                    sw.Stop();
                    // Labelled as the presign channel so these calls can be told apart from REST
                    // calls in the web log.
                    EventManager.NotifyWebLogger(string.Empty, sw.ElapsedMilliseconds, query, (int)WebAPICallResult.Success, "File Chunk - Presign", body, string.Empty);
                }
                catch (Exception ex)
                {
                    sw.Stop();
                    EventManager.NotifyWebLogger(ex.Message, sw.ElapsedMilliseconds, query, (int)WebAPICallResult.Error, "File Chunk - Presign", body, string.Empty);
                    responseString = string.Empty;

                    throw;

                }
                return responseString;
            }
            
        }
    

        /// <summary>
        /// Stores a container path and folder for an account. accountId is a string appended bare,
        /// so its text goes into the body as is, while the path and folder are wrapped in quotes.
        /// </summary>
        public void SetContainerForAccount(string accountId, string s3ContainerPath, string s3FolderInBucket)
		{
			queryBody = new StringBuilder();
			string ADD_CONTAINER = "ADD_CONTAINER_FOR_ACCOUNT";
			queryBody.Append(CURLY_BRACE_START)
				.Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(ADD_CONTAINER).Append(QUOTE)
				.Append(COMMA)
				.Append(ACCOUNT_ID).Append(COLON).Append(accountId)
				.Append(COMMA)
				.Append(S3_CONTAINER_PATH).Append(COLON).Append(QUOTE).Append(s3ContainerPath).Append(QUOTE)
				.Append(COMMA)
				.Append(FOLDER_NAME).Append(COLON).Append(QUOTE).Append(s3FolderInBucket).Append(QUOTE)
				.Append(CURLY_BRACE_END);

			getResponse();
		}

		/// <summary>
		/// Asks for files that may duplicate one described by account, magic header, byte range and
		/// length, and groups the matches by file id. Returns null, not an empty dictionary, when
		/// the server reports no matches, so callers must check for null.
		/// </summary>
		public Dictionary<long, HashSet<long>> FindPossibleMatch(long accountId, string magicHeader, int startByte,
			int endByte, long fileLength)
		{
			string response = string.Empty;
			queryBody = new StringBuilder();
			string FIND_POSSIBLE_MATCH = "FIND_POSSIBLE_FILE_DUPLICATE";
			queryBody.Append(CURLY_BRACE_START)
				.Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(FIND_POSSIBLE_MATCH)
				.Append(QUOTE)
				.Append(COMMA)
				.Append(ACCOUNT_ID).Append(COLON).Append(accountId)
				.Append(COMMA)
				.Append(MAGIC_HEADER).Append(COLON).Append(QUOTE).Append(magicHeader).Append(QUOTE)
				.Append(COMMA)
				.Append(START_BYTE).Append(COLON).Append(startByte)
				.Append(COMMA)
				.Append(END_BYTE).Append(COLON).Append(endByte)
				.Append(COMMA)
				.Append(FILE_LENGTH).Append(COLON).Append(fileLength)
				.Append(CURLY_BRACE_END);

			response = getResponse();

			var deserializedList = JsonConvert.DeserializeObject<DuplicateRootObject>(response);

			var fileIdRevisions = new Dictionary<long, HashSet<long>>();
			if (deserializedList.values.Count > 0)
			{
				foreach (var duplicateValue in deserializedList.values)
				{
					var fId = duplicateValue.fileId;
					var rev = duplicateValue.revision;

					// Groups revisions per file: replies (7,1), (7,2) and (9,1) give {7:{1,2},
					// 9:{1}}; a repeated pair adds nothing because the set ignores duplicates.
					if (fileIdRevisions.ContainsKey(fId))
					{
						fileIdRevisions[fId].Add(rev);
					}
					else
					{
						var hs = new HashSet<long>();
						hs.Add(rev);
						fileIdRevisions.Add(fId, hs);
					}
				}
				return fileIdRevisions;
			}

			return null;
		}

		/// <summary>
		/// Returns the response text of the first obj entry, or null when the reply deserializes to
		/// null or obj is empty.
		/// </summary>
		public string GetContainerPath(long accountId)
		{
			queryBody = new StringBuilder();
			string GET_DOWNLOAD_PATH = "GET_DOWNLOAD_PATH";
			queryBody.Append(CURLY_BRACE_START)
				.Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(GET_DOWNLOAD_PATH).Append(QUOTE)
				.Append(COMMA)
				.Append(ACCOUNT_ID).Append(COLON).Append(accountId)
				.Append(CURLY_BRACE_END);

			string response = string.Empty;
			response = getResponse();
			string downLoadPath = null;
			Root deserializedResult = JsonConvert.DeserializeObject<Root>(response);
			if (deserializedResult != null && deserializedResult.obj.Count > 0)
			{
				downLoadPath = deserializedResult.obj.First().response;
			}

			return downLoadPath;
		}

		/// <summary>
		/// Sends every chunk of chunksL, each tagged with accountId, and returns the ones the
		/// server reports as already present, rebuilt as ChunkMeta with only account, header and
		/// hash set. Returns null rather than an empty list when there are none.
		/// </summary>
		public List<ChunkMeta> GetMatchingChunksInAccount(string accountId, List<FileChunkMeta> chunksL)
		{
			string FIND_POSSIBLE_MATCH = "FIND_MATCHING_CHUNKS";
			queryBody = new StringBuilder();
			queryBody.Append(CURLY_BRACE_START)
				.Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(FIND_POSSIBLE_MATCH).Append(QUOTE)
				.Append(COMMA)
				.Append("chunks").Append(COLON)
				.Append(SQUARE_BRACKET_START);

			// firstChunk only controls comma placement; the opening bracket was written above, so
			// an empty chunksL still yields chunks:[].
			bool firstChunk = true;
			foreach (var chunk in chunksL)
			{
				if (firstChunk)
				{
					firstChunk = false;
				}
				else
				{
					queryBody.Append(COMMA);
				}
				queryBody.Append(CURLY_BRACE_START)
					.Append(ACCOUNT_ID).Append(COLON).Append(accountId)
					.Append(COMMA)
					.Append(CHUNK_HEADER).Append(COLON).Append(QUOTE).Append(chunk.chunkHeaderBase64).Append(QUOTE)
					.Append(COMMA)
					.Append(CHUNK_HASH).Append(COLON).Append(QUOTE).Append(chunk.chunkHashBase64).Append(QUOTE)
					.Append(CURLY_BRACE_END);
			}

			queryBody.Append(SQUARE_BRACKET_END).Append(CURLY_BRACE_END);

			var response = getResponse();

			var deserializedList = JsonConvert.DeserializeObject<MatchingChunksResponse>(response);
			// Created lazily on the first result; the Count check above means it is non-null by
			// the time it is returned.
			List<ChunkMeta> lc = null;
			if (deserializedList.values.Count > 0)
			{
				foreach (var chunkMetaResponse in deserializedList.values)
				{
					if (lc == null)
						lc = new List<ChunkMeta>();
					var chunkMeta = new ChunkMeta();
					chunkMeta.accountId = accountId;
					chunkMeta.chunkHeaderBase64 = chunkMetaResponse.chunkHeader;
					chunkMeta.chunkHashBase64 = chunkMetaResponse.chunkHash;
					lc.Add(chunkMeta);
				}
				return lc;
			}

			return null;
		}

        /// <summary>
        /// Records chunks with zero references in one request and reports the outcome only through
        /// the log. Any exception, including one rethrown by getResponse, is caught here, so
        /// callers never see a failure.
        /// </summary>
        public void updateSuccessfulChunks(string accountId, IEnumerable<ChunkMeta> fileChunkMetaL)
        {
            queryBody = new StringBuilder();
            var firstChunk = true;
            try
            {
                var graphQuery = "INSERT_TO_CHUNKS_TABLE_WITH_ZERO_REFERENCE";
                queryBody.Append(CURLY_BRACE_START).Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE)
                    .Append(graphQuery).Append(QUOTE).Append(COMMA);
                queryBody.Append(CHUNKS_REFERENCED).Append(COLON);

                foreach (var fileChunkMeta in fileChunkMetaL)
                {
                    if (firstChunk)
                    {
                        firstChunk = false;
                        queryBody.Append(SQUARE_BRACKET_START)
                            .Append(CURLY_BRACE_START)
                            .Append(@"accountId").Append(COLON).Append(accountId).Append(COMMA)
                            .Append(CHUNK_HEADER).Append(COLON).Append(QUOTE).Append(fileChunkMeta.chunkHeaderBase64)
                            .Append(QUOTE).Append(COMMA)
                            .Append(CHUNK_HASH).Append(COLON).Append(QUOTE).Append(fileChunkMeta.chunkHashBase64)
                            .Append(QUOTE).Append(CURLY_BRACE_END);
                    }
                    else
                    {
                        queryBody.Append(COMMA).Append(CURLY_BRACE_START).Append(QUOTE).Append(ACCOUNT_ID).Append(QUOTE)
                            .Append(COLON).Append(QUOTE).Append(accountId).Append(QUOTE).Append(COMMA)
                            .Append(CHUNK_HEADER)
                            .Append(COLON).Append(QUOTE).Append(fileChunkMeta.chunkHeaderBase64).Append(QUOTE)
                            .Append(COMMA)
                            .Append(CHUNK_HASH).Append(COLON).Append(QUOTE).Append(fileChunkMeta.chunkHashBase64)
                            .Append(QUOTE)
                            .Append(CURLY_BRACE_END);
                    }
                }

                queryBody.Append(SQUARE_BRACKET_END);
                queryBody.Append(CURLY_BRACE_END);

                // The info entry below is only reached after a successful send; its count comes
                // from enumerating fileChunkMetaL a second time.
                getResponse();

                Log.WriteLog(
                    string.Format("Successfully updated # {0} chunks after running out of retries",
                        fileChunkMetaL.Count()), Severity.Info);
            }
            catch (Exception ex)
            {
                // Failures are logged at Info severity, the same as success, and are not rethrown.
                Log.WriteLog("Failed to update chunks after running out of retries. Reason : " + ex.Message,
                    Severity.Info);
            }
        }

        /// <summary>
        /// Same body layout as UploadFileWithChunks, with bucket name and file extension added.
        /// accountId, projectId, bucketName and fileExtension are strings appended bare, so their
        /// text lands in the body unquoted.
        /// </summary>
        public void uploadNewFile(string accountId, string bucketName, string magicHeader, int startByte, int endByte,
            long fileLength,
            long fileId, long baseRevision, long currentRevision, string projectId, string fileExtension,
            List<FileChunkMeta> fileChunkMetaL)
        {
            queryBody = new StringBuilder();
            string UPLOAD_FILE = "UPLOAD_FILE";
            // _bucketName holds the literal key set in the constructor, not a bucket; the
            // bucketName argument supplies the value.
            queryBody.Append(CURLY_BRACE_START)
                .Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(UPLOAD_FILE).Append(QUOTE)
                .Append(COMMA)
                .Append(QUOTE).Append(THUMBNAIL_TYPE).Append(QUOTE).Append(COLON).Append(QUOTE).Append(NEW_FILE_THUMBNAIL)
                .Append(QUOTE)
                .Append(COMMA)
                .Append(ACCOUNT_ID).Append(COLON).Append(accountId)
                .Append(COMMA)
                .Append(_bucketName).Append(COLON).Append(bucketName)
                .Append(COMMA)
                .Append(MAGIC_HEADER).Append(COLON).Append(QUOTE).Append(magicHeader).Append(QUOTE)
                .Append(COMMA)
                .Append(START_BYTE).Append(COLON).Append(startByte)
                .Append(COMMA)
                .Append(END_BYTE).Append(COLON).Append(endByte)
                .Append(COMMA)
                .Append(FILE_LENGTH).Append(COLON).Append(fileLength)
                .Append(COMMA)
                .Append(FILE_ID).Append(COLON).Append(fileId)
                .Append(COMMA)
                .Append(REVISION).Append(COLON).Append(currentRevision)
                .Append(COMMA)
                .Append(BASE_REVISION).Append(COLON).Append(baseRevision)
                .Append(COMMA)
                .Append(FILE_EXTENSION).Append(COLON).Append(fileExtension)
                .Append(COMMA)
                .Append(PROJECT_ID).Append(COLON).Append(projectId)
                .Append(COMMA);

            // Same lockstep construction of the three chunk lists as in UploadFileWithChunks,
            // including the backslash-escaped quotes inside chunksJSON.
            bool firstChunk = true;
            var chunkOffsetJSONList = new StringBuilder();
            var chunkJSONList = new StringBuilder();
            var chunkReferencesJSONList = new StringBuilder();

            foreach (var fileChunkMeta in fileChunkMetaL)
            {
                if (firstChunk)
                {
                    chunkOffsetJSONList.Append(SQUARE_BRACKET_START);
                    chunkJSONList.Append(SQUARE_BRACKET_START);
                    chunkReferencesJSONList.Append(SQUARE_BRACKET_START);
                    firstChunk = false;
                }
                else
                {
                    chunkOffsetJSONList.Append(COMMA);
                    chunkJSONList.Append(COMMA);
                    chunkReferencesJSONList.Append(COMMA);
                }

                chunkOffsetJSONList.Append(CURLY_BRACE_START)
                    .Append("chunkOffset").Append(COLON).Append(fileChunkMeta.offset).Append(COMMA)
                    .Append("chunkLength").Append(COLON).Append(fileChunkMeta.chunkLength)
                    .Append(CURLY_BRACE_END);

                chunkJSONList.Append(CURLY_BRACE_START)
                    .Append(CHUNK_HEADER).Append(COLON).Append(SLASH).Append(QUOTE)
                    .Append(fileChunkMeta.chunkHeaderBase64).Append(SLASH).Append(QUOTE)
                    .Append(COMMA)
                    .Append(CHUNK_HASH).Append(COLON).Append(SLASH).Append(QUOTE)
                    .Append(fileChunkMeta.chunkHashBase64).Append(SLASH).Append(QUOTE)
                    .Append(CURLY_BRACE_END);

                chunkReferencesJSONList.Append(CURLY_BRACE_START)
                    .Append(CHUNK_HEADER).Append(COLON).Append(QUOTE)
                    .Append(fileChunkMeta.chunkHeaderBase64).Append(QUOTE)
                    .Append(COMMA)
                    .Append(CHUNK_HASH).Append(COLON).Append(QUOTE)
                    .Append(fileChunkMeta.chunkHashBase64).Append(QUOTE)
                    .Append(CURLY_BRACE_END);
            }

            chunkOffsetJSONList.Append(SQUARE_BRACKET_END);
            chunkJSONList.Append(SQUARE_BRACKET_END);
            chunkReferencesJSONList.Append(SQUARE_BRACKET_END);

            queryBody.Append(CHUNK_OFFSET_JSON).Append(COLON).Append(QUOTE)
                .Append(chunkOffsetJSONList.ToString()).Append(QUOTE).Append(COMMA)
                .Append(CHUNKS_JSON).Append(COLON).Append(QUOTE)
                .Append(chunkJSONList.ToString()).Append(QUOTE).Append(COMMA)
                .Append(CHUNKS_REFERENCED).Append(COLON)
                .Append(chunkReferencesJSONList.ToString())
                .Append(CURLY_BRACE_END);

            // Reply ignored; exceptions from getResponse propagate to the caller.
            getResponse();
        }

        /// <summary>
        /// Fetches the chunk list stored for one file revision. The first values entry carries the
        /// chunks as JSON text, which is parsed, turned into ChunkMetaResponse objects and mapped
        /// to FileChunkMeta. Only header and hash are filled, so offset and length keep their
        /// defaults. Returns null when the list is empty.
        /// </summary>
        public List<FileChunkMeta> GetChunksInFile(long accountId, long fileId, long revision, long projectId)
        {
            queryBody = new StringBuilder();
            string graphQuery = "GET_FILE_CHUNKS";
            queryBody.Append(CURLY_BRACE_START)
                .Append(QUOTE).Append(ACTION).Append(QUOTE).Append(COLON).Append(QUOTE).Append(graphQuery).Append(QUOTE)
                .Append(COMMA)
                .Append(ACCOUNT_ID).Append(COLON).Append(accountId)
                .Append(COMMA)
                .Append(PROJECT_ID).Append(COLON).Append(projectId)
                .Append(COMMA)
                .Append(FILE_ID).Append(COLON).Append(fileId)
                .Append(COMMA)
                .Append(REVISION).Append(COLON).Append(revision)
                .Append(CURLY_BRACE_END);

            var response = getResponse();
            List<FileChunkMeta> fileChunkMetaL = null;
            var deserializedResult = JsonConvert.DeserializeObject<GeneralStringResponseList>(response);
            // chunksJson is JSON text nested inside the outer reply, so it needs a second parse;
            // First throws when values is empty.
            var chunkMetaResponse = JArray.Parse(deserializedResult.values.First().chunksJson);

            // Round-trips the parsed array through text so the typed deserializer below can read
            // it.
            var json = JsonConvert.SerializeObject(chunkMetaResponse);

            ChunkMetaResponse[] chunkMetaArray = JsonConvert.DeserializeObject<ChunkMetaResponse[]>(json);

            // The list is created on the first element only, so an empty array leaves
            // fileChunkMetaL null.
            foreach (ChunkMetaResponse chunkMetaRobj in chunkMetaArray)
            {
                if (fileChunkMetaL == null)
                    fileChunkMetaL = new List<FileChunkMeta>();
                var chunkMeta = new FileChunkMeta();
                chunkMeta.chunkHeaderBase64 = chunkMetaRobj.chunkHeader64;
                chunkMeta.chunkHashBase64 = chunkMetaRobj.chunkHash;
                fileChunkMetaL.Add(chunkMeta);
            }

            return fileChunkMetaL;
        }
    }
}
