/*
 * Static registry of download adapter add-ins keyed by their Key. ObtainAdaptersInformation picks
 * candidates for a URL in priority order, and ObtainAdapter builds a new adapter instance from a
 * key's registered type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DWLManager.Configuration;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Network.Adapters;
using DWLManager.DownloadManager.Configuration;
using DWLManager.Startup.Resources;

namespace DWLManager.DownloadManager.Network
{
	public static class DownloadAdapterManager
	{
		private static Dictionary<string, DownloadAdapterAddin> adapters;

		static DownloadAdapterManager()
		{
			adapters = new Dictionary<string, DownloadAdapterAddin>();

			Config.Register<AdapterManagerOptions>();
		}

		/// <summary>
		/// This is a lazy sequence, and the options are read when it is enumerated. It yields
		/// enabled adapters whose MatchPattern matches the URL first, then enabled ones with no
		/// pattern, and a freshly built default adapter last, so it is never empty.
		/// </summary>
		public static IEnumerable<DownloadAdapterAddin> ObtainAdaptersInformation(Uri url)
		{
			AdapterManagerOptions conf = Config.Query<AdapterManagerOptions>();
			string urlString = url.ToString();

			foreach (var addin in adapters.Values)
			{
				if (!conf.DisabledAdapters.Contains(addin.Key) && urlString.Like(addin.MatchPattern))
					yield return addin;
			}

			foreach (var addin in adapters.Values)
			{
				if (!conf.DisabledAdapters.Contains(addin.Key) && String.IsNullOrEmpty(addin.MatchPattern))
					yield return addin;
			}

			yield return GetDefaultAdapter();
		}

		public static IDownloadAdapter ObtainAdapter(string key)
		{
			// Each call creates a new instance through the type's parameterless constructor.
			return (IDownloadAdapter)Activator.CreateInstance(ObtainAdapterData(key).AdapterType);
		}

		public static DownloadAdapterAddin ObtainAdapterData(string key)
		{
			// An empty key or "default" gives the built-in adapter. Any other key that is not
			// registered makes the dictionary lookup throw KeyNotFoundException.
			if (!String.IsNullOrEmpty(key) && key != "default")
				return adapters[key];
			else
				return GetDefaultAdapter();
		}

		public static void RegisterAdapter(DownloadAdapterAddin adapter)
		{
			// A key that is already registered makes Dictionary.Add throw ArgumentException.
			adapters.Add(adapter.Key, adapter);
		}

		public static IEnumerable<DownloadAdapterAddin> EnumerateAdapters()
		{
			return adapters.Values;
		}

		private static DownloadAdapterAddin GetDefaultAdapter()
		{
			return new DownloadAdapterAddin("default", StringTable.GetString("Adapters.Default"), null, null, typeof(DefaultAdapter), null);
		}
	}
}
