using System;
using System.Configuration;
using System.Data;
using System.Net;
using BrireTor.Common.Data;

namespace BrireTor.Common.Win
{
    /// <summary>
    /// The trial and registration check.
    /// </summary>
    public class Register
    {
        public const int TRIAL_DAYS = 30;

        /// <summary>
        /// Read once, when the type is first used. Without the setting it is null, and
        /// IsKeyAccepted then accepts no key.
        /// </summary>
        private static string m_sRegistrationServer = ConfigurationManager.AppSettings["RegistrationServer"];

        /// <summary>
        /// The maker's registration server, which says whether a key is accepted.
        /// </summary>
        public static string RegistrationServer
        {
            get { return m_sRegistrationServer; }
            set { m_sRegistrationServer = value; }
        }

        /// <summary>
        /// Reads the trial start and the registration key from the database.
        /// </summary>
        public static RegistrationInfo ReadRegistrationFromDB()
        {
            RegistrationInfo info = new RegistrationInfo();
            using (SqlDataProvider provider = new SqlDataProvider())
            {
                using (DataTable dt = provider.ExecuteSQLDataTable("select trialstartdate, registrationkey from registration"))
                {
                    // With no registration row, the info keeps its defaults: not registered and 0
                    // days left, so the trial reads as expired.
                    if (dt.Rows.Count > 0)
                    {
                        DateTime trialStart = Convert.ToDateTime(dt.Rows[0]["trialstartdate"]);
                        // Counts whole calendar days. A trial started today leaves 30, and one
                        // started 31 days ago leaves max(0, 30 - 31) = 0, never a negative.
                        info.TrialDaysLeft = Math.Max(0, TRIAL_DAYS - (DateTime.Today - trialStart.Date).Days);
                        info.IsRegistered = IsKeyAccepted(Convert.ToString(dt.Rows[0]["registrationkey"]));
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// A key counts only when the registration server accepts it.
        /// </summary>
        private static bool IsKeyAccepted(string Key)
        {
            if (string.IsNullOrEmpty(Key) || string.IsNullOrEmpty(RegistrationServer))
            {
                return false;
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Escaping keeps characters such as & or = inside the key parameter. Only a
                    // body of exactly "accepted", after trimming, counts.
                    return client.DownloadString(RegistrationServer + "?key=" + Uri.EscapeDataString(Key)).Trim() == "accepted";
                }
            }
            catch (WebException)
            {
                // An unreachable or failing server means not accepted, and the caller gets no
                // exception.
                return false;
            }
        }
    }
}
