/*
 * Holds the main form and the parsed command-line properties, and runs startup in a fixed order.
 * It hooks the unhandled-error handlers and registers option types with Config. It then reads the
 * embedded manifest and, if present, a manifest.xml in the startup folder, registers three more
 * option types and calls Config.Initialize. Last, it resolves the error log path and shows,
 * initializes and possibly hides the main form. Program calls Initialize once and then passes this
 * context to Application.Run.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.FtpManager.Configuration;
using DWLManager.DownloadManager.Activity;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Integration;
using DWLManager.Logging.Configuration;
using DWLManager.Logging;
using DWLManager.Startup.ExceptionHandling;
using DWLManager.Workspace.Configuration;
using DWLManager.Workspace;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Startup.CommandLine;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Startup.Resources;
using System.Reflection;
using System.Xml;


namespace DWLManager.Startup
{
    /// <summary>
    /// Defines the main operation of the application
    /// </summary>
    public sealed class ApplicationEnvironment : ApplicationContext
    {
        /// <summary>
        /// Resource name of the manifest embedded in this assembly; it is read first, and
        /// MANIFEST_FILE in the startup folder is read after it when it exists.
        /// </summary>
        private const string MANIFEST_RESOURCE = "DWLManager.Startup.Resources.Manifest.xml";
        private const string MANIFEST_FILE = "manifest.xml";

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationEnvironment"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="startupProperties">The startup properties.</param>
        public ApplicationEnvironment(Main form, CommandLineProperties startupProperties)
        {
            this.MainForm = form;
            StartupProperties = startupProperties;
        }

        /// <summary>
        /// Initializes this instance of the application
        /// </summary>
        public void Initialize()
        {
            // False when a minimized start was requested; at 781 this is combined with the saved
            // MinimizedState to decide whether the form is hidden after loading.
            bool restoreLocation = !StartupProperties.Minimize;

            // Errors no code caught are logged and shown.
            Application.ThreadException += (o, e) => ProcessError(e.Exception);
            // ExceptionObject need not be an Exception; the as-cast then yields null, which
            // ProcessError skips.
            AppDomain.CurrentDomain.UnhandledException += (o, e) => ProcessError(e.ExceptionObject as Exception);

            ApplicationRegistry.SetStartupPath();
            // Each type is registered before Config.Initialize at 751; these ten come before the
            // manifests are read and the last three after them.
            Config.Register<WorkspaceOptions>();
            Config.Register<RecoveryOptions>();
            Config.Register<LogOptions>();
            Config.Register<IntegrationOptions>();
            Config.Register<DownloadManagerDisplayOptions>();
            Config.Register<NotificationOptions>();
            Config.Register<ActiveDownloadsOptions>();
            Config.Register<QueueManagerOptions>();
            Config.Register<DownloadProcessOptions>();
            Config.Register<ProxyOptions>();

            // Read the internal manifest
            ProcessManifest(typeof(ApplicationEnvironment).Assembly.GetManifestResourceStream(MANIFEST_RESOURCE));

            // Read the external manifest (if it exists)
            FileInfo manifestInfo = new FileInfo(Path.Combine(Application.StartupPath, MANIFEST_FILE));
            // A missing external manifest is skipped without error; only the embedded one is then
            // processed.
            if (manifestInfo.Exists)
            {
                using (Stream stream = File.OpenRead(manifestInfo.FullName))
                {
                    ProcessManifest(stream);
                }
            }

            Config.Register<FtpManagerOptions>();
            Config.Register<ExplorerHistoryOptions>();
            Config.Register<HostManagerOptions>();

            Config.Initialize();

            #region Error Report Path
            // A value containing a backslash is used as a path once quotes are trimmed, while a
            // bare name is placed in Config.ConfigPath. For example, "errors.txt" becomes
            // ConfigPath\errors.txt. If FileInfo rejects the path with one of the listed exception
            // types, errorLog stays null and ErrorLog.txt in ConfigPath is used; any other
            // exception propagates.
            if (!string.IsNullOrEmpty(StartupProperties.ErrorLog))
            {
                FileInfo errorLog = null;
                try
                {
                    if (StartupProperties.ErrorLog.IndexOf(@"\") != -1)
                        errorLog = new FileInfo(StartupProperties.ErrorLog.Trim('"'));
                    else
                        errorLog = new FileInfo(Path.Combine(Config.ConfigPath, StartupProperties.ErrorLog.Trim('"')));
                }
                catch (Exception ex)
                {
                    if (!(ex is UnauthorizedAccessException
                                    || ex is System.Security.SecurityException
                                    || ex is ArgumentException
                                    || ex is PathTooLongException
                                    || ex is NotSupportedException))
                        throw;
                }

                if (errorLog == null)
                    errorLog = new FileInfo(Path.Combine(Config.ConfigPath, "ErrorLog.txt"));

                ExceptionManager.ErrorLogPath = errorLog;
            }
            #endregion

            // The form is made fully transparent before Show, so it can be created, initialized
            // and loaded without appearing, then hidden at 789.
            bool hideForm = !restoreLocation && ((Config.Query<WorkspaceOptions>().MinimizedState != MinimizedState.HideIcon));
            if (hideForm)
                MainForm.Opacity = 0;

            MainForm.Show();
            MainForm.Initialize();
            MainForm.LoadPage(Page.DownloadManager);
            
            if (hideForm) MainForm.Hide();
        }

        private void ProcessManifest(Stream stream)
        {
            using (XmlReader reader = XmlReader.Create(stream))
            {
                ManifestReader manifestReader = new ManifestReader();
                manifestReader.Read(reader);
            }
        }

        /// <summary>
        /// Null is ignored, so a non-Exception ExceptionObject is not passed to ExceptionManager.
        /// </summary>
        private bool ProcessError(Exception ex)
        {
            if (ex != null)
                ExceptionManager.Process(ex, null);
            return false;
        }

        #region Declarations

        /// <summary>
        /// Gets the main form.
        /// </summary>
        public Main MainForm { get; private set; }

        /// <summary>
        /// Gets the startup properties.
        /// </summary>
        /// <value>The startup properties.</value>
        public CommandLineProperties StartupProperties
        {
            get;
            private set;
        }

        #endregion
    }
}
