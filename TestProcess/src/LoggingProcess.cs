/*
 * Writes the configured message to the log five times, updating Message with each call number, and
 * always returns true.
 */
using System;
using System.Security;
using BrireTor.CodeSchedule.Library;
using System.Threading;

namespace TestProcess
{
    [Serializable]
    public class LoggingProcess : CodeScheduleProcess
    {
        // dummy logging process
        public override bool Execute()
        {
            string message = GetSetting("Message");            
            
            for (int i = 1; i <= 5; i++)
            {
                Log.LogInfo(message + " - [logging process] call " + i);
                Message = "executing call " + i;
                // Five 5000 ms pauses make each run last about 25 seconds.
                Thread.Sleep(5000);
            }

            return true;
        }
    }
}
