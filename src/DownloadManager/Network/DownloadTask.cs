using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network
{
    public abstract class DownloadTask : Parallel, IDownloadTask
    {
        /// <summary>
        /// process must not be null. State and Properties are taken once here from
        /// process.Properties.
        /// </summary>
        protected DownloadTask(IDownloadProcess process)
        {
            Process = process;
            State = process.Properties.State;
            this.Properties = process.Properties;
        }

        public IDownloadProcess Process { get; private set; }

        protected DownloadState State { get; private set; }

        protected DownloadProperties Properties { get; private set; }
    }
}
