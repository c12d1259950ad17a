using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DWLManager.Core.Network;
using DWLManager.Startup.Resources;

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// Shows the progress of one running download in the active downloads window.
    /// </summary>
    /// <remarks>
    /// The setters are called from download worker threads. They only store the value and ask
    /// the control's thread for one repaint of the labels; nothing happens while the control has
    /// no handle or is disposed, and the stored values are shown once the handle exists.
    /// </remarks>
    public sealed class DownloadUserControl : UserControl
    {
        #region Fields

        private int _progress;
        private DataSize _downloadSize;
        private DataSize _downloaded;
        private DataSize _speed;
        private int _connections;
        private TimeSpan _timeRemaining;
        private string _downloadName;

        /// <summary>
        /// 1 while a repaint is queued on the control's thread, so a burst of setters queues one.
        /// </summary>
        private int _updatePending;

        private Label nameLabel;
        private ProgressBar progressBar;
        private Label sizeLabel;
        private Label speedLabel;
        private Label connectionsLabel;
        private Label timeLabel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DownloadUserControl class.
        /// </summary>
        public DownloadUserControl()
        {
            InitializeComponent();
            _downloadName = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the percentage done, 0 to 100.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set { _progress = value; RequestUpdate(); }
        }

        /// <summary>
        /// Gets or sets the size of the file; Int64.MaxValue bytes when it is not known.
        /// </summary>
        public DataSize DownloadSize
        {
            get { return _downloadSize; }
            set { _downloadSize = value; RequestUpdate(); }
        }

        /// <summary>
        /// Gets or sets the amount read so far.
        /// </summary>
        public DataSize Downloaded
        {
            get { return _downloaded; }
            set { _downloaded = value; RequestUpdate(); }
        }

        /// <summary>
        /// Gets or sets the speed, in bytes per second.
        /// </summary>
        public DataSize Speed
        {
            get { return _speed; }
            set { _speed = value; RequestUpdate(); }
        }

        /// <summary>
        /// Gets or sets the number of open connections.
        /// </summary>
        public int Connections
        {
            get { return _connections; }
            set { _connections = value; RequestUpdate(); }
        }

        /// <summary>
        /// Gets or sets the time left; TimeSpan.MaxValue or a negative span when it is not known.
        /// </summary>
        public TimeSpan TimeRemaining
        {
            get { return _timeRemaining; }
            set { _timeRemaining = value; RequestUpdate(); }
        }

        /// <summary>
        /// Gets or sets the name shown for the download.
        /// </summary>
        public string DownloadName
        {
            get { return _downloadName; }
            set { _downloadName = value ?? string.Empty; RequestUpdate(); }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Shows the values stored before the handle existed.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _updatePending = 0;
            UpdateLabels();
        }

        private void RequestUpdate()
        {
            if (IsDisposed || !IsHandleCreated)
                return;

            if (!InvokeRequired)
            {
                UpdateLabels();
                return;
            }

            if (Interlocked.Exchange(ref _updatePending, 1) == 1)
                return;

            try
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    _updatePending = 0;
                    UpdateLabels();
                }));
            }
            catch (InvalidOperationException)
            {
                // The handle went away between the check and the call.
                _updatePending = 0;
            }
        }

        private void UpdateLabels()
        {
            if (IsDisposed)
                return;

            nameLabel.Text = _downloadName;
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, _progress));
            sizeLabel.Text = StringTable.GetString("ActiveDownloads.Downloaded", _downloaded.ToString(),
                _downloadSize.Bytes == Int64.MaxValue ? StringTable.GetString("DownloadPage.Unknown") : _downloadSize.ToString(), _progress);
            speedLabel.Text = StringTable.GetString("ActiveDownloads.Speed", _speed.ToString(SizeFormat.Speed));
            connectionsLabel.Text = StringTable.GetString("ActiveDownloads.Connections", _connections);
            timeLabel.Text = StringTable.GetString("ActiveDownloads.TimeLeft", DownloadPage.FormatTimeLeft(_timeRemaining));
        }

        #endregion

        #region Component code

        private void InitializeComponent()
        {
            this.nameLabel = new Label();
            this.progressBar = new ProgressBar();
            this.sizeLabel = new Label();
            this.speedLabel = new Label();
            this.connectionsLabel = new Label();
            this.timeLabel = new Label();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.nameLabel.AutoEllipsis = true;
            this.nameLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.nameLabel.Location = new Point(4, 4);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(292, 16);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(4, 22);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(292, 14);
            // 
            // sizeLabel
            // 
            this.sizeLabel.AutoEllipsis = true;
            this.sizeLabel.Location = new Point(4, 40);
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.Size = new Size(170, 16);
            // 
            // speedLabel
            // 
            this.speedLabel.AutoEllipsis = true;
            this.speedLabel.Location = new Point(176, 40);
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new Size(120, 16);
            // 
            // connectionsLabel
            // 
            this.connectionsLabel.AutoEllipsis = true;
            this.connectionsLabel.Location = new Point(4, 58);
            this.connectionsLabel.Name = "connectionsLabel";
            this.connectionsLabel.Size = new Size(170, 16);
            // 
            // timeLabel
            // 
            this.timeLabel.AutoEllipsis = true;
            this.timeLabel.Location = new Point(176, 58);
            this.timeLabel.Name = "timeLabel";
            this.timeLabel.Size = new Size(120, 16);
            // 
            // DownloadUserControl
            // 
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.speedLabel);
            this.Controls.Add(this.connectionsLabel);
            this.Controls.Add(this.timeLabel);
            this.Name = "DownloadUserControl";
            this.Size = new Size(300, 78);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
