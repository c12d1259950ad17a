/*
 * Event data for a connection error. The exception and the critical flag are fixed when the
 * arguments are built, while a handler may set Terminate to answer back.
 */
using System;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    public sealed class ConnectionErrorEventArgs : EventArgs
    {
        internal ConnectionErrorEventArgs(Exception exception, bool critical)
        {
            Exception = exception;
            Critical = critical;
        }


        public bool Critical { get; private set; }

        public bool Terminate { get; set; }
        
        public Exception Exception { get; private set; }
    }
}
