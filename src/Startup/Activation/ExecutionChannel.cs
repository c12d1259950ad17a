using System;
using System.Windows.Forms;
using System.Runtime.Remoting;

namespace DWLManager.Startup.Activation
{
    /// <summary>
    /// Provides abstract implementation for instantiating channels for execution
    /// </summary>
    public abstract class ExecutionChannel : IProgramChannel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionChannel"/> class.
        /// </summary>
        protected ExecutionChannel() { }

        /// <summary>
        /// Creates a new instance of an <see cref="IProgramChannel"/> using the specified type.
        /// </summary>
        /// <typeparam name="T">The channel type to instantiate</typeparam>
        /// <returns></returns>
        public static IProgramChannel CreateChannel<T>()
            where T : IProgramChannel
        {
            // Any type other than ServiceChannel gives a client channel.
            if (typeof(T) == typeof(ServiceChannel))
                return new ServiceChannel();
            else
                return new ClientChannel();
        }

        void IDisposable.Dispose()
        {
            // The explicit implementation means Dispose can be called only through an
            // IProgramChannel or IDisposable reference.
            ReleaseChannel();
        }

        /// <summary>
        /// Implemented in inherited classes. Cleans up and releassed channel space
        /// </summary>
        protected virtual void ReleaseChannel() { }
        
        /// <summary>
        /// Connects to an existing service instance on the server
        /// </summary>
        /// <returns></returns>
        public IActivationService DiscoverService()
        {
            // This URL must match the port name in ServiceChannel (user name plus
            // VeldaRiaDownloadManager) and the well-known object name registered there. Putting the
            // user name in it gives each Windows user a separate instance.
            string url = "ipc://" + SystemInformation.UserName + "VeldaRiaDownloadManager/" + SystemInformation.UserName + "VeldaRiaDownloadManagerInstance";

            // Activator.GetObject only builds a proxy and does not connect, so the Ping below is
            // what shows whether a server exists.
            IActivationService service = (IActivationService)Activator.GetObject(typeof(IActivationService), url);
            try
            {
                // Any failure, such as no pipe or access denied, is treated as no running
                // instance.
                service.Ping();
                return service;
            }
            catch { }
            
            return null;
        }

    } // class
} // namespace
