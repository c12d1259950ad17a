/*
 * Maps file extensions to download categories through one table built when the class is first
 * used. DetermineFileType looks up the extension of the given file without regard to case and
 * falls back to Misc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DWLManager.DownloadManager.Configuration;

namespace DWLManager.DownloadManager.FileSystem {
    /// <summary>
    /// Classifies files into <see cref="FileType"/> by their extension.
    /// </summary>
    public static class FileTypeManager {
        /// <summary>
        /// Known extensions (with the dot) and their types, compared without case.
        /// </summary>
        private static readonly Dictionary<string, FileType> types = CreateTypes();

        private static Dictionary<string, FileType> CreateTypes() {
            // Ignoring case makes ".JPG" and ".jpg" find the same entry.
            var result = new Dictionary<string, FileType>(StringComparer.OrdinalIgnoreCase);
            // Keys need the leading dot to match FileInfo.Extension.
            Add(result, FileType.Video, ".avi", ".mpg", ".mpeg", ".mp4", ".m4v", ".mkv", ".wmv", ".mov", ".flv", ".webm", ".3gp", ".vob");
            Add(result, FileType.Music, ".mp3", ".wav", ".wma", ".ogg", ".flac", ".aac", ".m4a", ".mid", ".midi", ".ape");
            Add(result, FileType.Software, ".exe", ".msi", ".dll", ".com", ".bat", ".cmd", ".apk", ".deb", ".rpm", ".dmg");
            Add(result, FileType.Documents, ".txt", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".pdf", ".rtf", ".odt", ".ods", ".odp", ".csv", ".chm");
            Add(result, FileType.Archive, ".zip", ".rar", ".7z", ".tar", ".gz", ".tgz", ".bz2", ".xz", ".cab", ".iso", ".arj", ".lzh");
            Add(result, FileType.WebPages, ".htm", ".html", ".xhtml", ".mht", ".php", ".asp", ".aspx", ".jsp", ".css", ".js");
            Add(result, FileType.Pictures, ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff", ".ico", ".svg", ".webp");
            return result;
        }

        private static void Add(Dictionary<string, FileType> map, FileType type, params string[] extensions) {
            // Assigning by index rather than calling Add means a repeated extension takes the
            // later type instead of throwing.
            foreach (string extension in extensions)
                map[extension] = type;
        }

        /// <summary>
        /// Returns the type of the file from its extension; unknown extensions give
        /// <see cref="FileType.Misc"/>.
        /// </summary>
        public static FileType DetermineFileType(FileInfo file) {
            FileType type;
            // FileInfo.Extension keeps the dot and is empty for a name without one, so "notes"
            // gives Misc and "archive.tar.gz" gives Archive from ".gz".
            return types.TryGetValue(file.Extension, out type) ? type : FileType.Misc;
        }
    }
}
