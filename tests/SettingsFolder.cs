using System;
using System.IO;
using BrireTor.Common;

namespace BrireTor.CodeSchedule.Tests
{
    /// <summary>
    /// Points the user's application data folder (where the connection settings file lives) at a new temporary folder.
    /// </summary>
    /// <remarks>Mono reads XDG_CONFIG_HOME for Environment.SpecialFolder.ApplicationData.</remarks>
    public sealed class SettingsFolder : IDisposable
    {
        /// <summary>
        /// The earlier value is kept for Dispose. It may be null, and then Dispose removes the
        /// variable.
        /// </summary>
        private readonly string m_sOld = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string m_sFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SettingsFolder()
        {
            Directory.CreateDirectory(m_sFolder);
            // The variable is set before the new AppControl is made.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_sFolder);
            AppControl.Instance = new AppControl();
            AppControl.Instance.SingleConnection = true;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_sOld);
            // The recursive delete also removes the settings file written into the folder.
            Directory.Delete(m_sFolder, true);
        }
    }
}
