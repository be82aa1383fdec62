using System;
using BrireTor.CodeSchedule.Library;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Security.Principal;
using Csla;
using Csla.Data;
using Csla.Validation;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobStatusDetail (editable root object).<br/>
    /// This is a generated <see cref="JobStatusDetail"/> business object.
    /// </summary>
	[Serializable()]
	public abstract class JobStatusDetailBase<T> : BusinessBase<T>
        where T : JobStatusDetailBase<T>
    {
        #region Business Properties

        /// <summary>
        /// Set to true only at the end of FetchObject. It lets derived classes tell an object
        /// loaded from a row apart from one left at its defaults.
        /// </summary>
        private bool _Populated = false;
        protected int _JobStatusDetailID = 0;
        /// <summary>
        /// Gets the Job Status Detail ID value.
        /// </summary>
        /// <value>The Job Status Detail ID.</value>
        public int JobStatusDetailID
        {
            get
            {
                // The true argument makes CSLA throw when the current user may not read the
                // property, rather than return false.
                CanReadProperty("JobStatusDetailID", true);
                return _JobStatusDetailID;
            }
        }

        protected int _JobStatusID = 0;
        /// <summary>
        /// Gets and sets the Job Status ID value.
        /// </summary>
        /// <value>The Job Status ID.</value>
        public int JobStatusID
        {
            get
            {
                CanReadProperty("JobStatusID", true);
                return _JobStatusID;
            }
            set
            {
                CanWriteProperty("JobStatusID", true);
                // Assigning the value the field already holds is ignored. This keeps the object
                // from being marked dirty and keeps the rules from running again.
                if (!_JobStatusID.Equals(value))
                {
                    _JobStatusID = value;
                    // PropertyHasChanged marks the object dirty, reruns the validation rules for
                    // this property, and raises PropertyChanged.
                    PropertyHasChanged();
                }
            }
        }

        protected int _ProcessID = 0;
        /// <summary>
        /// Gets and sets the Process ID value.
        /// </summary>
        /// <value>The Process ID.</value>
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
        /// DateTime.MinValue stands for "not set" here and in FetchObject. SafeDataReader also
        /// gives MinValue for a NULL column.
        /// </summary>
        protected DateTime _StartDateTime = DateTime.MinValue;
        /// <summary>
        /// Gets and sets the Start Date Time value.
        /// </summary>
        /// <value>The Start Date Time.</value>
        public DateTime StartDateTime
        {
            get
            {
                CanReadProperty("StartDateTime", true);
                return _StartDateTime;
            }
            set
            {
                CanWriteProperty("StartDateTime", true);
                if (!_StartDateTime.Equals(value))
                {
                    _StartDateTime = value;
                    PropertyHasChanged();
                }
            }
        }

        protected DateTime _EndDateTime = DateTime.MinValue;
        /// <summary>
        /// Gets and sets the End Date Time value.
        /// </summary>
        /// <value>The End Date Time.</value>
        public DateTime EndDateTime
        {
            get
            {
                CanReadProperty("EndDateTime", true);
                return _EndDateTime;
            }
            set
            {
                CanWriteProperty("EndDateTime", true);
                if (!_EndDateTime.Equals(value))
                {
                    _EndDateTime = value;
                    PropertyHasChanged();
                }
            }
        }

        protected int _ProcessStatusCode = 0;
        /// <summary>
        /// Gets and sets the Process Status Code value.
        /// </summary>
        /// <value>The Process Status Code.</value>
        public int ProcessStatusCode
        {
            get
            {
                CanReadProperty("ProcessStatusCode", true);
                return _ProcessStatusCode;
            }
            set
            {
                CanWriteProperty("ProcessStatusCode", true);
                if (!_ProcessStatusCode.Equals(value))
                {
                    _ProcessStatusCode = value;
                    PropertyHasChanged();
                }
            }
        }

        /// <summary>
        /// Starts as null, so a new object breaks the StringRequired rule until Message is given a
        /// value.
        /// </summary>
        protected string _Message;
        /// <summary>
        /// Gets and sets the Message value.
        /// </summary>
        /// <value>The Message.</value>
        public string Message
        {
            get
            {
                CanReadProperty("Message", true);
                return _Message;
            }
            set
            {
                CanWriteProperty("Message", true);
                // Strings are compared by value here. Null and an empty string count as different,
                // so changing one to the other marks the object dirty.
                if (_Message != value)
                {
                    _Message = value;
                    PropertyHasChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Populated"/> is populated.
        /// </summary>
        /// <value><c>true</c> if populated; otherwise, <c>false</c>.</value>
        protected bool Populated
        {
            get { return _Populated; }
            set { _Populated = value; }
        }
        #endregion

        #region Business Methods

        /// <summary>
        /// Returns the object's validity
        /// </summary>
        /// <value>True if the object, and all it's children are valid, otherwise false.</value>
        public override bool IsValid
        {
            // An object is valid only when its own rules pass and ChildrenAreValid also returns
            // true.
            get { return base.IsValid && ChildrenAreValid(); }
        }

        /// <summary>
        /// Returns whether or not all of the object's children are valid.
        /// </summary>
        /// <remarks>Override if your object has child objects that need to be verified.</remarks>
        /// <value>True if all of the object's children are valid, otherwise false.</value>
        protected virtual bool ChildrenAreValid()
        {
            return true;
        }

        /// <summary>
        /// Returns whether or not this object and all of its children dirty.
        /// </summary>
        /// <value>True if the object or any of its children are dirty by themselves.</value>
        public override bool IsDirty
        {
            // A clean object still counts as dirty when any child is dirty, so a save will not
            // skip it.
            get { return base.IsDirty || ChildrenAreDirty(); }
        }

        /// <summary>
        /// Returns whether or not the object's children are all marked dirty.
        /// </summary>
        /// <remarks>Override if your object has child objects that need to be verified.</remarks>
        /// <value>True if all of the object's children are dirty, otherwise false.</value>
        protected virtual bool ChildrenAreDirty()
        {
            return false;
        }

        /// <summary>
        /// Returns a string representation of any validation errors
        /// associated with this object or its child objects.
        /// </summary>
        /// <value>A string specifying any invalid items within the class heirarchy.</value>
        public virtual string GetBrokenRules()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (var rule in this.BrokenRulesCollection)
            {
                // Each broken rule's description goes on its own line. With no broken rules the
                // result is an empty string.
                s.AppendFormat("{0}{1}", rule.Description, Environment.NewLine);
            }
            return s.ToString();
        }

        /// <summary>
        /// Adds additional <see cref="BrokenRule"/>s to the object's list
        /// of <see cref="BrokenRule"/>s.
        /// </summary>
        /// <remarks>Override if you need to add more business rules.</remarks>
        protected override void AddBusinessRules()
        {
            // Common rules are added before custom ones. Overriding AddCustomRules adds rules
            // without losing the Message checks.
            AddCommonRules();
            AddCustomRules();
        }
        /// <summary>
        /// Adds the common rules.
        /// </summary>
        /// <remarks>Override if you need to add more business rules.</remarks>
        protected virtual void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Message");
            // Message may be at most 5000 characters. For example, a 5001-character message breaks
            // this rule.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Message", 5000));
        }
        /// <summary>
        /// Adds the custom rules.
        /// </summary>
        /// <remarks>Override if you need to add more business rules.</remarks>
        protected virtual void AddCustomRules()
        {
        }
		#endregion
		#region Factory Methods

		#endregion
		#region Data Access
		#region Transactional Methods
		/// <summary>
		/// Inserts a new <see cref="JobStatusDetail"/> object in the database within a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Insert()
		{ 
			// MarkOld clears the new and dirty flags, so a later save of this item updates the row
			// instead of inserting it again.
			ExecuteInsert(); 
			MarkOld();
		}

		/// <summary>
		/// Updates in the database all changes made to the <see cref="JobStatusDetail"/> object within a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        internal void Update()
		{    
			ExecuteUpdate(); 
			MarkOld();
		}

		/// <summary>
		/// Self deletes the <see cref="JobStatusDetail"/> object from database within a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        internal void DeleteSelf()
		{
			// Deletes by the current ID. An item that was never inserted still has ID 0.
			ExecuteDelete(new JobStatusDetailCriteria(_JobStatusDetailID)); 
		}
		#endregion
		#region Common Data Access

		/// <summary>
		/// Loads default values for the <see cref="JobStatusDetail"/> object properties.
		/// </summary>
		[RunLocal]
		protected void DataPortal_Create(object criteriaObject)
		{ 
		}

		/// <summary>
		/// Loads a <see cref="JobStatusDetail"/> object from the database using the given <see cref="JobStatusDetailCriteria" />.
		/// </summary>
		/// <param name="criteriaObject">The JobStatusDetailCriteria criteria.</param>
		protected override void DataPortal_Fetch(object criteriaObject)
		{
            JobStatusDetailCriteria criteria = criteriaObject as JobStatusDetailCriteria;
		    // Empty criteria skip the database, which leaves every field at its default and
		    // Populated false.
		    if (!criteria.IsEmpty)
		    {
                using (SqlDataProvider dalManager = new SqlDataProvider())
                {
                    using (SafeDataReader reader = new SafeDataReader(dalManager.ExecuteDataReader("JobStatusDetailGetByID", criteria.JobStatusDetailID)))
                    {
                        // When no row matches, the fields stay at their defaults and Populated
                        // stays false; no error is raised.
                        if (reader.Read())
                        {
                            FetchObject(reader);
                        }
                    }
                }
		    }
            // Child marking is applied whether or not a row was read.
            if (criteria.IsChild)
            {
                MarkAsChild();
            }
		}
        /// <summary>
        /// Loads a <see cref="JobStatusDetail" /> object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
        protected internal virtual void FetchObject(SafeDataReader reader)
        {
            // The column names must match the result sets of both JobStatusDetailGetByID and
            // JobStatusDetailListGetByJobStatusID. SafeDataReader turns a NULL into 0, MinValue or
            // an empty string.
            _JobStatusDetailID = reader.GetInt32("JobStatusDetailID");
            _JobStatusID = reader.GetInt32("JobStatusID");
            _ProcessID = reader.GetInt32("ProcessID");
            _StartDateTime = reader.GetDateTime("StartDateTime");
            _EndDateTime = reader.GetDateTime("EndDateTime");
            _ProcessStatusCode = reader.GetInt32("ProcessStatusCode");
            // A NULL Message is read as an empty string, so the loaded object breaks
            // StringRequired until Message is set.
            _Message = reader.GetString("Message");

            // Set only after every column has been read. If a column is missing, the read throws
            // and the flag stays false.
            _Populated = true;
        }

		/// <summary>
		/// Updates in the database all changes made to the <see cref="JobStatusDetail"/> object in a Transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_Update()
		{
			ExecuteUpdate();
		}

		/// <summary>
		/// Updates in the database all changes made to the <see cref="JobStatusDetail"/> object.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteUpdate()
		{
			using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				// The arguments are passed by position, so their order must match the parameters
				// of JobStatusDetailUpdate, with the ID first.
				dalManager.ExecuteNonQuery("JobStatusDetailUpdate", JobStatusDetailID, JobStatusID, ProcessID, StartDateTime, EndDateTime, ProcessStatusCode, Message);
			}
		}

		/// <summary>
		/// Self inserts the <see cref="JobStatusDetail"/> object in the database in a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_Insert()
		{ 
			ExecuteInsert(); 
		}

		/// <summary>
		/// Inserts a new <see cref="JobStatusDetail"/> object in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteInsert()
		{
			using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				 // The value returned by JobStatusDetailCreate becomes this object's ID. It is the
				 // only place a new ID is assigned.
				 _JobStatusDetailID = dalManager.ExecuteScalar("JobStatusDetailCreate", JobStatusID, ProcessID, StartDateTime, EndDateTime, ProcessStatusCode, Message);
			}
		}
 
		/// <summary>
		/// Self deletes the <see cref="JobStatusDetail"/> object from the database in a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_DeleteSelf()
		{
			// The criteria are built from the current ID, so deleting an object that was never
			// inserted sends ID 0.
			DataPortal_Delete(new JobStatusDetailCriteria(_JobStatusDetailID));
		}
		
		/// <summary>
		/// Deletes the <see cref="JobStatusDetail"/> object from database.
		/// </summary>
		/// <param name="criteria">The delete <see cref="JobStatusDetailCriteria" />.</param>
		[Transactional(TransactionalTypes.TransactionScope)]
		private void DataPortal_Delete(JobStatusDetailCriteria criteria)
		{ 
			ExecuteDelete(criteria); 
		}


		/// <summary>
		/// Deletes the <see cref="JobStatusDetail"/> object from database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteDelete(JobStatusDetailCriteria criteria)
		{
		    // Null criteria make the delete do nothing.
		    if (criteria != null)
		    {
                using (SqlDataProvider dalManager = new SqlDataProvider())
                {
                    dalManager.ExecuteNonQuery("JobStatusDetailDelete", criteria.JobStatusDetailID);
                }
            }
		}
		#endregion
		#region Custom UpdateChildren and DeleteChildren
		#endregion
		#endregion
        #region ToString
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A new object has no database ID yet, so it is shown as "New" rather than as 0.
            if (IsNew)
            {
                return string.Format("JobStatusDetail Item: New ");
            }
            else
            {
                return string.Format("JobStatusDetail Item: {0}", JobStatusDetailID.ToString());
            }
        }
        #endregion
        #region Equals

        /// <summary>
        /// Returns a <see cref="System.Boolean" /> that represents if the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj"><see cref="System.Object" /> to compare to this.</param>
        /// <returns>
        /// A <see cref="System.Boolean" /> that represents if the specified <see cref="System.Object" /> is equal to this instance.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Anything that is not a JobStatusDetail, including null, is never equal.
            JobStatusDetail objJobStatusDetail = obj as JobStatusDetail;
            if (objJobStatusDetail == null)
                return false;
            return Equals(objJobStatusDetail);
        }
        /// <summary>
        /// Returns a <see cref="System.Boolean" /> that represents if the specified <see cref="JobStatusDetail" /> is equal to this instance.
        /// </summary>
        /// <param name="obj"><see cref="JobStatusDetail" /> to compare to this.</param>
        /// <returns>
        /// A <see cref="System.Boolean" /> that represents if the specified <see cref="JobStatusDetail" /> is equal to this instance.
        /// </returns>
        public bool Equals(JobStatusDetail obj)
        {
            // Equality uses the ID alone. Two unsaved objects both have ID 0, so they compare
            // equal.
            return JobStatusDetailID.Equals(obj.JobStatusDetailID);
        }

	    /// <summary>
		/// Returns a <see cref="System.Boolean" /> that represents if the two specified <see cref="System.Object" /> are equal.
		/// </summary>
		/// <param name="a">First <see cref="System.String" /> to compare.</param>
		/// <param name="b">Second <see cref="System.String" /> to compare.</param>
	    /// <returns>
        /// A <see cref="System.Boolean" /> that represents if the two specified <see cref="System.Object" /> are equal.
        /// </returns>
		public static bool Equals(object a, object b)
		{
            // Returns false unless both arguments are JobStatusDetail, so two nulls are not equal.
            return (a is JobStatusDetail) && (b is JobStatusDetail) && a.Equals(b);
		}
	    /// <summary>
        /// Returns the unique hash code for this instance.
        /// </summary>
        /// <returns>
        /// The unique hash code for this instance.
        /// </returns>
		public override int GetHashCode()
		{
			// The hash comes from the ID's text form, to match Equals. It changes once an insert
			// assigns the ID.
			return GetIdValue().GetHashCode();
		}
        #endregion
        #region Id Value
	    /// <summary>
        /// Substitute method to retrieve the true unique identity for this object.
        /// </summary>
        /// <returns>
        /// The unique identity for this instance.
        /// </returns>
        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity. Here it is the ID as a string, for
            // example "42".
            return JobStatusDetailID.ToString();
        }
        #endregion

	    #region CriteriaBase

	    /// <summary>
		/// Holds the Criteria for a <see cref="JobStatusDetail" /> object.
		/// </summary>
		[Serializable]
		protected class JobStatusDetailCriteria : CriteriaBase
		{
			private bool _IsChild = false;
			/// <summary>
			/// Gets a value indicating whether this instance is for a child object.
			/// </summary>
			/// <value><c>true</c> if this instance is a child object; otherwise, <c>false</c>.</value>
            public bool IsChild
			{
				get { return _IsChild; }
			}
			/// <summary>
			/// Gets a value indicating whether this instance is empty.
			/// </summary>
			/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
			private bool _IsEmpty = false;
			/// <summary>
			/// Only the (isChild, isEmpty) constructor sets this flag. In that case the ID stays 0
			/// and DataPortal_Fetch does not query the database.
			/// </summary>
			public bool IsEmpty
			{
				get { return _IsEmpty; }
			}

            #region Criteria Properties

            /// <summary>
            /// Gets the Job Status Detail ID value.
            /// </summary>
            /// <value>The Job Status Detail ID.</value>
			protected int _JobStatusDetailID = 0;
			public virtual int JobStatusDetailID
			{
				get { return _JobStatusDetailID; }
			}

			#endregion
			#region Constructors

		    /// <summary>
		    /// Initializes a new instance of the <see cref="JobStatusDetailCriteria" /> class.
		    /// </summary>
		    public JobStatusDetailCriteria() : base(typeof(JobStatusDetail)){}

            /// <summary>
            /// Initializes a new instance of the <see cref="JobStatusDetailCriteria"/> class.
            /// </summary>
		    /// <param name="jobStatusDetailID">The job status detail ID.</param>
			public JobStatusDetailCriteria(int jobStatusDetailID) : base(typeof(JobStatusDetail)) 
			{
				// IsChild and IsEmpty keep their false defaults, so a fetch with these criteria
				// reads the row as a root object.
				_JobStatusDetailID = jobStatusDetailID;
			}

		    /// <summary>
		    /// Initializes a new instance of the <see cref="JobStatusDetailCriteria" /> class.
		    /// </summary>
		    /// <param name="jobStatusDetailID">The job status detail ID.</param>
		    /// <param name="isChild">if set to <c>true</c> [is child].</param>
		    public JobStatusDetailCriteria(int jobStatusDetailID, bool isChild) : base(typeof(JobStatusDetail)) 
			{
				_JobStatusDetailID = jobStatusDetailID;
				_IsChild = isChild;
			}

		    /// <summary>
		    /// Initializes a new instance of the <see cref="JobStatusDetailCriteria" /> class.
		    /// </summary>
		    /// <param name="isChild">if set to <c>true</c> [is child].</param>
		    /// <param name="isEmpty">if set to <c>true</c> [is empty].</param>
		    public JobStatusDetailCriteria(bool isChild, bool isEmpty) : base(typeof(JobStatusDetail)) 
			{
				_IsChild = isChild;
				_IsEmpty = isEmpty;
			}
			#endregion
		}
        #endregion
	}
}
