namespace JaldeRio.FileAPI.Primitives
{
    // File Segment Details
    public class MissingFileInformation
    {
        /// <summary>
        /// Signed, unlike the ulong StartByte and EndByte, so copying a value between them needs an
        /// explicit cast.
        /// </summary>
        public long OriginalStartByte { get; set; }

        public ulong StartByte { get; set; }

        public ulong EndByte { get; set; }
        
        public int OrderItemID { get; set; }

        // File Information for putting data back into files
        public string FileName { get; set; }

        public string FilePath { get; set; } // Local Both Client and FileAPI
    }
}
