/*
 * Two plain data holders whose internal constructors let only this assembly create them.
 * AnalysisResult carries the outcome of analysing an input: required actions, URL, sample host,
 * credentials and a list of download properties. CurrentData carries the current input and rename
 * values and whether credentials are present.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Net;
using DWLManager.HostManager.Configuration;
using DWLManager.HostManager.Configuration.Services;

namespace DWLManager.DownloadManager
{
    public class AnalysisResult
    {
        internal AnalysisResult()
        {
        }

        public RequiredActions Actions { get; set; }

        public string InputValue { get; set; }

        public string RenameValue { get; set; }

        public Uri Url { get; set; }

        public Host SampleHost { get; set; }

        public NetworkCredential Credentials { get; set; }

        public List<DownloadProperties> Downloads { get; set; }
    }

    public class CurrentData
    {
        internal CurrentData ( )
        {
        }

        public string InputValue { get; set; }

        public string RenameValue { get; set; }

        public bool HasCredentials { get; set; }
    }
}
