/*
 * Tells whether an adapter call finished at once or must be awaited through a wait handle.
 */
using System.Threading;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    public sealed class AdapterResult
    {
        /// <summary>
        /// Shared synchronous result whose WaitHandle stays null, so callers check
        /// CompletedSynchroniously first.
        /// </summary>
        public static readonly AdapterResult Default = new AdapterResult();

        private AdapterResult()
        {
            CompletedSynchroniously = true;
        }

        public AdapterResult(WaitHandle waitHandle)
        {
            CompletedSynchroniously = false;
            WaitHandle = waitHandle;
        }

        public bool CompletedSynchroniously { get; private set; }
        public WaitHandle WaitHandle { get; private set; }
    }
}
