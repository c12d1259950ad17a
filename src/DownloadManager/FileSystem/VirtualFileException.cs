using System;

namespace DWLManager.DownloadManager.FileSystem {
    /// <summary>
    /// Thrown when a file system operation fails.
    /// </summary>
    public class VirtualFileException : Exception {
        /// <summary>
        /// Initializes a new instance with a message and the exception that caused it.
        /// </summary>
        public VirtualFileException(string message, Exception inner)
            : base(message, inner) {
        }
    }
}
