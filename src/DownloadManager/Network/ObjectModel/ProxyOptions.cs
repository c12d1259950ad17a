/*
 * Proxy settings for the options editor: proxy type, a custom address and port, and credentials.
 * New instances default to ProxyType.Default on port 80.
 */
using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
	[Options(Category = "ProxyOptions.Category", LongName = "ProxyOptions.LongName", ShortName = "ProxyOptions.ShortName")]
	public sealed class ProxyOptions : Options
	{
		public ProxyOptions()
		{
			Type = ProxyType.Default;
			ProxyPort = 80;
		}

		[Editor("ProxyOptions.Type", ColSpan = true)]
		public ProxyType Type { get; set; }

		[Editor("ProxyOptions.ProxyAddress", DependentOn = "Type", ValidationFunction = typeof(ValidationFunction))]
		public string ProxyAddress { get; set; }

		[Editor("ProxyOptions.ProxyPort", DependentOn = "Type", ValidationFunction = typeof(ValidationFunction))]
		public int ProxyPort { get; set; }

		[Editor(SkipLabel = true, Editor = PropertyEditor.CredentialsEditor, ColSpan = true)]
		public Credentials Credentials { get; set; }

		/// <summary>
		/// Returns true only when the value is ProxyType.Custom, and a null value gives false. The
		/// address and port editors name it together with DependentOn Type. A boxed value of
		/// another type makes the unboxing cast throw.
		/// </summary>
		internal sealed class ValidationFunction : IValidationFunction
		{
			bool IValidationFunction.Validate(object value)
			{
				return value != null && ((ProxyType)value == ProxyType.Custom);
			}
		}
	}
}
