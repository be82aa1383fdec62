using System;
using System.Diagnostics;
using BrireTor.Common.Util;

namespace BrireTor.CodeSchedule.UI.Util
{
    internal class LogUtil
    {
        /// <summary>
        /// Writes the error to the Application Event Log.
        /// </summary>
        internal static void LogError(Exception Ex)
        {
            // ToString includes the type, message, stack trace and inner exceptions.
            Logger.WriteToEventLog(Ex.ToString(), "CodeSchedule", EventLogEntryType.Error);
        }
    }
}
