/*
 * Byte range of a file sent by one uploader, with its index.
 */
namespace JaldeRio.FileAPI
{
    public class UserFileSegment
    {
        public int SegmentIndex { get; set; }
        public long StartSegment { get; set; }
        public long EndSegment { get; set; }
    }
}
