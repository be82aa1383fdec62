using System;
using System.Data;
using System.ComponentModel;
using BrireTor.Common;
using BrireTor.Common.Data;
using Csla;
using Csla.Validation;
using Csla.Data;

namespace BrireTor.CodeSchedule.Library
{
	/// <summary>
	/// This is an auto-generated base class to wrap the following stored procedures:
	/// <br />
	/// JobGetByID 
	/// <br />
	/// JobUpdate 
	/// <br />
	/// JobCreate 
	/// <br />
	/// JobDelete 
	/// </summary>
	[Serializable]
	public abstract class JobBase<T> : BusinessBase<T>
		where T : JobBase<T>
	{
	#region Business Properties and Methods
	
		// Declare variables to hold property values.
		private bool _Populated = false;
		
		/// <summary>
		/// Gets the JobID.
		/// </summary>
		protected int _JobID = 0;

		public int JobID
		{
			get
			{
                // With true as the second argument, a read the user is not allowed to make throws
                // instead of returning a default.
                CanReadProperty("JobID", true);
				return _JobID;
			}
		}

		/// <summary>
		/// Gets or sets the Name.
		/// </summary>
		protected string _Name;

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
				// PropertyHasChanged runs only on a real change, so assigning the same value does
				// not mark the object dirty.
				if (_Name != value)
				{
					_Name = value;
					PropertyHasChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Description.
		/// </summary>
		protected string _Description;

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

		/// <summary>
		/// Gets or sets the OnSuccessEmail.
		/// </summary>
		protected string _OnSuccessEmail;

		public string OnSuccessEmail
		{
			get
			{
                CanReadProperty("OnSuccessEmail", true);
				return _OnSuccessEmail;
			}
			set
			{
                CanWriteProperty("OnSuccessEmail", true);
				if (_OnSuccessEmail != value)
				{
					_OnSuccessEmail = value;
					PropertyHasChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the OnFailureEmail.
		/// </summary>
		protected string _OnFailureEmail;

		public string OnFailureEmail
		{
			get
			{
                CanReadProperty("OnFailureEmail", true);
				return _OnFailureEmail;
			}
			set
			{
                CanWriteProperty("OnFailureEmail", true);
				if (_OnFailureEmail != value)
				{
					_OnFailureEmail = value;
					PropertyHasChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the OnSuccessOrFailureEmail.
		/// </summary>
		protected string _OnSuccessOrFailureEmail;

		public string OnSuccessOrFailureEmail
		{
			get
			{
                CanReadProperty("OnSuccessOrFailureEmail", true);
				return _OnSuccessOrFailureEmail;
			}
			set
			{
                CanWriteProperty("OnSuccessOrFailureEmail", true);
				if (_OnSuccessOrFailureEmail != value)
				{
					_OnSuccessOrFailureEmail = value;
					PropertyHasChanged();
				}
			}
		}

		/// <summary>
		/// Gets the LastRanDateTime.
		/// </summary>
		protected DateTime _LastRanDateTime;

		/// <summary>
		/// LastRanDateTime and NextScheduledDateTime are filled only by FetchObject and never sent
		/// back by Insert or Update.
		/// </summary>
		public DateTime LastRanDateTime
		{
			get
			{
                CanReadProperty("LastRanDateTime", true);
				return _LastRanDateTime;
			}
		}

		/// <summary>
		/// Gets the NextScheduledDateTime.
		/// </summary>
		protected DateTime _NextScheduledDateTime;

		public DateTime NextScheduledDateTime
		{
			get
			{
                CanReadProperty("NextScheduledDateTime", true);
				return _NextScheduledDateTime;
			}
		}

	
	
		/// <summary>
		/// A protected accessor used by derived classes to get the state of the object.
		/// </summary>
		protected bool Populated
		{
			get { return _Populated; }
			set { _Populated = value; }
		}

		/// <summary>
		/// Determines whether this object is valid.  Also checks that
		/// all child objects are also valid.
		/// </summary>
		/// <returns><see langword="true" /> if this object and all its
		/// child objects are valid; otherwise,
		/// <see langword="false" />.</returns>
		public override bool IsValid
		{
			get
			{
				// ChildrenAreValid returns true here. A derived type with child objects overrides
				// it so that invalid children make the whole object invalid.
				return base.IsValid && ChildrenAreValid();
			}
		}

		/// <summary>
		/// Returns <see langword="true" /> if all child objects are
		/// valid.
		/// </summary>
		protected virtual bool ChildrenAreValid()
		{
			return true;
		}

		/// <summary>
		/// Determines whether this object is 'dirty', ie has changes
		/// that have not been saved.  Also checks that any child objects
		/// are also dirty.
		/// </summary>
		/// <returns><see langword="true" /> if this object has been changed; 
		/// otherwise, false.</returns>
		public override bool IsDirty
		{
			get
			{
				// ChildrenAreDirty returns false here. A derived type with children overrides it
				// so that unsaved child changes are still detected.
				return base.IsDirty || ChildrenAreDirty();
			}
		}

		/// <summary>
		/// Returns <see langword="true" /> if any child objects are
		/// dirty.
		/// </summary>
		protected virtual bool ChildrenAreDirty()
		{
			return false;
		}

		/// <summary>
		/// Returns a string containing the broken rules in this object.  Each broken rule is
		/// terminated by a \r\n.  Returns an empty string if there are no broken rules.
		/// </summary>
		public virtual string GetBrokenRules()
		{ 
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			foreach( BrokenRule rule in BrokenRulesCollection )
			{ 
				// Each rule is followed by a newline, so a non-empty result always ends with one.
				// With no broken rules the result is empty.
				sb.AppendFormat( "{0}{1}", rule.Description, Environment.NewLine );
			}

			return sb.ToString();
		}

		/// <summary>
		/// Adds the business rules.
		/// </summary>
		protected override void AddBusinessRules()
		{
			// Common rules are added before custom ones, and a derived class adds only through
			// AddCustomRules.
			AddCommonRules();	
			AddCustomRules();
		}

		/// <summary>
		/// Adds common validation rules. Add any custom
		/// rules by overriding <see cref="AddCustomRules" />.
		/// </summary>
		protected virtual void AddCommonRules()
		{
			// Name and Description are required, each up to 255 characters. The three email fields
			// are optional and allow up to 2000 characters.
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Name");
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Name", 255));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Description");
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Description", 255));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("OnSuccessEmail", 2000));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("OnFailureEmail", 2000));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("OnSuccessOrFailureEmail", 2000));
		}

		/// <summary>
		/// This method should be overridden by derived classes to add their
		/// custom validation rules.
		/// </summary>
		protected virtual void AddCustomRules()
		{
		}
    #endregion

        #region Business Methods
 
        [Transactional(TransactionalTypes.TransactionScope)]
        internal void Insert()
        {
            ExecuteInsert();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        internal void Update()
        {
            ExecuteUpdate();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        internal void DeleteSelf()
        {
            ExecuteDelete(new JobCriteria(_JobID));
        }

        /// <summary>
        /// Runs on the client and sets nothing, so a new object keeps its defaults, including JobID
        /// 0.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(object criteriaObject)
        {
		}

		/// <summary>
        /// Loads the current object from the database.
        /// </summary>
        protected override void DataPortal_Fetch(object criteriaObject)
		{
		    // criteriaObject must be a JobCriteria. Any other type gives null here, and the next
		    // line throws.
		    JobCriteria criteria = criteriaObject as JobCriteria;
			// Empty criteria skip the database and leave the object unpopulated.
			if ( ! criteria.IsEmpty )
			{
			    using ( SqlDataProvider dataProvider = new SqlDataProvider() )
			    {
			    	using ( SafeDataReader reader = new SafeDataReader( dataProvider.ExecuteDataReader( "JobGetByID", criteria.JobID ) ) )
				    {
						// Only the first row is used. With no row, Populated stays false.
						if(reader.Read())
                        FetchObject( reader );
				    }
			    }
			}

            // MarkAsChild runs whether or not a row was read.
            if( criteria.IsChild )
                MarkAsChild();
        }
        
        /// <summary>
        /// Loads the current object from the database.
        /// </summary>
        /// <param name="reader">The open data reader.</param>
        protected internal void FetchObject(SafeDataReader reader)
        {
            _JobID = reader.GetInt32("JobID");
            _Name = reader.GetString("Name");
            _Description = reader.GetString("Description");
            _OnSuccessEmail = reader.GetString("OnSuccessEmail");
            _OnFailureEmail = reader.GetString("OnFailureEmail");
            _OnSuccessOrFailureEmail = reader.GetString("OnSuccessOrFailureEmail");
            // A failure reading either date column is swallowed and leaves that field unchanged.
            try
            {
            _LastRanDateTime = reader.GetDateTime("LastRanDateTime");
            }
            catch
            {
            }
            try
            {
            _NextScheduledDateTime = reader.GetDateTime("NextScheduledDateTime");
            }
            catch
            {
            }

			// Set last, so an exception in any earlier non-guarded read leaves Populated false.
			_Populated = true;
        }
        
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
        {
            ExecuteUpdate();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteUpdate()
        {
            using ( SqlDataProvider dataProvider = new SqlDataProvider() )
            {
                 // The arguments carry no names, so their order is the only thing matching them to
                 // the procedure's parameters.
                 dataProvider.ExecuteNonQuery( "JobUpdate", JobID, Name, Description, OnSuccessEmail, OnFailureEmail, OnSuccessOrFailureEmail );
            }
        }
        
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Insert()
        {
        	ExecuteInsert();
		}

        [Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteInsert()
        {
            using ( SqlDataProvider dataProvider = new SqlDataProvider() )
            {
                 // The scalar result becomes JobID. Until this runs, a new job has JobID 0.
                 _JobID = dataProvider.ExecuteScalar( "JobCreate", Name, Description, OnSuccessEmail, OnFailureEmail, OnSuccessOrFailureEmail );
            }
        }
        
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the current _JobID, so it must have been loaded or inserted first.
            DataPortal_Delete(new JobCriteria(_JobID));
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        private void DataPortal_Delete(JobCriteria criteria)
        {
			ExecuteDelete(criteria);
        }


        [Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteDelete(JobCriteria criteria)
        {
        	// A null criteria deletes nothing and raises no error.
        	if(criteria != null)
        	{
				using ( SqlDataProvider dataProvider = new SqlDataProvider() )
				{
				    dataProvider.ExecuteNonQuery( "JobDelete", criteria.JobID );
				}
        	}
        }


        #endregion
        #region Exists Command
        #endregion
        #region Equality

        public override string ToString()
        {
            if (this.IsNew)
                return string.Format("Job Item: New ");
            else
                return string.Format("Job Item: {0}", this.JobID.ToString());
        }

        public override bool Equals(object obj)
        {
        	Job item = obj as Job;
        	if (item == null)
        		return false;
        	return this.Equals(item);
        }

        public bool Equals(Job obj)
        {
            // Equality uses only JobID, so two unsaved jobs, both with 0, compare equal.
            return  JobID.Equals(obj.JobID);
        }

        public new static bool Equals(object a, object b)
        {
            if (a is Job && b is Job)
                return a.Equals(b);
            else
                return false;
        }
        
        public override int GetHashCode()
        {
            // Hashes the same JobID that Equals compares, so equal jobs get equal hash codes.
            return GetIdValue().GetHashCode();
        }

        protected override object GetIdValue()
        {
            return this.JobID.ToString();
        }

        #endregion

		#region Criteria

		/// <summary>
        /// Used by properties to pass identifying information to other methods
        /// in the data portal.
        /// </summary>
        [Serializable]
        protected class JobCriteria : CriteriaBase
        {
            private bool _IsChild = false;
			private bool _IsEmpty = false;
			
			protected int _JobID = default(int);
			public virtual int JobID
			{
				get
				{
					return _JobID;
				}
			}

			public bool IsChild
			{
				get
				{
					return _IsChild;
				}
			}

			public bool IsEmpty
			{
				get
				{
					return _IsEmpty;
				}
			}

            /// <summary>
            /// Creates a JobCriteria object with default values.
            /// </summary>
            public JobCriteria() : base(typeof(Job)) 
            { 
            }
            
            /// <summary>
            /// Criteria based on the key elements of the table.
            /// </summary>
            public JobCriteria(int jobID) : base(typeof(Job))
            {
           		_JobID = jobID;
			}

            public JobCriteria(int jobID, bool isChild) : base(typeof(Job))
            {
           		_JobID = jobID;
           		_IsChild = isChild;
			}
			
			public JobCriteria(bool isChild, bool isEmpty) : base(typeof(Job))
			{
				_IsChild = isChild;
				_IsEmpty = isEmpty;
			}
		}
		#endregion
	}
}
