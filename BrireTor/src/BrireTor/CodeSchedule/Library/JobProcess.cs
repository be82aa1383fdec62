using System;
using System.Collections.Specialized;
using System.ComponentModel;
using BrireTor.CodeSchedule.Library;
using System.Data.SqlClient;
using System.IO;
using System.Security.Permissions;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobProcess_Dynamic (dynamic root object).<br/>
    /// This is a generated <see cref="JobProcessBase{T}"/> business object.
    /// This class is an root dynamic object.
    /// </summary>
    [Serializable]
    public class JobProcess : JobProcessBase<JobProcess>
    {
        private Process mobjProcess = null;
        private JobProcessSettingList mobjJobProcessSettingList = null;

        #region Properties
        public string ProcessName
        {
            // Reading the name loads the Process on first use.
            get { return Process.Name; }
        }

        public Process Process
        {
            get
            {
                // Fetched by ProcessID on first access and then kept for the life of this
                // instance.
                if (mobjProcess == null)
                {
                    mobjProcess = Process.GetProcess(this.ProcessID);
                }
                return mobjProcess;
            }
        }

        public JobProcessSettingList JobProcessSettings
        {
            get
            {
                // Loaded on first access. Until then the validity, dirty and rule checks below
                // ignore the settings.
                if (mobjJobProcessSettingList == null)
                {
                    mobjJobProcessSettingList = JobProcessSettingList.GetJobProcessSettingList(this.JobProcessID, true);
                }
                return mobjJobProcessSettingList;
            }
        }

        /// <summary>
        /// Add appends rather than replaces, so a setting name that appears twice returns both
        /// values joined by a comma. For example, Retry=1 and Retry=2 read back as "1,2".
        /// </summary>
        public NameValueCollection GetJobProcessSettings()
        {
            var nvc = new NameValueCollection();
            foreach (var jobProcessSetting in JobProcessSettings)
            {
                nvc.Add(jobProcessSetting.SettingName, jobProcessSetting.SettingValue);
            }
            return nvc;
        }

        #endregion

        #region Constructors
        private JobProcess() { /* require use of factory method */ }

        private JobProcess(SafeDataReader dr)
        {
            FetchObject(dr);
            MarkOld();
        }
        #endregion

        #region Business Properties and Methods

        public override bool IsValid
        {
            get
            {
                // An unloaded list cannot have been edited, so it counts as valid and clean.
                if (mobjJobProcessSettingList != null && !mobjJobProcessSettingList.IsValid)
                {
                    return false;
                }
                return base.IsValid;
            }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || (mobjJobProcessSettingList != null && mobjJobProcessSettingList.IsDirty); }
        }

        public override string GetBrokenRules()
        {
            string brokenRules = base.GetBrokenRules();
            if (mobjJobProcessSettingList != null)
            {
                // Rules from the settings list are appended after this object's own rules.
                brokenRules += mobjJobProcessSettingList.GetBrokenRules();
            }
            return brokenRules;
        }
        #endregion

        #region Validation Rules

        protected override void AddCustomRules()
        {
        }

        #endregion

        #region Authorization Rules

        protected override void AddAuthorizationRules()
        {
        }

        /// <summary>
        /// Checks if the current user can create a new JobProcess object.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to create a new object.</returns>
        public static bool CanAddObject()
        {
            return true;
        }

        /// <summary>
        /// Checks if the current user can retrieve JobProcess.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to retrieve the object.</returns>
        public static bool CanGetObject()
        {
            return true;
        }

        /// <summary>
        /// Checks if the current user can delete a JobProcess object.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to delete the object.</returns>
        public static bool CanDeleteObject()
        {
            return true;
        }

        /// <summary>
        /// Checks if the current user can edit a JobProcess object.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to edit the object.</returns>
        public static bool CanEditObject()
        {
            return true;
        }
        #endregion
        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="JobProcess" /> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobProcess"/>.</returns>
        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Insert, false)]
        public static JobProcess NewJobProcess()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobProcess");
            return DataPortal.Create<JobProcess>(new JobProcessCriteria());
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="JobProcess" /> object as a child .
        /// </summary>
        /// <returns>A reference to the created <see cref="JobProcess" />.</returns>
        public static JobProcess NewJobProcessAsChild()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobProcess.");
            return DataPortal.Create<JobProcess>(new JobProcessCriteria(true, false)); 
        }

        internal static JobProcess EmptyJobProcessAsChild()
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobProcess.");
            return DataPortal.Fetch<JobProcess>(new JobProcessCriteria(true, true));
        }

        /// <summary>
        /// Factory method. Loads a <see cref="JobProcess" /> object, based on given criteria.
        /// </summary>
		/// <param name="jobProcessID">The Job Process ID.</param>
        /// <returns>A reference to the fetched <see cref="JobProcess" />.</returns>
        public static JobProcess GetJobProcess(int jobProcessID)
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobProcess.");
            JobProcess _JobProcess = DataPortal.Fetch<JobProcess>(new JobProcessCriteria(jobProcessID));
            // Returns null when no row matches, because Populated is set only when a row is read.
            return _JobProcess.Populated ? _JobProcess : null;
        }

        internal static JobProcess GetJobProcess(SafeDataReader dr)
        {
            // Built from the reader's current row and marked old, so a later save updates instead
            // of inserting.
            return new JobProcess(dr);
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="JobProcess"/> object, based on given parameters.
		/// </summary>
		/// <param name="jobProcessID">The Job Process ID.</param>
		public static void DeleteJobProcess(int jobProcessID)
        {

            if (!CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove JobProcess.");
            DataPortal.Delete(new JobProcessCriteria(jobProcessID));
        }
		
        /// <overloads>
        /// Factory method. Saves a <see cref="JobProcess" /> object.
        /// </overloads>
        /// <summary>
        /// Factory method. Saves a <see cref="JobProcess" /> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobProcess" />.</returns>
		/// <remarks>Overridden to allow a new <see cref="JobProcess" /> to be created.</remarks>
		public override JobProcess Save()
        {

            // Same check order as Job.Save: delete, then add, then edit. The edit check applies to
            // every save.
            if (IsDeleted && !CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove JobProcess.");
            if (IsNew && !CanAddObject())
                throw new System.Security.SecurityException("User not authorized to add JobProcess.");
            if (!CanEditObject())
                throw new System.Security.SecurityException("User not authorized to update JobProcess.");
            return base.Save();
        }
        #region Children

        #endregion
		#endregion
		#region Query Methods
        /// <summary>
        /// Returns a <see cref="System.Boolean" /> that represents if the two specified <see cref="System.Object" /> are equal.
        /// </summary>
        /// <param name="a">First <see cref="System.String" /> to compare.</param>
        /// <param name="b">Second <see cref="System.String" /> to compare.</param>
        /// <returns>
        /// A <see cref="System.Boolean" /> that represents if the two specified <see cref="System.Object" /> are equal.
        /// </returns>
        public new static bool Equals(object a, object b)
        {
            // Both arguments must be JobProcess before the instance Equals is used.
            return (a is JobProcess) && (b is JobProcess) && a.Equals(b);
        }

        #region UpdateChildren

        /// <summary>
        /// Only a list that was loaded is saved. Settings never read are left untouched.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void UpdateChildren()
        {
            if (mobjJobProcessSettingList != null)
            {
                foreach (var jobProcessSetting in mobjJobProcessSettingList)
                {
                    // Only new settings take this JobProcessID. Existing ones keep the parent they
                    // were stored with.
                    if (jobProcessSetting.IsNew)
                    {
                        jobProcessSetting.JobProcessID = this.JobProcessID;
                    }
                }
                // Save returns the updated list, which replaces the field so that later saves use
                // the current state.
                mobjJobProcessSettingList = mobjJobProcessSettingList.Save();
            }
        }

        #endregion
        #endregion
    }
}
