/*
 * Plain property bags for the chunk service's requests and responses. FileChunkClient builds one
 * FileChunkMeta for each chunk of a file and compares them with the ChunkMeta list the account
 * already holds.
 */
using System.Collections.Generic;

namespace ChunkClient.dao
{
    /// <summary>
    /// A chunk of a file: where it lies in the file and what identifies its content.
    /// </summary>
    public class FileChunkMeta
    {
        /// <summary>
        /// Byte position of the chunk in the file. FileChunkClient makes it a multiple of its 4 MiB
        /// chunk size.
        /// </summary>
        public long offset { get; set; }

        /// <summary>
        /// At most 4 MiB; only the last chunk is shorter. For example, a 10 MiB file gives chunks
        /// of 4, 4 and 2 MiB.
        /// </summary>
        public int chunkLength { get; set; }

        /// <summary>
        /// Base64 of the first 16 bytes of the chunk, or of all of it when it is shorter.
        /// </summary>
        public string chunkHeaderBase64 { get; set; }

        /// <summary>
        /// Base64 of the chunk's SHA-256. FileChunkClient uploads a chunk only when this value is
        /// not yet in its set, and names the object with the hex form of the same hash.
        /// </summary>
        public string chunkHashBase64 { get; set; }
    }

    /// <summary>
    /// A chunk stored for an account.
    /// </summary>
    public class ChunkMeta
    {
        public string accountId { get; set; }

        public string chunkHeaderBase64 { get; set; }

        /// <summary>
        /// FileChunkClient matches this against FileChunkMeta.chunkHashBase64 by exact string
        /// equality to skip chunks that are already stored.
        /// </summary>
        public string chunkHashBase64 { get; set; }
    }

    public class FileIdValue
    {
        public long fileId { get; set; }
    }

    public class ListFileIdResponse
    {
        public List<FileIdValue> values { get; set; }
    }

    public class RevisionIdValue
    {
        public long RevisionId { get; set; }
    }

    public class ListRevisionIdResponse
    {
        public List<RevisionIdValue> values { get; set; }
    }

    public class DuplicateValue
    {
        public long fileId { get; set; }

        public long revision { get; set; }
    }

    public class DuplicateRootObject
    {
        public List<DuplicateValue> values { get; set; }
    }

    public class ResponseValue
    {
        public string response { get; set; }
    }

    public class Root
    {
        public List<ResponseValue> obj { get; set; }
    }

    public class ChunkValue
    {
        public string chunkHeader { get; set; }

        public string chunkHash { get; set; }
    }

    public class MatchingChunksResponse
    {
        public List<ChunkValue> values { get; set; }
    }

    public class ChunksJsonValue
    {
        public string chunksJson { get; set; }
    }

    public class GeneralStringResponseList
    {
        public List<ChunksJsonValue> values { get; set; }
    }

    public class ChunkMetaResponse
    {
        public string chunkHeader64 { get; set; }

        public string chunkHash { get; set; }
    }
}
