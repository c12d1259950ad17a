/*
 * Base record of what a connection learned from the server, shared through IConnectionInformation.
 * Subclasses fill the values with protected setters, such as date, content type, response text and
 * location, while the plain setters stay open to any caller.
 */
using System;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network
{
    public abstract class ConnectionInformation : IConnectionInformation
    {
        protected ConnectionInformation()
        {
        }

        public string FileName { get; set; }

        public string Method { get; set; }

        public long ContentLength { get; set; }

        public DateTime FileDate { get; protected set; }

        public string ContentType { get; protected set; }

        public bool ChunkedMode { get; set; } 

        /// <summary>
        /// Only code in this assembly sets this; it stays false until something sets it.
        /// </summary>
        public bool SupportRanges { get; internal set; }

        public bool NeedRestart { get; set; }

        public string ResponseString { get; protected set; }

        public string Location { get; protected set; }
    }
}
