namespace DWLManager.DownloadManager.FileSystem {
    /// <summary>
    /// Builds, checks and chooses qualifiers (full file names) for a file system.
    /// </summary>
    public interface IQualifierManager {
        /// <summary>
        /// Returns the qualifier of <paramref name="name"/> in <paramref name="folder"/>. The name
        /// may be a whole URL, in which case its last path segment is used.
        /// </summary>
        string CreateQualifier(string folder, string name);

        /// <summary>
        /// Returns a free qualifier. For a folder a name is invented from the content type; for a
        /// file qualifier the first free numbered variant of it is returned.
        /// </summary>
        string GenerateQualifier(string folderOrQualifier, string contentType);

        /// <summary>
        /// Tells whether the qualifier is free, that is no file exists under it.
        /// </summary>
        bool IsQualifierAvailable(string qualifier);

        /// <summary>
        /// Gets whether <see cref="ChooseQualifier"/> may ask the user.
        /// </summary>
        bool IsInteractive { get; }

        /// <summary>
        /// Asks the user what to do with a qualifier that is already taken.
        /// </summary>
        /// <param name="qualifier">The taken qualifier.</param>
        /// <param name="displayName">The name of the download, for display.</param>
        /// <param name="newQualifier">The qualifier chosen, when the result is
        /// <see cref="VirtualFileChooseResult.Qualifier"/>.</param>
        VirtualFileChooseResult ChooseQualifier(string qualifier, string displayName, out string newQualifier);

        /// <summary>
        /// Returns the short form of the qualifier (the file name) for display.
        /// </summary>
        string ObtainShortQualifier(string qualifier);
    }
}
