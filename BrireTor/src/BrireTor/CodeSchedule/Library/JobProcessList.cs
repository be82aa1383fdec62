using System;
using System.Collections.Generic;
using System.ComponentModel;
using Csla;
using Csla.Data;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobProcessList (editable root list).<br/>
    /// This is a generated <see cref="JobProcessList"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is root to <see cref="JobProcess"/> editable child object.<br/>
    /// The items of the collection are <see cref="JobProcess"/> objects.
    /// </remarks>
    [Serializable]
    public class JobProcessList : BusinessListBase<JobProcessList, JobProcess>
    {
        #region Collection Business Methods

        /// <summary>
        /// Gets a <see cref="JobProcess"/> item of the collection.
        /// </summary>
        /// <param name="jobProcessID">The JobProcessID of the item to find.</param>
        /// <returns>The matching item, or <c>null</c> if there is none.</returns>
        public JobProcess GetItem(int jobProcessID)
        {
            foreach (var jobProcess in this)
            {
                // The first match wins. Unsaved items all carry JobProcessID 0, so that key can
                // match several items.
                if (jobProcess.JobProcessID.Equals(jobProcessID))
                {
                    return jobProcess;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes a <see cref="JobProcess"/> item from the collection.
        /// </summary>
        /// <param name="jobProcessID">The JobProcessID of the item to be removed.</param>
        public void Remove(int jobProcessID)
        {
            foreach (var jobProcess in this)
            {
                if (jobProcess.JobProcessID.Equals(jobProcessID))
                {
                    // Removal goes through RemoveItem and OnListChanged, which may delete the row
                    // at once. The break is needed because changing the list during the foreach
                    // would make the enumerator throw.
                    Remove(jobProcess);
                    break;
                }
            }
        }

        /// <summary>
        /// Determines whether a <see cref="JobProcess"/> item is in the collection.
        /// </summary>
        /// <param name="jobProcessID">The JobProcessID of the item to search for.</param>
        /// <returns><c>true</c> if the JobProcess is a collection item; otherwise, <c>false</c>.</returns>
        public bool Contains(int jobProcessID)
        {
            foreach (var jobProcess in this)
            {
                if (jobProcess.JobProcessID.Equals(jobProcessID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a <see cref="JobProcess"/> item is in the collection's DeletedList.
        /// </summary>
        /// <param name="jobProcessID">The JobProcessID of the item to search for.</param>
        /// <returns><c>true</c> if the JobProcess is a deleted collection item; otherwise, <c>false</c>.</returns>
        public bool ContainsDeleted(int jobProcessID)
        {
            // DeletedList holds removed items until DataPortal_Update clears it or OnListChanged
            // deletes them right away.
            foreach (var jobProcess in DeletedList)
            {
                if (jobProcess.JobProcessID.Equals(jobProcessID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="JobProcessList"/> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="JobProcessList"/> collection.</returns>
        public static JobProcessList NewJobProcessList()
        {
            return new JobProcessList();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="JobProcessList"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="JobProcessList"/> object.</returns>
        public static JobProcessList GetJobProcessList()
        {
            // The criteria type picks the fetch path in DataPortal_Fetch; this one loads every
            // row.
            return DataPortal.Fetch<JobProcessList>(new JobProcessListCriteria());
        }
        /// <summary>
        /// Factory method. Loads a <see cref="JobProcessList"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="JobProcessList"/> object.</returns>
        public static JobProcessList GetJobProcessList(int JobID)
        {
            // Only rows for this JobID are loaded.
            return DataPortal.Fetch<JobProcessList>(new JobProcessListCriteriaByJob(JobID ));
        }
        #region Broken Rules

        /// <summary>
        /// Filled only by DataPortal_Update, with one entry per invalid child, and cleared at the
        /// start of each save.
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
        #endregion

        #region Constructor

        /// <summary>
        /// Change events stay off while the fetch adds rows, so OnListChanged does not try to save
        /// each loaded item. DataPortal_Fetch turns them back on.
        /// </summary>
        private JobProcessList()
        {
            // Prevent direct creation
            RaiseListChangedEvents = false;

        }
        #endregion

        #region Data Access

        /// <summary>
        /// Criteria method. Loads a <see cref="JobProcessList"/> object.
        /// </summary>
        protected override void DataPortal_Fetch(object criteriaObject)
        {
            if(criteriaObject is JobProcessListCriteriaByJob)
            {
                FetchByJobID(criteriaObject as JobProcessListCriteriaByJob);
                // Events must be restored on both paths, or later edits would no longer be saved
                // as they happen.
                RaiseListChangedEvents = true;
                return;
            }
            Fetch();
            RaiseListChangedEvents = true;
        }
        private void FetchByJobID(JobProcessListCriteriaByJob criteria)
        {

            using (SqlDataProvider Provider = new SqlDataProvider())
            {
                using (SafeDataReader reader = new SafeDataReader(Provider.ExecuteDataReader("JobProcessListGetByJobID", criteria.JobID)))
                {
                    GenerateListFromReader(reader, this);
                }
            }
        }
        private void Fetch()
        {
            using (SqlDataProvider Provider = new SqlDataProvider())
            {
                using (SafeDataReader reader = new SafeDataReader(Provider.ExecuteDataReader("JobProcessListGet")))
                {
                    GenerateListFromReader(reader, this);
                }
            }
        }
        private static void GenerateListFromReader(SafeDataReader reader, JobProcessList list)
        {
            while (reader.Read())
            {
                // Each row becomes a child item. It is filled before Add so the item is complete
                // when it joins the list.
                JobProcess JobProcess = JobProcess.EmptyJobProcessAsChild();
                JobProcess.FetchObject(reader);
                list.Add(JobProcess);
            }
        }
        [Serializable()]
        private class JobProcessListCriteria
        {

            public JobProcessListCriteria()
            {
            }

        }
        [Serializable]
        private class JobProcessListCriteriaByJob
        {

            public int JobID;
            public JobProcessListCriteriaByJob(int jobID)
            {
                JobID = jobID;
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// Callers should use the returned list, as the data portal may hand back a copy.
        /// </summary>
        public override JobProcessList Save()
        {
            return DataPortal.Update<JobProcessList>(this);
        }
        protected override void DataPortal_Update()
        {
            // Rules from an earlier save are dropped. Change events are turned off so the inserts
            // and updates below do not re-enter the auto-save in OnListChanged.
            _BrokenRules.Clear();
            RaiseListChangedEvents = false;
            // loop through each deleted child object and call its DeleteSelf() method
            foreach (var child in DeletedList)
            {
                // All deletes run before any insert or update.
                child.DeleteSelf();
            }
            // then clear the list of deleted objects because they are truly gone now.
            DeletedList.Clear();
            // loop through each non-deleted child object and call its Update() method
            foreach (var child in Items)
            {

                // Invalid children are neither inserted nor updated. Their rule messages are
                // gathered and the loop goes on, so one bad item does not stop the rest from
                // saving.
                if (((Csla.Core.BusinessBase)child).IsValid)
                {
                    if (child.IsNew)
                    {
                        // it is new, so call the object's Insert() method
                        child.Insert();

                    }
                    else
                    {
                        // An unchanged existing child is skipped.
                        if (child.IsDirty)
                        {
                            // it is not new, so call the object's Update() method
                            child.Update();
                        }
                    }
                }
                else
                {
                    _BrokenRules.Add(child.GetBrokenRules());
                }
            }
            RaiseListChangedEvents = true;
        }
        #endregion
        private JobProcess _RemovedItem;

        protected override void RemoveItem(int index)
        {
            // ListChanged gives only the index of the removed item
            _RemovedItem = Items[index];
            // The item must be captured before this call, since afterwards the index no longer
            // points at it.
            base.RemoveItem(index);
        }

        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            // a removed item is no longer in Items, and a reset names no item
            var child = e.ListChangedType == ListChangedType.ItemDeleted ? _RemovedItem : e.NewIndex >= 0 && e.NewIndex < Items.Count ? Items[e.NewIndex] : null;

            // Only valid, savable children are written at once. A removed child that fails this
            // check stays in DeletedList and is deleted by the next DataPortal_Update; an invalid
            // added or changed child also waits for that save.
            if (child != null && ((Csla.Core.BusinessBase)child).IsValid && ((Csla.Core.BusinessBase)child).IsSavable)
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        if (child.IsNew)
                        {
                            // it is new, so save it
                            child.Save();
                        }
                        break;
                    case ListChangedType.ItemChanged:
                        if (child.IsDirty)
                        {
                            // it has changed, so save it
                            child.Save();
                        }
                        break;
                    case ListChangedType.ItemDeleted:
                        // remove the child from the deleted list because
                        // it is deleted from the database right away,
                        // as added and changed children are saved.
                        DeletedList.Remove(child);
                        // now mark the child as deleted too, and delete it
                        child.Delete();
                        child.Save();
                        break;
                }
            }
            // Always passed on, so bound controls see every change, including resets.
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
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(JobProcess));
            _SortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;


            ApplySortCore(properties[propertyName], _SortDirection);
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<JobProcess> items = this.Items as List<JobProcess>;

            _SortProperty = property;
            _SortDirection = direction;

            // Sorts ascending, then reverses for descending: Sequence values 3, 1, 2 become 1, 2,
            // 3, then 3, 2, 1. List.Sort is not stable, so items with equal keys may change
            // places.
            items.Sort(GetCurrentComparer());
            if (direction == ListSortDirection.Descending)
            {
                items.Reverse();
            }
            _IsSortedCore = true;
            // A Reset with index -1 makes OnListChanged find no child, so re-sorting saves nothing
            // and bound views just redraw.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            List<JobProcess> items = this.Items as List<JobProcess>;

            items.Sort(GetCurrentComparer());
            _SortProperty = null;
            _IsSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private IComparer<JobProcess> GetCurrentComparer()
        {
            IComparer<JobProcess> comparer = null;
            if (SortPropertyCore == null)
                return comparer;

            switch (SortPropertyCore.Name)
            {
                case "JobProcessID":
                    comparer = new JobProcessIDComparer();
                    break;
                case "JobID":
                    comparer = new JobIDComparer();
                    break;
                case "ProcessID":
                    comparer = new ProcessIDComparer();
                    break;
                case "Sequence":
                    comparer = new SequenceComparer();
                    break;
                case "ContinueOnFailure":
                    comparer = new ContinueOnFailureComparer();
                    break;
            }
            return comparer;
        }

        private class JobProcessIDComparer : IComparer<JobProcess>
        {
            #region IComparer<JobProcess> Members

            public int Compare(JobProcess x, JobProcess y)
            {
                // A null x sorts before y; the same rule holds in every comparer below.
                if (x == null)
                    return -1;

                return x.JobProcessID.CompareTo(y.JobProcessID);
            }

            #endregion
        }
        private class JobIDComparer : IComparer<JobProcess>
        {
            #region IComparer<JobProcess> Members

            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;

                return x.JobID.CompareTo(y.JobID);
            }

            #endregion
        }
        private class ProcessIDComparer : IComparer<JobProcess>
        {
            #region IComparer<JobProcess> Members

            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;

                return x.ProcessID.CompareTo(y.ProcessID);
            }

            #endregion
        }
        private class SequenceComparer : IComparer<JobProcess>
        {
            #region IComparer<JobProcess> Members

            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;

                return x.Sequence.CompareTo(y.Sequence);
            }

            #endregion
        }
        private class ContinueOnFailureComparer : IComparer<JobProcess>
        {
            #region IComparer<JobProcess> Members

            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;

                // false sorts before true.
                return x.ContinueOnFailure.CompareTo(y.ContinueOnFailure);
            }

            #endregion
        }
        #endregion
    }
}
