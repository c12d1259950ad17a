/*
 * Cookie collection that parses a cookie header string into name/value pairs and writes them back
 * as "name=value; name=value". Parse splits on ';' and hands each piece to ParseElement.
 * GetCookie, SetCookie, Count and the enumerator all work on the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
	public sealed class HttpCookies : IWebCookies, IEnumerable<ValuePair<string, string>>
	{
		private Dictionary<string, string> cookies;

		private HttpCookies()
		{
			cookies = new Dictionary<string, string>();
		}

		public static HttpCookies Parse(string cookies)
		{
			// Empty pieces, such as one left by a trailing ';', are skipped. Attribute pairs such
			// as path=/ are stored like cookies.
			string[] chunks = cookies.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			HttpCookies httpCookies = new HttpCookies();

			foreach (string chunk in chunks)
			{
				ParseElement(httpCookies.cookies, chunk);
			}

			return httpCookies;
		}

		public static HttpCookies CreateEmpty()
		{
			return new HttpCookies();
		}

		private static void ParseElement(Dictionary<string, string> dict, string element)
		{
			string[] chunks = element.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

			// More than two '=' pieces can mean several pairs joined by commas. For example,
			// "a=1,b=2" splits into a, 1,b and 2, then on ',' into a=1 and b=2, and each is parsed
			// on its own. With no comma, as in "v=a=b", it falls through and v gets the value a=b.
			if (chunks.Length > 2)
			{
				string[] pvTokens = element.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				if (pvTokens.Length > 1)
				{
					foreach (string pv in pvTokens)
					{
						ParseElement(dict, pv);
					}
					return;
				}
			}

			// A pair with an empty value, such as "a=", splits into one chunk and is dropped. The
			// name ends at the first '='; the rest, '=' padding included, is the value.
			if (chunks.Length >= 2)
			{
				string key = chunks[0].Trim();

				// The first occurrence of a name wins, and later duplicates are ignored.
				if (!dict.ContainsKey(key))
				{
					dict.Add(key, element.Substring(element.IndexOf('=') + 1).Trim());
				}
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			int i = 0;

			foreach (var k in this.cookies.Keys)
			{
				if (i++ > 0)
					builder.Append("; ");

				builder.AppendFormat("{0}={1}", k, this.cookies[k]);
			}

			return builder.ToString();
		}

		public string GetCookie(string key)
		{
			string value;

			this.cookies.TryGetValue(key, out value);

			// A missing name gives an empty string, never null.
			return value ?? string.Empty;
		}

		public void SetCookie(string key, string value)
		{
			if (this.cookies.ContainsKey(key))
				this.cookies[key] = value;
			else
				this.cookies.Add(key, value);
		}

		public IEnumerator<ValuePair<string, string>> GetEnumerator()
		{
			foreach (string key in this.cookies.Keys)
			{
				yield return new ValuePair<string, string>(key, this.cookies[key]);
			}
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public int Count
		{
			get { return this.cookies.Count; }
		}
	}
}
