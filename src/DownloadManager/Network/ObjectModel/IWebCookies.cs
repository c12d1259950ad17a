namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// The cookies a server has set.
    /// </summary>
    public interface IWebCookies
    {
        string GetCookie(string key);

        void SetCookie(string key, string value);

        int Count { get; }
    }
}
