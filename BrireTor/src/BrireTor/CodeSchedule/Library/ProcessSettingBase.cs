using System;
using System.Security.Principal;
using System.ComponentModel;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;

using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
	/// <summary>
    /// ProcessSetting business object (<see cref="ProcessSetting"/>).
    /// </summary>
	[Serializable()]
    public abstract class ProcessSettingBase<T> : BusinessBase<T> where T : ProcessSettingBase<T>
	{
		#region Declaration Section
		
		/// <summary>
		/// Set only by FetchObject; stays false when a fetch finds no row.
		/// </summary>
		private bool _Populated;
        /// <summary>
        /// Stays 0 until ExecuteInsert stores the ID returned by ProcessSettingCreate.
        /// </summary>
        protected int _ProcessSettingID = 0;
        protected int _ProcessID = 0;
        protected string _SettingName;

		#endregion

		#region Properties

		// Primary Key properties
        public int ProcessSettingID
		{
			get 
			{
				// Passing true makes CanReadProperty throw instead of returning false when reading
				// is not allowed.
				CanReadProperty("ProcessSettingID", true);
				return _ProcessSettingID;
			}
		}
		
		// Simple properties
		public int ProcessID
		{
			get 
			{
				CanReadProperty("ProcessID", true);
				return _ProcessID;
			}
			set
			{
				CanWriteProperty("ProcessID", true);
				// PropertyHasChanged marks the object dirty and rechecks its rules, so it runs
				// only on a real change; assigning the same value keeps IsDirty as it was.
				if (!_ProcessID.Equals(value))
				{
					_ProcessID = value;
					PropertyHasChanged();
				}
			}
		}
		
		public string SettingName
		{
			get 
			{
				CanReadProperty("SettingName", true);
				return _SettingName;
			}
			set
			{
				CanWriteProperty("SettingName", true);
				// String != compares by value, so changing null to "" still counts as a change.
				if (_SettingName != value)
				{
					_SettingName = value;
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
		/// Protected constructor for ProcessSettingBase.
		/// </summary>
        protected ProcessSettingBase()
		{ /* require use of factory method */ }
		#endregion

        #region IsValid / IsDirty / Children / GetBrokenRules()

        /// <summary>
        /// Determine if the object is valid.
        /// </summary>
        /// <returns>A value indicating if the object is valid.</returns>
        public override bool IsValid
        {
            // Both child hooks default to neutral values, so unless a subclass overrides them this
            // equals base.IsValid.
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
                // One description per line, each ending in a newline; the result is empty when no
                // rule is broken.
                result.AppendFormat("{0}{1}", rule.Description, System.Environment.NewLine);
			}
			return result.ToString();
		}

        #endregion
		
		#region Validation Rules
		
		/// <summary>
		/// Common rules go in before the subclass's custom rules.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}
		
		protected virtual void AddCommonRules()
		{
            // SettingName must be non-empty and at most 255 characters; a longer or empty name
            // makes IsValid false, and the list saves skip such items.
            ValidationRules.AddRule(CommonRules.StringRequired, "SettingName");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SettingName", 255));
		}
		
		protected virtual void AddCustomRules()
		{

		}
		
		#endregion

		#region Data Access

		#region Internal Methods

		/// <summary>
		/// Insert this <see cref="ProcessSetting"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Insert()
		{
			ExecuteInsert();
			// Marking the object old after the insert sends later saves down the update path
			// instead of inserting again.
			MarkOld();
		}

		/// <summary>
		/// Update the database with field values from this <see cref="ProcessSetting"/>.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Update()
		{
			ExecuteUpdate();
			MarkOld();
		}

		/// <summary>
		/// Delete this <see cref="ProcessSetting"/> from the database.				
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void DeleteSelf()
		{
			ExecuteDelete(new ProcessSettingCriteria(_ProcessSettingID));
		}
		#endregion

	  #region Data Access - Fetch
		
		/// <summary>
		/// Called when fetching a <see cref="ProcessSetting"/> from the database.
		/// </summary>
		/// <param name="criteriaObject">
		/// The criteria identifying the specifics of the instance to fetch.
		/// </param>
        protected override void DataPortal_Fetch(object criteriaObject)
		{
			ProcessSettingCriteria criteria = criteriaObject as ProcessSettingCriteria;
			// Empty criteria skip the query and leave the object unpopulated, but the child flag
			// below still applies.
			if (!criteria.IsEmpty)
			{
                using (SqlDataProvider dalManager = new SqlDataProvider())
				{
					using (SafeDataReader dr = new SafeDataReader(dalManager.ExecuteDataReader("ProcessSettingGetByID", criteria.ProcessSettingID)))
					{
						// Only the first row is read; with no row the fields keep their defaults
						// and Populated stays false.
						if (dr.Read())	FetchObject(dr);
					}
				}
			}
			if (criteria.IsChild)
				MarkAsChild();
		}

		/// <summary>
		/// Copies the values to the object.
		/// </summary>
		/// <param name="reader">The data reader.</param>
        protected internal virtual void FetchObject(SafeDataReader reader)
		{
            // Column names must match the result set of the calling procedure; SafeDataReader
            // returns 0 or an empty string for database nulls.
            _ProcessSettingID = reader.GetInt32("ProcessSettingID");
            _ProcessID = reader.GetInt32("ProcessID");
            _SettingName = reader.GetString("SettingName");

            _Populated = true;
		}
		
		#endregion
		#region Data Access - Update
		
		/// <summary>
		/// Update this <see cref="ProcessSetting"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
		{
			ExecuteUpdate();
		}
		
		///<summary>
		/// Update this <see cref="ProcessSetting"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteUpdate()
		{
            using (SqlDataProvider dalManager = new SqlDataProvider())
			{
                // Arguments are passed by position and must follow the procedure's parameter
                // order: setting ID, process ID, name.
                dalManager.ExecuteNonQuery("ProcessSettingUpdate"
                , ProcessSettingID
                , ProcessID
                , SettingName
                );
			}
		}

		#endregion
		#region Data Access - Insert
		/// <summary>
		/// Insert a <see cref="ProcessSetting"/> in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Insert()
		{
			ExecuteInsert();
		}

		///<summary>
		/// Insert a <see cref="ProcessSetting"/> in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteInsert()
		{
            using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				// The procedure returns the new key as its scalar result; later updates and
				// deletes use that value.
				_ProcessSettingID = dalManager.ExecuteScalar("ProcessSettingCreate"
                , ProcessID
                , SettingName
                );
            }
		}
		#endregion
		#region Data Access - Delete Self
		
		/// <summary>
		/// Delete this <see cref="ProcessSetting"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new ProcessSettingCriteria(_ProcessSettingID));
		}

		/// <summary>
		/// Delete this <see cref="ProcessSetting"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		private void DataPortal_Delete(ProcessSettingCriteria criteria)
		{
			ExecuteDelete(criteria);
		}

		/// <summary>
		/// Delete this <see cref="ProcessSetting"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteDelete(ProcessSettingCriteria criteria)
		{
			// A null criteria deletes nothing and raises no error.
			if (criteria != null) 
			{
                using (SqlDataProvider dalManager = new SqlDataProvider())
				{
                    dalManager.ExecuteNonQuery("ProcessSettingDelete"
                    , criteria.ProcessSettingID
                    );
				}
			}
		}
		#endregion
		#endregion

        #region Common
		/// <summary>
		/// Gets a string that represents the <see cref="ProcessSetting"/> object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// A new item has no key yet, so it shows as "New" instead of 0.
			if (this.IsNew)
				return string.Format("ProcessSetting Item: {0}", "New ");
			else			
				return string.Format("ProcessSetting Item: {0}", ProcessSettingID.ToString());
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
			ProcessSetting tmp = obj as ProcessSetting;
			if (tmp == null) return false;

			return this.Equals(tmp);
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="ProcessSetting"/> is equal to the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <param name="obj">The <see cref="ProcessSetting"/> to compare with the current <see cref="T:System.Object"></see>.</param>
		/// <returns>
		/// true if the specified <see cref="ProcessSetting"/> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
		/// </returns>
		public bool Equals(ProcessSetting obj)
		{
			// Equality uses the key alone: two unsaved items, both with ID 0, are equal.
			return this.ProcessSettingID.Equals(obj.ProcessSettingID);
		}

        /// <summary>
        /// Determines whether the specified <see cref="Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <param name="a">The first <see cref="ProcessSetting"/> to compare.</param>
        /// <param name="b">The second <see cref="ProcessSetting"/> to compare.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, <c>false</c>.
        /// </returns>
		public static bool Equals(object a, object b)
		{
            if (a is ProcessSetting && b is ProcessSetting && a.Equals(b))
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
            // The hash comes from the key, matching Equals. It changes when an insert assigns the
            // ID, so a new item should not sit in a hashed collection across its insert.
            return GetIdValue().GetHashCode();
        }

        protected override object GetIdValue()
        {
            return ProcessSettingID.ToString();
        }
		#endregion

        #region ProcessSettingCriteria
        /// <summary>
        /// Criteria
        /// </summary>
        [Serializable()]
        protected class ProcessSettingCriteria : CriteriaBase
        {
            private bool _IsChild;
            private bool _IsEmpty;
            protected int _ProcessSettingID = 0;
            public virtual int ProcessSettingID
            {
                get { return _ProcessSettingID; }
            }

            public bool IsChild
            {
                get { return _IsChild; }
            }

            public bool IsEmpty
            {
                get { return _IsEmpty; }
            }

            /// <summary>
            /// With no arguments the ID is 0, and the object is neither a child nor empty.
            /// </summary>
            public ProcessSettingCriteria()
                :base (typeof(ProcessSetting))
            {}  
            public ProcessSettingCriteria(int processSettingID)
                :base (typeof(ProcessSetting))
            {
                    _ProcessSettingID = processSettingID;
            }  
            public ProcessSettingCriteria(int processSettingID, bool isChild)
                :base (typeof(ProcessSetting))
            {
                    _ProcessSettingID = processSettingID;
                    _IsChild = isChild;
            }  
            /// <summary>
            /// Used with (true, false) to create a child and with (true, true) to fetch a blank
            /// child with no database read.
            /// </summary>
            public ProcessSettingCriteria(bool isChild, bool isEmpty)
                :base (typeof(ProcessSetting))
            {
                    _IsChild = isChild;
                    _IsEmpty = isEmpty;
            }
        }
        #endregion
    }
}
