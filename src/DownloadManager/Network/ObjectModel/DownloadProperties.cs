/*
 * Holds everything about one download: its URL, naming, credentials, general and per-protocol
 * options, proxy settings and progress state, with SaveRule attributes telling the saver how each
 * property is written. The constructor takes private copies of the global proxy options and of
 * each registered protocol's options, so edits to one download leave the shared settings alone.
 * Setting Url to a different value, or calling Refresh, raises UrlChanged, whose handlers are
 * added and removed without locks. GetDisplayName and GetFileName work out the shown name from the
 * new name, the open file or the URL path.
 */
using System;
using System.Collections.Generic;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Converters;
using DWLManager.Core.Misc;
using DWLManager.Core.Network;
using DWLManager.Core.Serializer;
using DWLManager.DownloadManager.Configuration;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Provides a collection of download related properties.
    /// </summary>
    public sealed class DownloadProperties : Options
    {
        public DownloadProperties ( )
        {
            ProtocolOptions = new List<Options> ();
            GeneralOptions = new DownloadProcessOptions ();
            State = new DownloadState();

            // The copy detaches this download's proxy settings from the global ProxyOptions
            // instance.
            Proxy = (ProxyOptions)Config.Query<ProxyOptions> ().Clone ();

            // Adds one cloned options object per registered protocol, in the order the manager
            // lists them.
            foreach ( DownloadProtocol protocol in DownloadProtocolManager.EnumerateDownloadTypes () )
            {
                ProtocolOptions.Add ( protocol.Options.Clone () );
            }
        }

        /// <summary>
        /// Shallow copy that hides the base Clone: the lists, State, GeneralOptions, Proxy and the
        /// enabled-values list are shared with this instance, so a change to any of them shows in
        /// both.
        /// </summary>
        public DownloadProperties Clone ( )
        {
            return (DownloadProperties)MemberwiseClone ();
        }

        /// <summary>
        /// Raises UrlChanged even when the URL has not changed, then asks the general options to
        /// announce their priority.
        /// </summary>
        public void Refresh ( )
        {
            OnUrlChanged ();
            GeneralOptions.OnPriorityChanged ();
        }

        public string GetDisplayName ( )
        {
            if ( Config.Query<DownloadManagerDisplayOptions> ().ShowFileNameOnly )
                return GetFileName ();

            if ( Url != null )
                return Url.ToString ();

            return string.Empty;
        }

        public string GetFileName ( )
        {
            // Order of choice: an explicit new name, then the short name of the open file, then
            // the last segment of the URL path. Reaching the last step needs Url to be set.
            if ( !string.IsNullOrEmpty ( NewName ) )
                return NewName;

            if ( State != null && State.File != null )
                return State.File.FileSystem.QualifierManager.ObtainShortQualifier ( State.File.Qualifier );

            // For example, a LocalPath of "/a/b/file.zip" has its last "/" at index 4, leaving
            // "file.zip"; a path with no "/" is returned whole.
            string fileName = Url.LocalPath;
            int index = fileName.LastIndexOf ( "/" );
            if ( index != -1 )
                fileName = fileName.Substring ( index + 1 );

            return fileName;
        }

        private EventHandler urlChanged;

        public event EventHandler UrlChanged
        {
            // Lock-free add: if another thread changes the field between the read and the
            // CompareExchange, the loop reads the new value and combines again.
            add
            {
                EventHandler handler;
                EventHandler current = urlChanged;

                do
                {
                    handler = current;
                    current = (EventHandler)System.Threading.Interlocked.CompareExchange (
                        ref urlChanged, 
                        (EventHandler)Delegate.Combine ( handler, value ), 
                        handler );
                }
                while ( current != handler );
            }
            remove
            {
                EventHandler handler;
                EventHandler current = urlChanged;

                do
                {
                    handler = current;
                    current = (EventHandler)System.Threading.Interlocked.CompareExchange (
                        ref urlChanged,
                        (EventHandler)Delegate.Remove ( handler, value ),
                        handler );
                }
                while ( current != handler );
            }
        }

        private void OnUrlChanged ( )
        {
            // Reading the field into a local keeps the delegate from turning null between the
            // check and the call if a handler is removed on another thread.
            EventHandler h = urlChanged;
            if ( h != null )
                h ( this, EventArgs.Empty );
        }

        private Uri _url;

        public Uri Url
        {
            get { return _url; }
            set
            {
                // Uri's != compares the URIs by value, so assigning an equal URI raises no event.
                if ( _url != value )
                {
                    _url = value;
                    OnUrlChanged ();
                }
            }
        }

        [SaveRule(Ignore = true)]
        public Uri RedirectUrl
        {
            get;
            set;
        }

        public string Adapter { get; set; }

        public string NewName { get; set; }

        public Credentials Credentials { get; set; }

        public DateTime CompletedTime { get; set; }

        [SaveRule(Ignore = true)]
        public int Position { get; set; }

        [SaveRule(Rule = SaveRule.NestedOptions)]
        public DownloadProcessOptions GeneralOptions
        {
            get;
            set;
        }

        [SaveRule(Rule = SaveRule.Collection)]
        public List<Options> ProtocolOptions { get; private set; }

        [SaveRule(Rule = SaveRule.NestedOptions)]
        public DownloadState State
        {
            get; set;
        }

        [SaveRule(Rule = SaveRule.NestedOptions)]
        public ProxyOptions Proxy
        {
            get;
            set;
        }
    }
}
