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
    /// Provides the "Service" side of the channel
    /// </summary>
    internal sealed class ServiceChannel : ExecutionChannel
    {
        private IpcChannel channel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceChannel"/> class.
        /// </summary>
        internal ServiceChannel()
            : base()
        {
            EstablishChannel();
        }

        /// <summary>
        /// Iplemented by inherited classes. Cleans up and releases channel space
        /// </summary>
        protected override void ReleaseChannel()
        {
            ChannelServices.UnregisterChannel(channel);
        }

        private void EstablishChannel()
        {
            // The port name is the user name plus a fixed suffix and has to stay in step with the
            // URL built in ExecutionChannel.DiscoverService.
            string channelName = SystemInformation.UserName + "VeldaRiaDownloadManager";

            IDictionary properties = new Hashtable();
            properties["portName"] = channelName;
            // Only the current Windows identity may connect, so another user's launch cannot reach
            // this instance.
            properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
            // exclusiveAddressUse keeps a second process from opening the same pipe name while
            // this one holds it.
            properties["exclusiveAddressUse"] = true;

            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // Low filter level limits which types this server will deserialize from incoming
            // calls.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

            channel = new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            // A secured channel is asked for where the runtime has one; Mono refuses to secure an
            // IPC channel, so there it is registered unsecured.
            ChannelServices.RegisterChannel(channel, Type.GetType("Mono.Runtime") == null);

            // expose an object for remote calls, under the name ExecutionChannel.DiscoverService asks for
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ActivationService), SystemInformation.UserName + "VeldaRiaDownloadManagerInstance", WellKnownObjectMode.Singleton);
        }
    }
}
