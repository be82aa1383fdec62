using System;
using BrireTor.CodeSchedule.Library;
using System.ComponentModel;
using System.Security.Principal;
using Csla;
using Csla.Data;
using Csla.Validation;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobStatus (editable root object).<br/>
    /// This is a generated <see cref="JobStatus"/> business object.
    /// </summary>
	[Serializable()]
	public abstract class JobStatusBase<T> : BusinessBase<T>
        where T : JobStatusBase<T>
    {
        #region Business Properties

        private bool _Populated = false;
        protected int _JobStatusID = 0;
        /// <summary>
        /// Gets the Job Status ID value.
        /// </summary>
        /// <value>The Job Status ID.</value>
        public int JobStatusID
        {
            get
            {
                CanReadProperty("JobStatusID", true);
                return _JobStatusID;
            }
        }

        protected int _JobID = 0;
        /// <summary>
        /// Gets and sets the Job ID value.
        /// </summary>
        /// <value>The Job ID.</value>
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
                if (!_JobID.Equals(value))
                {
                    _JobID = value;
                    PropertyHasChanged();
                }
            }
        }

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

        protected int _JobStatusCode = 0;
        /// <summary>
        /// Gets and sets the Job Status Code value.
        /// </summary>
        /// <value>The Job Status Code.</value>
        public int JobStatusCode
        {
            get
            {
                CanReadProperty("JobStatusCode", true);
                return _JobStatusCode;
            }
            set
            {
                CanWriteProperty("JobStatusCode", true);
                if (!_JobStatusCode.Equals(value))
                {
                    _JobStatusCode = value;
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
            AddCommonRules();
            AddCustomRules();
        }
        /// <summary>
        /// Adds the common rules.
        /// </summary>
        /// <remarks>Override if you need to add more business rules.</remarks>
        protected virtual void AddCommonRules()
        {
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
		/// Inserts a new <see cref="JobStatus"/> object in the database within a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		internal void Insert()
		{ 
			ExecuteInsert(); 
		}

		/// <summary>
		/// Updates in the database all changes made to the <see cref="JobStatus"/> object within a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        internal void Update()
		{    
			ExecuteUpdate(); 
		}

		/// <summary>
		/// Self deletes the <see cref="JobStatus"/> object from database within a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
        internal void DeleteSelf()
		{
			ExecuteDelete(new JobStatusCriteria(_JobStatusID)); 
		}
		#endregion
		#region Common Data Access

		/// <summary>
		/// Loads default values for the <see cref="JobStatus"/> object properties.
		/// </summary>
		[RunLocal]
		protected void DataPortal_Create(object criteriaObject)
		{ 
		}

		/// <summary>
		/// Loads a <see cref="JobStatus"/> object from the database using the given <see cref="JobStatusCriteria" />.
		/// </summary>
		/// <param name="criteriaObject">The JobStatusCriteria criteria.</param>
		protected override void DataPortal_Fetch(object criteriaObject)
		{
            JobStatusCriteria criteria = criteriaObject as JobStatusCriteria;
		    if (!criteria.IsEmpty)
		    {
                using (SqlDataProvider dalManager = new SqlDataProvider())
                {
                    using (SafeDataReader reader = new SafeDataReader(dalManager.ExecuteDataReader("JobStatusGetByID", criteria.JobStatusID)))
                    {
                        if (reader.Read())
                        {
                            FetchObject(reader);
                        }
                    }
                }
		    }
            if (criteria.IsChild)
            {
                MarkAsChild();
            }
		}
        /// <summary>
        /// Loads a <see cref="JobStatus" /> object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
        protected internal virtual void FetchObject(SafeDataReader reader)
        {
            _JobStatusID = reader.GetInt32("JobStatusID");
            _JobID = reader.GetInt32("JobID");
            _StartDateTime = reader.GetDateTime("StartDateTime");
            _EndDateTime = reader.GetDateTime("EndDateTime");
            _JobStatusCode = reader.GetInt32("JobStatusCode");

            _Populated = true;
        }

		/// <summary>
		/// Updates in the database all changes made to the <see cref="JobStatus"/> object in a Transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_Update()
		{
			ExecuteUpdate();
		}

		/// <summary>
		/// Updates in the database all changes made to the <see cref="JobStatus"/> object.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteUpdate()
		{
			using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				dalManager.ExecuteNonQuery("JobStatusUpdate", JobStatusID, JobID, StartDateTime, EndDateTime, JobStatusCode);
			}
		}

		/// <summary>
		/// Self inserts the <see cref="JobStatus"/> object in the database in a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_Insert()
		{ 
			ExecuteInsert(); 
		}

		/// <summary>
		/// Inserts a new <see cref="JobStatus"/> object in the database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteInsert()
		{
			using (SqlDataProvider dalManager = new SqlDataProvider())
			{
				 _JobStatusID = dalManager.ExecuteScalar("JobStatusCreate", JobID, StartDateTime, EndDateTime, JobStatusCode);
			}
		}
 
		/// <summary>
		/// Self deletes the <see cref="JobStatus"/> object from the database in a transaction.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new JobStatusCriteria(_JobStatusID));
		}
		
		/// <summary>
		/// Deletes the <see cref="JobStatus"/> object from database.
		/// </summary>
		/// <param name="criteria">The delete <see cref="JobStatusCriteria" />.</param>
		[Transactional(TransactionalTypes.TransactionScope)]
		private void DataPortal_Delete(JobStatusCriteria criteria)
		{ 
			ExecuteDelete(criteria); 
		}


		/// <summary>
		/// Deletes the <see cref="JobStatus"/> object from database.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteDelete(JobStatusCriteria criteria)
		{
		    if (criteria != null)
		    {
                using (SqlDataProvider dalManager = new SqlDataProvider())
                {
                    dalManager.ExecuteNonQuery("JobStatusDelete", criteria.JobStatusID);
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
            if (IsNew)
            {
                return string.Format("JobStatus Item: New ");
            }
            else
            {
                return string.Format("JobStatus Item: {0}", JobStatusID.ToString());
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
            JobStatus objJobStatus = obj as JobStatus;
            if (objJobStatus == null)
                return false;
            return Equals(objJobStatus);
        }
        /// <summary>
        /// Returns a <see cref="System.Boolean" /> that represents if the specified <see cref="JobStatus" /> is equal to this instance.
        /// </summary>
        /// <param name="obj"><see cref="JobStatus" /> to compare to this.</param>
        /// <returns>
        /// A <see cref="System.Boolean" /> that represents if the specified <see cref="JobStatus" /> is equal to this instance.
        /// </returns>
        public bool Equals(JobStatus obj)
        {
            return JobStatusID.Equals(obj.JobStatusID);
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
            return (a is JobStatus) && (b is JobStatus) && a.Equals(b);
		}
	    /// <summary>
        /// Returns the unique hash code for this instance.
        /// </summary>
        /// <returns>
        /// The unique hash code for this instance.
        /// </returns>
		public override int GetHashCode()
		{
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
            return JobStatusID.ToString();
        }
        #endregion

	    #region CriteriaBase

	    /// <summary>
		/// Holds the Criteria for a <see cref="JobStatus" /> object.
		/// </summary>
		[Serializable]
		protected class JobStatusCriteria : CriteriaBase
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
			public bool IsEmpty
			{
				get { return _IsEmpty; }
			}

            #region Criteria Properties

            /// <summary>
            /// Gets the Job Status ID value.
            /// </summary>
            /// <value>The Job Status ID.</value>
			protected int _JobStatusID = 0;
			public virtual int JobStatusID
			{
				get { return _JobStatusID; }
			}

			#endregion
			#region Constructors

		    /// <summary>
		    /// Initializes a new instance of the <see cref="JobStatusCriteria" /> class.
		    /// </summary>
		    public JobStatusCriteria() : base(typeof(JobStatus)){}

            /// <summary>
            /// Initializes a new instance of the <see cref="JobStatusCriteria"/> class.
            /// </summary>
		    /// <param name="jobStatusID">The job status detail ID.</param>
			public JobStatusCriteria(int jobStatusID) : base(typeof(JobStatus)) 
			{
				_JobStatusID = jobStatusID;
			}

		    /// <summary>
		    /// Initializes a new instance of the <see cref="JobStatusCriteria" /> class.
		    /// </summary>
		    /// <param name="jobStatusID">The job status detail ID.</param>
		    /// <param name="isChild">if set to <c>true</c> [is child].</param>
		    public JobStatusCriteria(int jobStatusID, bool isChild) : base(typeof(JobStatus)) 
			{
				_JobStatusID = jobStatusID;
				_IsChild = isChild;
			}

		    /// <summary>
		    /// Initializes a new instance of the <see cref="JobStatusCriteria" /> class.
		    /// </summary>
		    /// <param name="isChild">if set to <c>true</c> [is child].</param>
		    /// <param name="isEmpty">if set to <c>true</c> [is empty].</param>
		    public JobStatusCriteria(bool isChild, bool isEmpty) : base(typeof(JobStatus)) 
			{
				_IsChild = isChild;
				_IsEmpty = isEmpty;
			}
			#endregion
		}
        #endregion
	}
}
