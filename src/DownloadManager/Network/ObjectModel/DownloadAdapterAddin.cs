/*
 * Describes an adapter add-in as a record of key, display name, match pattern, description,
 * adapter type and image, each set only by the constructor.
 */
using System;
using System.Drawing;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    public sealed class DownloadAdapterAddin
    {
        public DownloadAdapterAddin(string key, string name, string matchPattern, string description, Type type, Image image)
        {
            Key = key;
            Name = name;
            MatchPattern = matchPattern;
            Description = description;
            AdapterType = type;
            Image = image;
        }

        public string Key { get; private set; }

        /// <summary>
        /// Returns Name, so list controls and string formatting show the display name instead of
        /// the type name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public Image Image { get; private set; }

        public string MatchPattern { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public Type AdapterType { get; private set; }
    }
}
