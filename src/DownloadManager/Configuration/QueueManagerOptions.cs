using System;
using System.IO;
using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Workspace;
using DWLManager.Configuration;

namespace DWLManager.DownloadManager.Configuration
{
    /// <summary>
    /// Provides configuration options related to the operation of the queue manager and 
    /// related processes...
    /// </summary>
    [OptionsAttribute(

        Category = "QueueManagerOptions.Category",
        LongName = "QueueManagerOptions.LongName",
        ShortName = "QueueManagerOptions.ShortName")]
    public sealed class QueueManagerOptions : Options
    {
        /// <summary>
        /// Holds the path to the queue definition file.
        /// </summary>
        private String _queueDefinitionPath;

        /// <summary>
        /// Thre maximum number of downloads running.
        /// </summary>
        private IntRange _maximumDownloads;

        /// <summary>
        /// Provides synchronization.
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// Creates an instance of the <see cref="QueueManagerOptions"/> class.
        /// </summary>
        public QueueManagerOptions()
        {
            // set defaults
            this.TrafficUsage = Configuration.TrafficUsage.Full;
            // This assignment goes through the setter, so without a "REG" code the default becomes
            // N2, not N6.
            MaximumDownloads = IntRange.N6;
            this.AutoSaveInterval = AutoSaveInterval.Minute5;
            AccelerateFileSize = FileSize.MB10;
            this.ExistingFileAction = ExistingFileAction.ShowSelectDialog;
            // By default all three certificate error kinds fail a request; clearing a flag here
            // makes IsAccepted tolerate that kind.
            FailOnCertificateErrors = CertificateErrors.RemoteCertificateChainErrors | CertificateErrors.RemoteCertificateNameMismatch | CertificateErrors.RemoteCertificateNotAvailable;
        }

        /// <summary>
        /// Gets the default path to the queue definition.
        /// </summary>
        /// <remarks>
        /// The default queue definition path returned by this method 
        /// should only be considered the path wherein new download
        /// items should be saved. If the queue definition exists the
        /// actual path to the queue definition is always the defined
        /// <see cref="QueueDefinitionPath"/>.
        /// </remarks>
        /// <returns>The default queue definition path.</returns>
        public String GetDefaultQueueDefinitionPath()
        {
            // grab the default application directory...
            var dir = Config.GetDefaultDirectory();
            
            // ensure the directory exists...
            Config.EnsureExists(dir);

            // or use the default path...
            return Path.Combine(dir.FullName, "queue.xml");
        }

        /// <summary>
        /// Gets or sets the full path to the queue definition file.
        /// </summary>
        public String QueueDefinitionPath
        {
            get
            {
                // The first check skips the lock on the common path; the second, inside the lock,
                // stops two threads from both computing the default.
                if (String.IsNullOrEmpty(_queueDefinitionPath))
                    lock (syncRoot)
                    {
                        // Null and empty are treated alike, so setting either one makes the next
                        // read return the default path again.
                        if (String.IsNullOrEmpty(_queueDefinitionPath))
                            this._queueDefinitionPath = GetDefaultQueueDefinitionPath();
                    }

                return this._queueDefinitionPath;
            }
            set
            {
                // The value is not validated or checked for existence here.
                this._queueDefinitionPath = value;
            }
        }

        /// <summary>
        /// Gets the time interval for auto saving the queue state.
        /// </summary>
        [Editor("QueueManagerOptions.AutoSaveInterval")]
        public AutoSaveInterval AutoSaveInterval { get; set; }

        /// <summary>
        /// Gets or sets the traffic usage that should be used for 
        /// queue operations.
        /// </summary>
        /// <value>The traffic usage to use when the client is downloading files.</value>
        [Editor("QueueManagerOptions.TrafficUsage")]
        public TrafficUsage TrafficUsage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the queue manager should suspend 
        /// normal operations.
        /// </summary>
        [Editor("QueueManagerOptions.SuspendQueue")]
        public Boolean SuspendQueue { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of simultaneous downloads.
        /// </summary>
        [Editor("QueueManagerOptions.MaximumDownloads", DependentOn = "TrafficUsage", ValidationFunction = typeof(ValidationFunction))]
        public IntRange MaximumDownloads
        {
            get
            {
                // Without a "REG" code the stored value is ignored and N2 is reported, so reads
                // stay capped even if the field holds more.
                return (ActivateDlg.GetCodeFromReg() == "REG") ? _maximumDownloads : IntRange.N2;
            }
            set
            {
                // The same check on write means an unregistered setting always stores N2, whatever
                // the editor passes in.
                if (ActivateDlg.GetCodeFromReg() == "REG")
                    this._maximumDownloads = value;
                else
                    this._maximumDownloads = IntRange.N2;
            }
        }

        /// <summary>
        /// Gets or sets the file size where 
        /// multiple connections should be used...
        /// </summary>
        [Editor("QueueManagerOptions.AccelerateFileSize")]
        public FileSize AccelerateFileSize { get; set; }

        /// <summary>
        /// Gets or sets the value indicating if failed items should be restarted.
        /// </summary>
        [Editor("QueueManagerOptions.AutoRestartFailed")]
        public Boolean AutoRestartFailed { get; set; }

        /// <summary>
        /// Gets or sets the existing file action.
        /// </summary>
        [Editor("QueueManagerOptions.ExistingFileAction")]
        public ExistingFileAction ExistingFileAction { get; set; }

        /// <summary>
        /// Gets or sets the condition wherein transfered data from failed downloads
        /// should be removed from disk.
        /// </summary>
        [Editor("QueueManagerOptions.RemoveFile")]
        public RemoveFileCondition RemoveFile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which certificates should be taken into account
        /// when computing the validity in secure socket operations.
        /// </summary>
        [Editor("QueueManagerOptions.FailOnCertificateErrors", ColSpan = true, Editor = PropertyEditor.FlagsEditor, Height = 50)]
        public CertificateErrors FailOnCertificateErrors { get; set; }

        /// <summary>
        /// Used by the property grid to determine if the maximum number of 
        /// simulateneous downloads can be set.
        /// </summary>
        internal sealed class ValidationFunction : IValidationFunction
        {
            Boolean IValidationFunction.Validate(Object value)
            {
                // The property grid allows editing MaximumDownloads only when the "REG" code is
                // present; otherwise the value is refused.
                return (ActivateDlg.GetCodeFromReg() == "REG") ? true : false;
            }
        }
    }
}
