using System;

namespace DWLManager.DownloadManager.FileSystem {
    /// <summary>
    /// A destination file that download segments write into.
    /// </summary>
    public interface IVirtualFile : IDisposable {
        /// <summary>
        /// Writes the first <paramref name="length"/> bytes of the buffer at the absolute
        /// position <paramref name="offset"/> of the file.
        /// </summary>
        void Write(byte[] buffer, int length, long offset);

        /// <summary>
        /// Gets the qualifier (full path) of the file.
        /// </summary>
        string Qualifier { get; }

        /// <summary>
        /// Gets the file system the file belongs to.
        /// </summary>
        IVirtualFileSystem FileSystem { get; }
    }
}
