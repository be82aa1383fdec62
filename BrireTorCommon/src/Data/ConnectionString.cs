/*
 * One named connection's settings, either built empty or parsed from a Connection element's
 * attributes, and turned into a connection string by ToString.
 */
using System;
using System.Xml;

namespace BrireTor.Common.Data
{
    /// <summary>
    /// One database connection of the connection settings file.
    /// </summary>
    public class ConnectionString
    {
        public ConnectionString()
        {
            // Every text field starts empty rather than null, so ToString's empty check and its
            // concatenation work on a new object.
            Name = string.Empty;
            DataSource = string.Empty;
            AuthenticationType = string.Empty;
            InitialCatalog = string.Empty;
            UserId = string.Empty;
            Password = string.Empty;
        }

        /// <summary>
        /// Reads a connection from its Connection element.
        /// </summary>
        public ConnectionString(string Xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Xml);
            XmlElement node = doc.DocumentElement;
            // The ID attribute must hold a valid Guid. A missing ID reads as an empty string,
            // which throws here, and so does a malformed one.
            ID = new Guid(node.GetAttribute("ID"));
            Name = node.GetAttribute("Name");
            DataSource = node.GetAttribute("DataSource");
            AuthenticationType = node.GetAttribute("AuthenticationType");
            InitialCatalog = node.GetAttribute("InitialCatalog");
            UserId = node.GetAttribute("UserId");
            Password = node.GetAttribute("Password");
        }

        public Guid ID { get; set; }

        public string Name { get; set; }

        public string DataSource { get; set; }

        public string AuthenticationType { get; set; }

        public string InitialCatalog { get; set; }

        public string UserId { get; set; }

        public string Password { get; set; }

        public override string ToString()
        {
            // With no data source there is nothing to connect to, so the result is an empty string
            // rather than a partial one.
            if (DataSource == string.Empty)
            {
                return string.Empty;
            }
            // Name and AuthenticationType are not used here. For example, DataSource "db1" and
            // InitialCatalog "Jobs" give "Data Source=db1;Initial Catalog=Jobs;User
            // ID=…;Password=…".
            return "Data Source=" + DataSource + ";Initial Catalog=" + InitialCatalog + ";User ID=" + UserId + ";Password=" + Password;
        }
    }
}
