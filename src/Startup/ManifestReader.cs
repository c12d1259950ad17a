/*
 * Registers browser integrations, download protocols and download adapters described by an XML
 * manifest. Read walks the document and hands each Integrations, Protocols or Adapters element,
 * matched case-insensitively, as a subtree to its handler, which creates one add-in per child
 * element and registers it with the matching manager. Types come from assembly-qualified names in
 * a Type attribute, images from manifest resources in the assembly of that type, and descriptions
 * pass through StringTable when they begin with '$'.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;
using DWLManager.Integration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Network;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DWLManager.Startup.Resources;

namespace DWLManager.Startup
{
    /// <summary>
    /// Provides a class that handles adding stuff to the application through an embedded xml.
    /// </summary>
    public sealed class ManifestReader
    {
        /// <summary>
        /// Reads the specified xml file.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(XmlReader reader)
        {
            while(reader.Read())
            {
                // ReadSubtree limits each handler to the matched element, so the handler's
                // ReadToFollowing search cannot run into the following sections.
                if(string.Compare(reader.Name, "Integrations", true) == 0 && reader.IsStartElement())
                    ReadIntegrations(reader.ReadSubtree());
                else if(string.Compare(reader.Name, "Protocols", true) == 0 && reader.IsStartElement())
                    ReadProtocols(reader.ReadSubtree());
                else if (string.Compare(reader.Name, "Adapters", true) == 0 && reader.IsStartElement())
                    ReadAdapters(reader.ReadSubtree());
            }
        }

        private void ReadIntegrations(XmlReader reader)
        {
            while(reader.ReadToFollowing("Integration"))
            {
                // The Type attribute serves twice: it is instantiated as the integration and it
                // picks the assembly that holds the BrowserImage resource.
                Type type = Type.GetType(reader.GetAttribute("Type"));
                IntegrationAddin addin = new IntegrationAddin(
                    reader.GetAttribute("BrowserName"),
                    Image.FromStream(GetResource(type, reader.GetAttribute("BrowserImage"))),
					GetDescription(reader),
                    (IBrowserIntegration)Activator.CreateInstance(type));

                IntegrationManager.RegisterIntegration(addin);
            }
        }

        private void ReadProtocols(XmlReader reader)
        {
            while(reader.ReadToFollowing("Protocol"))
            {
                // The Options attribute names a separate options type. It is registered with
                // Config before the query so the query by its key can find it.
                Type type = Type.GetType(reader.GetAttribute("Options"));
                Config.Register(type);
                Options options = Config.Query(Config.KeyOf(type));

                DownloadProtocol proto = new DownloadProtocol(reader.GetAttribute("Key"), reader.GetAttribute("Name"), (IDownloadProvider)Activator.CreateInstance(Type.GetType(reader.GetAttribute("Type"))), options);
				proto.Description = GetDescription(reader);
                DownloadProtocolManager.RegisterProtocol(proto);
            }
        }

        private void ReadAdapters(XmlReader reader)
        {
            while (reader.ReadToFollowing("Adapter"))
            {
                string key = reader.GetAttribute("Key");
                string name = reader.GetAttribute("Name");
                string matchPattern = reader.GetAttribute("MatchPattern");
				string description = GetDescription(reader);
                // Unlike integrations and protocols, the adapter type is passed on as a Type and
                // not instantiated here; it also locates the Image resource.
                Type t = Type.GetType(reader.GetAttribute("Type"));
                
                DownloadAdapterAddin addin = new DownloadAdapterAddin(key, name, matchPattern, description, t,
                    Image.FromStream(GetResource(t, reader.GetAttribute("Image"))));
                DownloadAdapterManager.RegisterAdapter(addin);
            }

        }

		/// <summary>
		/// A null or empty description is returned unchanged. A leading '$' marks a StringTable
		/// key, and each "%n%" becomes a line break, so "A%n%B" yields two lines.
		/// </summary>
		private string GetDescription(XmlReader reader)
		{
			string description = reader.GetAttribute("Description");
			if (string.IsNullOrEmpty(description)) return description;
			if (description[0] == '$') description = StringTable.GetString(description);
			description = description.Replace("%n%", Environment.NewLine);
			return description;
		}

        /// <summary>
        /// The resource name must be the full manifest resource name inside the assembly of the
        /// given type.
        /// </summary>
        private Stream GetResource(Type type, string resource)
        {
            return type.Assembly.GetManifestResourceStream(resource);
        }
    }
}
