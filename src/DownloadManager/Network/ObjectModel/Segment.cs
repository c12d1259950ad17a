namespace DWLManager.DownloadManager.Network.ObjectModel {
    /// <summary>
    /// A byte range of the target file: Offset is where it begins, Length its size, and Read how
    /// much of it is already on disk.
    /// </summary>
    public sealed class Segment {
        public Segment() {
        }

        /// <summary>
        /// Initializes a new instance of the Segment type.
        /// </summary>
        public Segment(int id, long offset, long length)
            : this(id, offset, length, 0L) {
        }

        /// <summary>
        /// Initializes a new instance of the Segment type.
        /// </summary>
        public Segment(int id, long offset, long length, long read) {
            this.Id = id;
            this.Offset = offset;
            this.Length = length;
            // A non-zero read lets a segment resume part way through its range.
            this.Read = read;
        }

        /// <summary>
        /// Gets or sets a unique identification number of the segment.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the offset of the segment.
        /// </summary>
        public long Offset { get; set; }

        /// <summary>
        /// Gets or sets the length of the segment.
        /// </summary>
        public long Length { get; set; }

        /// <summary>
        /// Gets or sets the number of bytes have been read out of the segment.
        /// </summary>
        public long Read { get; set; }
    }
}
