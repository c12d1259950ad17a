/*
 * Tracks the progress of one download: its content length, status and error count, the segments
 * with their bytes read, and the open virtual file. Close releases the file and resets the error
 * count; with nonRecovery it also drops the resume data, and with removeFile it deletes the file
 * from its file system. Close and Dispose lock on the instance, and the finalizer runs Close if it
 * was never called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager.FileSystem;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    public sealed class DownloadState : IDisposable
    {
        public DownloadState()
        {
            Segments = new List<Segment>();
        }

        /// <summary>
        /// Runs only if Close never reached GC.SuppressFinalize.
        /// </summary>
        ~DownloadState()
        {
            Close();
        }

        internal long BytesRead
        {
            // Sums the Read count of every segment; segments that read 100 and 250 bytes give 350,
            // and an empty list gives 0.
            get { return Segments.Sum(s => s.Read); }
        }

        #region Public properties
        public long ContentLength { get; set; }

        public DownloadStatus PreviousStatus { get; set; }

        public int ErrorCount { get; set; }

        public bool ResumeMode { get; set; }

        internal DateTime StartTime { get; set; }

        private string fileLocation;

        public string FileLocation
        {
            get { return fileLocation; }
            set { fileLocation = value; }
        }

        // Written after the plain values above, which become attributes of the element.
        [SaveRule(Rule = SaveRule.Collection, ChildType = typeof (Segment))]
        public List<Segment> Segments { get; private set; }

        internal IVirtualFile File { get; set; }
        #endregion

        public void Close()
        {
            Close(false, false);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Close(bool nonRecovery, bool removeFile)
        {
            ErrorCount = 0;
            ((IDisposable)this).Dispose();

            if (nonRecovery)
            {
                ResumeMode = false;
                StartTime = new DateTime();
                Segments.Clear();
            }

            // The file was disposed above, so its handle is released before the delete.
            if (removeFile && File != null && !string.IsNullOrEmpty(File.Qualifier))
            {
                File.FileSystem.DeleteFile(File.Qualifier);
            }

            // Dropping the reference makes a later Close skip the delete.
            File = null;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void IDisposable.Dispose()
        {
            // Any exception from disposing the file is ignored, including the one thrown when File
            // is already null, so Close can run more than once.
            try
            {
                File.Dispose();
            }
            catch
            {
            }
            // After this the finalizer no longer calls Close for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
