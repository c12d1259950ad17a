namespace DWLManager.FtpManager
{
    /// <summary>
    /// Shows the listing of an FTP folder as the explorer reads it.
    /// </summary>
    public interface IExplorer
    {
        void Clear();

        void StartListing(int count);

        /// <summary>
        /// A null node, for a line that is not an entry, is ignored.
        /// </summary>
        void ListNode(FileNode node);

        void ListError(string error);

        void FinishListing();
    }
}
