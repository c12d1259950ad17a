using System;
using DWLManager.Configuration;

using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Core.Runtime;

namespace DWLManager.DownloadManager
{
    /// <summary>
    /// Represents a connection lease...
    /// </summary>
    public sealed class ConnectionLease
    {
        /// <summary>
        /// Creates an instance of the <see cref="ConnectionLease"/> class.
        /// </summary>
        /// <param name="limit">Maximum number of connections for multiple connections downloads.</param>
        /// <param name="ticket">Number of connections available for the multiple connections downloads.</param>
        /// <param name="priority">Defines the priority of the download with ticket.</param>
        public ConnectionLease(Int32 limit, Int32 ticket, Int32 priority)
        {
            // Ticket is the only value that changes later; ShareLease adjusts it as it drops and
            // adds connections.
            this.Limit = limit;
            this.Ticket = ticket;
            this.Priority = priority;
        }

        /// <summary>
        /// Gets the maximum connections allowed in dynamic download processes...
        /// </summary>
        public Int32 Limit { get; private set; }

        /// <summary>
        /// Gets or sets the number of available connections to be used 
        /// between the downloads who are running, share multiple connections...
        /// </summary>
        public Int32 Ticket { get; set; }

        /// <summary>
        /// Gets the priority holding the ticket...
        /// </summary>
        public Int32 Priority { get; private set; }
    }
}
