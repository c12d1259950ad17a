using System;
namespace DWLManager.FtpManager {
	/// <summary>
	/// A container class that holds a FTP listing of a file.
	/// </summary>
	public sealed class FileNode {
		public FileNode() {
			
		}
		/// <summary>
		/// Gets or sets the file name
		/// </summary>
		public string FileName {
			get; set;
		}
		
		/// <summary>
		/// Gets or sets the file extension.
		/// </summary>
		public string FileExtension {
			// Includes the leading dot, e.g. ".tar.gz" for "a.tar.gz"; empty when there is none.
			get; set;
		}
		
		/// <summary>
		/// Gets or sets the absolute Uri of the file.
		/// </summary>
		public Uri FileUri {
			get; set;
		}
		
		/// <summary>
		/// Gets or sets whether the file is a directory.
		/// </summary>
		public bool IsDirectory {
			get; set;
		}
		
		/// <summary>
		/// Gets and sets the changed Date of the file.
		/// </summary>
		public DateTime ChangeDate {
			get; set;
		}
		
		/// <summary>
		/// Gets or Sets the file's size in bytes.
		/// </summary>
		public Int64 Size {
			// Zero for Windows directories and for sizes that fail to parse.
			get; set;
		}
	}
}
