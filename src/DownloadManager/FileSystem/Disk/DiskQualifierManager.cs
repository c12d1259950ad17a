using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DWLManager.Core.Runtime;
using DWLManager.Startup.Resources;

namespace DWLManager.DownloadManager.FileSystem.Disk {
    /// <summary>
    /// Qualifier manager of the disk file system; qualifiers are full file paths.
    /// </summary>
    public sealed class DiskQualifierManager : IQualifierManager {
        /// <summary>
        /// File extensions for content types (without parameters), used to name generated files.
        /// </summary>
        private static readonly Dictionary<string, string> extensions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "text/html", ".html" },
            { "application/xhtml+xml", ".html" },
            { "text/plain", ".txt" },
            { "text/css", ".css" },
            { "text/xml", ".xml" },
            { "application/xml", ".xml" },
            { "application/json", ".json" },
            { "application/javascript", ".js" },
            { "application/pdf", ".pdf" },
            { "application/zip", ".zip" },
            { "image/jpeg", ".jpg" },
            { "image/png", ".png" },
            { "image/gif", ".gif" },
            { "audio/mpeg", ".mp3" },
            { "video/mp4", ".mp4" }
        };

        /// <summary>
        /// Returns the path of the name in the folder. A name that is an http, https or ftp URL
        /// is reduced to its last path segment, decoded and without the query. Characters that
        /// are not allowed in file names become '_'.
        /// </summary>
        public string CreateQualifier(string folder, string name) {
            Uri url;
            if (Uri.TryCreate(name, UriKind.Absolute, out url)
                && (url.Scheme == Uri.UriSchemeHttp || url.Scheme == Uri.UriSchemeHttps || url.Scheme == Uri.UriSchemeFtp)) {
                string path = url.AbsolutePath.TrimEnd('/');
                name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
            }

            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');

            return Path.Combine(folder, name);
        }

        /// <summary>
        /// For an existing folder, returns the first free "download" name in it, with an
        /// extension from the content type. Otherwise returns the first free numbered variant of
        /// the file, "name (1).ext", "name (2).ext" and so on.
        /// </summary>
        public string GenerateQualifier(string folderOrQualifier, string contentType) {
            if (Directory.Exists(folderOrQualifier)) {
                string qualifier = Path.Combine(folderOrQualifier, "download" + GetExtension(contentType));
                return IsQualifierAvailable(qualifier) ? qualifier : NumberedQualifier(qualifier);
            }
            return NumberedQualifier(folderOrQualifier);
        }

        public bool IsQualifierAvailable(string qualifier) {
            return !File.Exists(qualifier);
        }

        public bool IsInteractive {
            get { return true; }
        }

        /// <summary>
        /// Shows a save dialog on the UI thread, starting at the taken file. The same path means
        /// overwrite, another path is returned in <paramref name="newQualifier"/>, cancel fails.
        /// Without an open form nothing is shown and the result is Failed.
        /// </summary>
        public VirtualFileChooseResult ChooseQualifier(string qualifier, string displayName, out string newQualifier) {
            newQualifier = null;
            if (Application.OpenForms.Count == 0)
                return VirtualFileChooseResult.Failed;

            Form owner = Application.OpenForms[0];
            string chosen = null;
            owner.SafeExecute(delegate {
                using (SaveFileDialog dialog = new SaveFileDialog()) {
                    // The title gets the display name as {0}; a missing key shows the key.
                    dialog.Title = StringTable.GetString("FileExists.Title", displayName);
                    dialog.InitialDirectory = Path.GetDirectoryName(qualifier);
                    dialog.FileName = Path.GetFileName(qualifier);
                    if (dialog.ShowDialog(owner) == DialogResult.OK)
                        chosen = dialog.FileName;
                }
            });

            if (chosen == null)
                return VirtualFileChooseResult.Failed;
            if (string.Equals(Path.GetFullPath(chosen), Path.GetFullPath(qualifier), StringComparison.OrdinalIgnoreCase))
                return VirtualFileChooseResult.Overwrite;

            newQualifier = chosen;
            return VirtualFileChooseResult.Qualifier;
        }

        public string ObtainShortQualifier(string qualifier) {
            return Path.GetFileName(qualifier);
        }

        /// <summary>
        /// Returns the extension for the content type, ignoring parameters such as charset, or
        /// an empty string when it is not known.
        /// </summary>
        private static string GetExtension(string contentType) {
            if (string.IsNullOrEmpty(contentType))
                return string.Empty;

            string extension;
            return extensions.TryGetValue(contentType.Split(';')[0].Trim(), out extension) ? extension : string.Empty;
        }

        private string NumberedQualifier(string qualifier) {
            string folder = Path.GetDirectoryName(qualifier);
            string name = Path.GetFileNameWithoutExtension(qualifier);
            string extension = Path.GetExtension(qualifier);
            for (int i = 1; ; i++) {
                string result = Path.Combine(folder, name + " (" + i + ")" + extension);
                if (IsQualifierAvailable(result))
                    return result;
            }
        }
    }
}
