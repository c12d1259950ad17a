/*
 * Holds the per-download process settings (error limit, retry delay, timeout, connection cap,
 * priority, start mode, target folder and tag), which the options editor shows through the Editor
 * attributes. The constructor seeds the defaults. Priority, connection cap and tag raise their own
 * change events only when the stored value differs from the new one. The download folder is
 * resolved lazily under a per-instance lock, and the connection cap is held at N2 unless
 * ActivateDlg.GetCodeFromReg() returns "REG".
 */
using System;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Workspace.ConnectionProvider.Raw;
using DWLManager.Workspace;

namespace DWLManager.DownloadManager.Configuration
{
    [Options(Category = "DownloadProcessOptions.Category", LongName = "DownloadProcessOptions.LongName", ShortName = "DownloadProcessOptions.ShortName")]
    public sealed class DownloadProcessOptions : Options
    {
        /// <summary>
        /// Guards only the lazy DownloadPath initialization; each instance has its own lock object.
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// These assignments go through the setters, so MaximumDownloadConnections already passes
        /// the registration check and stores N2 when it fails; no handlers are attached yet, so any
        /// raised event reaches nobody.
        /// </summary>
        public DownloadProcessOptions()
        {
            ErrorLimit = Configuration.ErrorLimit.Error500;
            RetryTime = Configuration.RetryTime.Sec3;
            Timeout = Core.Network.Timeout.Sec30;
            MaximumDownloadConnections = IntRange.N8;
            Priority = DownloadPriority.Normal;
        }

        public event EventHandler PriorityChanged;

        /// <summary>
        /// Internal rather than private, so other code in the assembly can raise PriorityChanged
        /// without assigning Priority.
        /// </summary>
        internal void OnPriorityChanged()
        {
            if (PriorityChanged != null)
                PriorityChanged(this, EventArgs.Empty);
        }

        public event EventHandler MaximumConnectionsChanged;

        private void OnMaximumConnectionsChanged()
        {
            if (MaximumConnectionsChanged != null)
                MaximumConnectionsChanged(this, EventArgs.Empty);
        }

        public event EventHandler TagChanged;

        private void OnTagChanged()
        {
            if (TagChanged != null)
                TagChanged(this, EventArgs.Empty);
        }

        [Editor("DownloadProcessOptions.DownloadPath", ColSpan = true, Editor = PropertyEditor.FolderPicker)]
        public string DownloadPath
        {
            get
            {
                // Double-checked: the unlocked test skips the lock once a path is set, and the
                // second test inside the lock stops two threads from both building the path.
                // Setting null or empty makes the next get recompute the default.
                if (string.IsNullOrEmpty(_downloadPath))
                    lock (syncRoot)
                        if (string.IsNullOrEmpty(_downloadPath))
                        {
                            var directory = Config.GetDefaultDirectory();
                            // EnsureExists creates a missing directory with its Downloads
                            // subdirectory; an existing directory gets it here when it lacks it.
                            Config.EnsureExists(directory);

                            // CreateSubdirectory returns the folder even when it already exists,
                            // so the stored value is the full path of the Downloads folder under
                            // the default directory.
                            _downloadPath = directory.CreateSubdirectory("Downloads").FullName;
                        }
                return _downloadPath;
            }

            set
            {
                _downloadPath = value;
            }
        }

        private string _downloadPath;

        [Editor("DownloadProcessOptions.MaximumDownloadConnections", DependentOn = "Priority", ValidationFunction = typeof(ValidationFunction))]
        public IntRange MaximumDownloadConnections
        {
            get
            {
                // Registration is re-checked on every read, so a stored N8 reads back as N2 while
                // the check fails and as N8 again once it passes.
                if (ActivateDlg.GetCodeFromReg() == "REG")
                    return _maximumDownloadConnectios;
                else
                    return IntRange.N2;
            }

            set
            {
                // The comparison uses the stored field, not the getter; when unregistered with the
                // field already at N2, setting N8 leaves N2 in place but still raises
                // MaximumConnectionsChanged.
                if (_maximumDownloadConnectios != value)
                {
                    if (ActivateDlg.GetCodeFromReg() == "REG")
                        _maximumDownloadConnectios = value;
                    else
                        _maximumDownloadConnectios = IntRange.N2;

                    OnMaximumConnectionsChanged();
                }
            }
        }

        /// <summary>
        /// Validation passes for any value exactly when the registry code is "REG"; the value
        /// itself is not inspected.
        /// </summary>
        internal sealed class ValidationFunction : IValidationFunction
        {
            #region IValidationFunction Members

            bool IValidationFunction.Validate(object value)
            {
                if (ActivateDlg.GetCodeFromReg() == "REG")
                    return true;
                else
                    return false;
            }

            #endregion
        }

        private IntRange _maximumDownloadConnectios;

        [Editor("DownloadProcessOptions.Priority")]
        public DownloadPriority Priority
        {
            get
            {
                return _priority;
            }

            set
            {
                // Reassigning the current priority is ignored and raises no PriorityChanged.
                if (_priority != value)
                {
                    _priority = value;
                    OnPriorityChanged();
                }
            }
        }

        private DownloadPriority _priority;

        [Editor("DownloadProcessOptions.Timeout")]
        public Core.Network.Timeout Timeout
        {
            get;
            set;
        }

        [Editor("DownloadProcessOptions.ErrorLimit")]
        public ErrorLimit ErrorLimit
        {
            get;
            set;
        }

        [Editor("DownloadProcessOptions.RetryTime")]
        public RetryTime RetryTime
        {
            get;
            set;
        }

        /// <summary>
        /// Not set by the constructor, so a new instance starts with false.
        /// </summary>
        [Editor("DownloadProcessOptions.ManualStart")]
        public bool ManualStart
        {
            get;
            set;
        }

        [Editor("DownloadProcessOptions.Tag", ColSpan = true, Description = "DownloadProcessOptions.TagDescription")]
        public string DownloadTag
        {
            get
            {
                return _downloadTag;
            }

            set
            {
                if (_downloadTag != value)
                {
                    _downloadTag = value;
                    OnTagChanged();
                }
            }
        }

        private string _downloadTag;
    }
}
