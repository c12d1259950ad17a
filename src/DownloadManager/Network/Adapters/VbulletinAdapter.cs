using System;

using DWLManager.DownloadManager.Network.Protocols.Http;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Adapters
{
    /// <summary>
    /// Implements support for obtaining files from vBulletin forums which require a login.
    /// </summary>
    public sealed class VbulletinAdapter : HttpDownloadAdapter
    {
        /// <summary>
        /// Specifies the content type of the login form.
        /// </summary>
        private const String CONTENT_TYPE = "application/x-www-form-urlencoded";

        /// <summary>
        /// Creates an instance of the <see cref="VbulletinAdapter"/> class.
        /// </summary>
        public VbulletinAdapter()
        {
            // A new key per adapter instance, so each download's requests carry their own marker
            // in the user agent.
            this.UserAgentKey = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Analyzes the response..
        /// </summary>
        /// <param name="headers">The http headers.</param>
        /// <param name="response">The response.</param>
        protected override AdapterResult InternalAnalyze(HttpHeaders headers, HttpDownloadResponse response)
        {
            // remember the session cookies returned by the forum...
            var cookies = headers.Cookies;

            // Without cookies in the response, CookieString keeps its previous value.
            if (cookies != null)
                this.CookieString = cookies.ToString();

            return AdapterResult.Default;
        }

        /// <summary>
        /// Analyzes the request before it is sent to the server.
        /// </summary>
        /// <param name="request">The http request.</param>
        /// <returns>A value indicating the result of the analysis.</returns>
        protected override AdapterResult InternalNegotiate(HttpDownloadRequest request)
        {
            // mark the user agent so the session can be recognized...
            request.Request.UserAgent += String.Format("; AdapterHash={0}", this.UserAgentKey);

            // Without a session, the login form is posted when credentials are given.
            if (this.HasCredentials && String.IsNullOrEmpty(this.CookieString))
            {
                // no session yet, post the login form...
                request.Form = new HttpForm();
                // These are the field names of the vBulletin login form, sent as
                // application/x-www-form-urlencoded.
                request.Form.SetField("do", "login");
                request.Form.SetField("vb_login_username", Process.Properties.Credentials.UserName);
                request.Form.SetField("vb_login_password", Process.Properties.Credentials.Password);
            }
            else
            {
                // reuse the session obtained in the discovery...
                request.Request.Headers.Add("Cookie", this.CookieString);
            }

            return AdapterResult.Default;
        }

        /// <summary>
        /// Gets the url used for the discovery, which is the login page until a session exists
        /// when credentials are given.
        /// </summary>
        /// <returns>The discovery url.</returns>
        private Uri ObtainDiscoveryUri()
        {
            // Once a session exists, or without credentials, discovery goes to the file URL itself.
            if (!this.HasCredentials || !String.IsNullOrEmpty(this.CookieString))
                return Process.Properties.Url;

            var url = Process.Properties.Url.ToString();
            var login = url.Substring(0, url.LastIndexOf("/")) + "/login.php";

            return new Uri(login);
        }

        /// <summary>
        /// Gets a value indicating if the adapter requires the process to 
        /// be restarted.
        /// </summary>
        public override Boolean RequiresRestart
        {
            get
            {
                // Without credentials no login happens, so no restart is needed.
                return this.HasCredentials && !this.Discovered;
            }
        }

        /// <summary>
        /// Gets the url to be used for discovery operations.
        /// </summary>
        public override Uri DiscoveryUrl
        {
            get
            {
                return this.ObtainDiscoveryUri();
            }
        }

        /// <summary>
        /// Gets the url to be used for downloading operations.
        /// </summary>
        public override Uri DownloadUrl
        {
            get
            {
                return Process.Properties.Url;
            }
        }

        /// <summary>
        /// Gets the adapter's perfered discovery method...
        /// </summary>
        public override String DiscoveryMethod
        {
            get
            {
                // POST is used only for the login; with no credentials, or after the session is
                // set, HEAD is enough.
                return (!this.HasCredentials || !String.IsNullOrEmpty(this.CookieString)) ? "HEAD" : "POST";
            }
        }

        /// <summary>
        /// Gets the cookies of the forum session.
        /// </summary>
        internal String CookieString { get; private set; }

        /// <summary>
        /// Gets the key appended to the user agent.
        /// </summary>
        internal String UserAgentKey { get; private set; }
    }
}
