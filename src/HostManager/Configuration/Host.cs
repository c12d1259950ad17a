/*
 * Describes per-host overrides: a name and description, credentials, and nested download, proxy
 * and protocol options, which UrlAnalyzer copies onto downloads whose URL host this Host matches.
 * The constructor starts from fresh DownloadProcessOptions defaults, a clone of the global proxy,
 * and one cloned options object per protocol from DownloadProtocolManager, so protocol entries can
 * later be paired with a download's by runtime type.
 */
using System.Collections.Generic;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.HostManager.Configuration
{
    [Options]
    public sealed class Host : Options, IStringComparable
    {
        public Host()
        {
            ProtocolOptions = new List<Options>();

            GeneralOptions = new DownloadProcessOptions();
            Proxy = (ProxyOptions)Config.Query<ProxyOptions>().Clone();

            foreach (DownloadProtocol protocol in DownloadProtocolManager.EnumerateDownloadTypes())
                ProtocolOptions.Add(protocol.Options.Clone());
        }

        [Editor("Host.HostName", ColSpan = true, Description = "Host.HostNameDescription")]
        public string HostName
        {
            get;
            set;
        }

        [Editor("Host.Description", Editor = PropertyEditor.MultilineTextBox, ColSpan = true, Height = 80)]
        public string Description
        {
            get;
            set;
        }

        [Editor(SkipLabel = true, ColSpan = true, Height = 100)]
        public Credentials Credentials
        {
            get;
            set;
        }

        [SaveRule(Rule = SaveRule.NestedOptions, OnlyEnabled = true)]
        public DownloadProcessOptions GeneralOptions
        {
            get;
            set;
        }

        [SaveRule(Rule = SaveRule.NestedOptions, OnlyEnabled = true)]
        public ProxyOptions Proxy
        {
            get;
            set;
        }

        /// <summary>
        /// The private setter means only this class assigns the list, which the constructor fills
        /// once.
        /// </summary>
        [SaveRule(Rule = SaveRule.Collection, OnlyEnabled = true)]
        public List<Options> ProtocolOptions
        {
            get;
            private set;
        }

        /// <summary>
        /// Exposes HostName as the IStringComparable value and is marked to be ignored when saving.
        /// </summary>
        [SaveRule(Ignore = true)]
        string IStringComparable.StringValue
        {
            get
            {
                return HostName;
            }
        }
    }
}
