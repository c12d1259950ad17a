/*
 * Defines an exception built from a message plus the inner exception that caused it.
 */
using System;

namespace DWLManager.DownloadManager.Network.Adapters
{
    public class YoutubeParseException : Exception
    {
        public YoutubeParseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
