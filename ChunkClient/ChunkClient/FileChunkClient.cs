using ChunkClient.dao;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;

namespace ChunkClient.ChunkClient
{
    /// <summary>
    /// Uploads a file to the file chunk service: the file is cut into chunks, the chunks the account does not
    /// hold yet go to storage through presigned URLs, then the file is recorded as its list of chunks.
    /// </summary>
    public class FileChunkClient
    {
        /// <summary>
        /// CHUNK_SIZE is 4,194,304 bytes; every chunk has this length except possibly the last.
        /// </summary>
        private const int CHUNK_SIZE = 4 * 1024 * 1024;
        private const int CHUNK_HEADER_LENGTH = 16;
        private const int MAGIC_HEADER_LENGTH = 64;
        private const string URL_TYPE_PUT = "PUT";

        // uploads under a limit take turns: when (ms of _uploadClock) the bytes sent so far by them are due
        private static readonly Stopwatch _uploadClock = Stopwatch.StartNew();
        private static long _uploadsDue;

        private readonly string _baseUrl;
        private readonly string _baseUrlPresign;
        private readonly long _uploadLimit;
        public static WebProxy Proxy = null;

        /// <param name="uploadLimit">The user's upload limit in KB per second (-1 or 0: no limit)</param>
        public FileChunkClient(string baseUrl, string baseUrlPresign, long uploadLimit = -1)
        {
            _baseUrl = baseUrl;
            _baseUrlPresign = baseUrlPresign;
            _uploadLimit = uploadLimit;
        }

