/*
 * Shows download notifications as small windows stacked upward from the bottom-right corner of the
 * primary screen's working area. ShowNotification decides whether a notification is wanted and
 * marshals the work onto the main form's thread. There, InternalShowNotification creates the
 * window and a Windows Forms timer that either fades it in, holds it and fades it out, or simply
 * closes it after the configured display time. PositionOffset counts open windows so each new one
 * is placed above the earlier ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.Workspace;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.Forms;

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// Provides methods to manage notifications.
    /// </summary>
    public sealed class NotificationManager
    {
        /// <summary>
        /// Total fade time. Fade-in and fade-out each take about 100 ticks of 20 ms, roughly 2000
        /// ms apiece.
        /// </summary>
        private const int ANIMATION_TIME = 4000; // milliseconds

        /// <summary>
        /// Initializes a new instance of NotificationManager class.
        /// </summary>
        /// <param name="mainForm">Reference to <see cref="Main"/></param>
        public NotificationManager(Main mainForm)
        {
            MainForm = mainForm;
        }

        /// <summary>
        /// Shows the specified notification.
        /// </summary>
        /// <param name="type">Type of notification, only one can be specified</param>
        /// <param name="text">Text to be displayed in the notification window</param>
        public void ShowNotification(Notifications type, string text)
        {
            bool enabled;

            // Notifications appear only when the user cannot already see the download page: the
            // main form is hidden or minimized, or another page (or none) is showing. Because the
            // flags test requires every bit of type, a combined type shows only if all its parts
            // are enabled.
            if (MainForm != null && (!MainForm.Visible || MainForm.WindowState == FormWindowState.Minimized ||
                MainForm.CurrentPage == null || MainForm.CurrentPage.PageType != Page.DownloadManager))
            {
                enabled = (Config.Query<NotificationOptions>().EnabledNotifications & type) == type;
            }
            else
                enabled = false;

            // Invoke runs the window creation on the main form's UI thread. A form without a
            // handle, or one already disposed, gets no notification.
            if (enabled && MainForm.IsHandleCreated && !MainForm.IsDisposed)
                MainForm.Invoke(new MethodInvoker(() => InternalShowNotification(type, text)));
        }

        private void InternalShowNotification(Notifications type, string text)
        {
            var opt = Config.Query<NotificationOptions>();
            var window = new NotificationWindow();
            window.Type = type;
            window.DownloadDisplayName = text;
            // Each open window lifts the next one by one window height. With offset 2 and height
            // 100, the new window's top lies 300 pixels above the working area's bottom.
            window.Location = new Point(Screen.PrimaryScreen.WorkingArea.X + Screen.PrimaryScreen.WorkingArea.Width - window.Width,
                                      Screen.PrimaryScreen.WorkingArea.Y + Screen.PrimaryScreen.WorkingArea.Height - window.Height - (window.Height * PositionOffset));
            window.Show(MainForm);
            window.FormClosed += (o, e) => PositionOffset--;
            window.ShowDownloadPage += (o, e) =>
            {
                MainForm.DisplayForm();
                MainForm.ChangeCurrentPage(Page.DownloadManager);
            };
            PositionOffset++;

            Timer timer = new Timer();
            MethodInvoker close = () => { timer.Stop(); window.Close(); };

            if (opt.UseFadeIn)
            {
                int stepTime = 20;
                double opacity = 0.0;
                double change = 0.01;

                timer.Interval = stepTime;

                // Opacity rises by 0.01 every 20 ms. On reaching 1 it holds for DisplayTime minus
                // ANIMATION_TIME, then falls back to 0, when the window closes. With DisplayTime
                // 10000 that gives about 2 s in, 6 s shown and 2 s out.
                timer.Tick += (o, e) =>
                {
                    if (window.IsDisposed)
                    {
                        timer.Stop();
                        return;
                    }

                    // While the window is paused it stays fully opaque and the stored opacity does
                    // not advance, so the animation resumes where it stopped.
                    if (window.Pause)
                    {
                        window.Opacity = 1.0;
                        return;
                    }

                    // Restores the short step interval after the hold period so the fade-out ticks
                    // every 20 ms.
                    timer.Interval = stepTime;
                    opacity += change;
                    if (opacity >= 1)
                    {
                        change = -0.01;
                        timer.Interval = (int)opt.DisplayTime - ANIMATION_TIME;
                    }
                    else if (opacity <= 0) {
                        close.Invoke();
                    }

                    window.Opacity = opacity;
                };
            }
            else
            {
                window.Opacity = 1.0;
                timer.Interval = (int)opt.DisplayTime;
                timer.Tick += (o, e) => close();
            }

            timer.Start();
        }

        /// <summary>
        /// Gets the position offset of new notifications.
        /// </summary>
        public int PositionOffset { get; private set; }

        /// <summary>
        /// Gets the <see cref="Main">main form</see>.
        /// </summary>
        public Main MainForm { get; private set; }
    }
}
