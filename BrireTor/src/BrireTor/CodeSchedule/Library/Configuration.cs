/*
 * Supplies scheduler settings from two places. The exception handler name and the DB connection
 * string are read from the application config on every call. The SMTP and notification values are
 * cached in static fields loaded from the first row of the configuration table. The first read of
 * any cached property runs LoadConfiguration, which fills all five fields and sets the shared
 * loaded flag. SaveConfiguration writes the cached values back.
 */
using System;
using System.Configuration;
using System.Web;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    public static class Configuration
    {
        public static string ExceptionHandler
        {
            get
            {
                return ConfigurationManager.AppSettings["ExceptionHandler"];
            }
        }

        public static class ConnectionStrings
        {
            public static string Default
            {
                get
                {
                    // If there is no DB entry, the ConnectionStrings indexer returns null, so this
                    // getter throws instead of returning null.
                    return ConfigurationManager.ConnectionStrings["DB"].ConnectionString;
                }
            }
        }

        private static string m_sSMTPServer = string.Empty;
        public static string SMTPServer
        {
            get
            {
                if (!m_bConfigLoaded)
                {
                    LoadConfiguration();
                }
                return m_sSMTPServer;
            }
            // Setters leave the loaded flag false. So a value set before any read or explicit
            // LoadConfiguration call is overwritten when the first read loads a table row.
            set
            {
                m_sSMTPServer = value;
            }
        }

        private static string m_sSMTPUserName = string.Empty;
        public static string SMTPUserName
        {
            get
            {
                if (!m_bConfigLoaded)
                {
                    LoadConfiguration();
                }
                return m_sSMTPUserName;
            }
            set
            {
                m_sSMTPUserName = value;
            }
        }


        private static string m_sSMTPPassword = string.Empty;
        public static string SMTPPassword
        {
            get
            {
                if (!m_bConfigLoaded)
                {
                    LoadConfiguration();
                }
                return m_sSMTPPassword;
            }
            set
            {
                m_sSMTPPassword = value;
            }
        }


        private static bool m_bSMTPRequiresSSL = false;
        public static bool SMTPRequiresSSL 
        {
            get
            {
                if (!m_bConfigLoaded)
                {
                    LoadConfiguration();
                }
                return m_bSMTPRequiresSSL;
            }
            set
            {
                m_bSMTPRequiresSSL = value;
            }
        }

        private static string m_sNotificationFromEmailAddress = string.Empty;
        public static string NotificationFromEmailAddress
        {
            get
            {
                if (!m_bConfigLoaded)
                {
                    LoadConfiguration();
                }
                return m_sNotificationFromEmailAddress;
            }
            set
            {
                m_sNotificationFromEmailAddress = value;
            }
        }



        /// <summary>
        /// Shared by all five cached getters and set only at the end of LoadConfiguration. A load
        /// that throws leaves it false, so the next read tries again.
        /// </summary>
        private static bool m_bConfigLoaded = false;
        public static void LoadConfiguration()
        {
            //Load configuration info from the database
            using (SqlDataProvider dbAccess = new SqlDataProvider())
            {
                using (System.Data.DataTable dt = dbAccess.ExecuteSQLDataTable("select * from configuration"))
                {
                    // Only the first row is used. With zero rows the fields keep their current
                    // values, yet the flag is still set and no reload follows.
                    if (dt.Rows.Count > 0)
                    {
                        m_sSMTPServer = Convert.ToString(dt.Rows[0]["SMTPServer"]);
                        m_sNotificationFromEmailAddress = Convert.ToString(dt.Rows[0]["NotificationFromEmailAddress"]);
                       
                        m_sSMTPUserName = Convert.ToString(dt.Rows[0]["SMTPUserName"]);
                        m_sSMTPPassword = Convert.ToString(dt.Rows[0]["SMTPPassword"]);
                        // A NULL SMTPRequiresSSL makes Convert.ToBoolean throw on DBNull. NULL
                        // text columns become empty strings through Convert.ToString.
                        m_bSMTPRequiresSSL = Convert.ToBoolean(dt.Rows[0]["SMTPRequiresSSL"]);
                    }
                }
            }

            m_bConfigLoaded = true;
        }

        public static void SaveConfiguration()
        {
            //Save configuration info to the database
            using (SqlDataProvider dbAccess = new SqlDataProvider())
            {
                // All existing rows are removed first, so the table ends up holding just the one
                // row inserted below.
                dbAccess.ExecuteSQL("delete from configuration");

                // Values come from the cached fields without loading first, so saving before any
                // read or set writes the empty and false defaults. The value order must match the
                // column list.
                string sSQL = "insert into configuration(" +
                                "smtpserver,smtpusername,smtppassword,smtprequiresssl,notificationfromemailaddress" +
                                ") values(" +
                                dbAccess.sqlFormat(m_sSMTPServer) + "," +
                                dbAccess.sqlFormat(m_sSMTPUserName) + "," +
                                dbAccess.sqlFormat(m_sSMTPPassword) + "," +
                                dbAccess.sqlFormat(m_bSMTPRequiresSSL) + "," +
                                dbAccess.sqlFormat(m_sNotificationFromEmailAddress) + ")";
                dbAccess.ExecuteSQL(sSQL);
            }
         }
    }
}
