using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.Startup.Resources;

namespace DWLManager.Startup.ExceptionHandling
{
    /// <summary>
    /// Writes errors to the error log and tells the user of those that stop a command.
    /// </summary>
    public static class ExceptionManager
    {
        private static readonly object syncRoot = new object();
        private static FileInfo _errorLogPath;

        /// <summary>
        /// Gets or sets the file errors are appended to; ErrorLog.txt in the configuration
        /// folder unless set.
        /// </summary>
        public static FileInfo ErrorLogPath
        {
            get
            {
                lock (syncRoot)
                {
                    if (_errorLogPath == null)
                        _errorLogPath = new FileInfo(Path.Combine(Config.ConfigPath, "ErrorLog.txt"));
                    return _errorLogPath;
                }
            }
            set
            {
                lock (syncRoot)
                    _errorLogPath = value;
            }
        }

        /// <summary>
        /// Logs the error and shows it in a message box over the owner, which may be null.
        /// </summary>
        public static void Process(Exception ex, IWin32Window owner)
        {
            Log(ex);
            MessageBox.Show(owner, StringTable.GetString("Error.Unexpected", ex.Message, ErrorLogPath.FullName),
                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Log(Exception ex)
        {
            Log(ex, null);
        }

        /// <summary>
        /// Appends the error, with the address it happened on when there is one. Called from any
        /// thread; a log that cannot be written is given up on silently.
        /// </summary>
        public static void Log(Exception ex, Uri url)
        {
            string text = string.Format(CultureInfo.InvariantCulture, "[{0:yyyy-MM-dd HH:mm:ss}]{1}\r\n{2}\r\n\r\n",
                DateTime.Now, url == null ? string.Empty : " " + url, ex);

            lock (syncRoot)
            {
                try
                {
                    FileInfo file = ErrorLogPath;
                    if (file.Directory != null && !file.Directory.Exists)
                        file.Directory.Create();
                    File.AppendAllText(file.FullName, text);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
