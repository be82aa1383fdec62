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
    /// JobSchedule business object (<see cref="JobSchedule"/>).
    /// </summary>
	[Serializable()]
    public abstract class JobScheduleBase<T> : BusinessBase<T> where T : JobScheduleBase<T>
	{
		#region Declaration Section
		
		/// <summary>
		/// Only FetchObject sets this, so it stays false for a new object and after a fetch that
		/// loaded nothing.
		/// </summary>
		private bool _Populated;
        protected int _JobScheduleID = 0;
        protected int _JobID = 0;
        protected string _Name;
        protected string _Description;
        protected int _FrequencyTypeCode = 0;
        protected int _Frequency = 0;
        protected DateTime _StartDate = DateTime.MinValue;
        protected int _StartTime = 0;
        protected DateTime _EndDate = DateTime.MinValue;
        protected string _DayOfWeek;
        protected int _DayOfMonth = 0;
        protected bool _IsRepeating = false;
        protected int _RepeatingFrequency = 0;
        protected int _MaxDuration = 0;
        protected DateTime _LastRanDateTime = DateTime.MinValue;
        protected DateTime _LastRanFinishDateTime = DateTime.MinValue;
        protected DateTime _NextScheduledDateTime = DateTime.MinValue;
        protected bool _IsEnabled = false;

		#endregion

		#region Properties

		// Primary Key properties
        public int JobScheduleID
		{
			get 
			{
				// Passing true makes CSLA throw when the caller may not read the property, instead
				// of returning false. The string must match the property name, because the
				// authorization and validation rules are keyed by it.
				CanReadProperty("JobScheduleID", true);
				return _JobScheduleID;
			}
		}
		
		// Simple properties
		public int JobID
		{
			get 
			{
				CanReadProperty("JobID", true);
				return _JobID;
			}
			set
			{
				CanWriteProperty("JobID", true);
				// Assigning the current value is ignored, so it neither marks the object dirty nor
				// reruns the property's rules.
				if (!_JobID.Equals(value))
				{
					_JobID = value;
					PropertyHasChanged();
				}
			}
		}
		
		public string Name
		{
			get 
			{
				CanReadProperty("Name", true);
				return _Name;
			}
			set
			{
				CanWriteProperty("Name", true);
				if (_Name != value)
				{
					_Name = value;
					PropertyHasChanged();
				}
			}
		}
		
		public string Description
		{
			get 
			{
				CanReadProperty("Description", true);
				return _Description;
			}
			set
			{
				CanWriteProperty("Description", true);
				if (_Description != value)
				{
					_Description = value;
					PropertyHasChanged();
				}
			}
		}

        public int FrequencyTypeCode
		{
			get 
			{
                CanReadProperty("FrequencyTypeCode", true);
                return _FrequencyTypeCode;
			}
			set
			{
                CanWriteProperty("FrequencyTypeCode", true);
                if (!_FrequencyTypeCode.Equals(value))
				{
                    _FrequencyTypeCode = value;
					PropertyHasChanged();
				}
			}
		}
		
		public int Frequency
		{
			get 
			{
				CanReadProperty("Frequency", true);
				return _Frequency;
			}
			set
			{
				CanWriteProperty("Frequency", true);
				if (!_Frequency.Equals(value))
				{
					_Frequency = value;
					PropertyHasChanged();
				}
			}
		}
		
		public DateTime StartDate
		{
			get 
			{
				CanReadProperty("StartDate", true);
				return _StartDate;
			}
			set
			{
				CanWriteProperty("StartDate", true);
				if (!_StartDate.Equals(value))
				{
					_StartDate = value;
					PropertyHasChanged();
				}
			}
		}
		
		public int StartTime
		{
			get 
			{
				CanReadProperty("StartTime", true);
				return _StartTime;
			}
			set
			{
				CanWriteProperty("StartTime", true);
				if (!_StartTime.Equals(value))
				{
					_StartTime = value;
					PropertyHasChanged();
				}
			}
		}

		public DateTime EndDate
		{
			get 
			{
				CanReadProperty("EndDate", true);
				return _EndDate;
			}
			set
			{
				CanWriteProperty("EndDate", true);
				if (!_EndDate.Equals(value))
				{
					_EndDate = value;
					PropertyHasChanged();
				}
			}
		}

		public string DayOfWeek
		{
			get 
			{
				CanReadProperty("DayOfWeek", true);
				return _DayOfWeek;
			}
			set
			{
				CanWriteProperty("DayOfWeek", true);
				if (_DayOfWeek != value)
				{
					_DayOfWeek = value;
					PropertyHasChanged();
				}
			}
		}
		
		public int DayOfMonth
		{
			get 
			{
				CanReadProperty("DayOfMonth", true);
				return _DayOfMonth;
			}
			set
			{
				CanWriteProperty("DayOfMonth", true);
				if (!_DayOfMonth.Equals(value))
				{
					_DayOfMonth = value;
					PropertyHasChanged();
				}
			}
		}
		
		public bool IsRepeating
		{
			get 
			{
				CanReadProperty("IsRepeating", true);
				return _IsRepeating;
			}
			set
			{
				CanWriteProperty("IsRepeating", true);
				if (!_IsRepeating.Equals(value))
				{
					_IsRepeating = value;
					PropertyHasChanged();
				}
			}
		}
		
		public int RepeatingFrequency
		{
			get 
			{
				CanReadProperty("RepeatingFrequency", true);
				return _RepeatingFrequency;
			}
			set
			{
				CanWriteProperty("RepeatingFrequency", true);
				if (!_RepeatingFrequency.Equals(value))
				{
					_RepeatingFrequency = value;
					PropertyHasChanged();
				}
			}
		}
		
		public int MaxDuration
		{
			get 
			{
				CanReadProperty("MaxDuration", true);
				return _MaxDuration;
			}
			set
			{
				CanWriteProperty("MaxDuration", true);
				if (!_MaxDuration.Equals(value))
				{
					_MaxDuration = value;
					PropertyHasChanged();
				}
			}
		}

		public DateTime LastRanDateTime
		{
			get 
			{
				CanReadProperty("LastRanDateTime", true);
				return _LastRanDateTime;
			}
			set
			{
				CanWriteProperty("LastRanDateTime", true);
				if (!_LastRanDateTime.Equals(value))
				{
					_LastRanDateTime = value;
					PropertyHasChanged();
				}
			}
		}
		
		public DateTime LastRanFinishDateTime
		{
			get 
			{
				CanReadProperty("LastRanFinishDateTime", true);
				return _LastRanFinishDateTime;
			}
			set
			{
				CanWriteProperty("LastRanFinishDateTime", true);
				if (!_LastRanFinishDateTime.Equals(value))
				{
					_LastRanFinishDateTime = value;
					PropertyHasChanged();
				}
			}
		}
		
		public DateTime NextScheduledDateTime
		{
			get 
			{
				CanReadProperty("NextScheduledDateTime", true);
				return _NextScheduledDateTime;
			}
			set
			{
				CanWriteProperty("NextScheduledDateTime", true);
				if (!_NextScheduledDateTime.Equals(value))
				{
					_NextScheduledDateTime = value;
					PropertyHasChanged();
				}
			}
		}
		
		public bool IsEnabled
		{
			get 
			{
				CanReadProperty("IsEnabled", true);
				return _IsEnabled;
			}
			set
			{
				CanWriteProperty("IsEnabled", true);
				if (!_IsEnabled.Equals(value))
				{
					_IsEnabled = value;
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
		/// Protected constructor for JobScheduleBase.
		/// </summary>
        protected JobScheduleBase()
		{ /* require use of factory method */ }
		#endregion

        #region IsValid / IsDirty / Children / GetBrokenRules()

        /// <summary>
        /// Determine if the object is valid.
        /// </summary>
        /// <returns>A value indicating if the object is valid.</returns>
        public override bool IsValid
        {
            // Both must hold. A subclass with children overrides ChildrenAreValid, so one invalid
            // child makes the whole object invalid.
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
			// Either is enough. A subclass with children overrides ChildrenAreDirty, so a changed
			// child makes the parent savable.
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
			// Each broken rule's description ends with a new line, and a valid object yields an
			// empty string. JobScheduleList collects this text for each invalid item when it
			// saves.
			StringBuilder result = new StringBuilder();

			foreach (BrokenRule rule in this.BrokenRulesCollection)
			{
                result.AppendFormat("{0}{1}", rule.Description, System.Environment.NewLine);
			}
			return result.ToString();
		}
        
        #endregion
		
		#region Validation Rules
		
		protected override void AddBusinessRules()
		{
			// Common rules are added before custom ones. An override of AddCommonRules that skips
			// the base call drops the Name and Description limits.
			AddCommonRules();
			AddCustomRules();
		}
		
		protected virtual void AddCommonRules()
		{
            // Name must be non-empty and at most 255 characters. Description may be empty but is
            // also capped at 255.
            ValidationRules.AddRule(CommonRules.StringRequired, "Name");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", 255));
		}
		
		protected virtual void AddCustomRules()
		{

		}
		
		#endregion

		#region Data Access

		#region Internal Methods

		/// <summary>
		/// Insert this <see cref="JobSchedule"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Insert()
		{
			ExecuteInsert();
			// MarkOld clears IsNew and the dirty flag, so a later save of the list updates this
			// row instead of inserting it again.
			MarkOld();
		}

		/// <summary>
		/// Update the database with field values from this <see cref="JobSchedule"/>.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Update()
		{
			ExecuteUpdate();
			MarkOld();
		}

		/// <summary>
		/// Delete this <see cref="JobSchedule"/> from the database.
		/// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
		internal void DeleteSelf()
		{
			// Only the row is deleted. The object's own state is left as it is.
			ExecuteDelete(new JobScheduleCriteria(JobScheduleID));
		}
		#endregion

		#region Data Access - Create
		/// <summary>
		/// Called when creating a new <see cref="JobSchedule"/>.
		/// </summary>
		/// <param name="criteriaObject">The criteria for the new instance.</param>
		[RunLocal()]
        protected void DataPortal_Create(object criteriaObject)
		{
		}
		#endregion
	  #region Data Access - Fetch
		
		/// <summary>
		/// Called when fetching a <see cref="JobSchedule"/> from the database.
		/// </summary>
		/// <param name="criteriaObject">
		/// The criteria identifying the specifics of the instance to fetch.
		/// </param>
        protected override void DataPortal_Fetch(object criteriaObject)
		{
			JobScheduleCriteria criteria = criteriaObject as JobScheduleCriteria;
			// An empty criteria skips the database, leaving the field defaults and Populated
			// false. A fetch that finds no row ends the same way.
			if (!criteria.IsEmpty)
			{
                using (SqlDataProvider dalManager = new SqlDataProvider())
				{
					using (SafeDataReader dr = new SafeDataReader(dalManager.ExecuteDataReader("JobScheduleGetByID", criteria.JobScheduleID)))
					{
						if (dr.Read()) FetchObject(dr);
					}
				}
			}
			// Child marking applies whether or not a row was loaded.
			if (criteria.IsChild)
				MarkAsChild();
		}

		/// <summary>
		/// Copies the values to the object.
		/// </summary>
		/// <param name="reader">The data reader.</param>
        protected internal void FetchObject(SafeDataReader reader)
		{
            // Column names must match what the procedures return. JobScheduleList also uses this
            // method to fill each child from a shared reader, so it reads only the current row and
            // never advances it.
            _JobScheduleID = reader.GetInt32("JobScheduleID");
            _JobID = reader.GetInt32("JobID");
            _Name = reader.GetString("Name");
            _Description = reader.GetString("Description");
            _FrequencyTypeCode = reader.GetInt32("FrequencyTypeCode");
            _Frequency = reader.GetInt32("Frequency");
            _StartDate = reader.GetDateTime("StartDate");
            _StartTime = reader.GetInt32("StartTime");
            _EndDate = reader.GetDateTime("EndDate");
            _DayOfWeek = reader.GetString("DayOfWeek");
            // DayOfMonth is read back as a byte and widened to int.
            _DayOfMonth = reader.GetByte("DayOfMonth");
            _IsRepeating = reader.GetBoolean("IsRepeating");
            _RepeatingFrequency = reader.GetInt32("RepeatingFrequency");
            _MaxDuration = reader.GetInt32("MaxDuration");
            _LastRanDateTime = reader.GetDateTime("LastRanDateTime");
            _LastRanFinishDateTime = reader.GetDateTime("LastRanFinishDateTime");
            _NextScheduledDateTime = reader.GetDateTime("NextScheduledDateTime");
            _IsEnabled = reader.GetBoolean("IsEnabled");

            _Populated = true;
		}
		
		#endregion
		#region Data Access - Update
		
		/// <summary>
		/// Update this <see cref="JobSchedule"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
		{
			ExecuteUpdate();
		}
		
		///<summary>
		/// Update this <see cref="JobSchedule"/> into the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteUpdate()
		{
            using (SqlDataProvider dalManager = new SqlDataProvider())
			{
                // LastRanDateTime, LastRanFinishDateTime and NextScheduledDateTime are not passed,
                // so this call does not save changes to them. The values carry no names, so their
                // order must follow the procedure's parameters.
                dalManager.ExecuteNonQuery("JobScheduleUpdate"
                , JobScheduleID
                , JobID
                , Name
                , Description
                , FrequencyTypeCode
                , Frequency
                , StartDate
                , StartTime
                , EndDate
                , DayOfWeek
                , DayOfMonth
                , IsRepeating
                , RepeatingFrequency
                , MaxDuration
                , IsEnabled
                );
			}
		}

		#endregion
		#region Data Access - Insert
		/// <summary>
		/// Insert a <see cref="JobSchedule"/> in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Insert()
		{
			ExecuteInsert();
		}

		///<summary>
		/// Insert a <see cref="JobSchedule"/> in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteInsert()
		{
            using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				// The scalar result becomes the new key, replacing 0. JobScheduleID is not sent
				// because the procedure produces it.
				_JobScheduleID = dalManager.ExecuteScalar("JobScheduleCreate"
                , JobID
                , Name
                , Description
                , FrequencyTypeCode
                , Frequency
                , StartDate
                , StartTime
                , EndDate
                , DayOfWeek
                , DayOfMonth
                , IsRepeating
                , RepeatingFrequency
                , MaxDuration                
                , IsEnabled
                );
            }
		}
		#endregion
		#region Data Access - Delete Self
		
		/// <summary>
		/// Delete this <see cref="JobSchedule"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_DeleteSelf()
		{
			// This deletes by the current key; for an object never inserted, that key is 0.
			DataPortal_Delete(new JobScheduleCriteria(this._JobScheduleID));
		}

		/// <summary>
		/// Delete this <see cref="JobSchedule"/> from the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		private void DataPortal_Delete(JobScheduleCriteria criteria)
		{
			if (criteria != null)
			{
				ExecuteDelete(criteria);
            }
		}

        protected virtual void ExecuteDelete(JobScheduleCriteria criteria)
	    {
			using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				dalManager.ExecuteNonQuery("JobScheduleDelete"
				    , criteria.JobScheduleID
					);
			}
        }
        
        #endregion
		#endregion
        #region Common
		/// <summary>
		/// Gets a string that represents the <see cref="JobSchedule"/> object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// New items have no key yet, so they show "New " instead of 0.
			if (this.IsNew)
				return string.Format("JobSchedule Item: {0}", "New ");
			else			
				return string.Format("JobSchedule Item: {0}", JobScheduleID.ToString());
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
			// Anything that is not a JobSchedule, including null, is unequal.
			JobSchedule tmp = obj as JobSchedule;
			if (tmp == null) return false;

			return this.Equals(tmp);
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="JobSchedule"/> is equal to the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <param name="obj">The <see cref="JobSchedule"/> to compare with the current <see cref="T:System.Object"></see>.</param>
		/// <returns>
		/// true if the specified <see cref="JobSchedule"/> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
		/// </returns>
		public bool Equals(JobSchedule obj)
		{
			// Equality rests only on JobScheduleID. Two unsaved items, both at 0, compare equal,
			// and an item equals a separately fetched copy of the same row.
			return this.JobScheduleID.Equals(obj.JobScheduleID);
		}

        /// <summary>
        /// Determines whether the specified <see cref="Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <param name="a">The first <see cref="JobSchedule"/> to compare.</param>
        /// <param name="b">The second <see cref="JobSchedule"/> to compare.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, <c>false</c>.
        /// </returns>
		public static bool Equals(object a, object b)
		{
            // This hides the static object.Equals. Both arguments must be JobSchedule instances,
            // so two nulls are unequal here.
            if (a is JobSchedule && b is JobSchedule && a.Equals(b))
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
            // This hashes the same key that Equals compares, so equal items share a hash code. The
            // code changes when an insert assigns the key, so an item put in a hash set before
            // saving may not be found there afterwards.
            return GetIdValue().GetHashCode();
        }

        protected override object GetIdValue()
        {
            // This is the key as text, for example "42" for JobScheduleID 42.
            return JobScheduleID.ToString();
        }
		#endregion

        #region JobScheduleCriteria
        /// <summary>
        /// Criteria
        /// </summary>
        [Serializable()]
        protected class JobScheduleCriteria : CriteriaBase
        {
            /// <summary>
            /// Only the (isChild, isEmpty) constructor can set IsEmpty. The other constructors
            /// leave it false, so the fetch always queries, even for ID 0.
            /// </summary>
            private bool _IsChild;
            private bool _IsEmpty;
            protected int _JobScheduleID = 0;
            public virtual int JobScheduleID
            {
                get { return _JobScheduleID; }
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
            /// Passing typeof(JobSchedule) tells the data portal which type this criteria is for.
            /// </summary>
            public JobScheduleCriteria()
                :base (typeof(JobSchedule))
            {}  
            public JobScheduleCriteria(int jobScheduleID)
                :base (typeof(JobSchedule))
            {
                    _JobScheduleID = jobScheduleID;
            }  
            public JobScheduleCriteria(int jobScheduleID, bool isChild)
                :base (typeof(JobSchedule))
            {
                    _JobScheduleID = jobScheduleID;
                    _IsChild = isChild;
            }  
            public JobScheduleCriteria(bool isChild, bool isEmpty)
                :base (typeof(JobSchedule))
            {
                    _IsChild = isChild;
                    _IsEmpty = isEmpty;
            }
        }
        #endregion
    }
}
