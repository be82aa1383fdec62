using System;
using System.Text;
using Csla;
using Csla.Validation;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// Adds SettingName, which is read from the fetch result but not passed by the base insert or
    /// update.
    /// </summary>
    [Serializable()]
    public class JobProcessSetting: JobProcessSettingBase<JobProcessSetting>
    {
        #region Properties

        private string _SettingName;

        public string SettingName
        {
            get { return _SettingName; }
            set { _SettingName = value; }
        }
        #endregion

        #region Constructors

        private JobProcessSetting() {}  

        /// <summary>
        /// MarkOld keeps an object built from an existing row from being inserted again on save.
        /// </summary>
        private JobProcessSetting(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
            MarkOld();
        }

        #endregion

        #region IsValid / IsDirty / Children / GetBrokenRules()

		/// <summary>
		/// Gets a boolean value indicating whether the object is valid.
		/// </summary>
		public override bool IsValid
		{
			get { return base.IsValid; }
		}

		/// <summary>
		/// Gets a boolean value indicating whether property
		/// data has been modified or any child collection
		/// is dirty.
		/// </summary>
        public override bool IsDirty
		{
			get { return base.IsDirty; }
		}

		/// <summary>
		/// Gets a string containing the broken rules list.
		/// </summary>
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
        /// Determines whether the current user can create a new object.
        /// </summary>
        public static bool CanAddObject()
        {
            // All four Can* checks return true unconditionally, so none of the security exceptions
            // below is thrown as the code stands.
            return true;
        }

        /// <summary>
        /// Determines whether the current user can retrieve objects.
        /// </summary>
        public static bool CanGetObject()
        {
            return true;
        }

        /// <summary>
        /// Determines whether the current user can delete objects.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return true;
        }

        /// <summary>
        /// Determines whether the current user can change objects.
        /// </summary>
        public static bool CanEditObject()
        {
            return true;
        }

        #endregion

        #region Factory Methods

        protected internal override void FetchObject(Csla.Data.SafeDataReader reader)
		{
            // The extra column is read before the base fields, and the base sets Populated once
            // all of them are copied.
            _SettingName = reader.GetString("SettingName");

            base.FetchObject(reader);
		}

        public static JobProcessSetting NewJobProcessSetting()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobProcessSetting");
            // The default criteria has IsChild false, so this object is saved on its own through
            // the data portal.
            return DataPortal.Create<JobProcessSetting>(new JobProcessSettingCriteria());
        } 

        public static JobProcessSetting NewJobProcessSettingAsChild()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobProcessSetting.");
            // IsChild true makes DataPortal_Create mark the object as a child, so the owning list
            // saves it.
            return DataPortal.Create<JobProcessSetting>(new JobProcessSettingCriteria(true, false));
        } 
      
        internal static JobProcessSetting EmptyJobProcessSettingAsChild()
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobProcessSetting.");
            // An IsEmpty criteria skips the database query. Going through Fetch rather than Create
            // leaves the object marked old, and the caller fills it with FetchObject.
            return DataPortal.Fetch<JobProcessSetting>(new JobProcessSettingCriteria(true, true));
        }

        public static JobProcessSetting GetJobProcessSetting(int jobProcessSettingID)
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobProcessSetting.");
            JobProcessSetting retValue = DataPortal.Fetch<JobProcessSetting>(new JobProcessSettingCriteria(jobProcessSettingID));
            // Populated is set only when a row was read, so a missing ID returns null instead of
            // an empty object.
            if (retValue.Populated)
                return retValue;
            else
		    	return null;
        }
        
        internal static JobProcessSetting GetJobProcessSetting(Csla.Data.SafeDataReader dr)
		{
			return new JobProcessSetting(dr);
		}

        public static void DeleteJobProcessSetting(int jobProcessSettingID)
        {
            if (!CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove JobProcessSetting.");
            DataPortal.Delete(new JobProcessSettingCriteria(jobProcessSettingID));	
        }
		#endregion
		#region Save Overrides
		/// <summary>
		/// Saves the <see cref="JobProcessSetting"/> object.
		/// </summary>
		/// <returns>The updated <see cref="JobProcessSetting"/> object.</returns>
		public override JobProcessSetting Save()
		{
			// Each Can* check matches the kind of save being done: delete, add or edit.
			if (IsDeleted && !CanDeleteObject())
				throw new System.Security.SecurityException("User not authorized to remove JobProcessSetting.");
			else if (IsNew && !CanAddObject())
				throw new System.Security.SecurityException("User not authorized to add JobProcessSetting.");
			else if (!CanEditObject())
				throw new System.Security.SecurityException("User not authorized to update JobProcessSetting.");
			return base.Save();
		}
		#endregion
		#region Common
		/// <summary>
		/// Determines whether the specified <see cref="Object"></see> is equal to the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <param name="a">The first <see cref="JobProcessSetting"/> to compare.</param>
		/// <param name="b">The second <see cref="JobProcessSetting"/> to compare.</param>
		/// <returns>
		///     <c>true</c> if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, <c>false</c>.
		/// </returns>
		public static bool Equals(object a, object b)
		{
			// True only when both are JobProcessSetting with the same JobProcessSettingID; two
			// nulls give false.
			if (a is JobProcessSetting && b is JobProcessSetting && a.Equals(b))
				return true;
			else
				return false;
		}
		#endregion
   }
}
