using System;
using System.Security.Principal;
using System.ComponentModel;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;

using BrireTor.Common.Data;
using log4net;

namespace BrireTor.CodeSchedule.Library
{
	/// <summary>
    /// JobProcessSetting business object (<see cref="JobProcessSetting"/>).
    /// </summary>
	[Serializable()]
    public abstract class JobProcessSettingBase<T> : BusinessBase<T> where T : JobProcessSettingBase<T>
	{
		#region Declaration Section
		
		/// <summary>
		/// Set only by FetchObject; it stays false when a fetch finds no row.
		/// </summary>
		private bool _Populated;
        /// <summary>
        /// Stays 0 until ExecuteInsert stores the key returned by the create procedure.
        /// </summary>
        protected int _JobProcessSettingID = 0;
        protected int _ProcessSettingID = 0;
        protected int _JobProcessID = 0;
        protected string _SettingValue;

		#endregion

		#region Properties

		// Primary Key properties
        public int JobProcessSettingID
		{
			get 
			{
				CanReadProperty("JobProcessSettingID", true);
				return _JobProcessSettingID;
			}
		}
		
		// Simple properties
		public int ProcessSettingID
		{
			get 
			{
				CanReadProperty("ProcessSettingID", true);
				return _ProcessSettingID;
			}
			set
			{
				CanWriteProperty("ProcessSettingID", true);
				// PropertyHasChanged runs only on a real change, so assigning the same value
				// leaves the object clean.
				if (!_ProcessSettingID.Equals(value))
				{
					_ProcessSettingID = value;
					PropertyHasChanged();
				}
			}
		}
		
		public int JobProcessID
		{
			get 
			{
				CanReadProperty("JobProcessID", true);
				return _JobProcessID;
			}
			set
			{
				CanWriteProperty("JobProcessID", true);
				if (!_JobProcessID.Equals(value))
				{
					_JobProcessID = value;
					PropertyHasChanged();
				}
			}
		}
		
