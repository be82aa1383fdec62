/*
 * Starts the Windows Forms application. It sets the logging level from a per-user registry value,
 * checks that the configured database connects and answers a probe query, and reads the
 * registration state from that database. With that state it either shows a trial notice and then
 * the main form, or shows only the registration form once an unregistered trial has expired. Any
 * exception during startup is shown and logged, and the main form opens anyway.
 */
using System;
using System.Windows.Forms;
using BrireTor.CodeSchedule.UI.Util;
using BrireTor.Common.Data;
using BrireTor.Common;
using BrireTor.Common.Util;
using BrireTor.Common.Enums;
using BrireTor.Common.Win;

namespace BrireTor.CodeSchedule.UI
{
    static class Program
    {
        public const string REG_LOCATION = "software\\briretor\\codeschedule";
        public const string REGISTRATION_URL = "http://www.briretor.example/product/codeschedule/codeschedule.aspx";

        /// <summary>
        /// Shared registration state. It starts as a new instance so RegInfo is non-null even when
        /// the database check fails and nothing is read from the database.
        /// </summary>
        static RegistrationInfo m_oRegInfo = new RegistrationInfo();

        public static RegistrationInfo RegInfo
        {
            get { return Program.m_oRegInfo; }
            set { Program.m_oRegInfo = value; }
        }


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            AppControl.Instance = new AppControl();
            // default logging to detailed
            AppControl.Instance.LoggingMode = EnumLoggingMode.DetailedDiagnostics;

            try
            {
                // check for logging setting
                Microsoft.Win32.RegistryKey Key = RegistryUtil.GetUserRegKey(REG_LOCATION, true);
                // Only whether the value exists matters, not what it holds. Without it, logging
                // drops to minimal, so the detailed default above lasts only if an exception is
                // thrown before this point.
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

                Application.EnableVisualStyles();
                // Both calls must run before the first window is created, which is why they come
                // before any message box or form.
                Application.SetCompatibleTextRenderingDefault(false);

                // check if connected to codeschedule database
                ConnectionManager db = new ConnectionManager();

                // The && keeps the probe query from running when no connection can be made.
                if (db.CanConnect() && db.IsValidDB("select jobid from job limit 1"))
                {
                    RegInfo = Register.ReadRegistrationFromDB();
                    if (RegInfo.IsTrial)
                    {
                        MessageUtil.DisplayMessage("Your trial period expires in " + RegInfo.TrialDaysLeft.ToString() + " day(s).");
                    }
                    else if (!RegInfo.IsRegistered && RegInfo.IsTrialExpired)
                    {
                        FRegisterInfo frm = new FRegisterInfo();
                        frm.RegistrationURL = REGISTRATION_URL;
                        Application.Run(frm);
                        // Returning here keeps the main form from opening after the registration
                        // form closes.
                        return;
                    }
                }
                else
                {
                    MessageUtil.DisplayError("You are not currently connected to a valid CodeSchedule database.");
                }

                Application.Run(new frmMain());
            }
            catch(Exception ex)
            {
                MessageUtil.DisplayError("Error: " + ex.Message);
                LogUtil.LogError(ex);
                Application.Run(new frmMain());
            }
        }
    }
}
