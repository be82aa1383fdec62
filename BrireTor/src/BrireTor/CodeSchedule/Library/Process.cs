using System;
using Csla;

namespace BrireTor.CodeSchedule.Library
{
	/// <summary>
	/// Process business object.
	/// </summary>
	[Serializable]	
	public class Process : ProcessBase<Process>
	{
        #region " Child Lists "

        private ProcessSettingList mobjProcessSettings;
        /// <summary>
        /// Settings load on first access. A new process gets an empty list, and an existing one
        /// loads the rows for its ProcessID.
        /// </summary>
        public ProcessSettingList ProcessSettings
        {
            // Can't use auto-instantiation here because it calls a private constructor
            get
            {
                if (mobjProcessSettings == null)
                {
                    // A new process has no stored ProcessID to load settings by.
                    if (IsNew)
                        mobjProcessSettings = ProcessSettingList.NewList();
                    else
                        mobjProcessSettings = ProcessSettingList.GetList(this.ProcessID, true);
                }
                return mobjProcessSettings;
            }
        }
        #endregion

        #region " Constructor "
        /// <summary>
		/// This constructor is only used by Csla to 
		/// create a new object
		/// </summary>
		private Process()
		{ 
			/* this constructor is marked private to 
			prevent direct creation of object */ 
		}

		/// <summary>
		/// This constructor is used by Csla when
		/// fetching an object
		/// </summary> 
		private Process(Csla.Data.SafeDataReader dr) 
		{
			// MarkOld flags the row as existing and unchanged, so a later Save runs an update
			// rather than an insert.
			FetchObject(dr);
			MarkOld();
		}
        #endregion

        #region " Properties "
        /// <summary>
        /// Determines whether an object is valid.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsValid
        {
            get
            {
                // Settings that were never accessed stay null and are not loaded just to validate
                // them.
                if (mobjProcessSettings != null && !mobjProcessSettings.IsValid)
                {
                    return false;
                }
                return base.IsValid;
            }
        }
        /// <summary>
        /// Determines whether an object is dirty.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </returns>
		public override bool IsDirty
		{
			get
			{
                // An untouched settings list counts as clean, so reading IsDirty never triggers a
                // database load.
                return base.IsDirty || (mobjProcessSettings != null && mobjProcessSettings.IsDirty);
			}
		}
        #endregion

        #region Data Access

        #region " Child update methods "
        /// <summary>
        /// updates any child collections.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void UpdateChildren()
        {
            #region " ProcessSettings "
            // Nothing is written for settings that were never accessed.
            if (mobjProcessSettings != null)
            {
                foreach (ProcessSetting child in mobjProcessSettings)
                {
                    // New settings take the parent's ProcessID here. On insert, ExecuteInsert
                    // assigns that ID just before UpdateChildren runs, so it is valid by this
                    // point.
                    if (child.IsNew)
                    {
                        child.ProcessID = this.ProcessID;
                    }
                }
                // Save returns the saved list, and the field must take it. Otherwise it keeps the
                // pre-save instance with stale new and dirty states.
                mobjProcessSettings = mobjProcessSettings.Save();
            }
            #endregion
        }
        #endregion
        #endregion

        #region " Validation "
        /// <summary>
        /// Returns a detailed error description.
        /// </summary>
        /// <returns>A System.String representing description of the broken rule(s).</returns>
        public override string GetBrokenRules()
        {
            // Child rule descriptions are appended after the parent's own descriptions.
            string s = base.GetBrokenRules();
            if (mobjProcessSettings != null)
            {
                s += mobjProcessSettings.GetBrokenRules();
            }
            return s;
        }
        #endregion

        #region " Authorization Rules "

        /// <summary>
        /// Adds the custom rules.
        /// </summary>
        protected override void AddCustomRules()
        {
        }

        /// <summary>
        /// Adds the authorization rules.
        /// </summary>
        protected override void AddAuthorizationRules()
        {
        }

        /// <summary>
        /// Determines whether this instance can add object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can add object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanAddObject()
        {
            // Every permission check returns true, so no caller is refused.
            return true;
        }

        /// <summary>
        /// Determines whether this instance can get object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can get object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanGetObject()
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance can delete object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can delete object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanDeleteObject()
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance can edit object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can edit object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanEditObject()
        {
            return true;
        }

        #endregion

        #region " Factory Methods "

        #region " Constructors "

        /// <summary>
        /// Factory method. Creates a new <see cref="Process"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="Process"/> object.</returns>
        public static Process NewProcess()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create Process");

            return DataPortal.Create<Process>(new ProcessCriteria());
        }

        /// <summary>
        /// Factory method. Creates a <see cref="Process"/> object that acts as a child object.
        /// </summary>
        /// <returns>reference to the created <see cref="Process"/> object.</returns>
        public static Process NewProcessAsChild()
        {
            if (!CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create Process.");

            // Create does not read the database. Passing isChild as true marks the object as a
            // child, so it is saved with its parent rather than on its own.
            return DataPortal.Create<Process>(new ProcessCriteria(true,false));
        }

        /// <summary>
        /// Factory method. Gets a null-populated <see cref="Process"/> object used when IsChild is true and you dont want to populate.
        /// </summary>
        /// <returns></returns>
        internal static Process EmptyProcessAsChild()
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view Process.");

            // The empty flag skips the database read, so the result carries no data and Populated
            // stays false.
            return DataPortal.Fetch<Process>(new ProcessCriteria(true, true));
        }

        /// <summary>
        /// Factory method. Loads a <see cref="Process"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="Process"/> object.</returns>
        public static Process GetProcess(int processID)
        {
            if (!CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view Process.");

            Process returnValue = DataPortal.Fetch<Process>(new ProcessCriteria(processID));
            // A fetch for an ID with no row still returns an object, but Populated stays false and
            // the caller gets null.
            if (returnValue.Populated)
                return returnValue;
            return null;
        }

        /// <summary>
        /// Factory method. Gets a processInfo object directly off of a SafeDataReader.
        /// </summary>
        /// <param name="dr">Database row being passed for enumeration of values</param>
        /// <returns>returns processInfo populated object</returns>
        internal static Process GetProcess(Csla.Data.SafeDataReader dr)
        {            
            
            return new Process(dr);            
        }

        #endregion

        #region " Delete and Save "

        /// <summary>
        /// Factory method. Deletes a <see cref="Process"/> object.
        /// </summary>
        public static void DeleteProcess(int processID)
        {
            if (!CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove Process.");

            DataPortal.Delete(new ProcessCriteria(processID));
        }

        /// <summary>
        /// Saves the object to the database.
        /// </summary>
        public override Process Save()
        {
            // Each branch is tested only when the previous condition is false, so CanEditObject is
            // also required for any save that passes the delete and add checks.
            if (IsDeleted && !CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove Process.");
            else if (IsNew && !CanAddObject())
                throw new System.Security.SecurityException("User not authorized to add Process.");
            else if (!CanEditObject())
                throw new System.Security.SecurityException("User not authorized to update Process.");

            return base.Save();
        }
        #endregion

        #region " Factory Equalities "

        /// <summary>
        /// Determines whether the specified <see cref="object"/> instances are considered equal.
        /// </summary>
        public static bool Equals(object a, object b)
        {
            // Equal only when both are Process instances with the same ProcessID.
            return (a is Process) && (b is Process) && a.Equals(b);
        }        
        #endregion
        #endregion
	}
}
