using BrireTor.Common.Enums;

namespace BrireTor.Common
{
    /// <summary>
    /// The settings a program sets at its start for the shared library.
    /// </summary>
    public class AppControl
    {
        /// <summary>
        /// Must be assigned at startup; ConnectionManager reads it without a null check.
        /// </summary>
        public static AppControl Instance { get; set; }

        public EnumLoggingMode LoggingMode { get; set; }

        /// <summary>
        /// Whether the program uses the one connection selected in the connection settings.
        /// </summary>
        public bool SingleConnection { get; set; }
    }
}
