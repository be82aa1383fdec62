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
            Thread.Sleep(Timeout.Infinite);
            return true;
        }
    }
}
