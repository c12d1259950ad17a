/*
 * Turns text typed or pasted into the add-download input into either a list of new downloads or a
 * set of RequiredActions flags for the caller to apply to its form. State is kept between calls:
 * LastInputLength tells a paste from typing, and LastUri tells whether the current rename value
 * was generated from the previous link. InitializeDownload fills each download from cloned global
 * options, then overlays the settings of a matching Host and any credentials carried in the URL.
 * ChangeState is needed whenever the caller changes the text itself, so the next comparison starts
 * from the right length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Linq;

using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.HostManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Core.Network;
using DWLManager.Core.Runtime;

namespace DWLManager.DownloadManager
{
    public sealed class UrlAnalyzer
    {
        private bool populateForOne;

        public UrlAnalyzer(bool populateForOne)
        {
            this.populateForOne = populateForOne;
        }

        public AnalysisResult AnalyzeInput(CurrentData data)
        {
            // A paste is inferred when the text grew by more than three characters since the last
            // analysis: 10 characters before and 40 now gives 30, so pasted; typing one character
            // gives 1, so not.
            bool pasted = data.InputValue.Length - LastInputLength > 3;

            // A typed Enter at the end asks for an empty download; LastInputLength is not updated
            // on this path.
            if (!pasted && data.InputValue.EndsWith("\r\n"))
                return new AnalysisResult { Actions = RequiredActions.AddEmptyDownload, InputValue = data.InputValue.Replace("\r\n", string.Empty) };

            LastInputLength = data.InputValue.Length;

            string[] lines = data.InputValue.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Several lines, or the constructor flag, produce one download per accepted line; a
            // single line with the flag off only refreshes the link fields.
            if (lines.Length > 1 || populateForOne)
            {
                string lastText = null;

                var downloads = new List<DownloadProperties>();

                for (int i = 0; i < lines.Length; i++)
                {
                    string text = lines[i];
                    Uri uri;
                    var accepted = Uri.TryCreate(text, UriKind.Absolute, out uri);

                    // A line that is not a URL still yields a download with a null Url unless the
                    // pasted flag is set. lastText keeps the last such line and returns it as InputValue.
                    if (!accepted && !pasted)
                    {
                        accepted = true;
                        lastText = text;
                    }

                    if (accepted)
                    {
                        var download = new DownloadProperties();
                        // uri is null when TryCreate failed, so InitializeDownload skips host and
                        // user-info handling for that entry.
                        InitializeDownload(download, null, uri);
                        downloads.Add(download);
                    }
                }

                if (downloads.Count > 0)
                {
                    var actions = RequiredActions.UpdateLinkList;

                    if (IsRenameGenerated(data))
                        actions |= RequiredActions.ClearRenameValue;

                    return new AnalysisResult { Actions = actions, Downloads = downloads, InputValue = lastText };
                }
                else return new AnalysisResult { Actions = RequiredActions.UpdateInput, InputValue = data.InputValue.Replace("\r\n", string.Empty) };
            }
            else return RefreshLinkData(data);
        }

        public void InitializeDownloads(IEnumerable<DownloadProperties> properties)
        {
            foreach (var p in properties)
                this.InitializeDownload(p, new CurrentData { HasCredentials = p.Credentials != null }, p.Url);
        }

        public void InitializeDownload(DownloadProperties properties, CurrentData data, Uri uri)
        {
            properties.Url = uri;
            // Cloning keeps per-download edits and host overrides from changing the global
            // options.
            properties.GeneralOptions = (DownloadProcessOptions)Config.Query<DownloadProcessOptions>().Clone();

            if (properties.Proxy == null)
                properties.Proxy = (ProxyOptions)Config.Query<ProxyOptions>().Clone();

            if (uri != null)
            {
                // The first host whose Slike accepts the URL host wins; later matches are ignored.
                Host host = Config.Query<HostManagerOptions>().Hosts.FirstOrDefault(h => h.Slike(uri.Host));

                if (host != null)
                {
                    if (host.Credentials != null && !string.IsNullOrEmpty(host.Credentials.UserName))
                        if (data == null || !data.HasCredentials)
                            properties.Credentials = host.Credentials;

                    ApplyOptions(properties.GeneralOptions, host.GeneralOptions);

                    foreach (var hostOptions in host.ProtocolOptions)
                    {
                        // Pairs options by exact runtime type; First throws
                        // InvalidOperationException if the download has no options of a type the
                        // host carries.
                        var downloadOptions = properties.ProtocolOptions.First(options => options.GetType() == hostOptions.GetType());
                        ApplyOptions(downloadOptions, hostOptions);
                    }
                }

                // URL credentials are applied last and override host ones: "u:p" gives user u and
                // password p, "u" alone gives an empty password, and "u:p:q" keeps only p.
                if (!string.IsNullOrEmpty(uri.UserInfo))
                {
                    string[] split = uri.UserInfo.Split(new[] { ':' });
                    properties.Credentials = new Credentials(split.Length > 0 ? split[0] : string.Empty, split.Length > 1 ? split[1] : string.Empty);
                }
            }
        }

        private void ApplyOptions(Options target, Options source)
        {
            Type type = source.GetType();

            // Copies only the properties IterateEnableValues yields, looked up on the source's
            // runtime type, so target must be an instance of that type or SetValue throws.
            foreach (string propertyName in source.IterateEnableValues())
            {
                PropertyInfo info = type.GetProperty(propertyName);
                object value = info.GetValue(source, null);
                info.SetValue(target, value, null);
            }
        }

        private AnalysisResult RefreshLinkData(CurrentData data)
        {
            RequiredActions actions = RequiredActions.None;
            NetworkCredential credential = null;
            string renameValue = null;
            Host sampleHost = null;

            Uri uri;
            if (Uri.TryCreate(data.InputValue, UriKind.Absolute, out uri))
            {
                if (!string.IsNullOrEmpty(uri.UserInfo))
                {
                    actions |= RequiredActions.SetCredentials;
                    string[] split = uri.UserInfo.Split(new[] { ':' });
                    credential = new NetworkCredential(split.Length > 0 ? split[0] : string.Empty, split.Length > 1 ? split[1] : string.Empty);
                }
                else if (!data.HasCredentials)
                {
                    // Host defaults are looked up only when the URL has no user info and the form
                    // holds no credentials.
                    Host host = Config.Query<HostManagerOptions>().Hosts.FirstOrDefault(h => h.Slike(uri.Host));

                    if (host != null)
                    {
                        actions |= RequiredActions.SetHostDefaultData;
                        sampleHost = host;

                        credential = host.Credentials;

                        if (credential != null && !string.IsNullOrEmpty(credential.UserName))
                            actions |= RequiredActions.SetCredentials;
                    }
                }

                try
                {
                    renameValue = new FileInfo(uri.LocalPath).Name;

                    if (IsRenameGenerated(data))
                        actions |= RequiredActions.SetRenameValue;
                }
                catch
                {
                    // FileInfo throws for paths it cannot represent; then no rename value is
                    // offered and a generated one is cleared.
                    if (IsRenameGenerated(data))
                        actions |= RequiredActions.ClearRenameValue;
                }

                actions |= RequiredActions.UpdateLink;
                LastUri = uri;
            }
            else
            {
                // Form credentials are cleared only when the previous link carried user info;
                // credentials entered with no such link are kept.
                if (LastUri != null && !string.IsNullOrEmpty(LastUri.UserInfo) && data.HasCredentials)
                    actions |= RequiredActions.ClearCredentials;

                if (IsRenameGenerated(data))
                    actions |= RequiredActions.ClearRenameValue;

                LastUri = null;
            }

            return new AnalysisResult { Actions = actions, RenameValue = renameValue, SampleHost = sampleHost, Credentials = credential };
        }

        /// <summary>
        /// The rename counts as generated when empty, equal to the previous link's file name
        /// ignoring case, or starting with it: after a.zip, "A.ZIP" and "a.zip (1)" count, "b.zip"
        /// does not. lastFileName is set only inside the middle test, so the last test depends on
        /// LastUri. Any exception gives false.
        /// </summary>
        private bool IsRenameGenerated(CurrentData data)
        {
            try
            {
                string lastFileName = null;

                return
                    string.IsNullOrEmpty(data.RenameValue) ||
                    LastUri != null &&
                        string.Compare(lastFileName = new FileInfo(LastUri.LocalPath).Name, data.RenameValue, true) == 0 ||
                    !string.IsNullOrEmpty(lastFileName) &&
                        data.RenameValue.StartsWith(lastFileName, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        public void ChangeState(string inputValue, Uri uri)
        {
            // Resyncs paste detection to text the caller set, so the next AnalyzeInput measures
            // growth from this length.
            LastInputLength = inputValue.Length;
            LastUri = uri;
        }

        /// <summary>
        /// Resyncs the stored input length and keeps the last address.
        /// </summary>
        public void ChangeState(string inputValue)
        {
            ChangeState(inputValue, LastUri);
        }

        public int LastInputLength { get; private set; }
        public Uri LastUri { get; private set; }
    }
}
