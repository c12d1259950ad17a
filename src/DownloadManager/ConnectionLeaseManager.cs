using System;
using System.Collections.Generic;
using System.Linq;

using DWLManager.Startup.Resources;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Core.Runtime;

namespace DWLManager.DownloadManager
{
    /// <summary>
    /// Provides random access to data download statistics.
    /// </summary>
    public sealed class ConnectionLeaseManager
    {
        /// <summary>
        /// Provides random access to download process configurations...
        /// </summary>
        private Configuration.DownloadProcessOptions processOptions;
        
        /// <summary>
        /// Provides random access to download queue manager options...
        /// </summary>
        private Configuration.QueueManagerOptions queueOptions;

        /// <summary>
        /// Creates and initializes the <see cref="ConnectionLeaseManager"/> class.
        /// </summary>
        /// <param name="statistics">The statistics from the queue manager...</param>
        internal ConnectionLeaseManager(DownloadStatistics statistics)
        {
            // save statistics...
            this.Statistics = statistics;
            
            // grab options from the config manager...
            processOptions = Config.Query<Configuration.DownloadProcessOptions>();
            // The options are read once here; later changes reach this instance only if Config
            // returns the same object.
            queueOptions = Config.Query<Configuration.QueueManagerOptions>();
        }

        /// <summary>
        /// Executes the auto download adjustment...
        /// </summary>
        /// <param name="downloads">Current download list to adjust yourselfs.</param>
        /// <remarks>
        /// This method can be called before <see cref="ShareLease"/> to generate a list of already sorted
        /// downloads accordly with <see cref="CalculateLease"/>.
        /// </remarks>
        public void Execute(IEnumerable<IDownloadProcess> downloads)
        {
            // get maximum simultaneous connections...
            var limit = (Int32)processOptions.MaximumDownloadConnections;

            // calculate lease now...
            var lease = this.CalculateLease(downloads);

            // share out the lease...
            this.ShareLease(downloads, lease, this.Statistics.ActiveConnectionsAll > limit);
        }

        /// <summary>
        /// Shares the download lease.
        /// </summary>
        /// <param name="downloads">Download processes to be modified.</param>
        /// <param name="lease">Lease calculated for multiple connections downloads sharing execution.</param>
        /// <param name="overLimit">Value indicating if current download's were over launched.</param>
        private void ShareLease(IEnumerable<IDownloadProcess> downloads, ConnectionLease lease, Boolean overLimit)
        {
            // reverse order if we are over launched...
            var procs = overLimit ? downloads.Reverse() : downloads;

            // release all downloading connections before start to share data transfer...
            procs.ForEach(p => lease.Ticket -= (p.ActiveConnectionsCount - 1));
            // The first pass counts connections beyond one per process against the ticket, so
            // ticket goes negative when the running downloads already use more than the lease
            // allows. A process with zero active connections adds one back.
            procs.ForEach(p =>
            {
                // number of connections currently active...
                var current = p.ActiveConnectionsCount;

                // maximum connections for download file support...
                var maximum = p.MaximumConnections;

                // the process priority...
                var priority = (Int32)p.Priority;

                // A connection is dropped when the process is over the per-download limit, the
                // ticket is overdrawn, the server allows fewer connections than are open, or a
                // lower-priority process holds more than one. A successful drop returns the slot
                // and skips the add check.
                if (current > lease.Limit || lease.Ticket < 0 || maximum < current || (current > 1 && priority < lease.Priority))
                    if (p.DropConnection())
                    {
                        // The dropped connection goes back to the shared ticket.
                        lease.Ticket += 1;
                        return;
                    }

                // A process with no connections always gets one. Extra connections go only to
                // processes at the top priority, below both limits, and only while tickets remain.
                if (current == 0 || (maximum > current && priority == lease.Priority && current < lease.Limit && lease.Ticket > 0))
                    if (p.AddConnection())
                        lease.Ticket -= 1;
                
            }, p => !p.Busy);
        }

        /// <summary>
        /// Calculates the lease for the active download processes.
        /// </summary>
        /// <param name="downloads">An <see cref="IEnumerable"/> collection of active download processes.</param>
        /// <returns>A <see cref="ConnectionLease"/> object representing the available and limit connections for the given process.</returns>
        private ConnectionLease CalculateLease(IEnumerable<IDownloadProcess> downloads)
        {
            /*** CALCULATE CONNECTION LIMIT ***/

            // set maximum number of downloads...
            var downloadLimit = (Double)this.Statistics.ActiveDownloadsAll;

            // have to treat some traffic preferences...
            switch (queueOptions.TrafficUsage)
            {
                // Full and High/AboveAverage are all halved, so they currently give the same
                // limit.
                case TrafficUsage.Full:
                    downloadLimit /= 2;
                    break;
                case TrafficUsage.AboveAverage:
                case TrafficUsage.High:
                    downloadLimit /= 2;
                    break;
                case TrafficUsage.Average:
                    downloadLimit /= 4;
                    break;
                case TrafficUsage.BelowAverage:
                    downloadLimit /= 6;
                    break;
                case TrafficUsage.Low:
                    // Low and Minimum ignore the number of downloads; Minimum's 0.5 is raised to 1
                    // below.
                    downloadLimit = 1;
                    break;
                case TrafficUsage.Minimum:
                    downloadLimit = 0.5;
                    break;
            }

            // check if we have at least one download running at max speed...
            downloadLimit = (downloadLimit < 1) ? 1 : downloadLimit;

            // calculate the connection limit...
            var limit = (Int32)Math.Round((int)processOptions.MaximumDownloadConnections * downloadLimit);

            /*** CALCULATE AVAILABLE CONNECTIONS ***/

            // calculate number of connections per multiple connections downloads...
            var available = (Statistics.MultipleConnectionsDownloads != 0) ? ((limit - Statistics.SingleConnectionDownloads) / ((Double)Statistics.MultipleConnectionsDownloads)) : (Double)limit;

            // calculate number of available connections...
            var whole = (Int32)available;
            // This rounds up, e.g. 6 downloads at Full give 3; 3 × 8 max connections = 24; (24 − 2
            // single) / 4 multiple = 5.5, so 6 per download.
            var roundUp = (available % 1 > 0) ? 1 : 0;
            var connection = whole + roundUp;

            // The ticket starts as the limit minus one connection per active download; 24 − 6 = 18
            // in the example above.
            return new ConnectionLease(connection, limit - Statistics.ActiveDownloadsAll, this.Statistics.MaxPriority);
        }

        /// <summary>
        /// Gets the statistics used for calculations.
        /// </summary>
        public DownloadStatistics Statistics { get; private set; }
    }
}
