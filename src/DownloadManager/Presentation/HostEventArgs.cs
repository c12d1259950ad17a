namespace DWLManager.DownloadManager.Presentation
{
    using System;
    using DWLManager.HostManager.Configuration;

    /// <summary>
    /// Represents event that are used to pass found host.
    /// </summary>
    public sealed class HostEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HostEventArgs"/> class.
        /// </summary>
        /// <param name="host">The host that is found and currently in use.</param>
        public HostEventArgs(Host host)
        {
            // The host is stored as given. GeneralPropertiesControl raises this event with the
            // analyzer's SampleHost.
            this.Host = host;
        }

        /// <summary>
        /// Gets the host that is used.
        /// </summary>
        /// <value>The host.</value>
        public Host Host { get; private set; }
    }
}
