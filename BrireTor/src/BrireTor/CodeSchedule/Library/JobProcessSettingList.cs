using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Csla;
using Csla.Data;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobProcessSettingList (editable child list).<br/>
    /// This is a generated <see cref="JobProcessSettingList"/> business object.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="JobProcessSetting"/> objects.
    /// </remarks>
    [Serializable]
    public class JobProcessSettingList : BusinessListBase<JobProcessSettingList, JobProcessSetting>
    {
        #region Collection Business Methods

        /// <summary>
        /// Gets a <see cref="JobProcessSetting"/> item of the collection.
        /// </summary>
        /// <param name="jobProcessSettingID">The JobProcessSettingID of the item to find.</param>
        /// <returns>The matching item, or <c>null</c> if there is none.</returns>
        public JobProcessSetting GetItem(int jobProcessSettingID)
        {
            // Returns the first item with this key, or null.
            foreach (var jobProcessSetting in this)
            {
                if (jobProcessSetting.JobProcessSettingID.Equals(jobProcessSettingID))
                {
                    return jobProcessSetting;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a <see cref="JobProcessSetting"/> item of the collection by its ProcessSettingID.
        /// </summary>
        /// <param name="processSettingID">The ProcessSettingID of the item to find.</param>
        /// <returns>The matching item, or <c>null</c> if there is none.</returns>
        public JobProcessSetting GetItemByProcessSettingID(int processSettingID)
        {
            // Returns the first item with this ProcessSettingID, or null when none has it.
            foreach (var jobProcessSetting in this)
            {
                if (jobProcessSetting.ProcessSettingID.Equals(processSettingID))
                {
                    return jobProcessSetting;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes a <see cref="JobProcessSetting"/> item from the collection.
        /// </summary>
        /// <param name="jobProcessSettingID">The JobProcessSettingID of the item to be removed.</param>
        public void Remove(int jobProcessSettingID)
        {
            // Stops after the first removal, because changing the list would break the enumeration
            // on the next step.
            foreach (var jobProcessSetting in this)
            {
                if (jobProcessSetting.JobProcessSettingID.Equals(jobProcessSettingID))
                {
                    Remove(jobProcessSetting);
                    break;
                }
            }
        }

        /// <summary>
        /// Determines whether a <see cref="JobProcessSetting"/> item is in the collection.
        /// </summary>
        /// <param name="jobProcessSettingID">The JobProcessSettingID of the item to search for.</param>
        /// <returns><c>true</c> if the JobProcessSetting is a collection item; otherwise, <c>false</c>.</returns>
        public bool Contains(int jobProcessSettingID)
        {
            foreach (var jobProcessSetting in this)
            {
                if (jobProcessSetting.JobProcessSettingID.Equals(jobProcessSettingID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a <see cref="JobProcessSetting"/> item is in the collection's DeletedList.
        /// </summary>
        /// <param name="jobProcessSettingID">The JobProcessSettingID of the item to search for.</param>
        /// <returns><c>true</c> if the JobProcessSetting is a deleted collection item; otherwise, <c>false</c>.</returns>
        public bool ContainsDeleted(int jobProcessSettingID)
        {
            // Checks only items removed since the last save, because DataPortal_Update clears
            // DeletedList.
            foreach (var jobProcessSetting in DeletedList)
            {
                if (jobProcessSetting.JobProcessSettingID.Equals(jobProcessSettingID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Broken Rules
        /// <summary>
        /// Returns a prefix plus a collection of <see cref="BrokenRule" />
        /// objects, one per broken business or validation rule for 
        /// each business object in the collection.
        /// </summary>
        /// <returns>A string representing the validation errors in the collection or in a child business object in the collection.</returns>
        public string GetBrokenRules()
        {
            StringBuilder errors = new StringBuilder();
            // Valid children add nothing, so an all-valid list gives an empty string.
            foreach( var JobProcessSetting in Items)
            {
                if (!JobProcessSetting.IsValid)
                {
                    errors.Append(JobProcessSetting.GetBrokenRules());
                }
            }
            return errors.ToString();
        }

        /// <summary>
        /// Filled only by DataPortal_Update, with one entry for each child that was skipped as
        /// invalid.
        /// </summary>
        List<string> _BrokenRules = new List<string>();

        /// <summary>
        /// Gets the broken rules.
        /// </summary>
        /// <value>The broken rules.</value>
        public List<string> BrokenRules
        {
            get { return _BrokenRules; }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="JobProcessSettingList"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobProcessSettingList"/> object.</returns>
        public static JobProcessSettingList NewJobProcessSettingList()
        {
            return new JobProcessSettingList();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="JobProcessSettingList"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="JobProcessSettingList"/> object.</returns>
        public static JobProcessSettingList GetJobProcessSettingList(int JobProcessID,bool IsChild)
        {
            // Pass IsChild true when the list belongs to a parent object, so saving goes through
            // the parent and not through OnListChanged.
            return DataPortal.Fetch<JobProcessSettingList>(new JobProcessSettingListCriteria(JobProcessID,IsChild));
        }
        #endregion

        #region Constructor

        /// <summary>
        /// ListChanged is off during construction and is switched on only after DataPortal_Fetch
        /// has finished loading.
        /// </summary>
        private JobProcessSettingList()
        {
            // Prevent direct creation
            RaiseListChangedEvents = false;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Criteria method. Loads a <see cref="JobProcessSettingList"/> object.
        /// </summary>
        protected override void DataPortal_Fetch(object criteriaObject)
        {
            JobProcessSettingListCriteria criteria = criteriaObject as JobProcessSettingListCriteria;
            Fetch(criteria);
            // Events are switched on only after loading, so the rows being added do not reach
            // OnListChanged and its immediate saves.
            RaiseListChangedEvents = true;
        }
        private void Fetch(JobProcessSettingListCriteria criteriaObject)
        {
            using (SqlDataProvider Provider = new SqlDataProvider())
            {
                using (SafeDataReader reader = new SafeDataReader(Provider.ExecuteDataReader("JobProcessSettingListGetByJobProcess", criteriaObject.JobProcessID)))
                {
                    // The child mark is set before any item is added, because OnListChanged
                    // decides from IsChild whether to save.
                    if (criteriaObject.IsChild)
                    {
                        MarkAsChild();
                    }
                    GenerateListFromReader(reader, this);
                }
            }
        }
        private static void GenerateListFromReader(SafeDataReader reader, JobProcessSettingList list)
        {
            while (reader.Read())
            {
                // Each row costs one data-portal call that runs no query; the object is then
                // filled from this reader.
                JobProcessSetting JobProcessSetting = JobProcessSetting.EmptyJobProcessSettingAsChild();
                JobProcessSetting.FetchObject(reader);
                list.Add(JobProcessSetting);
            }
        }
        [Serializable()]
        private class JobProcessSettingListCriteria
        {
            public int JobProcessID;
            public bool IsChild;
            public JobProcessSettingListCriteria(int jobProcessID, bool isChild)
            {
                JobProcessID = jobProcessID;
                IsChild = isChild;
                
            }

        }
        #endregion

        #region Save

        /// <summary>
        /// All deletes, inserts and updates in DataPortal_Update share one transaction.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        public override JobProcessSettingList Save()
        {
            return DataPortal.Update<JobProcessSettingList>(this);
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
        {
            _BrokenRules.Clear();
            // Events are off so that the inserts and updates below do not pass through
            // OnListChanged and save each child a second time.
            RaiseListChangedEvents = false;
            // delete each child that was removed from the list
            foreach (var child in DeletedList)
            {
                // Deletions run first; clearing DeletedList afterwards keeps the same rows from
                // being deleted again on the next save.
                child.DeleteSelf();
            }
            DeletedList.Clear();
            // insert new and update changed children that are valid
            foreach (var child in Items)
            {
                // Invalid children are skipped and their rules collected, so the save still
                // completes for the others.
                if (child.IsValid)
                {
                    if (child.IsNew)
                    {
                        child.Insert();
                    }
                    else if (child.IsDirty)
                    {
                        child.Update();
                    }
                }
                else
                {
                    // Read BrokenRules after Save to find the children that were not written.
                    _BrokenRules.Add(child.GetBrokenRules());
                }
            }
            RaiseListChangedEvents = true;
        }
        #endregion

        private JobProcessSetting _RemovedItem;

        protected override void RemoveItem(int index)
        {
            // ListChanged gives only the index of the removed item
            _RemovedItem = Items[index];
            base.RemoveItem(index);
        }

        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            // A child list passes events through unchanged and leaves saving to its parent.
            if (IsChild)
            {
                base.OnListChanged(e);
                return;
            }
            // a removed item is no longer in Items, and a reset names no item
            var child = e.ListChangedType == ListChangedType.ItemDeleted ? _RemovedItem : e.NewIndex >= 0 && e.NewIndex < Items.Count ? Items[e.NewIndex] : null;

            // Only valid, savable children are written; other changes wait for an explicit Save.
            if (child != null && child.IsValid && child.IsSavable)
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        // Rows added by a fetch are already old, so only new items are inserted
                        // here.
                        if (child.IsNew)
                        {
                            child.Insert();
                        }
                        break;
                    case ListChangedType.ItemChanged:
                        if (child.IsDirty)
                        {
                            child.Update();
                        }
                        break;
                    // The item is taken out of DeletedList so that a later DataPortal_Update does
                    // not delete it again.
                    case ListChangedType.ItemDeleted:
                        // deleted from the database right away, as added and changed items are saved
                        DeletedList.Remove(child);
                        // Delete only marks the object; Save then runs its DataPortal_DeleteSelf
                        // with the current key.
                        child.Delete();
                        child.Save();
                        break;
                }
            }
            base.OnListChanged(e);
        }

        #region BindingList/Sort Overrides
        public override void CancelNew(int itemIndex)
        {
            base.CancelNew(itemIndex);
        }

        public override void EndNew(int itemIndex)
        {
            base.EndNew(itemIndex);
        }
        ListSortDirection _SortDirection;

        protected override ListSortDirection SortDirectionCore
        {
            get { return _SortDirection; }
        }

        bool _IsSortedCore = false;
        protected override bool IsSortedCore
        {
            get { return _IsSortedCore; }
        }

        protected override bool SupportsSortingCore
        {
            get
            {
                return true;
            }
        }

        PropertyDescriptor _SortProperty;

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _SortProperty; }
        }

        public void Sort(string propertyName, bool isAscending)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(JobProcessSetting));
            _SortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;

            // An unknown property name gives a null descriptor, so no named comparer is used.
            ApplySortCore(properties[propertyName], _SortDirection);
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<JobProcessSetting> items = this.Items as List<JobProcessSetting>;

            _SortProperty = property;
            _SortDirection = direction;

            // Sorts the backing list in place; a descending order comes from reversing the
            // ascending result.
            items.Sort(GetCurrentComparer());
            if (direction == ListSortDirection.Descending)
            {
                items.Reverse();
            }
            _IsSortedCore = true;
            // One Reset event lets bound views rebind, and it makes no save in OnListChanged
            // because a reset names no item.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            List<JobProcessSetting> items = this.Items as List<JobProcessSetting>;

            // The property is cleared only after this sort, so the items stay in ascending order
            // of the last sort property.
            items.Sort(GetCurrentComparer());
            _SortProperty = null;
            _IsSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private IComparer<JobProcessSetting> GetCurrentComparer()
        {
            IComparer<JobProcessSetting> comparer = null;
            // A null comparer makes List.Sort fall back to the default comparer for
            // JobProcessSetting.
            if (SortPropertyCore == null)
                return comparer;

            // Property names not listed here also leave the comparer null.
            switch (SortPropertyCore.Name)
            {
                case "JobProcessSettingID":
                    comparer = new JobProcessSettingIDComparer();
                    break;
                case "ProcessSettingID":
                    comparer = new ProcessSettingIDComparer();
                    break;
                case "JobProcessID":
                    comparer = new JobProcessIDComparer();
                    break;
                case "SettingValue":
                    comparer = new SettingValueComparer();
                    break;
            }
            return comparer;
        }

        private sealed class JobProcessSettingIDComparer : IComparer<JobProcessSetting>
        {
            #region IComparer<JobProcessSetting> Members

            public int Compare(JobProcessSetting x, JobProcessSetting y)
            {
                // A null x sorts before y.
                if (x == null)
                    return -1;

                return x.JobProcessSettingID.CompareTo(y.JobProcessSettingID);
            }

            #endregion
        }
        private sealed class ProcessSettingIDComparer : IComparer<JobProcessSetting>
        {
            #region IComparer<JobProcessSetting> Members

            public int Compare(JobProcessSetting x, JobProcessSetting y)
            {
                if (x == null)
                    return -1;

                return x.ProcessSettingID.CompareTo(y.ProcessSettingID);
            }

            #endregion
        }
        private sealed class JobProcessIDComparer : IComparer<JobProcessSetting>
        {
            #region IComparer<JobProcessSetting> Members

            public int Compare(JobProcessSetting x, JobProcessSetting y)
            {
                if (x == null)
                    return -1;

                return x.JobProcessID.CompareTo(y.JobProcessID);
            }

            #endregion
        }
        private sealed class SettingValueComparer : IComparer<JobProcessSetting>
        {
            #region IComparer<JobProcessSetting> Members

            public int Compare(JobProcessSetting x, JobProcessSetting y)
            {
                if (x == null)
                    return -1;

                // Uses the culture-sensitive order of string.CompareTo.
                return x.SettingValue.CompareTo(y.SettingValue);
            }

            #endregion
        }
        #endregion
    }
}
