/*
 * Form fields for a POST body. ToString writes them as key=value pairs joined by '&', with each
 * value URL-encoded and keys written as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
	public sealed class HttpForm
	{
        private Dictionary<string, string> fields = new Dictionary<string, string>();

		internal HttpForm()
		{

		}

		/// <summary>
		/// Setting an existing key replaces its value.
		/// </summary>
		public void SetField(string key, string value)
		{
			if (fields.ContainsKey(key))
				fields[key] = value;
			else
				fields.Add(key, value);
		}

		public string GetField(string key)
		{
			string value;

			fields.TryGetValue(key, out value);

			// A missing field reads as an empty string.
			return value ?? String.Empty;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			string value;

			foreach (string key in fields.Keys)
			{
				if (builder.Length > 0)
					builder.Append('&');

				value = fields[key];
				builder.AppendFormat("{0}={1}", key, System.Web.HttpUtility.UrlEncode(value));
			}

			return builder.ToString();
		}
	}
}
