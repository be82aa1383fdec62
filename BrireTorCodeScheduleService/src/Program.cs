/*
 * Sets up the shared AppControl settings, then runs a JobRunner on the console until it ends or
 * Ctrl+C stops it.
 */
using System;
using BrireTor.Common;
using BrireTor.Common.Enums;
using BrireTor.Common.Util;

namespace BrireTor.CodeSchedule.Service
{
    /// <summary>
    /// The job runner, as a console program: it runs until Ctrl+C.
    /// </summary>
    static class Program
    {
        public const string REG_LOCATION = "software\\briretor\\codeschedule";

        static int Main()
        {
            AppControl.Instance = new AppControl();
            Microsoft.Win32.RegistryKey Key = RegistryUtil.GetUserRegKey(REG_LOCATION, true);
            // Only the value's presence is checked and its content is never read, so any
            // DiagnosticLogging value turns on detailed logging.
            if (Key.GetValue("DiagnosticLogging") != null)
            {
                AppControl.Instance.LoggingMode = EnumLoggingMode.DetailedDiagnostics;
            }
            else
            {
                AppControl.Instance.LoggingMode = EnumLoggingMode.MinimalDiagnostics;
            }
            Key.Close();
            AppControl.Instance.SingleConnection = true;

            JobRunner runner = new JobRunner();
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                // Cancelling the event keeps the process alive, so runner.Stop can end the run and
                // Run can return an exit code.
                e.Cancel = true;
                runner.Stop();
            };
            // The exit code is 0 when Run reports success and 1 otherwise.
            return runner.Run() ? 0 : 1;
        }
    }
}
