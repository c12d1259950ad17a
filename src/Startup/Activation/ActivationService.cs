using System;
using System.Windows.Forms;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Presentation;
using DWLManager.DownloadManager.UserInterface.Controls;
using DWLManager.DownloadManager;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Integration.Services;
using DWLManager.Startup.ExceptionHandling;


namespace DWLManager.Startup.Activation
{
    /// <summary>
    /// Provides the server methods for actually activating the form
    /// Remoting uses this to wrap the object
    /// </summary>
    public class ActivationService : MarshalByRefObject, IActivationService
    {
        /// <summary>
        /// Because this derives from MarshalByRefObject, remote callers get a proxy; the calls run
        /// in the primary process, on a remoting thread.
        /// </summary>
        public ActivationService()
        {

        }

        /// <summary>
        /// Adds a new URL to the service
        /// </summary>
        /// <param name="url"></param>
        public void AddUrl(string url)
        {
            InternalAddUrl(url);
        }

        /// <summary>
        /// Returns the ability to ping the service
        /// </summary>
        public void Ping()
        {

        }

        /// <summary>
        /// Brings the form forward, also from the tray or a hidden start
        /// </summary>
        public void Activate()
        {
            // Invoke needs a window handle; before the handle exists, the request to activate is
            // dropped.
            if (Program.Environment.MainForm != null && Program.Environment.MainForm.IsHandleCreated)
            {
                // Invoke marshals the call to the UI thread and blocks the remote caller until it
                // completes.
                Program.Environment.MainForm.Invoke(new MethodInvoker(
                    delegate
                    {
                        Program.Environment.MainForm.DisplayForm();
                    }));
            }
        }

        private void InternalAddUrl(string url)
        {
            // An empty or null URL is ignored without any message.
            if (!string.IsNullOrEmpty(url))
            {
                // This has no check on the handle, unlike Activate, so it relies on the main form
                // already having one. The call is posted, so the remote caller returns at once
                // while the add dialog is open.
                Program.Environment.MainForm.BeginInvoke(new MethodInvoker(
                    delegate
                    {
                        Uri uri;
                        // Only absolute URIs are accepted; a relative or malformed string is
                        // dropped without a message.
                        if (Uri.TryCreate(url, UriKind.Absolute, out uri))
                        {
                            DownloadProperties properties = new DownloadProperties { Url = uri };
                            var ua = new UrlAnalyzer(true);
                            ua.InitializeDownload(properties, null, uri);
                            // The page is switched first, so the cast to DownloadPage on the next
                            // line sees that page as current.
                            Program.Environment.MainForm.ChangeCurrentPage(Page.DownloadManager);
                            ((DownloadPage)Program.Environment.MainForm.CurrentPage).ConfigureDownloads(new DownloadProperties[] { properties });
                        }
                    }));
            }
        }
    }
}