        /// <summary>
        /// Uploads the file of the given information (its ids already taken from the chunk service).
        /// A status set to CANCELLED meanwhile stops the upload between chunks.
        /// </summary>
        /// <param name="info">The file to upload</param>
        /// <returns>The same information with its status COMPLETED, FAILED (and the exception) or CANCELLED</returns>
        public UploadFileInformation InsertOrUpdateFile(UploadFileInformation info)
        {
            try
            {
                // Proxy on the builder is static, so this sets it for every builder in the
                // process.
                QueryAndResponseBuilderHBase.Proxy = Proxy;
                var builder = new QueryAndResponseBuilderHBase(_baseUrl, _baseUrlPresign);
                // ReadWrite sharing allows reading a file another process holds open for writing.
                // If the file shrinks meanwhile, ReadExactly throws and the upload ends as FAILED.
                using (var stream = new FileStream(info.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long fileLength = stream.Length;
                    // Refusing an empty file also guarantees at least one chunk in the list given
                    // to uploadNewFile.
                    if (fileLength == 0)
                    {
                        throw new InvalidOperationException("FILE_SIZE_0");
                    }

                    // The magic header is the first 64 bytes, or the whole file when it is
                    // shorter. Its length is sent as endByte.
                    var magic = new byte[(int)Math.Min(MAGIC_HEADER_LENGTH, fileLength)];
                    stream.ReadExactly(magic, 0, magic.Length);
                    var chunks = new List<FileChunkMeta>();
                    stream.Position = 0;
                    // Example: a 10 MiB file gives chunks at 0, 4 MiB and 8 MiB, and the last one
                    // is 2 MiB long.
                    for (long offset = 0; offset < fileLength; offset += CHUNK_SIZE)
                    {
                        var data = ReadChunk(stream, offset, (int)Math.Min(CHUNK_SIZE, fileLength - offset));
                        chunks.Add(new FileChunkMeta
                        {
                            offset = offset,
                            chunkLength = data.Length,
                            chunkHeaderBase64 = Convert.ToBase64String(data, 0, Math.Min(CHUNK_HEADER_LENGTH, data.Length)),
                            chunkHashBase64 = Convert.ToBase64String(SHA256.HashData(data))
                        });
                    }

                    // A response with no matches comes back as null. The empty set then sends
                    // every chunk.
                    var stored = builder.GetMatchingChunksInAccount(info.AccountId, chunks) ?? new List<ChunkMeta>();
                    var present = new HashSet<string>(stored.Select(c => c.chunkHashBase64));
                    foreach (var chunk in chunks)
                    {
                        // Returning here skips uploadNewFile, so a cancelled upload records no
                        // file. Nothing here removes chunks already sent.
                        if (info.Status == UploadStatus.CANCELLED)
                        {
                            return info;
                        }

                        // Add also marks the hash, so a chunk repeated within the same file is
                        // uploaded only once.
                        if (present.Add(chunk.chunkHashBase64))
                        {
                            // The storage object is named by the SHA-256 in upper-case hex, 64
                            // characters long.
                            string chunkName = Convert.ToHexString(Convert.FromBase64String(chunk.chunkHashBase64));
                            string url = builder.getPresignedUrl(info.AccountId, info.ProjectId, chunkName, URL_TYPE_PUT, info.BucketName, info.FileName);
                            // The bytes are read again here instead of being kept from hashing, so
                            // only one chunk is in memory at a time.
                            PutChunk(url.Trim(), ReadChunk(stream, chunk.offset, chunk.chunkLength));
                        }
                    }

                    builder.uploadNewFile(info.AccountId, info.BucketName, Convert.ToBase64String(magic), 0, magic.Length, fileLength,
                        info.DocumentId, 0, info.RevisionId, info.ProjectId, Path.GetExtension(info.FilePath), chunks);
                }

                // A cancel arriving after the last chunk keeps CANCELLED even though the file was
                // recorded.
                if (info.Status != UploadStatus.CANCELLED)
                {
                    info.Status = UploadStatus.COMPLETED;
                }
            }
            catch (Exception ex)
            {
                // Every failure, from the file or the service, ends as FAILED with the exception
                // kept. Nothing is rethrown.
                Log.WriteLog(string.Format("Chunk upload failed for {0}: {1}", info.FilePath, ex.Message), Severity.Error);
                info.exception = ex;
                info.Status = UploadStatus.FAILED;
            }

            return info;
        }

        private static byte[] ReadChunk(Stream stream, long offset, int length)
        {
            var data = new byte[length];
            stream.Position = offset;
            stream.ReadExactly(data, 0, length);
            return data;
        }

        private void PutChunk(string url, byte[] data)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            if (Proxy != null)
                request.Proxy = Proxy;

            request.Method = URL_TYPE_PUT;
            request.ContentType = "application/octet-stream";
            request.ContentLength = data.Length;
            // Unbuffered sending needs ContentLength set before the first write, as it is above.
            request.AllowWriteStreamBuffering = _uploadLimit <= 0; // a limited upload goes out as it is written
            // With the default 100,000 ms timeout, a 4 MiB chunk at 512 KB/s gets 8,000 ms more.
            if (_uploadLimit > 0)
                request.Timeout += (int)(data.Length * 1000L / (_uploadLimit * 1024)); // the time limit covers the paced send too
            using (var body = request.GetRequestStream())
            {
                // A block is one second's worth of the limit. For example, 512 KB/s gives
                // 524,288-byte blocks. A limit of 0 or less sends the whole chunk in one write.
                int blockSize = _uploadLimit > 0 ? (int)Math.Min(data.Length, _uploadLimit * 1024) : data.Length;
                for (int offset = 0; offset < data.Length; offset += blockSize)
                {
                    int count = Math.Min(blockSize, data.Length - offset);
                    body.Write(data, offset, count);
                    if (_uploadLimit > 0)
                    {
                        // keep the uploads to the limit: wait until these bytes are due
                        long due;
                        lock (_uploadClock)
                        {
                            // _uploadsDue is static, so every limited upload of every instance
                            // shares one budget. Taking the max with the clock stops idle time
                            // being saved up for a burst. Example: at 512 KB/s a 524,288-byte
                            // block adds 1000 ms, so a full 4 MiB chunk takes about 8 s.
                            due = _uploadsDue = Math.Max(_uploadsDue, _uploadClock.ElapsedMilliseconds) + count * 1000L / (_uploadLimit * 1024);
                        }
                        Thread.Sleep((int)Math.Max(0, due - _uploadClock.ElapsedMilliseconds));
                    }
                }
            }

            using (request.GetResponse())
            {
            }
        }
    }
}
