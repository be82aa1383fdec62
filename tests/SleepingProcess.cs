using System;
using System.Threading;
using BrireTor.CodeSchedule.Library;

namespace BrireTor.CodeSchedule.Tests
{
    /// <summary>
    /// A process plug-in that never ends by itself, for the runner's MaxDuration.
    /// </summary>
    public class SleepingProcess : CodeScheduleProcess
    {
        public override bool Execute()
        {
            // This never returns, so only the runner's MaxDuration abort can end it.
            Thread.Sleep(Timeout.Infinite);
            return true;
        }
    }

    /// <summary>
    /// A process plug-in that can not be started, for the runner's failed start.
    /// </summary>
    public class UnstartableProcess : CodeScheduleProcess
    {
        public override void Start()
        {
            // The runner records this message as the process detail, and the runner test checks
            // that exact text.
            throw new InvalidOperationException("The process can not start.");
        }

        public override bool Execute()
        {
            return true;
        }
    }
}
