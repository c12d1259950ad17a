/*
 * FTP connection settings for the options editor. New instances use passive mode with keep-alive,
 * FEAT-based discovery and the default connection mode, and EnableSsl stays false until set.
 */
using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
	[Options(Category = "FtpOptions.Category", LongName = "FtpOptions.LongName", ShortName = "FtpOptions.ShortName")]
	public sealed class FtpOptions : Options
	{
		public FtpOptions()
		{
			// The chained assignment sets both flags to true.
			KeepAlive = UsePassiveMode = true;

            DiscoveryMethod = FtpDiscovery.Feat;
            ForceConnectionsMode = FtpForceConnectionsMode.Default;
		}

		[Editor("FtpOptions.UsePassiveMode")]
		public bool UsePassiveMode { get; set; }

		[Editor("FtpOptions.KeepAlive")]
		public bool KeepAlive { get; set; }

		[Editor("FtpOptions.EnableSsl")]
		public bool EnableSsl { get; set; }

        [Editor("FtpOptions.DiscoveryMethod")]
        public FtpDiscovery DiscoveryMethod { get; set; }

        [Editor("FtpOptions.ForceConnectionsMode")]
        public FtpForceConnectionsMode ForceConnectionsMode { get; set; }
	}
}
