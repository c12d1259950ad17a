/*
 * Loads and saves a download queue as an XML file of Download elements, each serialized from a
 * DownloadProperties through OptionsSerializer. OpenQueue reads an existing file, and CreateQueue
 * starts an empty queue without touching disk. Save and SaveAs write Downloads back and record the
 * file as the configured queue path. A static lock serializes opening, creating and saving across
 * all instances, and failures are reported through dialogs rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Configuration;
using System.IO;
using System.Windows.Forms;
using DWLManager.Startup.ExceptionHandling;
using DWLManager.Configuration.Presentation;
using DWLManager.Startup.Resources;

namespace DWLManager.DownloadManager
{
    public sealed class QueueDefinition
    {
        private static object syncRoot = new object();

        private QueueDefinition(string fileName)
        {
            FileName = fileName;
            Downloads = new List<DownloadProperties>();
        }

        public static QueueDefinition OpenQueue(string fileName)
        {
            lock (syncRoot)
            {
                var definition = new QueueDefinition(fileName);
                var fileInfo = new FileInfo(fileName);

                try
                {
                    using (FileStream fileStream = fileInfo.OpenRead())
                    using (XmlReader xmlReader = XmlReader.Create(fileStream))
                        definition.ReadFromXml(xmlReader);
                }
                catch (Exception ex)
                {
                    // A missing file stays silent only when ApplicationRegistry.IsKeyExists() is
                    // false; any other failure, or a missing file with the key present, is logged
                    // and shown. Either way null is returned, so callers must check for it.
                    if (!(ex is FileNotFoundException && !ApplicationRegistry.IsKeyExists()))
                    {
                        ExceptionManager.Log(ex);
                        MessageBox.Show(StringTable.GetString("QueueDefinition.UnableOpen", ex.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return null;
                }

                return definition;
            }
        }

        public static QueueDefinition CreateQueue(string fileName)
        {
            lock (syncRoot)
            {
                var definition = new QueueDefinition(fileName);
                var fileInfo = new FileInfo(fileName);

                return definition;
            }
        }

        public void Save()
        {
            SaveAs(FileName);
        }

        public void SaveAs(string fileName)
        {
            lock (syncRoot)
            {
                var fileInfo = new FileInfo(fileName);

                try
                {
                    // FileName and the configured QueueDefinitionPath are updated before writing,
                    // so they point at the new file even if the write below fails.
                    FileName = fileName;
                    Config.Query<DownloadManager.Configuration.QueueManagerOptions>().QueueDefinitionPath = fileName;

                    // Truncating an existing file leaves no stale bytes behind when the new XML is
                    // shorter than the old content.
                    using (FileStream fileStream = fileInfo.Exists ? fileInfo.Open(FileMode.Truncate) : fileInfo.Create())
                    using (XmlWriter xmlWriter = XmlWriter.Create(fileStream))
                        WriteToXml(xmlWriter);
                }
                catch (Exception ex)
                {
                    var directoryDialog = new FilePathDialog();
                    directoryDialog.DialogTitle = StringTable.GetString("QueueLoad.UnableOpen");
                    directoryDialog.Description = StringTable.GetString("QueueLoad.UnableOpenDescription", fileInfo.Name, ex.Message);
                    directoryDialog.SelectedPath = fileInfo.DirectoryName;

                    // The retry calls SaveAs again while the lock is held, which the reentrant
                    // Monitor allows; it repeats until a write succeeds or the user cancels, and
                    // cancel leaves the queue unsaved without an error.
                    if (directoryDialog.ShowDialog() == DialogResult.OK)
                        SaveAs(Path.Combine(directoryDialog.SelectedPath, "queue_definition.xml"));
                }
            }
        }

        public void ReadFromXml(XmlReader reader)
        {
            var serializer = new OptionsSerializer();
            // ReadToFollowing finds each Download element at any depth; the Version attribute is
            // not checked, and entries are appended to Downloads without clearing it first.
            while (reader.ReadToFollowing("Download"))
            {
                var properties = new DownloadProperties();
                serializer.ReadDataOnly(properties, reader);
                Downloads.Add(properties);
            }
        }

        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Downloads");
            writer.WriteAttributeString("Version", "3");

            var serializer = new OptionsSerializer();

            foreach (DownloadProperties dp in Downloads)
            {
                writer.WriteStartElement("Download");
                serializer.WriteDataOnly(dp, writer, null);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public string FileName { get; private set; }
        public List<DownloadProperties> Downloads { get; private set; }
    }
}
