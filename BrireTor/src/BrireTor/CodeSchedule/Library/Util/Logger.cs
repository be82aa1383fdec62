using System;
using BrireTor.Common;
using BrireTor.Common.Enums;
using log4net;
using log4net.Config;

namespace BrireTor.CodeSchedule.Library.Util
{
    /// <summary>
    /// Writes the library's and the processes' log through log4net, set up from the program's config file.
    /// </summary>
    public class Logger
    {
        private static Logger m_oCurrent;
        private readonly ILog m_oLog = LogManager.GetLogger("CodeSchedule");

        /// <summary>
        /// On first use, log4net is configured from the program's config file before the logger is
        /// created.
        /// </summary>
        public static Logger Current
        {
            get
            {
                if (m_oCurrent == null)
                {
                    XmlConfigurator.Configure();
                    m_oCurrent = new Logger();
                }
                return m_oCurrent;
            }
        }

        /// <summary>
        /// Writes only with detailed diagnostics, or where the program set no AppControl.
        /// </summary>
        public void LogDebug(string Message)
        {
            if (AppControl.Instance == null || AppControl.Instance.LoggingMode == EnumLoggingMode.DetailedDiagnostics)
            {
                m_oLog.Debug(Message);
            }
        }

        public void LogInfo(string Message)
        {
            m_oLog.Info(Message);
        }

        public void LogError(Exception Ex)
        {
            // The exception's message becomes the log message, and the exception is attached.
            m_oLog.Error(Ex.Message, Ex);
        }

        public void LogError(string Message, Exception Ex)
        {
            m_oLog.Error(Message, Ex);
        }
    }
}
