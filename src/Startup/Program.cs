/*
 * Entry point that parses the command line and returns 1 after showing any parse errors. It then
 * looks for a running instance over an IPC client channel. If one answers, it passes on the URL or
 * asks that instance to activate, and returns 1. Otherwise it registers the service channel so
 * later launches can find this process, builds and initializes the environment, and runs the
 * message loop. The service channel is released when the loop ends, and 0 is returned.
 */
using System;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Conversion;
using DWLManager.DownloadManager.Downloading;
using DWLManager.DownloadManager.Linking;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Scheduling;
using DWLManager.FtpManager.Configuration;
using DWLManager.Integration;
using DWLManager.Logging.Configuration;
using DWLManager.Startup.CommandLine;
using DWLManager.Startup.Activation;
using DWLManager.Workspace.Configuration;
using DWLManager.Integration.Attributes;
using DWLManager.Workspace;


namespace DWLManager.Startup
{
    /// <summary>
    /// Defines the program entry point
    /// </summary>
    public static class Program
    {
        private const int EC_TERMIN = 1;
        private const int EC_NORMAL = 0;

        /// <summary>
        /// Defines the main entry point for the application.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        [STAThread]
        static int Main(params string[] args)
        {
            CommandLineProperties properties;
            if ((properties = ProcessCommandLine(args)) == null) return EC_TERMIN;
            
            #region Single Instance Management
            // The finally block disposes this channel on every path, including the early return at
            // 1099, before the service channel is created.
            IProgramChannel clientChannel = ExecutionChannel.CreateChannel<ClientChannel>();
            try
            {
                IActivationService service = clientChannel.DiscoverService();
                if (service != null)
                {
                    if (properties.Url != null)
                    {
                        service.AddUrl(properties.Url);
                    }
                    else
                    {
                        service.Activate();
                    }

                    // The same code, 1, is returned for parse errors and for a hand-off to the
                    // running instance.
                    return EC_TERMIN; // quit
                }
            }
            finally
            {

                if (clientChannel != null)
                    clientChannel.Dispose();
            }
            
            // Starting a new instance
            IProgramChannel serviceChannel = ExecutionChannel.CreateChannel<ServiceChannel>();

            #endregion

            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Main mainForm = new Main();
                Environment = new ApplicationEnvironment(mainForm, properties);
                Environment.Initialize();

                if (properties.Url != null)
                {
                    // Initialize has already shown the form, so it has a handle; AddUrl posts the
                    // work with BeginInvoke, so it runs once Application.Run starts pumping
                    // messages.
                    new ActivationService().AddUrl(properties.Url);
                }

                Application.Run(Environment);
            }
            finally
            {
                if (serviceChannel != null)
                    serviceChannel.Dispose();
            }

            return EC_NORMAL;
        }

        /// <summary>
        /// Gets the environment.
        /// </summary>
        public static ApplicationEnvironment Environment { get; private set; }

        /// <summary>
        /// Returns null after showing every error in one message box; Main treats null as a reason
        /// to exit.
        /// </summary>
        private static CommandLineProperties ProcessCommandLine(params string[] args)
        {
            CommandLineParser parser = new CommandLineParser();
            CommandLineProperties properties = parser.Parse<CommandLineProperties>(args);

            if (parser.Errors.Count > 0)
            {
                MessageBox.Show(
                    parser.Errors.ToString(),
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return null;
            }

            // With no switches, any value can only have reached the default property. A launch
            // carrying just a URL then starts minimized, which ApplicationEnvironment uses to hide
            // the form.
            if (!parser.FoundSwitches && !string.IsNullOrEmpty(properties.Url))
            {
                properties.Minimize = true;
            }

            return properties;
        }
    }
}
