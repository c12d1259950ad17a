using System.Runtime.Remoting;

namespace DWLManager.Startup.Activation
{
    /// <summary>
    /// Provides the basic interface for communicating with a single instance
    /// </summary>
    public interface IActivationService
    {
        /// <summary>
        /// Adds the specified parameter URL.
        /// </summary>
        /// <param name="url">The parameter URL.</param>
        void AddUrl(string url);

        /// <summary>
        /// Returns the ability to ping the service
        /// </summary>
        void Ping();

        /// <summary>
        /// Activates the running instance
        /// </summary>
        void Activate();
    }
}
