/*
 * HTTP adapter that, when the process has credentials, first logs in by POSTing a form to POST_URI
 * and keeps the cookie string the login response sets. While no cookie is stored, DiscoveryUrl and
 * DiscoveryMethod point at that login; once one is stored they switch to a HEAD of the process
 * URL. Every request gets a fresh GUID appended to its user agent. Without a user name the
 * download is limited to one connection.
 */
using System;
using System.Net;

using DWLManager.DownloadManager.Network.Protocols.Http;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Core.Runtime;
using DWLManager.Threading;
using DWLManager.Core.Network;

namespace DWLManager.DownloadManager.Network.Adapters
{
	public sealed class RapidshareAdapter : HttpDownloadAdapter
	{
		private const string POST_URI = "https://rapidshare.com/cgi-bin/premium.cgi";

		public RapidshareAdapter()
		{
		}

		protected override AdapterResult InternalAnalyze(HttpHeaders headers, HttpDownloadResponse response)
		{
			HttpCookies cookies = headers.Cookies;

			if (cookies != null)
				CookieString = cookies.ToString();

			return AdapterResult.Default;
		}

		protected override AdapterResult InternalNegotiate(HttpDownloadRequest request)
		{
			HttpWebRequest webRequest = request.Request;
			string userAgent = webRequest.UserAgent;
			// A new GUID is made for each request, so no two requests share a user agent string.
			string hashSuffix = "; Hash={0}".InvariantFormat(Guid.NewGuid().ToString());
			
			webRequest.UserAgent = userAgent + hashSuffix;

			// Login runs only while no cookie string is stored. The else branch covers both a
			// stored cookie and the case with no credentials.
			if (HasCredentials && (this.CookieString == null))
			{
				request.Form = new HttpForm();
				request.Form.SetField("premiumlogin", "1");

				// log in
				string href = this.DownloadUrl.OriginalString;
				int lastSlashInd = href.LastIndexOf("/");
				// Example: for a URL ending in /files/123/a.zip, lastSlashInd marks the slash
				// before a.zip and idInd the start of 123, giving fileid 123 and filename a.zip.
				int idInd = href.LastIndexOf("/", lastSlashInd - 1) + 1;

				request.Form.SetField("fileid", href.Substring(idInd, lastSlashInd - idInd));
				request.Form.SetField("filename", href.Substring(lastSlashInd + 1));
				request.Form.SetField("accountid", this.Process.Properties.Credentials.UserName);
				request.Form.SetField("password", this.Process.Properties.Credentials.Password);
			}
			else
			{
				// Append the cookie.
				request.Request.Headers.Add("Cookie", this.CookieString);
			}

			return AdapterResult.Default;
		}

		public override bool RequiresRestart
		{
			get { return HasCredentials ? !Discovered : false; }
		}

		public override Uri DiscoveryUrl
		{
			get 
			{
				if (this.CookieString != null || !HasCredentials)
					return this.Process.Properties.Url; // Returns the Download URI.
				else
					return new Uri(POST_URI); // Returns the login URI. The response will be the cookie.
			}
		}

		public override string DiscoveryMethod
		{
			get { return !HasCredentials || !String.IsNullOrEmpty(this.CookieString) ? "HEAD" : "POST"; }
		}

		public override int? MaximumConnections
		{
			get 
			{
				if (Process.Properties.Credentials == null || String.IsNullOrEmpty(Process.Properties.Credentials.UserName))
					return 1;
				else
					return null; 
			}
		}

		internal string CookieString
		{
			get;
			private set;
		}
	}
}
