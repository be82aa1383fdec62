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
	/// JobProcessGetByID 
	/// <br />
	/// JobProcessUpdate 
	/// <br />
	/// JobProcessCreate 
	/// <br />
	/// JobProcessDelete 
	/// </summary>
	[Serializable]
	public abstract class JobProcessBase<T> : BusinessBase<T>
		where T : JobProcessBase<T>
	{
	#region Business Properties and Methods
	
		// Declare variables to hold property values.
		private bool _Populated = false;
		
		/// <summary>
		/// Gets the JobProcessID.
		/// </summary>
		protected int _JobProcessID = 0;

		public int JobProcessID
		{
			get
			{
                // Passing true makes a denied read throw instead of returning false.
                CanReadProperty("JobProcessID", true);
				return _JobProcessID;
			}
		}

		/// <summary>
		/// Gets or sets the JobID.
		/// </summary>
		protected int _JobID = 0;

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
				// PropertyHasChanged marks the object dirty and rechecks its rules, so it runs
				// only when the value really differs. Assigning the current value leaves IsDirty
				// as it was.
				if (!_JobID.Equals(value))
				{
					_JobID = value;
					PropertyHasChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ProcessID.
		/// </summary>
		protected int _ProcessID = 0;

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
				if (!_ProcessID.Equals(value))
				{
					_ProcessID = value;
					PropertyHasChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Sequence.
		/// </summary>
		protected int _Sequence = 0;

		public int Sequence
		{
			get
			{
                CanReadProperty("Sequence", true);
				return _Sequence;
			}
			set
			{
                CanWriteProperty("Sequence", true);
				if (!_Sequence.Equals(value))
				{
					_Sequence = value;
					PropertyHasChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ContinueOnFailure.
		/// </summary>
		protected bool _ContinueOnFailure = false;

		public bool ContinueOnFailure
		{
			get
			{
                CanReadProperty("ContinueOnFailure", true);
				return _ContinueOnFailure;
			}
			set
			{
                CanWriteProperty("ContinueOnFailure", true);
				if (!_ContinueOnFailure.Equals(value))
				{
					_ContinueOnFailure = value;
					PropertyHasChanged();
				}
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
				// Derived classes with children override ChildrenAreValid. This base version
				// always reports true, so only this object's own rules count.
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
				// Either this object's own changes or a dirty child make the whole object dirty
				// and due for saving.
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
		/// Saves any child objects if the current object
		/// is dirty.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void UpdateChildren()
		{
			// By default this method does nothing, as there
			// are no children.
		}

		/// <summary>
		/// Returns a string containing the broken rules in this object.  Each broken rule is
		/// terminated by a \r\n.  Returns an empty string if there are no broken rules.
		/// </summary>
		public virtual string GetBrokenRules()
		{ 
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// Each description is followed by Environment.NewLine; with no broken rules the result
			// is an empty string.
			foreach( BrokenRule rule in BrokenRulesCollection )
			{ 
				sb.AppendFormat( "{0}{1}", rule.Description, Environment.NewLine );
			}

			return sb.ToString();
		}

		/// <summary>
		/// Adds the business rules.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();	
			AddCustomRules();
		}

		/// <summary>
		/// Adds common validation rules. Add any custom
		/// rules by overriding <see cref="AddCustomRules" />.
		/// </summary>
		protected virtual void AddCommonRules()
		{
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
            // Used when the list saves this child. The insert runs first so the key returned by
            // the database is in place before children are saved. MarkOld runs last, so a failure
            // leaves the object new and the next save retries the insert.
            ExecuteInsert();
            UpdateChildren();
            MarkOld();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        internal void Update()
        {
            // Same order as Insert: MarkOld runs only after the row and the children are written,
            // so a failure keeps the object dirty.
            ExecuteUpdate();
            UpdateChildren();
            MarkOld();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        internal void DeleteSelf()
        {
            // Only the key is sent, so the row is deleted by JobProcessID whatever the other
            // fields hold.
            ExecuteDelete(new JobProcessCriteria(_JobProcessID));
        }

        [RunLocal]
        protected void DataPortal_Create(object criteriaObject)
        {
		}

		/// <summary>
        /// Loads the current object from the database.
        /// </summary>
        protected override void DataPortal_Fetch(object criteriaObject)
		{
		    JobProcessCriteria criteria = criteriaObject as JobProcessCriteria;
			// Empty criteria skip the database, leaving every field at its default and Populated
			// false.
			if ( ! criteria.IsEmpty )
			{
			    using ( SqlDataProvider dataProvider = new SqlDataProvider() )
			    {
			    	using ( SafeDataReader reader = new SafeDataReader( dataProvider.ExecuteDataReader( "JobProcessGetByID", criteria.JobProcessID ) ) )
				    {
						// At most one row is read. With no matching row the fields keep their
						// defaults and Populated stays false.
						if(reader.Read())
                        FetchObject( reader );
				    }
			    }
			}

            if( criteria.IsChild )
                MarkAsChild();
        }
        
        /// <summary>
        /// Loads the current object from the database.
        /// </summary>
        /// <param name="reader">The open data reader.</param>
        protected internal void FetchObject(SafeDataReader reader)
        {
            // Column names must match the result sets of JobProcessGetByID and of both list
            // procedures, which share this method. SafeDataReader turns a database null into 0 or
            // false.
            _JobProcessID = reader.GetInt32("JobProcessID");
            _JobID = reader.GetInt32("JobID");
            _ProcessID = reader.GetInt32("ProcessID");
            _Sequence = reader.GetInt32("Sequence");
            _ContinueOnFailure = reader.GetBoolean("ContinueOnFailure");

			// Set only after every column is read, so a failed read leaves the object marked
			// unpopulated.
			_Populated = true;
        }
        
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
        {
            ExecuteUpdate();
            UpdateChildren();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteUpdate()
        {
            using ( SqlDataProvider dataProvider = new SqlDataProvider() )
            {
                 dataProvider.ExecuteNonQuery( "JobProcessUpdate", JobProcessID, JobID, ProcessID, Sequence, ContinueOnFailure );
            }
        }
        
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Insert()
        {
        	ExecuteInsert();
        	UpdateChildren();
		}

        [Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteInsert()
        {
            using ( SqlDataProvider dataProvider = new SqlDataProvider() )
            {
                 // JobProcessCreate returns the new key. It replaces the default 0, so later
                 // updates, deletes and equality refer to the stored row.
                 _JobProcessID = dataProvider.ExecuteScalar( "JobProcessCreate", JobID, ProcessID, Sequence, ContinueOnFailure );
            }
        }
        
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new JobProcessCriteria(_JobProcessID));
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        private void DataPortal_Delete(JobProcessCriteria criteria)
        {
			ExecuteDelete(criteria);
        }


        [Transactional(TransactionalTypes.TransactionScope)]
        protected virtual void ExecuteDelete(JobProcessCriteria criteria)
        {
        	if(criteria != null)
        	{
				using ( SqlDataProvider dataProvider = new SqlDataProvider() )
				{
				    dataProvider.ExecuteNonQuery( "JobProcessDelete", criteria.JobProcessID );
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
                return string.Format("JobProcess Item: New ");
            else
                return string.Format("JobProcess Item: {0}", this.JobProcessID.ToString());
        }

        public override bool Equals(object obj)
        {
        	JobProcess item = obj as JobProcess;
        	if (item == null)
        		return false;
        	return this.Equals(item);
        }

        public bool Equals(JobProcess obj)
        {
            // Equality is by JobProcessID alone. Two items loaded for the same row are equal even
            // if other fields differ, and unsaved items, all still 0, also compare equal.
            return  JobProcessID.Equals(obj.JobProcessID);
        }

        public new static bool Equals(object a, object b)
        {
            if (a is JobProcess && b is JobProcess)
                return a.Equals(b);
            else
                return false;
        }
        
        public override int GetHashCode()
        {
            // Hashes the same key text that equality is built on, so equal items share a hash; ID
            // 42 hashes as the string "42".
            return GetIdValue().GetHashCode();
        }

        protected override object GetIdValue()
        {
            return this.JobProcessID.ToString();
        }

        #endregion

		#region Criteria

		/// <summary>
        /// Used by properties to pass identifying information to other methods
        /// in the data portal.
        /// </summary>
        [Serializable]
        protected class JobProcessCriteria : CriteriaBase
        {
            private bool _IsChild = false;
			private bool _IsEmpty = false;
			
			protected int _JobProcessID = default(int);
			public virtual int JobProcessID
			{
				get
				{
					return _JobProcessID;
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
            /// Creates a JobProcessCriteria object with default values.
            /// </summary>
            public JobProcessCriteria() : base(typeof(JobProcess)) 
            { 
            }
            
            /// <summary>
            /// Criteria based on the key elements of the table.
            /// </summary>
            public JobProcessCriteria(int jobProcessID) : base(typeof(JobProcess))
            {
           		_JobProcessID = jobProcessID;
			}

            public JobProcessCriteria(int jobProcessID, bool isChild) : base(typeof(JobProcess))
            {
           		_JobProcessID = jobProcessID;
           		_IsChild = isChild;
			}
			
			public JobProcessCriteria(bool isChild, bool isEmpty) : base(typeof(JobProcess))
			{
				_IsChild = isChild;
				_IsEmpty = isEmpty;
			}
		}
		#endregion
	}
}
