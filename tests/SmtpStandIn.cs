using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace BrireTor.CodeSchedule.Tests
{
    /// <summary>
    /// Runs the SMTP stand-in (stubs/smtp-server.sh) on port 25 and keeps what it prints of the mail it receives.
    /// </summary>
    public sealed class SmtpStandIn : IDisposable
    {
        private readonly Process m_oServer;
        private readonly StringBuilder m_oOutput = new StringBuilder();

        public SmtpStandIn()
        {
            // Goes four folders up from the test output to the stubs folder.
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "smtp-server.sh");
            ProcessStartInfo info = new ProcessStartInfo("bash", "\"" + script + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            m_oServer = Process.Start(info);
            m_oServer.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
            {
                // The lock is needed because output events arrive on another thread than the
                // readers of Output.
                lock (m_oOutput) { m_oOutput.AppendLine(e.Data); }
            };
            m_oServer.BeginOutputReadLine();
            // This gives the script time to start listening before any mail is sent.
            Thread.Sleep(1500);
        }

        public string Output
        {
            get { lock (m_oOutput) { return m_oOutput.ToString(); } }
        }

        /// <summary>
        /// Whether the text shows in the printed mail within a few seconds.
        /// </summary>
        public bool Received(string text)
        {
            // Polls at most 50 times, 100 ms apart, so about 5 seconds.
            for (int i = 0; i < 50 && !Output.Contains(text); i++)
            {
                Thread.Sleep(100);
            }
            return Output.Contains(text);
        }

        public void Dispose()
        {
            m_oServer.Kill();
            // Waiting for the exit makes sure the server is gone before another test starts a new
            // one on port 25.
            m_oServer.WaitForExit();
        }
    }
}
