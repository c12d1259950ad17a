/*
 * Draws a borderless, topmost popup that reports a download event and turns a left-click into a
 * request to open that download's properties. Type chooses the configured color pair, the caption
 * and the layout, and DownloadDisplayName supplies the second text line; both are read on every
 * paint. WndProc maps mouse motion onto the Pause flag and, on left-button release, closes the
 * form and then raises ShowDownloadPage. Colors come from NotificationOptions, queried from the
 * configuration on each paint, so option changes show at the next repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DWLManager.DownloadManager.Configuration;
using DWLManager.Startup.Resources;
using DWLManager.Configuration;


namespace DWLManager.DownloadManager.Presentation
{
    public class NotificationWindow : Form
    {
        const int WM_RBUTTONDOWN = 0x204;
        const int WM_LBUTTONDOWN = 0x201;
        const int WM_MBUTTONDOWN = 0x207;
        const int WM_MOUSEMOVE = 0x200;
        const int WM_MOUSELEAVE = 0x2a3;
        const int WM_LBUTTONUP = 0x202;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised after a left-button release, once the window has already been closed; the sender
        /// is this window.
        /// </summary>
        public event EventHandler ShowDownloadPage;

        public NotificationWindow()
        {
            InitializeComponent();
        }

        // Painting this window.
        protected override void OnPaint(PaintEventArgs e)
        {
            // Render a background with a gradient.
            Color  color1 = GetBackgroundColor();
            // Same RGB as the top color with alpha 10, so the vertical gradient fades almost to
            // transparent toward the bottom.
            Color  color2 = Color.FromArgb(10, color1);
            using (LinearGradientBrush brush =
                new LinearGradientBrush(ClientRectangle, color1, color2, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
                // The border is inset by one pixel on every side; on the 259 by 60 client area it
                // runs from 1,1 to 258,59.
                e.Graphics.DrawRectangle(Pens.Gray, new Rectangle(ClientRectangle.X + 1, ClientRectangle.Y + 1, ClientRectangle.Width - 2, ClientRectangle.Height - 2));
            }

            // Display the contextual text.
            using (Brush foreBrush = new SolidBrush(GetForegroundColor()))
            {
                e.Graphics.DrawString(GetCaption(), Font, foreBrush, new Point(5, 5));
                // A ManyDownloadAdded notice names no single download, so the name line is skipped
                // and the click prompt moves up from y 39 into the name's slot at y 17.
                if (Type != Notifications.ManyDownloadAdded)
                {
                    string text;
                    // Names over 45 characters keep their first 45 and gain an ellipsis, so a
                    // 60-character name is drawn as 48 characters. DownloadDisplayName must be set
                    // for every type except ManyDownloadAdded, since Length is read here.
                    if (DownloadDisplayName.Length > 45)
                        text = DownloadDisplayName.Substring(0, 45) + "...";
                    else
                        text = DownloadDisplayName;
                    e.Graphics.DrawString(text, Font, foreBrush, new Point(5, 17));
                }
                e.Graphics.DrawString(StringTable.GetString("NotificationWindow.ClickHere"), Font, foreBrush, new Point(5, (Type != Notifications.ManyDownloadAdded) ? 39 : 17));
            }
            base.OnPaint(e);
        }

        // Get the current notification's background color.
        private Color GetBackgroundColor()
        {
            NotificationOptions options = DWLManager.Configuration.Config.Query<NotificationOptions>();

            // Added and ManyDownloadAdded share the add colors; any other type than those and
            // DownloadCompleted, including DownloadFailed, falls to the failed colors.
            switch (Type)
            {
                case Notifications.DownloadAdded:
                case Notifications.ManyDownloadAdded:
                    return options.AddBackColor;
                case Notifications.DownloadCompleted:
                    return options.CompleteBackColor;
                default:
                    return options.FailedBackColor;
            }
        }

        // Get the current notification's foreground color.
        private Color GetForegroundColor()
        {
            NotificationOptions options = DWLManager.Configuration.Config.Query<NotificationOptions>();

            switch (Type)
            {
                case Notifications.DownloadAdded:
                case Notifications.ManyDownloadAdded:
                    return options.AddForeColor;
                case Notifications.DownloadCompleted:
                    return options.CompleteForeColor;
                default:
                    return options.FailedForeColor;
            }
        }

        // Get the notification window's caption.
        private string GetCaption()
        {
            switch (Type)
            {
                case Notifications.DownloadAdded:
                    return StringTable.GetString("NotificationWindow.Added");
                case Notifications.ManyDownloadAdded:
                    return StringTable.GetString("NotificationWindow.AddedMany");
                case Notifications.DownloadFailed:
                    return StringTable.GetString("NotificationWindow.Failed");
                case Notifications.DownloadCompleted:
                    return StringTable.GetString("NotificationWindow.Completed");
                default:
                    // A type not listed gets no caption, and OnPaint draws an empty string at the
                    // top.
                    return String.Empty;
            }
        }

        // Handle mouse messages.
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // When this message arrives while an owner exists and lacks focus, the owner is
                // activated and its title rewritten by appending and trimming a space; the trim
                // also drops any spaces the title already had at either end.
                case 0x06:
                    // Check if the owner window is not active, blink the title.
                    if (Owner != null && !Owner.Focused)
                    {
                        Owner.Activate();
                        Owner.Text += " ";
                        Owner.Text = Owner.Text.Trim(' ');
                    }
                    break;

                case WM_MOUSELEAVE:
                    Pause = false;
                    break;

                // Pause is true while the pointer moves over the popup and false once it leaves;
                // here the flag is only stored.
                case WM_MOUSEMOVE:
                    Pause = true;
                    break;

                case WM_LBUTTONUP:
                    // Close this window, giving the owner a chance to
                    // display the download property dialog.
                    Close();
                    OnShowDownloadPage();
                    break;
            }

            // Close can dispose the form during this call, and the base handler is skipped in that
            // case rather than run on a disposed window.
            if (!IsDisposed)
            {
                base.WndProc(ref m);
            }
        }

        // Raise the notifier's OnShowDownloadPage event to request that
        // the Download Manager display the download's properties.
        private void OnShowDownloadPage()
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot leave it null.
            EventHandler handler = ShowDownloadPage;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        //   ********   PUBLIC PROPERTIES  ******
        public Notifications Type { get; set; }
        public string DownloadDisplayName { get; set; }
        internal bool Pause { get; set; }

        // Dispose of resource(s) used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //====== Class Designer generated code ======

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(259, 60);
            this.ControlBox = false;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationWindow";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Popup";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
