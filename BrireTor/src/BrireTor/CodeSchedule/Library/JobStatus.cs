using System;
using System.Text;
using Csla;
using Csla.Data;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobStatus (read only object).<br/>
    /// This is a generated <see cref="JobStatus"/> business object.
    /// </summary>
    [Serializable]
    public class JobStatus : JobStatusBase<JobStatus>
    {
        #region Business Properties

        #region JobName

        private string _JobName=string.Empty;
        /// <summary>
        /// Gets the Job Name.
        /// </summary>
        /// <value>The Job Name.</value>
        public string JobName
        {
            get { return _JobName; }
        }
        #endregion

        #region JobStatusDisplay

        private string _JobStatusDisplay = string.Empty;
        /// <summary>
        /// Gets the Job Status Display.
        /// </summary>
        /// <value>The Job Status Display.</value>
        public string JobStatusDisplay
        {
            get { return _JobStatusDisplay; }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether this object is valid.
        /// </summary>
        public override bool IsValid
        {
            get { return base.IsValid; }
        }

        /// <summary>
        /// Gets a value indicating whether this object has changed.
        /// </summary>
        public override bool IsDirty
        {
            get { return base.IsDirty; }
        }

        /// <summary>
        /// Gets the broken rules of this object.
        /// </summary>
        /// <returns>A string describing the broken rules.</returns>
        public override string GetBrokenRules()
        {
            return base.GetBrokenRules();
        }

        #endregion

        #region Constructors
        private JobStatus()
        { /* Require use of factory method */ }
        private JobStatus(Csla.Data.SafeDataReader dr)
        {
            // Used by populator - create instance and load from SafeDataReader
            FetchObject(dr);
            // Marks the object as already stored and not new, so a later Save goes down the update
            // path rather than insert.
            MarkOld();
        }
        #endregion
        internal void CleanUp()
        {
            // The provider is disposed when the stored procedure returns or throws.
            using (SqlDataProvider Provider = new SqlDataProvider())
            {
                Provider.ExecuteNonQuery("JobStatusCleanUp");
            }
        }
        #region Data Access

        /// <summary>
        /// Loads a <see cref="JobStatus"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
        protected internal override void FetchObject(Csla.Data.SafeDataReader reader)
        {
            // parent properties
            try
            {
                // An empty catch means a missing or unreadable column leaves the field at its
                // previous value, which is an empty string on a fresh instance, so loading never
                // fails on these two columns.
                _JobName = reader.GetString("jobname");
            }
            catch
            {
            }
            try
            {
                _JobStatusDisplay = reader.GetString("jobstatus");
            }
            catch
            {
            }
            // The base class loads its own columns from the same reader after the fields above are
            // set.
            base.FetchObject(reader);

        }
        #endregion

        #region Validation Rules

        /// <summary>
        /// Adds custom validation rules.
        /// </summary>
        protected override void AddCustomRules()
        {
        }
        #endregion

        #region Object Authorization

        /// <summary>
        /// Adds authorization rules.
        /// </summary>
        protected override void AddAuthorizationRules()
        {
        }

        /// <summary>
        /// These permission checks always return true, so the SecurityException branches in the
        /// factory methods and Save are never taken.
        /// </summary>
        public static bool CanAddObject()
        {
            return true;
        }

        public static bool CanGetObject()
        {
            return true;
        }

        public static bool CanDeleteObject()
        {
            return true;
        }

        public static bool CanEditObject()
        {
            return true;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="JobStatus"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobStatus"/> object.</returns>
        public static JobStatus NewJobStatus()
        {
            if (!CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to create JobStatus");
            }
            return DataPortal.Create<JobStatus>(new JobStatusCriteria());
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="JobStatus"/> child object.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobStatus"/> object.</returns>
        public static JobStatus NewJobStatusAsChild()
        {
            if (!CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to create JobStatus.");
            }
            return DataPortal.Create<JobStatus>(new JobStatusCriteria(true, false));
        }

        internal static JobStatus EmptyJobStatusAsChild()
        {
            if (!CanGetObject())
            {
                throw new System.Security.SecurityException("User not authorized to view JobStatus.");
            }
            // Unlike NewJobStatusAsChild, this goes through Fetch and is gated by view permission
            // rather than add permission.
            return DataPortal.Fetch<JobStatus>(new JobStatusCriteria(true, true));
        }

        /// <summary>
        /// Factory method. Loads a <see cref="JobStatus"/> object.
        /// </summary>
        /// <param name="jobStatusID">The JobStatusID of the object to load.</param>
        /// <returns>The fetched <see cref="JobStatus"/> object, or <c>null</c> if none was found.</returns>
        public static JobStatus GetJobStatus(int jobStatusID)
        {
            if (!CanGetObject())
            {
                throw new System.Security.SecurityException("User not authorized to view JobStatus.");
            }
            JobStatus jobStatus = DataPortal.Fetch<JobStatus>(new JobStatusCriteria(jobStatusID));
            // A fetch that finds no row still returns an instance, so callers of this overload
            // must expect null rather than an object with empty values.
            if (jobStatus.Populated)
            {
                return jobStatus;
            }
            return null;
        }

        /// <summary>
        /// Builds the object straight from a reader row without the DataPortal and without the
        /// CanGetObject check done by the public overload.
        /// </summary>
        internal static JobStatus GetJobStatus(Csla.Data.SafeDataReader dr)
        {
            return new JobStatus(dr);
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="JobStatus"/> object.
        /// </summary>
        /// <param name="jobStatusID">The JobStatusID of the object to delete.</param>
        public static void DeleteJobStatus(int jobStatusID)
        {
            if (!CanDeleteObject())
            {
                throw new System.Security.SecurityException("User not authorized to remove JobStatus.");
            }
            DataPortal.Delete(new JobStatusCriteria(jobStatusID));
        }

        /// <summary>
        /// Saves the object.
        /// </summary>
        /// <returns>The saved <see cref="JobStatus"/> object.</returns>
        public override JobStatus Save()
        {
            // Every check runs in turn, so a new or deleted object must also pass CanEditObject.
            if (IsDeleted && !CanDeleteObject())
            {
                throw new System.Security.SecurityException("User not authorized to remove JobStatus.");
            }
            if (IsNew && !CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to add JobStatus.");
            }
            if (!CanEditObject())
            {
                throw new System.Security.SecurityException("User not authorized to update JobStatus.");
            }
            return base.Save();
        }
        #endregion

        /// <summary>
        /// Hides object.Equals(object, object): two nulls or any non-JobStatus argument give false
        /// here, while object.Equals returns true for two nulls.
        /// </summary>
        public static bool Equals(object objA, object objB)
        {
            return objA is JobStatus && objB is JobStatus && objA.Equals(objB);
        }
    }
}
