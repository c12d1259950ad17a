using System;
using System.IO;

namespace DWLManager.DownloadManager.FileSystem.Disk {
    /// <summary>
    /// The file system of the local disk; qualifiers are full file paths.
    /// </summary>
    public sealed class DiskFileSystem : IVirtualFileSystem {
        public DiskFileSystem() {
            this.QualifierManager = new DiskQualifierManager();
        }

        public IQualifierManager QualifierManager { get; private set; }

        /// <summary>
        /// Opens the existing file for resuming. Returns null when the file does not exist;
        /// other failures throw <see cref="VirtualFileException"/>, so a file that is only locked
        /// is not replaced by a new empty one.
        /// </summary>
        public IVirtualFile OpenFile(string qualifier) {
            FileInfo file = new FileInfo(qualifier);
            if (!file.Exists)
                return null;

            try {
                return new RealFile(file, file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.Read), this);
            } catch (FileNotFoundException) {
                return null;
            } catch (IOException ex) {
                throw new VirtualFileException(ex.Message, ex);
            } catch (UnauthorizedAccessException ex) {
                throw new VirtualFileException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Creates (or truncates) the file and sets its length, so segments can write at any
        /// offset.
        /// </summary>
        public IVirtualFile CreateFile(string qualifier, long length) {
            FileInfo file = new FileInfo(qualifier);
            FileStream stream = Create(file);
            try {
                stream.SetLength(length);
            } catch (IOException ex) {
                stream.Dispose();
                throw new VirtualFileException(ex.Message, ex);
            }
            return new RealFile(file, stream, this);
        }

        /// <summary>
        /// Creates (or truncates) a file whose size is not known in advance.
        /// </summary>
        public IVirtualFile CreateFile(string qualifier) {
            FileInfo file = new FileInfo(qualifier);
            return new RealFile(file, Create(file), this);
        }

        /// <summary>
        /// Deletes the file. A file that does not exist counts as deleted.
        /// </summary>
        public bool DeleteFile(string qualifier) {
            if (!File.Exists(qualifier))
                return true;

            try {
                File.Delete(qualifier);
                return true;
            } catch (IOException) {
                return false;
            } catch (UnauthorizedAccessException) {
                return false;
            }
        }

        private static FileStream Create(FileInfo file) {
            try {
                return file.Open(FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            } catch (IOException ex) {
                throw new VirtualFileException(ex.Message, ex);
            } catch (UnauthorizedAccessException ex) {
                throw new VirtualFileException(ex.Message, ex);
            }
        }
    }
}
