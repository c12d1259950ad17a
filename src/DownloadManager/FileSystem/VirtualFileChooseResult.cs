namespace DWLManager.DownloadManager.FileSystem {
    /// <summary>
    /// The outcome of asking the user about a qualifier that is already taken.
    /// </summary>
    public enum VirtualFileChooseResult {
        /// <summary>
        /// Nothing was chosen; the download should not go on.
        /// </summary>
        Failed,

        /// <summary>
        /// The existing file is to be overwritten.
        /// </summary>
        Overwrite,

        /// <summary>
        /// Another qualifier was chosen.
        /// </summary>
        Qualifier
    }
}
