/*
 * Defines an exception with a parameterless constructor and a message constructor, both passing
 * straight to Exception.
 */
using System;

namespace DWLManager.DownloadManager.Network.Adapters
{
    public class VideoNotAvailableException : Exception
    {
        public VideoNotAvailableException() : base()
        {
        }

        public VideoNotAvailableException(string message) : base(message)
        {
        }
    }
}
