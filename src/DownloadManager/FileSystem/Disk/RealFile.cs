/*
 * Wraps a disk file and its open FileStream so that downloaded data can be written at any offset.
 * Write is synchronized on the instance, and Dispose locks the same object, so a write never runs
 * while the stream is being closed. Once the file is disposed, Write does nothing.
 */
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace DWLManager.DownloadManager.FileSystem.Disk {
    public sealed class RealFile : IVirtualFile {
        internal RealFile(FileInfo file, FileStream stream, IVirtualFileSystem fs) {
            this.File = file;
            this.FileStream = stream;
            this.FileSystem = fs;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Write(byte[] buffer, int length, long offset) {
            Stream fs = this.FileStream;

            if (fs != null && fs.CanWrite) {
                // Seek and write must stay one step under the lock; a second writer seeking
                // between them would put bytes at the wrong offset.
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Write(buffer, 0, length);
            }
        }
        public void Dispose() {
            if (this.FileStream != null)
                lock (this)
                    if (this.FileStream != null) {
                        this.FileStream.Dispose();
                        this.FileStream = null;
                    }
        }

        public string Qualifier {
            get { return (File == null) ? null : File.FullName; }
        }

        public FileInfo File { get; private set; }

        public FileStream FileStream { get; private set; }

        public IVirtualFileSystem FileSystem { get; private set; }
    }
}
