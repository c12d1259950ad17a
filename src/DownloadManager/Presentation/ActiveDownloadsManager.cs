using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DWLManager.Startup;
using DWLManager.Startup.Resources;

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// Owns the active downloads window, a small tool window that stacks one
    /// <see cref="DownloadUserControl"/> per running download.
    /// </summary>
    /// <remarks>
    /// The downloads are added and removed from worker threads. The list of controls is kept
    /// under a lock, and the window, created only when first shown, is changed on the main form's
    /// thread.
    /// </remarks>
    public static class ActiveDownloadsManager
    {
        #region Fields

        private static readonly List<DownloadUserControl> controls = new List<DownloadUserControl>();
        private static Form window;
        private static FlowLayoutPanel panel;

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the window is on screen.
        /// </summary>
        public static bool WindowShown
        {
            get { return window != null && !window.IsDisposed && window.Visible; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds a running download to the window.
        /// </summary>
        /// <param name="control">The download's control.</param>
        public static void AddActiveDownload(DownloadUserControl control)
        {
            if (control == null)
                return;

            lock (controls)
                controls.Add(control);

            Execute(delegate
            {
                bool listed;
                lock (controls)
                    listed = controls.Contains(control);

                // A remove that came first wins.
                if (listed && panel != null && !panel.Controls.Contains(control))
                    AddToPanel(control);
            });
        }

        /// <summary>
        /// Takes a download off the window and disposes its control. Null does nothing.
        /// </summary>
        /// <param name="control">The download's control.</param>
        public static void RemoveActiveDownload(DownloadUserControl control)
        {
            if (control == null)
                return;

            lock (controls)
                controls.Remove(control);

            Execute(delegate
            {
                if (panel != null && panel.Controls.Contains(control))
                    panel.Controls.Remove(control);
                control.Dispose();
            });
        }

        /// <summary>
        /// Shows the window, creating it on first use. Call on the main form's thread.
        /// </summary>
        public static void ShowWindow()
        {
            if (window == null || window.IsDisposed)
                CreateWindow();

            Form owner = MainForm;
            if (window.Owner == null && owner != null && !owner.IsDisposed)
                window.Owner = owner;

            window.Show();
        }

        /// <summary>
        /// Hides the window. Call on the main form's thread.
        /// </summary>
        public static void HideWindow()
        {
            if (window != null && !window.IsDisposed)
                window.Hide();
        }

        /// <summary>
        /// Shows the window when it is hidden and hides it when it is shown.
        /// </summary>
        public static void ToggleWindow()
        {
            if (WindowShown)
                HideWindow();
            else
                ShowWindow();
        }

        #endregion

        #region Implementation

        private static Form MainForm
        {
            get { return Program.Environment != null ? Program.Environment.MainForm : null; }
        }

        /// <summary>
        /// Runs the action on the main form's thread. Without a main form handle there is no
        /// window to change, so the action is dropped; the list alone is kept.
        /// </summary>
        private static void Execute(MethodInvoker action)
        {
            Form form = MainForm;
            if (form == null || form.IsDisposed || !form.IsHandleCreated)
                return;

            if (!form.InvokeRequired)
            {
                action();
                return;
            }

            try
            {
                form.BeginInvoke(action);
            }
            catch (System.InvalidOperationException)
            {
                // The main form's handle went away: the application is closing.
            }
        }

        private static void CreateWindow()
        {
            panel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true
            };
            panel.ClientSizeChanged += delegate
            {
                foreach (Control c in panel.Controls)
                    FitWidth(c);
            };

            window = new Form
            {
                Text = StringTable.GetString("ActiveDownloads.Title"),
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(330, 260)
            };
            window.Controls.Add(panel);
            // Closing by the user only hides the window, so it keeps its place and controls.
            window.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    window.Hide();
                }
            };

            DownloadUserControl[] current;
            lock (controls)
                current = controls.ToArray();
            foreach (DownloadUserControl c in current)
                AddToPanel(c);
        }

        private static void AddToPanel(DownloadUserControl control)
        {
            FitWidth(control);
            panel.Controls.Add(control);
        }

        private static void FitWidth(Control control)
        {
            int width = panel.ClientSize.Width - control.Margin.Horizontal - SystemInformation.VerticalScrollBarWidth;
            if (width > 0)
                control.Width = width;
        }

        #endregion
    }
}
