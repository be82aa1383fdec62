using System;
using BrireTor.CodeSchedule.Library;
using System.Data.SqlClient;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using System.Security.Permissions;
using Csla;
using Csla.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobStatusDetail (dynamic root object).<br/>
    /// This is a generated <see cref="JobStatusDetailBase{T}"/> business object.
    /// This class is an root dynamic object.
    /// </summary>
    [Serializable]
    public class JobStatusDetail : JobStatusDetailBase<JobStatusDetail>
    {
        private string _ProcessName;
        public string ProcessName
        {
            get { return _ProcessName; }
        }
        private string _ProcessStatusDisplay;
        public string ProcessStatusDisplay
        {
            get { return _ProcessStatusDisplay; }
        }

        #region Constructors
        private JobStatusDetail() { /* require use of factory method */ }

        private JobStatusDetail(SafeDataReader dr)
        {
            FetchObject(dr);
            MarkOld();
        }
        #endregion

        protected internal override void FetchObject(SafeDataReader reader)
        {
            try { _ProcessName = reader.GetString("processname"); }
            catch { /* do nothing */ }

            try { _ProcessStatusDisplay = reader.GetString("processstatus"); }
            catch { /* do nothing */ }
            base.FetchObject(reader);
        }
#region Business Properties and Methods

        public override bool IsValid
        {
            get { return base.IsValid; }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty; }
        }

        public override string GetBrokenRules()
        {
            return base.GetBrokenRules();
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
        /// Checks if the current user can create a new JobStatusDetail object.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to create a new object.</returns>
        public static bool CanAddObject()
        {
            return true;
        }

        /// <summary>
        /// Checks if the current user can retrieve JobStatusDetail.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to retrieve the object.</returns>
        public static bool CanGetObject()
        {
            return true;
        }

        /// <summary>
        /// Checks if the current user can delete a JobStatusDetail object.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to delete the object.</returns>
        public static bool CanDeleteObject()
        {
            return true;
        }

        /// <summary>
        /// Checks if the current user can edit a JobStatusDetail object.
        /// </summary>
        /// <returns>A value indicating if the current user has permission to edit the object.</returns>
        public static bool CanEditObject()
        {
            return true;
        }
        #endregion
        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="JobStatusDetail" /> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobStatusDetail"/>.</returns>
        [System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Insert, false)]
        public static JobStatusDetail NewJobStatusDetail()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobStatusDetail");
            return DataPortal.Create<JobStatusDetail>(new JobStatusDetailCriteria());
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="JobStatusDetail" /> object as a child .
        /// </summary>
        /// <returns>A reference to the created <see cref="JobStatusDetail" />.</returns>
        public static JobStatusDetail NewJobStatusDetailAsChild()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobStatusDetail.");
            return DataPortal.Create<JobStatusDetail>(new JobStatusDetailCriteria(true, false)); 
        }

	    internal static JobStatusDetail EmptyJobStatusDetailAsChild()
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobStatusDetail.");
	        return DataPortal.Fetch<JobStatusDetail>(new JobStatusDetailCriteria(true, true));
	    }

        /// <summary>
        /// Factory method. Loads a <see cref="JobStatusDetail" /> object, based on given criteria.
        /// </summary>
		/// <param name="jobStatusDetailID">The Job Status Detail ID.</param>
        /// <returns>A reference to the fetched <see cref="JobStatusDetail" />.</returns>
        public static JobStatusDetail GetJobStatusDetail(int jobStatusDetailID)
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobStatusDetail.");
            JobStatusDetail _JobStatusDetail = DataPortal.Fetch<JobStatusDetail>(new JobStatusDetailCriteria(jobStatusDetailID));
            return _JobStatusDetail.Populated ? _JobStatusDetail : null;
        }

        internal static JobStatusDetail GetJobStatusDetail(SafeDataReader dr)
        {
            return new JobStatusDetail(dr);
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="JobStatusDetail"/> object, based on given parameters.
		/// </summary>
		/// <param name="jobStatusDetailID">The Job Status Detail ID.</param>
		public static void DeleteJobStatusDetail(int jobStatusDetailID)
        {

            if (!CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove JobStatusDetail.");
            DataPortal.Delete(new JobStatusDetailCriteria(jobStatusDetailID));
        }
		
        /// <overloads>
        /// Factory method. Saves a <see cref="JobStatusDetail" /> object.
        /// </overloads>
        /// <summary>
        /// Factory method. Saves a <see cref="JobStatusDetail" /> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobStatusDetail" />.</returns>
		/// <remarks>Overridden to allow a new <see cref="JobStatusDetail" /> to be created.</remarks>
		public override JobStatusDetail Save()
        {

            if (IsDeleted && !CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove JobStatusDetail.");
            if (IsNew && !CanAddObject())
                throw new System.Security.SecurityException("User not authorized to add JobStatusDetail.");
            if (!CanEditObject())
                throw new System.Security.SecurityException("User not authorized to update JobStatusDetail.");
            return base.Save();
        }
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
            return (a is JobStatusDetail) && (b is JobStatusDetail) && a.Equals(b);
        }
        #endregion
	}
}
