/*
 * Prepares the configuration the tests depend on. It chooses how load errors are handled,
 * registers one batch of option groups, reads the manifest embedded in the startup assembly,
 * registers a second batch and then initializes everything.
 */
using DWLManager.Configuration;
using DWLManager.DownloadManager.Activity;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.FtpManager.Configuration;
using DWLManager.Integration;
using DWLManager.Logging.Configuration;
using DWLManager.Startup;
using DWLManager.Workspace.Configuration;
using System.Xml;

namespace DWLManager.Tests
{
    /// <summary>
    /// Registers the option groups and reads the built-in manifest in the order the program
    /// does, once per application domain. A
    /// settings file that cannot be read keeps the defaults instead of asking for a folder.
    /// </summary>
    internal static class TestEnvironment
    {
        private static bool registered;

        public static void Register()
        {
            // The lock and flag let test classes running in parallel call Register freely, while
            // the setup runs just once.
            lock (typeof(TestEnvironment))
            {
                if (registered)
                    return;
                // The flag is set before the work, so if a step throws, later calls return at once
                // and do not retry.
                registered = true;

                // This is set ahead of every registration and of Initialize, so it is in force
                // when the settings file is loaded.
                Config.OnLoadErrorAction = OnLoadErrorAction.LoadDefaultConfig;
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
                // The resource name must match the embedded name exactly, including its namespace
                // prefix.
                using (var stream = typeof(ManifestReader).Assembly.GetManifestResourceStream("DWLManager.Startup.Resources.Manifest.xml"))
                using (var reader = XmlReader.Create(stream))
                    new ManifestReader().Read(reader);
                Config.Register<FtpManagerOptions>();
                Config.Register<ExplorerHistoryOptions>();
                Config.Register<HostManagerOptions>();
                // Initialize comes last, after both batches of groups and the manifest are in
                // place.
                Config.Initialize();
            }
        }
    }
}
