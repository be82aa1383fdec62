using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using BrireTor.CodeSchedule.Library;
using System.Data.SqlClient;
using System.Security.Permissions;
using Csla;
using Csla.Data;
using Csla.Validation;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobProcess_ROList.<br/>
    /// This is a generated <see cref="JobProcessROList"/> business object.
    /// </summary>
    [Serializable]
    public class JobProcessROList : ReadOnlyListBase<JobProcessROList, JobProcess>
    {
        #region Find methods
        /// <summary>
        /// Returns a <see cref="JobProcess" /> item from the collection which has a matching "JobProcessID" value.
        /// </summary>
        /// <param name="jobProcessID">The JobProcessID identifier of the item to retrieve.</param>
        /// <returns>A <see cref="JobProcess" /> object.</returns>
        public JobProcess GetItem(int jobProcessID)
        {
            // Returns the first item whose JobProcessID matches, or null when none does or the
            // list is empty.
            foreach (JobProcess jobProcess in this)
            {
                if (jobProcess.JobProcessID.Equals(jobProcessID))
                {
                    return jobProcess;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the <see cref="JobProcess" /> item from the collection which has a matching "JobProcessID" value.
        /// </summary>
        /// <param name="jobProcessID">The JobProcessID identifier of the item to retrieve.</param>
        /// <returns>True if found, otherwise false.</returns>
        public bool Contains(int jobProcessID)
        {
            foreach (JobProcess jobProcess in this)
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
        /// Items keep the order in which the stored procedure returns them; nothing sorts them on
        /// load.
        /// </summary>
        public static JobProcessROList GetList(int JobID)
        {
            return DataPortal.Fetch<JobProcessROList>(new JobProcessListCriteria(JobID));
        }

        /// <summary>
        /// Prevents direct creation; use the factory methods.
        /// </summary>
        private JobProcessROList() { /* Require use of factory methods */ }
        #endregion

        #region Data Access

        [Serializable]
        private class JobProcessListCriteria
        {
            public int JobID;
            public JobProcessListCriteria(int jobID)
            {
                JobID = jobID;
            }
        }
        /// <summary>
        /// Loads a <see cref="JobProcessROList" /> collection from the database.
        /// </summary>
        protected override void DataPortal_Fetch(object criteriaObject)
        {
            // The criteria is always the private JobProcessListCriteria, because GetList is the
            // only place that builds one.
            JobProcessListCriteria criteria = criteriaObject as JobProcessListCriteria;
            Fetch(criteria);
        }

        private void Fetch(JobProcessListCriteria criteriaObject)
        {
            // A read-only list rejects Add, so it is unlocked for loading and locked again once
            // every row is in.
            IsReadOnly = false;
            using (var dalManager = new SqlDataProvider())
            {
                using (SafeDataReader dr = new SafeDataReader(dalManager.ExecuteDataReader("JobProcessListGetByJobID", criteriaObject.JobID)))
                {
                    GenerateListFromReader(dr, this);
                    dr.Close();
                }
            }
            IsReadOnly = true;
        }

        /// <summary>
        /// Loads all <see cref="JobProcess" />  objects in the list.
        /// </summary>
        /// <param name="reader">The SafeDataReader.</param>
        /// <param name="list">The list.</param>
        private static void GenerateListFromReader(SafeDataReader reader, JobProcessROList list)
        {
            // Each row becomes one JobProcess, and a reader with no rows leaves the list empty.
            while (reader.Read())
            {
                JobProcess obj = JobProcess.GetJobProcess(reader);
                list.Add(obj);
            }
        }

        #endregion

        #region Sorting Collection
        /// <summary>
        /// Sort state is kept here and reported back through the *Core overrides so that bound
        /// controls can show the current sort column and direction.
        /// </summary>
        private bool _isSortedCore;
        /// <summary>Gets a value indicating whether this <see cref="JobProcessROList" /> is sorted.</summary>
        /// <value><c>true</c> if sorted; otherwise, <c>false</c>.</value>
        protected override bool IsSortedCore { get { return _isSortedCore; } }
        /// <summary>Gets a value indicating whether this collection has the ability to be sorted.</summary>
        /// <value><c>true</c> if [supports sorting core]; otherwise, <c>false</c>.</value>
        protected override bool SupportsSortingCore { get { return true; } }
        private PropertyDescriptor _sortProperty;
        /// <summary>Gets the configured sort property that was passed in, encapsulated as a <see cref="PropertyDescriptor" /> object.</summary>
        /// <value>The sort property.</value>
        protected override PropertyDescriptor SortPropertyCore { get { return _sortProperty; } }
        private ListSortDirection _sortDirection;
        /// <summary>Gets the sort order that was passed in via the <see cref="DataGridViewColumn" /> or any object that calls <see cref="JobProcessROList.ApplySortCore" />.</summary>
        /// <value>The sort direction.</value>
        protected override ListSortDirection SortDirectionCore { get { return _sortDirection; } }
        /// <summary>
        /// Sorts this instance.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="isAscending">if set to <c>true</c> [is ascending].</param>
        public void Sort(string propertyName, bool isAscending)
        {
            // An unknown property name gives a null descriptor, so GetCurrentComparer picks no
            // named comparer.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(JobProcess));
            _sortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            this.ApplySortCore(properties[propertyName], _sortDirection);
        }
        /// <summary>Sorts the core, called from the underlying binding component.</summary>
        /// <param name="property">The <see cref="PropertyDescriptor" /> that has been passed in (unless modified, it's the DataGridViewColumn itself).</param>
        /// <param name="direction">The <see cref="ListSortDirection" /> requested by the UI, either Ascending or Descending.</param>
        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // Sorting the backing list in place and then raising one Reset event avoids sending a
            // change notification for each moved item.
            List<JobProcess> itemsList = this.Items as List<JobProcess>;
            _sortProperty = property;
            _sortDirection = direction;

            itemsList.Sort(GetCurrentComparer());
            // Descending order comes from reversing the ascending result, so items with equal keys
            // also swap their relative order.
            if (direction == ListSortDirection.Descending)
                itemsList.Reverse();

            _isSortedCore = true;
            // Reset with index -1 tells bound views to rebind the whole list.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        /// <summary>Removes any applied sorting.</summary>
        protected override void RemoveSortCore()
        {
            List<JobProcess> itemsList = this.Items as List<JobProcess>;
            // The property is cleared only after this sort, so the items stay in ascending order
            // of the last sort property.
            itemsList.Sort(GetCurrentComparer());
            _sortProperty = null;
            _isSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>Returns an instance of the correct compare class based upon the underlying field type the column represents.</summary>
        /// <returns>A comparer.</returns>
        private IComparer<JobProcess> GetCurrentComparer()
        {
            IComparer<JobProcess> comparer = null;
            // With no sort property this returns null, and List.Sort then falls back to the
            // default comparer for the item type.
            if (SortPropertyCore == null)
                return comparer;

            // Only the names listed here get a comparer; any other property name also yields null.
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

        #region JobProcessIDComparer
        private sealed class JobProcessIDComparer : IComparer<JobProcess>
        {
            public int Compare(JobProcess x, JobProcess y)
            {
                // A null x sorts before y.
                if (x == null)
                    return -1;
                return x.JobProcessID.CompareTo(y.JobProcessID);
            }
        }
        #endregion

        #region JobIDComparer
        private sealed class JobIDComparer : IComparer<JobProcess>
        {
            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;
                return x.JobID.CompareTo(y.JobID);
            }
        }
        #endregion

        #region ProcessIDComparer
        private sealed class ProcessIDComparer : IComparer<JobProcess>
        {
            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;
                return x.ProcessID.CompareTo(y.ProcessID);
            }
        }
        #endregion

        #region SequenceComparer
        private sealed class SequenceComparer : IComparer<JobProcess>
        {
            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;
                return x.Sequence.CompareTo(y.Sequence);
            }
        }
        #endregion

        #region ContinueOnFailureComparer
        private sealed class ContinueOnFailureComparer : IComparer<JobProcess>
        {
            public int Compare(JobProcess x, JobProcess y)
            {
                if (x == null)
                    return -1;
                return x.ContinueOnFailure.CompareTo(y.ContinueOnFailure);
            }
        }
        #endregion

        #endregion

    }
}
