/*
 * Supplies localized UI strings loaded once from XML tables of String elements with Key and Value
 * attributes. The first GetString fills the main table for the configured Language, looking first
 * at an embedded resource, then at a file beside the application, and finally at embedded en-US. A
 * second table, always embedded en-US, is loaded only when a lookup yields an empty value. Both
 * loads use double-checked locking on a shared lock object, and the language is fixed once it has
 * been read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DWLManager.Configuration;
using DWLManager.Workspace.Configuration;

namespace DWLManager.Startup.Resources
{
    /// <summary>
    /// Provides a class that handles strings based on xml files.
    /// </summary>
    public static class StringTable
    {
        private static Dictionary<string, string> strings;
        private static Dictionary<string, string> defaultStrings;

        /// <summary>
        /// Gets a <see cref="Object"/> string based on its key
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static string GetString(string key, params object[] args)
        {
            InitializeDictionary();

            string value;
            // A missing key returns the key itself, '$' included, so "$Nope" comes back as
            // "$Nope". Only an empty stored value or an empty key reaches the en-US fallback.
            value = strings.TryGetValue(key.TrimStart('$'), out value) ? value : key;
            if(string.IsNullOrEmpty(value))
            {
                ReadDefaultStrings();
				value = defaultStrings.TryGetValue(key.TrimStart('$'), out value) ? value : key;
            }
            // The literal two-character escapes \r\n become a real line break only when arguments
            // are given; without arguments the value is returned as stored.
            return args.Length > 0 ? string.Format(value.Replace("\\r\\n", "\r\n"), args) : value;
        }

        #region Reading Stuff
        private static object syncRoot = new object();

		private static void InitializeDictionary()
        {
            if(strings == null)
            {
                lock(syncRoot)
                {
                    if(strings == null)
                    {
                        strings = new Dictionary<string, string>();
                        // Lookup order: embedded resource for Language, then a file from
                        // GetFileForCulture, then embedded en-US. A missing en-US resource leaves
                        // the table empty.
                        if(!ReadFromResource(Language))
						{
							FileInfo file = GetFileForCulture(Language);
							if (file.Exists)
							{
								XmlReader xr = XmlReader.Create(file.Open(FileMode.Open), new XmlReaderSettings { CloseInput = true });
								using (xr) Read(xr, strings);
							}
							else
								ReadFromResource("en-US");
						}
                    }
                }
            }
        }

		/// <summary>
		/// For "de-DE" the resource name is DWLManager.Startup.Resources.Translations.de-DE.wsresx.
		/// The result tells the caller whether such a resource existed and was read.
		/// </summary>
		private static bool ReadFromResource(string resName)
		{
			Stream stream = typeof(StringTable).Assembly.GetManifestResourceStream(
				string.Format("DWLManager.Startup.Resources.Translations.{0}.wsresx", resName));
			if (stream != null)
			{
				XmlReader xr = XmlReader.Create(stream);
				using (xr) Read(xr, strings);
			}
			return stream != null;
		}

        private static void ReadDefaultStrings()
        {
            if (defaultStrings == null)
            {
                lock (syncRoot)
                {
                    if (defaultStrings == null)
                    {
						defaultStrings = new Dictionary<string, string>();
						XmlReader xr = XmlReader.Create(typeof(StringTable).Assembly.GetManifestResourceStream(
							"DWLManager.Startup.Resources.Translations.en-US.wsresx"
							));
						using (xr) Read(xr, defaultStrings);
                    }

                }
            }
        }

        private static void Read(XmlReader xr, Dictionary<string, string> dict)
        {
            while (xr.Read())
            {
				// Dictionary.Add throws on a duplicate Key, so each key may appear only once per
				// table.
				if (xr.IsStartElement("String"))
					dict.Add(xr.GetAttribute("Key"), xr.GetAttribute("Value"));
            }
        }

		/// <summary>
		/// Checks the startup folder and then its Resources subfolder; the second path is returned
		/// even when neither file exists, which the caller tests.
		/// </summary>
		private static FileInfo GetFileForCulture(string name)
		{
			FileInfo file = new FileInfo(Path.Combine(Application.StartupPath, name + ".wsresx"));
			if (!file.Exists)
				file = new FileInfo(Path.Combine(Application.StartupPath, Path.Combine("Resources", name + ".wsresx")));
			return file;
		}
        #endregion

        #region Accessing Members
        private static string _language;

        /// <summary>
        /// Gets language for strings.
        /// </summary>
        /// <value>The language.</value>
        public static string Language
        {
            get
            {
				if (_language == null)
				{
					lock (typeof(StringTable))
					{
						if (_language == null)
						{
							// A value of "neutral" defers to the current thread's UI culture tag,
							// such as "en-US". The result is cached, so later changes to the
							// option are not seen.
							_language = Config.Query<WorkspaceOptions>().Language;
							_language = _language == "neutral"
								? Thread.CurrentThread.CurrentUICulture.IetfLanguageTag
								: _language;
						}
					}
				}
                return _language;
            }
        } 
        #endregion
    }
}
