using System;
using System.Collections.Generic;
using System.Linq;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network
{
    /// <summary>
    /// Registry of the download protocols, in the order they were registered.
    /// </summary>
    public static class DownloadProtocolManager
    {
        private static readonly List<DownloadProtocol> protocols = new List<DownloadProtocol>();

        /// <summary>
        /// Registering a protocol with a key already known replaces the earlier one.
        /// </summary>
        public static void RegisterProtocol(DownloadProtocol protocol)
        {
            lock (protocols)
            {
                protocols.Remove(protocol);
                protocols.Add(protocol);
            }
        }

        /// <summary>
        /// Gives the first protocol whose provider takes the address, or null when none does.
        /// </summary>
        public static DownloadProtocol IdentifyProtocol(Uri url)
        {
            lock (protocols)
                return protocols.FirstOrDefault(p => p.Provider.Match(url));
        }

        public static IEnumerable<DownloadProtocol> EnumerateDownloadTypes()
        {
            lock (protocols)
                return protocols.ToArray();
        }
    }
}
