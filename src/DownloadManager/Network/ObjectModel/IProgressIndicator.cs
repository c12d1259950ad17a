/*
 * Declares what a download reports its progress to: a setup with total length, start time and
 * data, then each step and each changed attribute.
 */
using System;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Shows the progress of a download.
    /// </summary>
    public interface IProgressIndicator
    {
        void Initialize(long totalLength, DateTime startTime, object data);

        void ReportStep(long totalProgress, int currentProgress);

        /// <summary>
        /// Any Enum value can name the attribute, such as a ProgressAttribute, and T is the type of
        /// its new value.
        /// </summary>
        void ChangeAttribute<T>(Enum attribute, T value);

        bool AutoRedraw { get; set; }
    }
}
