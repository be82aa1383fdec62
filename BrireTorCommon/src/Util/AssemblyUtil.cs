/*
 * Reads the entry assembly's simple name or file location; on failure it logs the error to the
 * event log and returns an empty string instead of throwing.
 */
using System;
using System.Reflection;
using System.Diagnostics;

namespace BrireTor.Common.Util
{
    public class AssemblyUtil
    {
        public static string GetEntryAssemblyName()
        {
            try
            {
                return  Assembly.GetEntryAssembly().FullName.Split(',')[0];
            }
            catch (Exception ex)
            {
                Logger.WriteToEventLog(ex.Message, "BrireTor Library", EventLogEntryType.Error);
            }

            return string.Empty;
        }
        public static string GetEntryAssemblyLocation()
        {
            try
            {
                return Assembly.GetEntryAssembly().Location;
            }
            catch (Exception ex)
            {
                Logger.WriteToEventLog(ex.Message, "BrireTor Library", EventLogEntryType.Error);
            }

            return string.Empty;
        }
    }
}
