/*
 * Holds the connection settings file in memory as an XML document. The constructor loads it, the
 * properties read and replace its ConnectionStringId and Connection elements, and SaveFile writes
 * it back. Changes stay in memory until SaveFile is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BrireTor.Common.Data;

namespace BrireTor.Common.Util
{
    /// <summary>
    /// Reads and writes the connection settings file, BrireTor/ConnectionSettings.xml under the user's application data folder.
    /// </summary>
    public class XMLSettingUtil
    {
        private XmlDocument m_oDocument;

        public XMLSettingUtil()
        {
            LoadFile();
        }

        public static string FilePath
        {
            get
            {
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrireTor"), "ConnectionSettings.xml");
            }
        }

        public void LoadFile()
        {
            m_oDocument = new XmlDocument();
            // When there is no file yet, an empty skeleton with both nodes is used instead, so the
            // lookups below find their nodes.
            if (File.Exists(FilePath))
            {
                m_oDocument.Load(FilePath);
            }
            else
            {
                m_oDocument.LoadXml("<ConnectionSettings><ConnectionStringId /><Connections /></ConnectionSettings>");
            }
        }

        public void SaveFile()
        {
            // Creates the BrireTor folder when it is missing, because Save does not create missing
            // directories.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            m_oDocument.Save(FilePath);
        }

        public XmlNodeList Connections
        {
            get { return m_oDocument.SelectNodes("/ConnectionSettings/Connections/Connection"); }
        }

        public Guid ConnectionStringId
        {
            get
            {
                // This assumes the ConnectionStringId node exists; a loaded file without it throws
                // here.
                string id = m_oDocument.SelectSingleNode("/ConnectionSettings/ConnectionStringId").InnerText;
                // An empty node means no connection is selected, and it reads as Guid.Empty.
                return id == string.Empty ? Guid.Empty : new Guid(id);
            }
            set
            {
                m_oDocument.SelectSingleNode("/ConnectionSettings/ConnectionStringId").InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Write-only. It replaces every Connection element with one element per item, in list
        /// order, so an empty list clears them all; reading goes through Connections.
        /// </summary>
        public List<ConnectionString> ConnectionStrings
        {
            set
            {
                XmlNode connections = m_oDocument.SelectSingleNode("/ConnectionSettings/Connections");
                // RemoveAll drops the Connections node's attributes as well as its children.
                connections.RemoveAll();
                foreach (ConnectionString item in value)
                {
                    XmlElement node = m_oDocument.CreateElement("Connection");
                    node.SetAttribute("ID", item.ID.ToString());
                    node.SetAttribute("Name", item.Name);
                    node.SetAttribute("DataSource", item.DataSource);
                    node.SetAttribute("AuthenticationType", item.AuthenticationType);
                    node.SetAttribute("InitialCatalog", item.InitialCatalog);
                    node.SetAttribute("UserId", item.UserId);
                    node.SetAttribute("Password", item.Password);
                    connections.AppendChild(node);
                }
            }
        }
    }
}
