namespace DWLManager.DownloadManager.FileSystem {
    /// <summary>
    /// Creates, opens and deletes the destination files of downloads.
    /// </summary>
    public interface IVirtualFileSystem {
        /// <summary>
        /// Gets the manager that builds and checks qualifiers (file names) of this file system.
        /// </summary>
        IQualifierManager QualifierManager { get; }

        /// <summary>
        /// Opens an existing file to resume a download. Returns null when the file does not
        /// exist or cannot be opened; throws <see cref="VirtualFileException"/> on other failures.
        /// </summary>
        IVirtualFile OpenFile(string qualifier);

        /// <summary>
        /// Creates (or truncates) the file and sets its length, so segments can write anywhere
        /// in it. Throws <see cref="VirtualFileException"/> on failure.
        /// </summary>
        IVirtualFile CreateFile(string qualifier, long length);

        /// <summary>
        /// Creates (or truncates) a file whose final size is unknown. Throws
        /// <see cref="VirtualFileException"/> on failure.
        /// </summary>
        IVirtualFile CreateFile(string qualifier);

        /// <summary>
        /// Deletes the file. Returns false when it could not be deleted, true when it was
        /// deleted or did not exist.
        /// </summary>
        bool DeleteFile(string qualifier);
    }
}
