/*
 * Loads a read-only list of JobSchedule items through the CSLA data portal, choosing one of three
 * stored procedures by the type of criteria object it is given. Each GetJobScheduleROList overload
 * wraps its argument in a private criteria class. Fetch tests for EnabledCriteria first, then
 * JobCriteria, and falls back to the unfiltered query for anything else. Each row becomes a
 * JobSchedule through JobSchedule.GetJobSchedule, and the list is unlocked only while rows are
 * added. ItemByID then searches the loaded items.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Csla;
using Csla.Data;
using Csla.Validation;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobSchedule_ROList.<br/>
    /// This is a generated <see cref="JobScheduleROList"/> business object.
    /// </summary>
    [Serializable]
    public class JobScheduleROList : ReadOnlyListBase<JobScheduleROList, JobSchedule>
    {
        #region Find methods

        /// <summary>
        /// Linear scan in load order that returns the first item whose JobScheduleID matches, or
        /// null when none does, including on an empty list.
        /// </summary>
        public JobSchedule ItemByID(int ID)
        {
            foreach (JobSchedule obj in this)
            {
                if (obj.JobScheduleID == ID)
                {
                    return obj;
                }
            }
            return null;
        }

        #endregion

        #region Factory Methods
        public static JobScheduleROList GetJobScheduleROList()
        {
            // Criteria carries no filter, so Fetch falls through to the unfiltered
            // JobScheduleListGet procedure.
            return DataPortal.Fetch<JobScheduleROList>(new Criteria());
        }

        public static JobScheduleROList GetJobScheduleROList(int JobID)
        {
            return DataPortal.Fetch<JobScheduleROList>(new JobCriteria(JobID));
        }

        public static JobScheduleROList GetJobScheduleROList(bool Enabled)
        {
            return DataPortal.Fetch<JobScheduleROList>(new EnabledCriteria(Enabled));
        }

        /// <summary>
        /// Prevents direct creation; use the factory methods.
        /// </summary>
        private JobScheduleROList() { /* Require use of factory methods */ }
        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="JobScheduleROList" /> collection from the database.
        /// </summary>
        private void DataPortal_Fetch(object criteria)
        {
            Fetch(criteria);
        }

        private void Fetch(object criteria)
        {
            using (var dalManager = new SqlDataProvider())
            {
                SafeDataReader reader;
                // An as-cast yields null for any other type, so at most one of these two is
                // non-null; a plain Criteria leaves both null and reaches the else branch.
                EnabledCriteria enabledCriteria = criteria as EnabledCriteria;
                JobCriteria jobCriteria = criteria as JobCriteria;
                if (enabledCriteria != null)
                {
                    reader = new SafeDataReader(dalManager.ExecuteDataReader("JobScheduleListGetByEnabled", enabledCriteria.Enabled));
                }
                else if (jobCriteria != null)
                {
                    reader = new SafeDataReader(dalManager.ExecuteDataReader("JobScheduleListGetByJobID", jobCriteria.JobID));
                }
                else
                {
                    reader = new SafeDataReader(dalManager.ExecuteDataReader("JobScheduleListGet"));
                }
                // Add is refused while the list is read-only, so the flag is cleared for loading
                // and set again once every row is in.
                IsReadOnly = false;
                while (reader.Read())
                {
                    JobSchedule elem = JobSchedule.GetJobSchedule(reader);
                    Add(elem);
                }
                IsReadOnly = true;
                reader.Close();
            }
        }
        #endregion

        #region Criteria Class
        /// <summary>
        /// Has no fields; only its type matters, and that type selects the unfiltered query in
        /// Fetch.
        /// </summary>
        [Serializable]
        private class Criteria
        {
            public Criteria() { }
        }
        #region Job
        [Serializable]
        private class JobCriteria
        {
            public int JobID;
            public JobCriteria(int jobID)
            {
                JobID = jobID;
            }
        }
        #endregion
        #region Enabled
        [Serializable]
        private class EnabledCriteria
        {
            public bool Enabled;
            public EnabledCriteria(bool enabled)
            {
                Enabled = enabled;
            }
        }
        #endregion
        #endregion

    }
}
