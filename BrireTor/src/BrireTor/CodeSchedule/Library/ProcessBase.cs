/*
 * Holds one process record as an editable business object and moves it to and from the database
 * through four stored procedures: ProcessGetByID, ProcessCreate, ProcessUpdate and ProcessDelete.
 * Property setters check write permission, change the field only on a real change, and then call
 * PropertyHasChanged, which drives IsDirty and the validation rules. A parent collection saves an
 * item through the internal Insert, Update and DeleteSelf methods, while a root object saves
 * through the DataPortal_ overrides. Subclasses extend validity, dirtiness, rules and saving
 * through the virtual hooks. Equality and hashing both depend only on ProcessID.
 */
using System;
using System.Text;
using Csla;
using Csla.Validation;
using BrireTor.Common.Data;
using Csla.Data;

namespace BrireTor.CodeSchedule.Library
{
	[Serializable()]
	public abstract class ProcessBase<T> : BusinessBase<T>
		where T : ProcessBase<T>
	{
		#region Properties and Variables
		/// <summary>
		/// Only FetchObject sets this to true, so it stays false when the object was created or
		/// when ProcessGetByID returned no row.
		/// </summary>
		private bool _Populated = false;

		protected int _ProcessID;
		protected string _Name;
		protected string _Description;
		protected string _AssemblyPath;
		protected string _TypeName;
		
		public int ProcessID
		{
			get
 			{
				// Passing true makes the authorization check throw instead of returning false when
				// the caller may not read the property.
				CanReadProperty("ProcessID", true);
                return _ProcessID;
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
					// Assigning an equal value is ignored, so the object is marked dirty and its
					// rules are rechecked only when the value actually changes.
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
		public string AssemblyPath
		{
			get
			{
				CanReadProperty("AssemblyPath", true);
				return _AssemblyPath;
			}
			set
			{
					CanWriteProperty("AssemblyPath", true);
					if (_AssemblyPath != value)
					{
						_AssemblyPath = value;
						PropertyHasChanged();
					}
			}
		} protected string _AssemblyName = string.Empty;
		/// <summary>
		/// AssemblyName gets no rule in AddCommonRules, and it starts as an empty string rather
		/// than null.
		/// </summary>
		public string AssemblyName
		{
			get
			{
				CanReadProperty("AssemblyName", true);
				return _AssemblyName;
			}
			set
			{
					CanWriteProperty("AssemblyName", true);
					if (_AssemblyName != value)
					{
						_AssemblyName = value;
						PropertyHasChanged();
					}
			}
		}
		public string TypeName
		{
			get
			{
				CanReadProperty("TypeName", true);
				return _TypeName;
			}
			set
			{
					CanWriteProperty("TypeName", true);
					if (_TypeName != value)
					{
						_TypeName = value;
						PropertyHasChanged();
					}
			}
		}	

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
		protected string _ConfigFileName = string.Empty;
		/// <summary>
		/// Resource Name in Library that points to a true config section
		/// </summary>
		public string ConfigFileName        {
			get
			{
				CanReadProperty("ConfigFileName", true);
				return _ConfigFileName;
			}
			set
			{
					CanWriteProperty("ConfigFileName", true);
					if (_ConfigFileName != value)
					{
						_ConfigFileName = value;
						PropertyHasChanged();
					}
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="Process"/> class.
		/// Always use the factory methods to get new instances of this class.
		/// </summary>
		protected ProcessBase()
		{
		}

		#region Validation Rules

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				// An object is valid only if its own rules pass and every child is valid too; a
				// subclass reports its children through ChildrenAreValid.
				return base.IsValid && ChildrenAreValid();
			}
		}

		protected virtual bool ChildrenAreValid()
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether this instance has been changed.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				// An object counts as changed if either its own fields or any of its children have
				// changed.
				return base.IsDirty || ChildrenAreDirty();
			}
		}

		protected virtual bool ChildrenAreDirty()
		{
			return false;
		}

		/// <summary>
		/// Does nothing by default. It runs after the object's own row is written, so a subclass
		/// saving child rows sees a ProcessID that is already set after an insert.
		/// </summary>
		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void UpdateChildren()
		{
		}

		/// <summary>
		/// Produces one line per broken rule, each ending in a newline; when no rule is broken it
		/// returns an empty string.
		/// </summary>
		public virtual string GetBrokenRules() {
			StringBuilder sb = new StringBuilder();
			foreach(BrokenRule rule in BrokenRulesCollection)
			{
				sb.AppendFormat("{0}{1}", rule.Description, Environment.NewLine);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Sets the broken business rules for this object.
		/// </summary>
		/// <remarks>
		/// See Customizing Your Business Object's Validation documentation
		/// </remarks>
		protected override void AddBusinessRules()
		{
			// The common rules are added first, so a subclass can add rules through AddCustomRules
			// without losing the common ones.
			AddCommonRules();
			AddCustomRules();
		}
		
		protected virtual void AddCommonRules()
		{
			// Name, Description, AssemblyPath and TypeName are each required and limited to 255
			// characters; for example, a 256-character Name breaks the length rule and makes
			// IsValid false.
			ValidationRules.AddRule(CommonRules.StringRequired, "Name");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", 255));
			
			ValidationRules.AddRule(CommonRules.StringRequired, "Description");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", 255));
			
			ValidationRules.AddRule(CommonRules.StringRequired, "AssemblyPath");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AssemblyPath", 255));
			
			ValidationRules.AddRule(CommonRules.StringRequired, "TypeName");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TypeName", 255));
			
		}

		protected virtual void AddCustomRules()
		{
		}

		#endregion

        #region Saving and Deleting

        [Transactional(TransactionalTypes.TransactionScope)]
        internal void Insert()
        {
            // ExecuteInsert sets _ProcessID before the children are saved, and MarkOld runs last,
            // so if either step throws, the object stays new.
            ExecuteInsert();
            UpdateChildren();
            MarkOld();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        internal void Update()
        {
            // Follows the same order as Insert; MarkOld clears the new and dirty state only after
            // both writes have succeeded.
            ExecuteUpdate();
            UpdateChildren();
            MarkOld();
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        internal void DeleteSelf()
        {
			// Deletes the row for the current _ProcessID but leaves the object's own state
			// unchanged.
			ExecuteDelete(new ProcessCriteria(_ProcessID));
        }
		#endregion
		#region Criteria

		[Serializable()]
		protected class ProcessCriteria : CriteriaBase
		{
			protected int _ProcessID;
			private bool _IsChild;
			private bool _IsEmpty;

			public virtual int ProcessID
			{
				get{return _ProcessID;}
			}

			public bool IsChild
			{
				get{return _IsChild;}
			}

			public bool IsEmpty
			{
				get{return _IsEmpty;}
			}
			/// <summary>
			/// Every constructor passes typeof(Process) to CriteriaBase, which tells the data
			/// portal which object type to build for this criteria.
			/// </summary>
			public ProcessCriteria() : base(typeof(Process))
			{ }

			public ProcessCriteria(int processID):base(typeof(Process))
			{
				this._ProcessID = processID;
			}

			public ProcessCriteria(int processID, bool isChild):base(typeof(Process))
			{
				this._IsChild = isChild;
				this._ProcessID = processID;
			}

			/// <summary>
			/// This form leaves ProcessID at 0; when isEmpty is true, DataPortal_Fetch skips the
			/// database entirely.
			/// </summary>
			public ProcessCriteria(bool isChild, bool isEmpty):base(typeof(Process))
			{
				this._IsChild = isChild;
				this._IsEmpty = isEmpty;
			}
		}
     #endregion
		#region Data Access

		/// <summary>
		/// Creates a new process Item.
		/// </summary>
		[RunLocal]
		protected void DataPortal_Create(object criteriaObject)
		{
			// criteriaObject must be a ProcessCriteria; for any other type the as-cast gives null
			// and the IsChild read below throws.
			ProcessCriteria criteria = criteriaObject as ProcessCriteria;
			if (criteria.IsChild)
				MarkAsChild();
		}
		/// <summary>
		/// Loads a process Item.
		/// </summary>
		protected override void DataPortal_Fetch(object criteriaObject)
		{

			ProcessCriteria criteria = criteriaObject as ProcessCriteria;

			// When ProcessGetByID returns no row, all fields keep their defaults and Populated
			// stays false.
			if (!criteria.IsEmpty) {
				
				using (var dalManager = new SqlDataProvider()) {
					using ( SafeDataReader r = new SafeDataReader(dalManager.ExecuteDataReader("ProcessGetByID",criteria.ProcessID)))
				 {
					if (r.Read())
					{
						FetchObject(r);		

					}
				  }
				  }
			}

			if (criteria.IsChild)
				MarkAsChild();
		}


		protected internal void FetchObject(SafeDataReader reader)
		{
			// These column names must match the result set of ProcessGetByID; SafeDataReader turns
			// database nulls into default values instead of throwing.
			_ProcessID = reader.GetInt32("ProcessID");
			_Name = reader.GetString("Name");
			_Description = reader.GetString("Description");
			_AssemblyPath = reader.GetString("AssemblyPath");
			_TypeName = reader.GetString("TypeName");
			_Populated = true;
		}

		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_Update()
		{
			// Runs the same SQL as Update but does not call MarkOld itself.
			ExecuteUpdate();
			UpdateChildren();
		}

		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteUpdate()
		{
			using (var dalManager = new SqlDataProvider())
			{
				// The arguments are passed by position, so their order must match the parameters
				// of ProcessUpdate.
				dalManager.ExecuteNonQuery("ProcessUpdate",
					ProcessID,
					Name,
					Description,
					AssemblyPath,
					TypeName);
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

			using (var dalManager = new SqlDataProvider())
			{
				// ProcessCreate takes no ID; the scalar it returns becomes this object's
				// ProcessID.
				_ProcessID = dalManager.ExecuteScalar("ProcessCreate",

					Name,
					Description,
					AssemblyPath,
					TypeName);
			}
		}

		[Transactional(TransactionalTypes.TransactionScope)]
		protected override void DataPortal_DeleteSelf()
		{
			// Deletes the row for the current ID through the same path that takes a criteria
			// object.
			DataPortal_Delete(new ProcessCriteria(_ProcessID));
		}

		[Transactional(TransactionalTypes.TransactionScope)]
		private void DataPortal_Delete(ProcessCriteria criteria)
		{
			ExecuteDelete(criteria);
		}

		[Transactional(TransactionalTypes.TransactionScope)]
		protected virtual void ExecuteDelete(ProcessCriteria criteria)
		{
			// A null criteria skips the database call.
			if (criteria != null)
			{
				using (var dalManager = new SqlDataProvider())
				{
					dalManager.ExecuteNonQuery("ProcessDelete", criteria.ProcessID);
				}
			}
		}

		#endregion

		#region ToString

		public override string ToString()
		{
			// A new object has no database ID yet, so no ID is shown.
			if (IsNew)
			{
				return string.Format("Process Item: New ");
			}
			else
			{
				return string.Format("Process Item: {0}", this.ProcessID.ToString());
			}
		}

		#endregion

		#region IEquatable<Process> Members

		/// <summary>
		/// Compares this instance with another object and 
		/// determines whether their are identical.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Returns false for anything that is not a Process. Otherwise, two objects are equal
			// when their ProcessIDs match, so two unsaved objects whose IDs are both 0 compare
			// equal.
			var item = obj as Process;
			if (item == null) return false; //not equal if the object is not a Process
			return Equals(item);
		}

		public bool Equals(Process obj)
		{
			return this.ProcessID.Equals(obj.ProcessID);
		}
		/// <summary>
		/// Compares this instance as another object and
		/// determines whether their are identical.
		/// </summary>	
		public static bool Equals(object a, object b)
		{
			// Both arguments must be Process instances, so two nulls give false.
			return ((a is Process) && (b is Process) && (a.Equals(b)));
		}
		#endregion
		#region Hash Code provider
		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>	
		public override int GetHashCode()
		{
			// Hashes the string form of ProcessID, which matches Equals comparing by ID; for
			// example, ID 42 hashes the string "42".
			return GetIdValue().GetHashCode();
		}

		protected override object GetIdValue()
		{
			return ProcessID.ToString();
		}
		#endregion
	}
}
