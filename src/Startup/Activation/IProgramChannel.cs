using System;

namespace DWLManager.Startup.Activation
{
    /// <summary>
    /// Defines operations for a channel between multiple instances of DWLManager
    /// </summary>
    public interface IProgramChannel : IDisposable
    {
        /// <summary>
        /// Connects to an already running instance of the program, if there is one
        /// </summary>
        /// <returns></returns>
        IActivationService DiscoverService();
        
    } // interface
} // namespace
