/*
 * Loads every row returned by the JobListGet stored procedure into a read-only list of Job
 * objects, and lets callers find items by JobID and sort the list. GetList goes through DataPortal
 * to DataPortal_Fetch, which opens a SqlDataProvider, wraps its reader in a SafeDataReader and
 * turns each row into a Job with Job.GetJob. Sort turns a property name into a descriptor, and
 * ApplySortCore picks a comparer by that name, sorts the backing list and stores the direction,
 * property and sorted flag. The Core property overrides hand those stored values back to data
 * binding.
 */
#region Using

using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using System.ComponentModel;

using BrireTor.Common.Data;

#endregion

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// JobNameDropDown (read only list).<br/>
    /// This is a generated <see cref="JobROList"/> business object.
    /// </summary>
    /// <remarks>
    /// <para>A list of <see cref="Job"/> objects.</para>
    /// </remarks>
    [Serializable()]
    public class JobROList : ReadOnlyListBase<JobROList, Job>
    {
        #region Business Methods

        /// <summary>
        /// Returns a <see cref="Job"/> item from the collection.
        /// </summary>
        /// <param name="jobID">The Job ID.</param>
        /// <returns>A <see cref="Job"/> object.</returns>
        public Job GetItem(int jobID)
        {
            // Linear scan in list order: the first Job whose JobID matches is returned, and null
            // comes back when none does, an empty list included.
            foreach (Job child in this)
            {
                if (child.JobID == jobID)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether a <see cref="Job"/> item is in the collection.
        /// </summary>
        /// <param name="jobID">The Job ID.</param>
        /// <returns><c>true</c> if the Job is a member of the collection.</returns>
        public bool Contains(int jobID)
        {
            // Same scan as GetItem, but it only reports whether a match exists.
            foreach (Job job in this)
            {
                if (job.JobID == jobID)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="JobROList"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="JobROList"/> collection.</returns>
        public static JobROList GetList()
        {
            // The criteria object carries no values; it only routes the call through DataPortal to
            // DataPortal_Fetch below.
            return DataPortal.Fetch<JobROList>(new JobListCriteria() );
        }

        #endregion

        #region Constructor

		/// <summary>
		/// Private, so instances come only from GetList through DataPortal.
		/// </summary>
		private JobROList()
		{
			/* require use of factory method */
		}

        #endregion

        #region Criteria

        [Serializable()]
        private class JobListCriteria
        {
            public JobListCriteria()
            {

            }
        }

        #endregion

        #region Data Access mobjRoot

        /// <summary>
        /// Loads a <see cref="JobROList"/> collection from the database.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            // The as cast yields null for any other criteria type, but Fetch never reads its
            // argument, so the full list is loaded either way.
            JobListCriteria jobListCriteria = criteria as JobListCriteria;
            Fetch(jobListCriteria);
        }

        private void Fetch(JobListCriteria criteriaObject)
        {
            // ReadOnlyListBase refuses Add while IsReadOnly is true, so the flag is lifted for the
            // load and set again once every row has been added.
            this.IsReadOnly = false;                        
            try
            {
                using (SqlDataProvider provider = new SqlDataProvider())
                {
                    // The reader and the provider are disposed when these using blocks end, even
                    // if building a Job from a row throws.
                    using (SafeDataReader reader = new SafeDataReader(provider.ExecuteDataReader("JobListGet")))
                    {
                        GenerateListFromReader(reader, this);
                        reader.Close();
                    }                    
                }
                this.IsReadOnly = true;
            }
            catch (Exception ex)
            {                
                throw ex;
            }
        }

        #endregion

        #region Support Methods

        private static void GenerateListFromReader(SafeDataReader reader, JobROList list)
        {
            // One Job per row, appended in the order the stored procedure returns them.
            while (reader.Read())
            {
                Job obj = Job.GetJob(reader);
                list.Add(obj);
            }
        }

        #endregion

        #region Sortable Members

        // we manage the sort ourselves.
        private ListSortDirection _SortDirection;
        /// <summary>
        /// Set true by ApplySortCore and false by RemoveSortCore; IsSortedCore reports it.
        /// </summary>
        private bool _IsSortedCore;
        /// <summary>
        /// Null until a sort is applied and again after RemoveSortCore; GetCurrentComparer reads it
        /// through SortPropertyCore.
        /// </summary>
        private PropertyDescriptor _SortProperty;

        protected override ListSortDirection SortDirectionCore
        {
            get { return _SortDirection; }
        }

        protected override bool IsSortedCore
        {
            get { return _IsSortedCore; }
        }

        /// <summary>
        /// Reporting sorting as supported lets bound controls call ApplySortCore and
        /// RemoveSortCore.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _SortProperty; }
        }

        public void Sort(string propertyName, bool isAscending)
        {
            // The indexer returns null when propertyName matches no property of Job; that null
            // descriptor then makes GetCurrentComparer return null.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Job));            
            _SortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            ApplySortCore(properties[propertyName], _SortDirection);            
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<Job> list = this.Items as List<Job>;
            _SortProperty = property;
            _SortDirection = direction;
            // A null comparer makes List.Sort fall back to the default comparer for Job.
            list.Sort(GetCurrentComparer());
            // Descending order comes from reversing the ascending result: JobIDs 3, 1, 2 sort to
            // 1, 2, 3 and reverse to 3, 2, 1.
            if (direction == ListSortDirection.Descending)
                list.Reverse();
            _IsSortedCore = true;
            // A Reset with index -1 tells bound controls that the whole list changed and must be
            // read again.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            List<Job> list = this.Items as List<Job>;
            // The sort runs before _SortProperty is cleared, so it orders ascending by the last
            // sort property; only afterwards are the property and the sorted flag reset.
            list.Sort(GetCurrentComparer());
            _SortProperty = null;
            _IsSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Get the current comparer, based upon the current sort property.
        /// </summary>
        /// <returns></returns>
        private IComparer<Job> GetCurrentComparer()
        {
            IComparer<Job> currentComparer = null;
            // With no sort property there is no comparer; names other than the three handled below
            // also yield null.
            if (this.SortPropertyCore == null)
                return currentComparer;
            switch (this.SortPropertyCore.Name)
            {
                case "JobID":
                    currentComparer = new JobIDComparer();
                    break;
                case "Name":                    
                    currentComparer = new NameComparer();
                    break;
                case "Description":
                    currentComparer = new DescriptionComparer();
                    break;
                default:
                    break;
            }
            return currentComparer;
        }

        /// <summary>
        /// Comparer for property <see cref="JobID"/>.
        /// </summary>
        private sealed class JobIDComparer : IComparer<Job>
        {
            public int Compare(Job x, Job y)
            {
                // A null x is placed before any y.
                if (x == null) return -1;
                return x.JobID.CompareTo(y.JobID);
            }
        }
        /// <summary>
        /// Comparer for property <see cref="Name"/>.
        /// </summary>
        private sealed class NameComparer : IComparer<Job>
        {
            public int Compare(Job x, Job y)
            {
                if (x == null) return -1;
                return x.Name.CompareTo(y.Name);
            }
        }

        /// <summary>
        /// Comparer for property <see cref="Description"/>.
        /// </summary>
        private sealed class DescriptionComparer : IComparer<Job>
        {
            public int Compare(Job x, Job y)
            {
                if (x == null) return -1;
                return x.Description.CompareTo(y.Description);
            }
        }

        #endregion

    }
}
