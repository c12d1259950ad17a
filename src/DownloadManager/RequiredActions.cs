using System;

namespace DWLManager.DownloadManager
{
    /// <summary>
    /// Indicated what actions are needed after download properties change.
    /// </summary>
    [Flags]
    public enum RequiredActions
    {
        /// <summary>
        /// No actions.
        /// </summary>
        None = 0,

        /// <summary>
        /// Clear the current download url.
        /// </summary>
        ClearInput = 2,

        /// <summary>
        /// Update the current download url.
        /// </summary>
        UpdateInput = 4,

        /// <summary>
        /// Empty a new download.
        /// </summary>
        AddEmptyDownload = 8,

        /// <summary>
        /// Update the current link.
        /// </summary>
        UpdateLink = 16,

        /// <summary>
        /// Update the current link list.
        /// </summary>
        UpdateLinkList = 32,

        /// <summary>
        /// Sets the custom credentials for the download.
        /// </summary>
        SetCredentials = 64,

        /// <summary>
        /// Clears the custom credentials for the download.
        /// </summary>
        ClearCredentials = 128,
        
        /// <summary>
        /// Sets a new custom filename.
        /// </summary>
        SetRenameValue = 256,

        /// <summary>
        /// Clears a possible custom filename.
        /// </summary>
        ClearRenameValue = 512,

        /// <summary>
        /// Sets host default data for the current host.
        /// </summary>
        SetHostDefaultData = 1024,
    }
}
