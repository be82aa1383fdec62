/*
 * Writes one message to the Windows event log under the given source and entry type.
 */
using System.Diagnostics;

namespace BrireTor.Common.Util
{
    public class Logger
    {
        public static void WriteToEventLog(string Message, string Source, EventLogEntryType EntryType)
        {
            EventLog.WriteEntry(Source, Message, EntryType);
        }
    }
}
