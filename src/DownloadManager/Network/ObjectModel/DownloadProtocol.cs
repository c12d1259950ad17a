using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Provides a concrete implementation of Adapter used by DWLManager.
    /// </summary>
    public sealed class DownloadProtocol
    {
        public DownloadProtocol(string key, string name, IDownloadProvider provider, Options options)
        {
            Key = key;
            Name = name;
            Provider = provider;
            Options = options;
        }

        /// <summary>
        /// Identity is the Key alone. Equals and GetHashCode must stay consistent on it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DownloadProtocol)
                return ((DownloadProtocol)obj).Key == Key;

            return false;
        }

        public override string ToString()
        {
            return Name;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        /// <summary>
        /// Gets the key uniquely identifying this instance.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the name of the adapter.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the description of the adapter.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the object implementing <see cref="IDownloadProvider"/>.
        /// </summary>
        public IDownloadProvider Provider { get; private set; }

        /// <summary>
        /// Template options, cloned for each download in DownloadProperties.
        /// </summary>
        public Options Options { get; private set; }
    }
}
