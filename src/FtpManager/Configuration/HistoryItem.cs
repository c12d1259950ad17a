using System;
using DWLManager.Core.Network;

namespace DWLManager.FtpManager.Configuration
{
    /// <summary>
    /// A visited address with the credentials used for it. Two items are equal when their
    /// addresses are.
    /// </summary>
    public sealed class HistoryItem
    {
        public HistoryItem()
        {
        }

        /// <param name="userName">Empty for none; "DOMAIN\user" carries a domain.</param>
        public HistoryItem(Uri url, string userName, string password)
        {
            Url = url;
            Credentials = string.IsNullOrEmpty(userName) ? null : new Credentials(userName, password);
        }

        public Uri Url { get; set; }

        public Credentials Credentials { get; set; }

        public override bool Equals(object obj)
        {
            HistoryItem item = obj as HistoryItem;
            return item != null && Equals(item.Url, Url);
        }

        public override int GetHashCode()
        {
            return Url == null ? 0 : Url.GetHashCode();
        }

        public override string ToString()
        {
            return Url == null ? string.Empty : Url.OriginalString;
        }
    }
}
