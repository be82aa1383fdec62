/*
 * Keeps a list of named connection strings read from an XML settings helper, tracks which one is
 * selected, and builds a database provider for the selected one to run test queries. The list, the
 * selection and the provider are each built on first read and cached in fields; Refresh clears all
 * three and reloads the settings file so the next read rebuilds them. Selecting, removing or
 * saving a connection changes the cached list or selection and then writes the selected ID and the
 * whole list back. Changing the selection drops the cached provider, so the next query uses the
 * new connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Xml;

namespace BrireTor.Common.Data
{
    public class ConnectionManager
    {
        /// <summary>
        /// Cached provider; both the ConnectionString setter and Refresh set it to null so it is
        /// rebuilt on next use.
        /// </summary>
        private DataProviderBase m_oDataProvider;
        private List<ConnectionString> m_oConnectionStrings;
        private ConnectionString m_oConnectionString;
        private Util.XMLSettingUtil m_oXMLSettingUtil;
        /// <summary>
        /// Nothing shown changes this value, so the DataProvider getter always takes its SQL Server
        /// branch.
        /// </summary>
        private EnumDBType m_eDBType = EnumDBType.SQLServer;
        private string m_sAppName = string.Empty;

        
        public ConnectionManager()
        {
            m_oXMLSettingUtil = new Util.XMLSettingUtil();
        }

        
        
        public ConnectionManager(ConnectionString _ConnectionString)
        {
            m_oXMLSettingUtil = new Util.XMLSettingUtil();
            m_oConnectionString = _ConnectionString;
        }

        public void Refresh()
        {
            m_oConnectionString = null;
            m_oConnectionStrings = null;
            m_oDataProvider = null;
            m_oXMLSettingUtil.LoadFile();
        }

        public string AppName
        {
            get
            {
                // An empty string means "not looked up yet"; if the lookup itself returns empty
                // after a failure, it is retried on the next read.
                if (m_sAppName == string.Empty)
                {
                    m_sAppName = Util.AssemblyUtil.GetEntryAssemblyName();
                }

                return m_sAppName;
            }
        }

        private DataProviderBase DataProvider
        {
            get
            {
                if (m_oDataProvider == null)
                {
                    switch (this.DBType)
                    {
                        case EnumDBType.SQLServer:
                                // Reading ConnectionString here can itself trigger the lazy
                                // selection below before the provider is built from its text.
                                m_oDataProvider = new SqlDataProvider(this.ConnectionString.ToString());
                            break;
                        default:
                            break;
                    }
                }

                return m_oDataProvider;
            }

        }

        
        
        public List<ConnectionString> ConnectionStrings
        {
            get
            {
                if (m_oConnectionStrings == null)
                {
                    m_oConnectionStrings = new List<ConnectionString>();

                    ConnectionString _ConnectionString;
                    // Each XML node from the settings becomes one ConnectionString parsed from its
                    // OuterXml, kept in file order.
                    foreach (XmlNode _Node in m_oXMLSettingUtil.Connections)
                    {
                        _ConnectionString = new ConnectionString(_Node.OuterXml);
                        m_oConnectionStrings.Add(_ConnectionString);
                    }
                }

                return m_oConnectionStrings;
            }

        }

        public ConnectionString GetConnection(string _Name)
        {
            foreach (ConnectionString _ConnectionString in this.ConnectionStrings)
            {
                // The match ignores case, so "Main" finds "MAIN"; the first match wins, and null
                // is returned when nothing matches.
                if (_ConnectionString.Name.ToUpper() == _Name.ToUpper())
                {
                    return _ConnectionString;
                }
            }

            return null;
        }

        public ConnectionString ConnectionString
        {
            get
            {
                if (m_oConnectionString == null)
                {
                    // Starts from an empty ConnectionString, so this getter does not return null
                    // here; with SingleConnection on, it is replaced by the entry whose ID equals
                    // the stored ID (the last one if several match), otherwise the empty one
                    // stays.
                    m_oConnectionString = new ConnectionString();
                    if (AppControl.Instance.SingleConnection)
                    {
                        
                        Guid _ConnectionId = m_oXMLSettingUtil.ConnectionStringId;

                        foreach (ConnectionString _ConnectionString in this.ConnectionStrings)
                        {
                            if (_ConnectionString.ID == _ConnectionId)
                            {
                                m_oConnectionString = _ConnectionString;
                            }
                        }

                        
                    }

                }

                return m_oConnectionString;
            }
            set
            {
                m_oConnectionString = value;
                // The provider was built from the old connection text, so it is discarded here.
                m_oDataProvider = null;
            }
        }

        private EnumDBType DBType
        {
            get
            {
                return m_eDBType;
            }

        }

        public bool CanConnect()
        {
            try
            {
                // The provider is created on this first call; any exception, including one while
                // creating it, yields false.
                this.DataProvider.ExecuteSQL("select 1");
            }
            catch
            {
                return false;
            }

            return true;
        }

        
        
        
        public bool IsValidDB(string _ValidateQuery)
        {
            try
            {
                // Same pattern as CanConnect, but runs the caller's query, so any failure of that
                // query counts as an invalid database.
                this.DataProvider.ExecuteSQL(_ValidateQuery);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Select the connection string.
        /// </summary>
        public void SelectConnectionString(ConnectionString _ConnectionString)
        {
            this.ConnectionString = _ConnectionString;
            SaveFile();
        }

        /// <summary>
        /// Remove the given connection string.
        /// </summary>
        public void RemoveConnectionString(ConnectionString _ConnectionString)
        {
            // If the removed entry is the selected one, the selection is cleared; SaveFile then
            // reads ConnectionString, which rebuilds it through the getter.
            if (_ConnectionString.ID == this.ConnectionString.ID)
            {
                this.ConnectionString = null;
            }

            this.ConnectionStrings.Remove(_ConnectionString);
            SaveFile();
        }

        /// <summary>
        /// Save the connection string
        /// </summary>
        public void SaveConnectionString(ConnectionString _ConnectionString)
        {
            bool _IsExist = false;
            foreach (ConnectionString _Item in ConnectionStrings)
            {
                // Names match after trimming and ignoring case, so " Main" updates "MAIN" in
                // place; the existing entry keeps its ID and takes the incoming name's spelling.
                if (_Item.Name.ToUpper().Trim() == _ConnectionString.Name.ToUpper().Trim())
                {
                    _Item.Name = _ConnectionString.Name;
                    _Item.DataSource = _ConnectionString.DataSource;
                    _Item.AuthenticationType = _ConnectionString.AuthenticationType;
                    _Item.InitialCatalog = _ConnectionString.InitialCatalog;
                    _Item.UserId = _ConnectionString.UserId;
                    _Item.Password = _ConnectionString.Password;

                    _IsExist = true;
                    break;
                }
            }

            if (! _IsExist)
            {
                // A new entry always gets a fresh GUID, replacing any ID the argument already had.
                _ConnectionString.ID = Guid.NewGuid();
                this.ConnectionStrings.Add(_ConnectionString);
            }

             SaveFile();
        }

        private void SaveFile()
        {
            // The ID and the list are both set before the single SaveFile call, so one write
            // stores them together.
            m_oXMLSettingUtil.ConnectionStringId = this.ConnectionString.ID;
            m_oXMLSettingUtil.ConnectionStrings = this.ConnectionStrings;
            m_oXMLSettingUtil.SaveFile();
        }


    }
}
