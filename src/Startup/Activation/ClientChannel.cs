using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Security.Permissions;
using System.Security.Principal;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;



namespace DWLManager.Startup.Activation
{
    /// <summary>
    /// Provides the client specific operations within a channel
    /// </summary>
    public sealed class ClientChannel : ExecutionChannel
    {
        private IpcChannel channel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientChannel"/> class.
        /// </summary>
        internal ClientChannel()
            : base()
        {
            RegisterChannel();
        }


        /// <summary>
        /// Iplemented by inherited classes. Cleans up and releases channel space
        /// </summary>
        protected override void ReleaseChannel()
        {
            ChannelServices.UnregisterChannel(channel);
        }

        private void RegisterChannel()
        {
            // The _Client suffix keeps this port distinct from the service port. Two launches at
            // the same moment by the same user would clash on this name.
            string channelName = SystemInformation.UserName + "VeldaRiaDownloadManager_Client";
            IDictionary properties = new Hashtable();
            properties["portName"] = channelName;
            properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;

            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

            channel = new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            // The secure setting must match the service side for calls across the channel to
            // succeed; Mono refuses to secure an IPC channel, so there both sides go unsecured.
            ChannelServices.RegisterChannel(channel, Type.GetType("Mono.Runtime") == null);
        }
    }
}
