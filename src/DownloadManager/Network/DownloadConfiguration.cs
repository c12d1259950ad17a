/*
 * Base for download tasks that set up a web request. Configure decides resume mode and relaxes
 * header parsing, and ConfigureProxy picks the proxy from the download properties and logs which
 * kind was used. Subclasses supply authorization, negotiation and per-segment preparation.
 */
using System.Net;
using System.Reflection;
using System.Net.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Logging;

namespace DWLManager.DownloadManager.Network
{
    public abstract class DownloadConfiguration : DownloadTask, IDownloadConfiguration
    {
        protected DownloadConfiguration(IDownloadProcess process) : base(process)
        { }

        public virtual void Configure(IDownloadRequest request)
        {
            // Resume applies only when segments exist and some bytes were already read; a state
            // with segments but zero bytes read starts over.
            State.ResumeMode = State.Segments.Count > 0 && State.BytesRead > 0;
            SetUseUnsafeHeaderParsing(true);
        }

        public abstract void Authorize(IDownloadRequest request);

        public abstract void Negotiate(IDownloadRequest request);

        public abstract void PrepareForDownload(IDownloadRequest request, Segment segment);

        protected void ConfigureProxy(WebRequest request)
        {
            // The system proxy label is the fallback, kept for any proxy type other than None,
            // Custom and Default.
            string proxyType = Startup.Resources.StringTable.GetString("Downloads.ProxySystem");

            if (Properties.Proxy.Type == ProxyType.None)
            {
                // A null proxy sends the request straight to the server.
                request.Proxy = null;
                proxyType     = Startup.Resources.StringTable.GetString("Downloads.ProxyNone");
            }
            else if (Properties.Proxy.Type == ProxyType.Custom)
            {
                // A port of 0 counts as unset and becomes 80, so a custom proxy with no port set
                // is reached on port 80.
                request.Proxy = new WebProxy(Properties.Proxy.ProxyAddress, Properties.Proxy.ProxyPort == 0 ? 80 : Properties.Proxy.ProxyPort);
                if (Properties.Proxy.Credentials != null)
                {
                    request.Proxy.Credentials = Properties.Proxy.Credentials;
                }

                proxyType = Startup.Resources.StringTable.GetString("Downloads.ProxyCustom", Properties.Proxy.ProxyAddress);
            }
            else if (Properties.Proxy.Type == ProxyType.Default)
            {
                request.Proxy = WebRequest.DefaultWebProxy;
                proxyType     = Startup.Resources.StringTable.GetString("Downloads.ProxyDefault");
            }
            else
            {
                request.Proxy = WebRequest.GetSystemWebProxy();
            }

            // Each call writes one log entry naming the proxy kind chosen above.
            Process.Log.AddEntry(LogEntryType.Information, Startup.Resources.StringTable.GetString("Downloads.ProxyUsedBanner", proxyType));
        }

        /// <summary>
        /// Sets the non-public useUnsafeHeaderParsing field on the object returned by the static
        /// internal SettingsSectionInternal.Section. That object is shared, so the setting applies
        /// across the process. Where the field does not exist, as on Mono, nothing is set.
        /// </summary>
        private void SetUseUnsafeHeaderParsing(bool val)
        {
            Assembly assembly = Assembly.GetAssembly(typeof(SettingsSection));
            System.Type type = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
            object section = type.InvokeMember("Section", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });
            var fieldInfo = type.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
            fieldInfo?.SetValue(section, val);
        }
    }
}
