using System;
using System.Data;
using MySqlConnector;

namespace BrireTor.Common.Data
{
    /// <summary>
    /// Runs the database's stored procedures by name, and plain SQL statements.
    /// MariaDB stands in for SQL Server here: MySqlConnector reads the same connection string keys.
    /// </summary>
    public class SqlDataProvider : DataProviderBase, IDisposable
    {
        private MySqlConnection m_oConnection;

        #region Constructors

        /// <summary>
        /// Uses the connection selected in the connection settings.
        /// </summary>
        public SqlDataProvider() : this(new ConnectionManager().ConnectionString.ToString())
        {
        }

        public SqlDataProvider(string connectionString) : base(connectionString)
        {
        }

        #endregion

        /// <summary>
        /// One connection is opened on first use and shared by every command of this provider.
        /// </summary>
        private MySqlConnection Connection
        {
            get
            {
                if (m_oConnection == null)
                {
                    // kept only once open, so that a failed open is tried again
                    MySqlConnection connection = new MySqlConnection(_connectionString);
                    connection.Open();
                    m_oConnection = connection;
                }
                return m_oConnection;
            }
        }

        /// <summary>
        /// Builds the stored procedure's command, giving its parameters the values in order.
        /// A DateTime.MinValue or null value is stored as NULL.
        /// </summary>
        private MySqlCommand GetProcedureCommand(string procedureName, object[] values)
        {
            MySqlCommand command = new MySqlCommand(procedureName, Connection);
            command.CommandType = CommandType.StoredProcedure;
            // DeriveParameters asks the server for the procedure's parameters on every call.
            // Values then bind by position, so they must follow the declared parameter order. More
            // values than parameters throws, and fewer leave the rest unset.
            MySqlCommandBuilder.DeriveParameters(command);

            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i];
                if (value == null || (value is DateTime && (DateTime)value == DateTime.MinValue))
                {
                    value = DBNull.Value;
                }
                command.Parameters[i].Value = value;
            }
            return command;
        }

        public IDataReader ExecuteDataReader(string procedureName, params object[] values)
        {
            // The reader holds the shared connection; MySqlConnector allows one open reader per
            // connection, so close it before the next command.
            return GetProcedureCommand(procedureName, values).ExecuteReader();
        }

        public void ExecuteNonQuery(string procedureName, params object[] values)
        {
            GetProcedureCommand(procedureName, values).ExecuteNonQuery();
        }

        /// <summary>
        /// Runs a create procedure and gives the new ID it selects.
        /// </summary>
        public int ExecuteScalar(string procedureName, params object[] values)
        {
            // No result row gives null, which converts to 0; a NULL value throws
            // InvalidCastException.
            return Convert.ToInt32(GetProcedureCommand(procedureName, values).ExecuteScalar());
        }

        public override void ExecuteSQL(string SQL)
        {
            new MySqlCommand(SQL, Connection).ExecuteNonQuery();
        }

        public DataTable ExecuteSQLDataTable(string SQL)
        {
            DataTable table = new DataTable();
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(SQL, Connection))
            {
                adapter.Fill(table);
            }
            return table;
        }

        public string sqlFormat(string Value)
        {
            if (Value == null)
            {
                return "NULL";
            }
            // MariaDB treats backslash as an escape in string literals by default, so it is
            // doubled as well as the quote. Example: O'Brien\x gives 'O''Brien\\x'. Null gives the
            // unquoted keyword NULL.
            return "'" + Value.Replace("\\", "\\\\").Replace("'", "''") + "'";
        }

        public string sqlFormat(bool Value)
        {
            return Value ? "1" : "0";
        }

        public void Dispose()
        {
            if (m_oConnection != null)
            {
                m_oConnection.Dispose();
                // Clearing the field lets a later command open a fresh connection.
                m_oConnection = null;
            }
        }
    }
}