		public string SettingValue
		{
			get 
			{
				CanReadProperty("SettingValue", true);
				return _SettingValue;
			}
			set
			{
				CanWriteProperty("SettingValue", true);
				// Uses string equality, so a value that equals the current one does not mark the
				// object dirty.
				if (_SettingValue != value)
				{
					_SettingValue = value;
					PropertyHasChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets a boolean value indicating whether data is available.
		/// </summary>
		protected bool Populated
		{
			get
			{
				return _Populated;
			}
			set
			{
				_Populated = value;
			}
		}
		
		#endregion

		#region Constructors
		/// <summary>
		/// Protected constructor for JobProcessSettingBase.
		/// </summary>
        protected JobProcessSettingBase()
		{ /* require use of factory method */ }
		#endregion

        #region IsValid / IsDirty / Children / GetBrokenRules()

        /// <summary>
        /// Determine if the object is valid.
        /// </summary>
        /// <returns>A value indicating if the object is valid.</returns>
        public override bool IsValid
        {
            // ChildrenAreValid and ChildrenAreDirty are hooks for derived types with child
            // objects; here both give neutral results.
            get { return base.IsValid && ChildrenAreValid(); }
        }
		
	  /// <summary>
		/// Indicates if children are valid.
		/// </summary>
		/// <value><c>True</c> if all children are valid.</value>
        protected virtual bool ChildrenAreValid()
		{
			return true;
		}

		/// <summary>
		/// Determine if the object or its children have been modified.
		/// </summary>
		/// <value>A value indicating if the object or its children have been modified.</value>
		public override bool IsDirty
		{
			get { return base.IsDirty || ChildrenAreDirty(); }
		}

		/// <summary>
		/// Indicates if children are dirty.
		/// </summary>
		/// <value><c>True</c> if a child is dirty.</value>
        protected virtual bool ChildrenAreDirty()
		{
			return false;
		}

		/// <summary>
		/// Gets a string containing the broken rules list.
		/// </summary>
		public virtual string GetBrokenRules()
		{
			StringBuilder result = new StringBuilder();

			foreach (BrokenRule rule in this.BrokenRulesCollection)
			{
                // Puts one broken-rule description on each line, and the string ends with a
                // newline.
                result.AppendFormat("{0}{1}", rule.Description, System.Environment.NewLine);
			}
			return result.ToString();
		}

        #endregion
		
		#region Validation Rules
		
		protected override void AddBusinessRules()
		{
			// Common rules are added first, then whatever a derived type adds in AddCustomRules.
			AddCommonRules();
			AddCustomRules();
		}
		
		protected virtual void AddCommonRules()
		{
            // SettingValue must be non-empty and at most 5000 characters.
            ValidationRules.AddRule(CommonRules.StringRequired, "SettingValue");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SettingValue", 5000));
		}
		
		protected virtual void AddCustomRules()
		{

		}
		
		#endregion

		#region Data Access

		#region Internal Methods

		/// <summary>
		/// Insert this <see cref="JobProcessSetting"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Insert()
		{
			// The owning list calls this for a new child; MarkOld then makes the next save an
			// update instead of a second insert.
			ExecuteInsert();
			MarkOld();
		}

		/// <summary>
		/// Update the database with field values from this <see cref="JobProcessSetting"/>.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Update()
		{
			// MarkOld clears the dirty state so that the list does not write the same child again.
			ExecuteUpdate();
			MarkOld();
		}

		/// <summary>
		/// Delete this <see cref="JobProcessSetting"/> from the database.				
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void DeleteSelf()
		{
			// Deletes by the current key, which is 0 if the object was never inserted.
			ExecuteDelete(new JobProcessSettingCriteria(_JobProcessSettingID));
		}
		#endregion

		#region Data Access - Create
		/// <summary>
		/// Called when creating a new <see cref="JobProcessSetting"/>.
		/// </summary>
		/// <param name="criteriaObject">The criteria for the new instance.</param>
		[RunLocal()]
        protected void DataPortal_Create(object criteriaObject)
		{
			// RunLocal keeps creation on the client, since a new object needs no database read.
			JobProcessSettingCriteria criteria = criteriaObject as JobProcessSettingCriteria;
			if (criteria.IsChild)
				MarkAsChild();
		}
		#endregion
	  #region Data Access - Fetch
		
		/// <summary>
		/// Called when fetching a <see cref="JobProcessSetting"/> from the database.
		/// </summary>
		/// <param name="criteriaObject">
		/// The criteria identifying the specifics of the instance to fetch.
		/// </param>
        protected override void DataPortal_Fetch(object criteriaObject)
		{
			JobProcessSettingCriteria criteria = criteriaObject as JobProcessSettingCriteria;
			// An empty criteria skips the query, so the caller can load the object from a reader
			// it already holds.
			if (!criteria.IsEmpty)
			{
                using (SqlDataProvider dalManager = new SqlDataProvider())
				{
					using (SafeDataReader dr = new SafeDataReader(dalManager.ExecuteDataReader("JobProcessSettingGetByID", criteria.JobProcessSettingID)))
					{
						// When no row matches, the fields keep their defaults and Populated stays
						// false.
						if (dr.Read())	FetchObject(dr);
					}
				}
			}
			// The child mark is applied whether or not a row was read.
			if (criteria.IsChild)
				MarkAsChild();
		}

		/// <summary>
		/// Copies the values to the object.
		/// </summary>
		/// <param name="reader">The data reader.</param>
        protected internal virtual void FetchObject(SafeDataReader reader)
		{
            // Column names must match what the GetByID and list stored procedures return.
            _JobProcessSettingID = reader.GetInt32("JobProcessSettingID");
            _ProcessSettingID = reader.GetInt32("ProcessSettingID");
            _JobProcessID = reader.GetInt32("JobProcessID");
            _SettingValue = reader.GetString("SettingValue");

            _Populated = true;
		}
		
		#endregion
		#region Data Access - Update
		
		/// <summary>
		/// Update this <see cref="JobProcessSetting"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
		{
			// The data portal marks the object old after this, so it does not call MarkOld here.
			ExecuteUpdate();
		}
		
		///<summary>
		/// Update this <see cref="JobProcessSetting"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteUpdate()
		{
            using (SqlDataProvider dalManager = new SqlDataProvider())
			{
                // Parameter order must match the JobProcessSettingUpdate procedure: key first,
                // then the three data fields.
                dalManager.ExecuteNonQuery("JobProcessSettingUpdate"
                , JobProcessSettingID
                , ProcessSettingID
                , JobProcessID
                , SettingValue
                );
			}
		}

		#endregion
		#region Data Access - Insert
		/// <summary>
		/// Insert a <see cref="JobProcessSetting"/> in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Insert()
		{
			ExecuteInsert();
		}

		///<summary>
		/// Insert a <see cref="JobProcessSetting"/> in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteInsert()
		{
            using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				// The create procedure returns the new key; update and delete rely on it from now
				// on.
				_JobProcessSettingID = dalManager.ExecuteScalar("JobProcessSettingCreate"
                , ProcessSettingID
                , JobProcessID
                , SettingValue
                );
            }
		}
		#endregion
		#region Data Access - Delete Self
		
		/// <summary>
		/// Delete this <see cref="JobProcessSetting"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new JobProcessSettingCriteria(_JobProcessSettingID));
		}

		/// <summary>
		/// Delete this <see cref="JobProcessSetting"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		private void DataPortal_Delete(JobProcessSettingCriteria criteria)
		{
			ExecuteDelete(criteria);
		}

		/// <summary>
		/// Delete this <see cref="JobProcessSetting"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteDelete(JobProcessSettingCriteria criteria)
		{
			// A null criteria deletes nothing.
			if (criteria != null) 
			{
                using (SqlDataProvider dalManager = new SqlDataProvider())
				{
                    dalManager.ExecuteNonQuery("JobProcessSettingDelete"
                    , criteria.JobProcessSettingID
                    );
				}
			}
		}
		#endregion
		#endregion

        #region Common
		/// <summary>
		/// Gets a string that represents the <see cref="JobProcessSetting"/> object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			if (this.IsNew)
				return string.Format("JobProcessSetting Item: {0}", "New ");
			else			
				return string.Format("JobProcessSetting Item: {0}", JobProcessSettingID.ToString());
		}
		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override bool Equals(object obj)
		{
			JobProcessSetting tmp = obj as JobProcessSetting;
			if (tmp == null) return false;

			return this.Equals(tmp);
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="JobProcessSetting"/> is equal to the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <param name="obj">The <see cref="JobProcessSetting"/> to compare with the current <see cref="T:System.Object"></see>.</param>
		/// <returns>
		/// true if the specified <see cref="JobProcessSetting"/> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
		/// </returns>
		public bool Equals(JobProcessSetting obj)
		{
			return this.JobProcessSettingID.Equals(obj.JobProcessSettingID);
		}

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
            if (a is JobProcessSetting && b is JobProcessSetting && a.Equals(b))
                return true;
            else
                return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"></see> is suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override int GetHashCode()
		{
            // Hashing the ID string keeps GetHashCode consistent with Equals, which compares only
            // JobProcessSettingID.
            return GetIdValue().GetHashCode();
        }

        /// <summary>
        /// Every unsaved object has ID 0, so unsaved objects compare equal and hash alike until an
        /// insert assigns a key.
        /// </summary>
        protected override object GetIdValue()
        {
            return JobProcessSettingID.ToString();
        }
		#endregion

        #region JobProcessSettingCriteria
        /// <summary>
        /// Criteria
        /// </summary>
        [Serializable()]
        protected class JobProcessSettingCriteria : CriteriaBase
        {
            private bool _IsChild;
            private bool _IsEmpty;
            protected int _JobProcessSettingID = 0;
            public virtual int JobProcessSettingID
            {
                get { return _JobProcessSettingID; }
            }

            public bool IsChild
            {
                get { return _IsChild; }
            }

            public bool IsEmpty
            {
                get { return _IsEmpty; }
            }

            public JobProcessSettingCriteria()
                :base (typeof(JobProcessSetting))
            {}  
            public JobProcessSettingCriteria(int jobProcessSettingID)
                :base (typeof(JobProcessSetting))
            {
                    _JobProcessSettingID = jobProcessSettingID;
            }  
            public JobProcessSettingCriteria(int jobProcessSettingID, bool isChild)
                :base (typeof(JobProcessSetting))
            {
                    _JobProcessSettingID = jobProcessSettingID;
                    _IsChild = isChild;
            }  
            /// <summary>
            /// The (true, true) pair makes an empty child that DataPortal_Fetch does not query for.
            /// </summary>
            public JobProcessSettingCriteria(bool isChild, bool isEmpty)
                :base (typeof(JobProcessSetting))
            {
                    _IsChild = isChild;
                    _IsEmpty = isEmpty;
            }
        }
        #endregion
    }
}
