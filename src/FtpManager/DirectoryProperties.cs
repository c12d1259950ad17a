using System;
using DWLManager.Core.Network;
namespace DWLManager.FtpManager {
	/// <summary>
	/// A container class that holds a FTP Directory's properties.
	/// </summary>
	public sealed class DirectoryProperties {
		/// <summary>
		/// Plain holder; FtpExplorer replaces the whole object when moving to a parent.
		/// </summary>
		public DirectoryProperties() {
			
		}
		
		#region Properties
		/// <summary>
		/// Gets or sets the directory's Uri.
		/// </summary>
		public Uri Uri {
			get; set;
		}
		
		/// <summary>
		/// Gets or sets the directory's credentials.
		/// </summary>
		public Credentials Credentials {
			// Null leaves the request's credentials unset.
			get; set;
		}
		#endregion	
	}
}
