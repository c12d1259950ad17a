using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using DWLManager.Startup.Resources;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor that lets the user choose the language of the user interface, edited as its tag, e.g. "en-US", or "neutral".
    /// </summary>
    public class LanguagesDropDownList : DropDownList
    {
        /// <summary>
        /// The value that stands for the language of the operating system.
        /// </summary>
        private const string Neutral = "neutral";

        /// <summary>
        /// The start of the names of the translations embedded in the assembly.
        /// </summary>
        private const string ResourcePrefix = "DWLManager.Startup.Resources.Translations.";

        /// <summary>
        /// The extension of translation files.
        /// </summary>
        private const string Extension = ".wsresx";

        /// <summary>
        /// Fills the list with "neutral" and the languages of the embedded translations and of the translation files
        /// in the startup folder and its Resources subfolder.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public override void SetStandardValues(object value)
        {
            var tags = new List<string>();

            foreach (var name in typeof(StringTable).Assembly.GetManifestResourceNames())
            {
                if (name.StartsWith(ResourcePrefix, StringComparison.Ordinal) && name.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
                {
                    AddTag(tags, name.Substring(ResourcePrefix.Length, name.Length - ResourcePrefix.Length - Extension.Length));
                }
            }

            foreach (var folder in new[] { Application.StartupPath, Path.Combine(Application.StartupPath, "Resources") })
            {
                if (Directory.Exists(folder))
                {
                    foreach (var file in Directory.GetFiles(folder, "*" + Extension))
                    {
                        AddTag(tags, Path.GetFileNameWithoutExtension(file));
                    }
                }
            }

            this.Items.Clear();
            this.AddChoice(StringTable.GetString("Languages.Neutral"), Neutral);

            foreach (var tag in tags)
            {
                this.AddChoice(GetDisplayName(tag), tag);
            }
        }

        /// <summary>
        /// Adds a language tag unless it is empty or already listed.
        /// </summary>
        private static void AddTag(List<string> tags, string tag)
        {
            if (tag.Length > 0 && !tags.Exists(t => string.Equals(t, tag, StringComparison.OrdinalIgnoreCase)))
            {
                tags.Add(tag);
            }
        }

        /// <summary>
        /// Returns the native name of the language, or the tag itself when it names no known culture.
        /// </summary>
        private static string GetDisplayName(string tag)
        {
            try
            {
                return CultureInfo.GetCultureInfo(tag).NativeName;
            }
            catch (ArgumentException)
            {
                return tag;
            }
        }
    }
}
