/*
 * Tracks one download's progress and mirrors it into a DataGridView row and, while the download is
 * started, into a DownloadUserControl registered with ActiveDownloadsManager. Initialize must run
 * before any step is reported: it stores the content length and start time, picks the speed
 * refresh interval, takes the DownloadProperties and writes the size cell. ReportStep then runs
 * per received chunk: it accumulates bytes, throttles refreshes, derives percentage, speed and
 * time left, and writes them to cells through ChangeCellValue. ChangeAttribute routes status,
 * priority, redraw and connection changes, and grid writes are mostly marshalled onto the main
 * form's thread through SafeInvoke.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Startup;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.Forms;

#endregion

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// Implements an indicator to show progress to end user.
    /// </summary>
    public sealed class ProgressIndicator : IProgressIndicator
    {
        #region Constants

        /// <summary>
        /// Ticks in a second.
        /// </summary>
        private const int TICK = 10000000;

        #endregion

        #region Fields

        /// <summary>
        /// Row whose named cells are written; cells are cast to specific custom cell types, so the
        /// row's columns must supply those types or the casts throw.
        /// </summary>
        private DataGridViewRow item;
        /// <summary>
        /// Created when the status becomes Started and dropped for any other status; ReportStep
        /// writes to it only while IsControlAlive holds.
        /// </summary>
        private DownloadUserControl downloadControl;
        /// <summary>
        /// Large images are looked up by DownloadStatus name; the small list is read with the keys
        /// "increase", "decrease", "nochange", "low", "normal" and "high".
        /// </summary>
        private ImageList imageList;
        private ImageList imageListSmall;
        /// <summary>
        /// A default value (year 1) means no step has been shown yet, which lets the next step
        /// bypass the 500 ms throttle.
        /// </summary>
        private DateTime lastUpdate;
        private DateTime lastSpeedUpdate;
        private DateTime lastTimeUpdate;
        /// <summary>
        /// Null until a speed is measured; while null, the next step computes speed regardless of
        /// the interval, and time left is computed from -1 seconds.
        /// </summary>
        private Int32? lastSpeed;
        /// <summary>
        /// Total downloaded bytes length at the last reported step.
        /// </summary>
        private Int64 lastTotalBytesRead;
        /// <summary>
        /// Bytes received since the last shown speed, reset to zero each time a positive speed is
        /// written.
        /// </summary>
        private Int64 aggregativeBytesRead;
        /// <summary>
        /// Assumed total used for the percentage when the real size is unknown; it starts at
        /// 2,000,000 and doubles whenever progress reaches 100%.
        /// </summary>
        private Single fakeLength;
        private DownloadProperties properties;
        /// <summary>
        /// Last count set through ChangeConnections, copied to the download control on each
        /// refreshed step.
        /// </summary>
        private Int32 currentConnections;
        /// <summary>
        /// Key of the speed icon now shown, compared so the same image is not reassigned.
        /// </summary>
        private string lastImage;

        /// <summary>
        /// Int64.MaxValue here means the size is unknown.
        /// </summary>
        private Int64 _contentLength;
        private DateTime _startTime;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only stores the image lists and row; progress state stays at defaults until Initialize
        /// runs.
        /// </summary>
        public ProgressIndicator(ImageList imageList, ImageList imageListSmall, DataGridViewRow item)
        {
            this.imageList = imageList;
            this.imageListSmall = imageListSmall;
            this.lastImage = null;
            this.item = item;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets length of the content.
        /// </summary>
        /// <value>The length of the content.</value>
        public Int64 ContentLength
        {
            get { return this._contentLength; }
        }

        /// <summary>
        /// Gets download start time.
        /// </summary>
        /// <value>The start time.</value>
        public DateTime StartTime
        {
            get { return this._startTime; }
        }
        public bool AutoRedraw { get; set; }
        public double SpeedUpdateRate { get; private set; }

        #endregion

        #region Public methods and operators

        /// <summary>
        /// To initialize progress indicator info.
        /// </summary>
        /// <param name="totalLength">Total length of downloading file.</param>
        /// <param name="startTime">Download start time.</param>
        public void Initialize(Int64 totalLength, DateTime startTime, object data)
        {
            this._contentLength = totalLength;
            this._startTime = startTime;

            this.lastSpeed = new Int32?();
            // Resetting to the default makes the next ReportStep skip the throttle.
            this.lastUpdate = new DateTime();
            this.fakeLength = 2000*1000f;

            this.aggregativeBytesRead = 0;

            var length = new DataSize(this.ContentLength);
            // Refresh interval in milliseconds by size as DataSize reports it: under 1 MB every
            // step (0), up to 10 MB every 1000, larger every 3000; for example a 5 MB file gets
            // 1000, and an unknown size (Int64.MaxValue) gets 3000.
            SpeedUpdateRate = length.MegaBytes < 1
                              ? 0
                              : length.MegaBytes <= 10 ? 1000 : 3000;

            // If data is not DownloadProperties, properties is null, and later code checks for
            // that before use.
            this.properties = data as DownloadProperties;

            ChangeCellValue("SizeBox", this._contentLength);
        }

        /// <summary>
        /// To report progress of current downloading step.
        /// </summary>
        /// <param name="totalProgress">Total progressed length.</param>
        /// <param name="currentProgress">Current step progress length.</param>
        public void ReportStep(Int64 totalProgress, Int32 currentProgress)
        {
            // Bytes are added before the throttle check, so chunks from skipped steps still count
            // toward the next speed figure.
            this.aggregativeBytesRead += currentProgress;

            if (properties != null && properties.State != null 
                && properties.State.PreviousStatus == DownloadStatus.Started)
            {
                // Throttling applies only when the previous status was Started: at most one
                // refresh per 500 ms, and skipped steps leave lastTotalBytesRead unchanged.
                if (lastUpdate.Year > 1 && (DateTime.Now - lastUpdate).TotalMilliseconds < 500)
                    return;
            }

            this.lastTotalBytesRead = totalProgress;
            bool unknownSize = this._contentLength == Int64.MaxValue;

            int progress = this.CalculateProgress(totalProgress, unknownSize);
            this.ChangeCellValue("Progress", progress);
            this.ChangeCellValue("Downloaded", totalProgress);

            var sinceLastSpeedUpdate = DateTime.Now - this.lastSpeedUpdate;
            var updateSpeedMilliseconds = sinceLastSpeedUpdate.TotalMilliseconds;

            if (updateSpeedMilliseconds >= this.SpeedUpdateRate || !this.lastSpeed.HasValue)
            {
                // Bytes per second over the elapsed interval; for example 1,500,000 bytes over
                // 1500 ms gives 1,000,000. A speed of zero or less writes nothing and keeps the
                // counters, so the bytes carry into the next attempt.
                var speed = (Int32) (this.aggregativeBytesRead/(updateSpeedMilliseconds/1000.0));
                if (speed > 0)
                {
                    this.ChangeCellValue("Speed", speed);

                    // Previous minus new speed; a difference beyond 3000 either way picks an
                    // arrow, e.g. 50,000 falling to 45,000 gives 5,000 and "decrease".
                    int speedChange = (this.lastSpeed.HasValue ? this.lastSpeed.Value : 0) - speed;
                    string speedIcon = speedChange > 3000 ? "decrease" : speedChange < -3000 ? "increase" : "nochange";

                    if (speedIcon != this.lastImage)
                    {
                        SafeInvoke(() => ((DataGridViewSpeedCell) this.item.Cells["Speed"]).SmallImage = this.imageListSmall.Images[speedIcon]);
                        this.lastImage = speedIcon;
                    }

                    this.lastSpeedUpdate = DateTime.Now;
                    this.lastSpeed = speed;
                    this.aggregativeBytesRead = 0;
                }
            }

            TimeSpan? timeLeft = null;
            var sinceLastTimeUpdate = DateTime.Now - this.lastTimeUpdate;
            var timeElapsedMilliseconds = sinceLastTimeUpdate.TotalMilliseconds;
            // Time left is refreshed at most once per second; with an unknown size it is shown as
            // TimeSpan.MaxValue.
            if (timeElapsedMilliseconds >= 1000)
            {
                timeLeft = TimeSpan.MaxValue;
                if (!unknownSize)
                {
                    // Remaining bytes over the last speed in whole seconds: 10,000,000 bytes left
                    // at 500,000 B/s gives 20, multiplied by TICK into a 20 second TimeSpan. With
                    // no speed, -1 gives a negative one-second span.
                    Int64 sec = this.lastSpeed.HasValue && this.lastSpeed.Value != 0
                        ? (this._contentLength - totalProgress)/this.lastSpeed.Value : -1;
                    timeLeft = new TimeSpan(sec*TICK);
                }

                this.ChangeCellValue("TimeLeft", timeLeft.Value);
                this.lastTimeUpdate = DateTime.Now;
            }

            // Size, progress and connections go to the control on every refreshed step; time left
            // and speed only when they have values.
            if (IsControlAlive())
            {
                downloadControl.Progress = progress;
                downloadControl.DownloadSize = new DataSize(_contentLength);
                downloadControl.Downloaded = new DataSize(totalProgress);
                downloadControl.Connections = this.currentConnections;

                if (timeLeft.HasValue)
                    downloadControl.TimeRemaining = timeLeft.Value;
                if (lastSpeed.HasValue)
                    downloadControl.Speed = new DataSize(lastSpeed.Value);

                if (properties != null)
                    downloadControl.DownloadName = properties.GetDisplayName();
            }

            // Recorded last so the 500 ms throttle measures from the end of this refresh.
            this.lastUpdate = DateTime.Now;
        }

        /// <summary>
        /// Checks whether DownloadControl is alive or not.
        /// </summary>
        private bool IsControlAlive()
        {
            // A handle must exist as well as the object being undisposed, so values are not pushed
            // into a control without a window.
            if (downloadControl != null && !downloadControl.IsDisposed
                && downloadControl.IsHandleCreated)
            {
                return true;
            }

            return false;
        }

        private void ChangeCellValue<T>(string key, T value)
        {
            DataGridViewBaseCell<T> cell = (DataGridViewBaseCell<T>)item.Cells[key];

            // Writing is skipped when the cell already holds the same value, so repeated steps
            // don't trigger a repaint. The write runs on the window's thread, which paints the grid.
            if (cell.CurrentValue != null && cell.CurrentValue.Equals(value))
                return;

            // Exceptions from the marshalled write are swallowed, leaving the cell at its previous
            // value.
            try
            {
                SafeInvoke(() => cell.Value = value);
            }
            catch (Exception)
            {
            }
        }

        public void ChangeAttribute<T>(Enum attribute, T value)
        {
            // Only ProgressAttribute is accepted. The value is boxed and unboxed, so T must match
            // the target type exactly (int for Connections) or the cast throws; other
            // ProgressAttribute values do nothing.
            if (!(attribute is ProgressAttribute))
                throw new NotSupportedException();

            switch ((ProgressAttribute)attribute)
            {
                case ProgressAttribute.Status:
                    ChangeStatus((DownloadStatus)(object)value);
                    break;

                case ProgressAttribute.Priority:
                    ChangePriority((DownloadPriority)(object)value);
                    break;

                case ProgressAttribute.DownloadDisplay:
                    SafeInvoke(() => item.DataGridView.Refresh());
                    break;

                case ProgressAttribute.Connections:
                    ChangeConnections((int)(object)value);
                    break;
            }
        }

        private void ChangeConnections(int connections)
        {
            // The count is stored on the UI thread, and a zero count greys the cell text.
            SafeInvoke(() =>
            {
                currentConnections = connections;
                ChangeCellValue("Connections", currentConnections);
                item.Cells["Connections"].Style.ForeColor 
                    = currentConnections != 0
                      ? Color.Empty : Color.Gray;
            });
        }

        private void ChangeStatus(DownloadStatus state)
        {
            // Any status other than Started unregisters and drops the control; Started creates one
            // only when none exists, so repeated Started reports do not register duplicates.
            if (state != DownloadStatus.Started)
            {
                ActiveDownloadsManager.RemoveActiveDownload(downloadControl);
                downloadControl = null;
            }
            else if (state == DownloadStatus.Started && downloadControl == null)
            {
                downloadControl = new DownloadUserControl();
                ActiveDownloadsManager.AddActiveDownload(downloadControl);
            }

            SafeInvoke(() =>
            {
                // A status without an image of that name clears the icon rather than failing.
                Image image = this.imageList.Images.ContainsKey(state.ToString())
                                  ? this.imageList.Images[state.ToString()]
                                  : null;
                ((DataGridViewIconCell<String>)this.item.Cells["Url"]).Image = image;
                this.item.Cells["Status"].Value = state.ToDisplayString();

                if (this.AutoRedraw)
                    this.item.DataGridView.Refresh();

                // On Finished, Aborted, Paused or Failed the row is settled: progress becomes 100,
                // 0, or for Paused is recomputed from the saved bytes read as if the size were
                // known.
                if (state == DownloadStatus.Finished || state == DownloadStatus.Aborted || state == DownloadStatus.Paused
                    || state == DownloadStatus.Failed)
                {
                    ChangeCellValue("Progress", state == DownloadStatus.Finished ? 100
                        : state == DownloadStatus.Aborted || state == DownloadStatus.Failed ? 0
                        : properties != null && properties.State != null ? CalculateProgress(properties.State.BytesRead, false) : 0);

                    // Clearing the speed makes the first step after a resume compute speed at
                    // once.
                    this.lastSpeed = new Int32?();
                    this.item.Cells["TimeLeft"].Value = TimeSpan.Zero;
                    ((DataGridViewSpeedCell)this.item.Cells["Speed"]).SmallImage = this.imageListSmall.Images["nochange"];
                    this.item.Cells["Connections"].Value = 0;

                    var sizeCell = (DataGridViewSimpleCell<Int64>) this.item.Cells["SizeBox"];
                    var byteCell = (DataGridViewSimpleCell<Int64>) this.item.Cells["Downloaded"];

                    // Aborted shows zero downloaded; Finished adopts the bytes actually read as
                    // the content length, so size and downloaded show the same figure; otherwise
                    // the last reported total is kept.
                    if (state == DownloadStatus.Aborted)
                        byteCell.CurrentValue = 0;

                    else if (state == DownloadStatus.Finished && properties != null
                        && properties.State != null)
                    {
                        if (properties.State.BytesRead != 0)
                            properties.State.ContentLength = properties.State.BytesRead;
                        
                        byteCell.CurrentValue = sizeCell.CurrentValue 
                            = properties.State.ContentLength;
                    }

                    else if (lastTotalBytesRead != 0)
                        byteCell.CurrentValue = lastTotalBytesRead;
                    // A size cell still showing its WarningValue is reset to 0.
                    if (sizeCell.CurrentValue == sizeCell.WarningValue)
                        sizeCell.CurrentValue = 0;
                    
                }
                else if (state == DownloadStatus.Started)
                {
                    // Starting zeroes speed and connections and restarts the speed interval from
                    // now.
                    this.item.Cells["Speed"].Value = 0;
                    this.item.Cells["Connections"].Value = 0;
                    this.lastSpeedUpdate = DateTime.Now;
                }
            });
        }

        /// <summary>
        /// To fill initial default value for cells of datagridview row.
        /// </summary>
        private void FillDefault()
        {
            // Index -1 means the row is not in a grid, so defaults are written only to an attached
            // row.
            if (item.Index != -1)
            {
                SetDefaultValue("Speed", 0);
                SetDefaultValue("SizeBox", 0);
                SetDefaultValue("Downloaded", 0);
                SetDefaultValue("Connections", 0);
                SetDefaultValue("TimeLeft", TimeSpan.Zero);
                ((DataGridViewSpeedCell)item.Cells["Speed"]).SmallImage = this.imageListSmall.Images["nochange"];
            }
        }

        /// <summary>
        /// To set default value to dataGrid cell.
        /// </summary>
        /// <param name="cellKey">Key for cell.</param>
        /// <param name="value">Default value.</param>
        private void SetDefaultValue(String cellKey, Object value)
        {
            // Overwrites only a null value, an empty string or a boxed Int32 zero; other zero
            // types such as Int64 or TimeSpan count as filled.
            if (item.Cells[cellKey].Value == null
                || (item.Cells[cellKey].Value is String && String.IsNullOrEmpty(item.Cells[cellKey].Value as String))
                || ((item.Cells[cellKey].Value is Int32) && ((Int32)item.Cells[cellKey].Value == 0)))
            {
                item.Cells[cellKey].Value = value;
            }
        }

        /// <summary>
        /// To change download priority.
        /// </summary>
        /// <param name="priority">New priority of download.</param>
        public void ChangePriority(DownloadPriority priority)
        {
            SafeInvoke(() =>
            {
                var iconCell = ((DataGridViewIconCell<String>)this.item.Cells["Url"]);
                // Priorities other than these three leave the icon unchanged, though the grid is
                // still refreshed.
                switch (priority)
                {
                    case DownloadPriority.Low:
                        iconCell.SmallImage = this.imageListSmall.Images["low"];
                        break;
                    
                    case DownloadPriority.Normal:
                        iconCell.SmallImage = this.imageListSmall.Images["normal"];
                        break;
                    
                    case DownloadPriority.High:
                        iconCell.SmallImage = this.imageListSmall.Images["high"];
                        break;
                }

                this.item.DataGridView.Refresh();
            });
        }

        #endregion

        #region Methods

        private string CalculateLength(Single value)
        {
            // The unknown-size sentinel yields null instead of a formatted size.
            if (value == Int64.MaxValue)
                return null;

            var length = new DataSize((Int64)value);
            return length.ToString();
        }

        /// <summary>
        /// To calculate progress percentage and avoid backward trends.
        /// </summary>
        /// <param name="totalBytesRead">Total received data that should be considered
        /// in calculation</param>
        /// <returns>Progress percentage.</returns>
        private int CalculateProgress(Int64 totalBytesRead, bool unknown)
        {
            var length = !unknown ? this._contentLength : this.fakeLength;
            // Percentage by dividing by one hundredth of the length: 5,000,000 of 20,000,000 gives
            // 5,000,000 / 200,000 = 25. Unknown size: 3,000,000 against the assumed 2,000,000
            // gives 150, which doubles the assumption to 4,000,000.
            var result = (Int64)(totalBytesRead / (length / 100F));

            //if file size is unknown, the estimated length is doubled once progress reaches 100%
            if (unknown && result >= 100) fakeLength = fakeLength*2;
            // Clamped into 0 to 100.
            return result <= 100 ? (int)(result >= 0 ? result : 0) : 100;
        }

        private void SafeInvoke(MethodInvoker func)
        {
            // Nothing runs once the row is detached from its grid or the grid is disposed.
            if (item.DataGridView != null && !item.DataGridView.IsDisposed)
            {
                try
                {
                    // Invoke runs the delegate synchronously on the main form's thread; an
                    // ArgumentException from it is swallowed.
                    Program.Environment.MainForm.Invoke(func);
                }
                catch (ArgumentException)
                {
                }
            }
        }

        #endregion
    }
}
