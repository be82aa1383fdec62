/*
 * JobStatusROList is a read-only CSLA list of JobStatus rows, fetched either for the jobs now
 * running or for the run history of one job. The factory methods pass a private criteria object to
 * DataPortal, which calls DataPortal_Fetch. Fetch then picks a stored procedure by the criteria's
 * type and adds one JobStatus for each reader row. The list also supports binding-style sorting:
 * Sort or ApplySortCore records the property and direction, picks a comparer by property name,
 * reorders the underlying items in place and raises a Reset change.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

using Csla;
using Csla.Data;
using Csla.Core;

namespace BrireTor.CodeSchedule.Library
{
    [Serializable]
    public class JobStatusROList : ReadOnlyListBase<JobStatusROList, JobStatus>
    {
        #region variables
        /// <summary>
        /// Sort state is reported through the *Core overrides. A new ListSortDirection is
        /// Ascending, its zero value.
        /// </summary>
        private bool _IsSortedCore = false;
        private ListSortDirection _SortDirection = new ListSortDirection();
        private PropertyDescriptor _SortProperty = null;
        #endregion
        
        #region " Factory Methods "
        public static JobStatusROList GetJobStatusROListRunning()
        {
            return DataPortal.Fetch<JobStatusROList>(new RunningCriteria());
        }

        public static JobStatusROList GetJobStatusROListHistory(int JobID)
        {
            return DataPortal.Fetch<JobStatusROList>(new HistoryCriteria(JobID));
        }

        /// <summary>
        /// Private so that the list is built only through DataPortal from the factory methods.
        /// </summary>
        private JobStatusROList()
        {/* require use of factory methods */
        }

        #endregion

        #region " Data Access "
        /// <summary>
        /// The CSLA DataPortal invokes this with the criteria passed to
        /// Fetch&lt;JobStatusROList&gt;.
        /// </summary>
        private void DataPortal_Fetch(object criteria)
        {
            Fetch(criteria);
        }

        /// <summary>
        /// The criteria classes are private and serializable, so only this class's factories create
        /// them and DataPortal can carry them across its boundary.
        /// </summary>
        [Serializable]
        private class RunningCriteria
        {
            public RunningCriteria()
            {
            }
        }

        [Serializable]
        private class HistoryCriteria
        {
            public int JobID;
            public HistoryCriteria(int jobID)
            {
                this.JobID = jobID;
            }
        }

        private void Fetch(object criteria)
        {
            try
            {
                using (Common.Data.SqlDataProvider provider = new Common.Data.SqlDataProvider())
                {
                    SafeDataReader dr;
                    // The criteria type selects the procedure. RunningCriteria takes no
                    // parameters, HistoryCriteria passes its JobID, and any other object falls
                    // back to JobStatusListGet with none.
                    if (criteria is RunningCriteria)
                        dr = new SafeDataReader(provider.ExecuteDataReader("JobStatusListGetRunning", new object[0]));
                    else if (criteria is HistoryCriteria)
                        dr = new SafeDataReader(provider.ExecuteDataReader("JobStatusListGetHistory", new object[] { ((HistoryCriteria)criteria).JobID }));
                    else
                        dr = new SafeDataReader(provider.ExecuteDataReader("JobStatusListGet", new object[0]));

                    // A read-only list rejects Add, so the flag is lifted only while rows are
                    // loaded and restored afterwards.
                    this.IsReadOnly = false;
                    while (dr.Read())
                    {
                        JobStatus obj = JobStatus.GetJobStatus(dr);
                        this.Add(obj);
                    }
                    this.IsReadOnly = true;
                    if (dr != null) dr.Close();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion // Data Access

        #region " Sorting "
        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                return this._SortDirection;
            }
        }
        protected override bool IsSortedCore
        {
            get
            {
                return this._IsSortedCore;
            }
        }
        protected override bool SupportsSortingCore
        {
            get
            {
                return true;
            }
        }
        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                return this._SortProperty;
            }
        }

        public void Sort(string propertyName, bool isAscending)
        {
            // If propertyName matches no JobStatus property, pdc returns a null descriptor and
            // GetCurrentComparer then returns no comparer.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(JobStatus));
            _SortDirection = (isAscending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
            this.ApplySortCore(pdc[propertyName], _SortDirection);
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // Items is cast to List<JobStatus> so that it can be sorted in place.
            List<JobStatus> itemsList = this.Items as List<JobStatus>;

            _SortProperty = property;
            _SortDirection = direction;

            // Descending order comes from sorting ascending and then reversing. For example,
            // JobStatusID values 3, 1, 2 become 1, 2, 3 and then 3, 2, 1.
            itemsList.Sort(GetCurrentComparer());
            if (direction == ListSortDirection.Descending)
                itemsList.Reverse();

            _IsSortedCore = true;
            // Reset tells bound views to reread the whole list, since any position may have moved.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            List<JobStatus> itemsList = this.Items as List<JobStatus>;

            itemsList.Sort(GetCurrentComparer());

            // Clearing the property and the flag makes SortPropertyCore and IsSortedCore report
            // the list as unsorted.
            _SortProperty = null;
            _IsSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private IComparer<JobStatus> GetCurrentComparer()
        {
            IComparer<JobStatus> comparer = null;

            // The comparer is chosen by the descriptor's Name. Only the six JobStatus properties
            // listed here have one, and any other name yields null.
            if (this.SortPropertyCore == null) return comparer;
            else
                switch (this.SortPropertyCore.Name)
                {
                    case "JobStatusID":
                        comparer = new JobStatusIDComparer();
                        break;
                    case "JobID":
                        comparer = new JobIDComparer();
                        break;
                    case "StartDateTime":
                        comparer = new StartDateTimeComparer();
                        break;
                    case "EndDateTime":
                        comparer = new EndDateTimeComparer();
                        break;
                    case "JobStatusCode":
                        comparer = new JobStatusCodeComparer();
                        break;
                    case "JobStatusDisplay":
                        comparer = new JobStatusDisplayComparer();
                        break;
                }
            return comparer;
        }
        

        #region "IComparer classes"

        private sealed class JobStatusIDComparer : IComparer<JobStatus>
        {
            public int Compare(JobStatus x, JobStatus y)
            {
                // A null x sorts first. Each comparer below follows the same pattern and defers to
                // the property's own CompareTo.
                if (x == null) return -1;
                return x.JobStatusID.CompareTo(y.JobStatusID);
            }
        }
        private sealed class JobIDComparer : IComparer<JobStatus>
        {
            public int Compare(JobStatus x, JobStatus y)
            {
                if (x == null) return -1;
                return x.JobID.CompareTo(y.JobID);
            }
        }
        private sealed class StartDateTimeComparer : IComparer<JobStatus>
        {
            public int Compare(JobStatus x, JobStatus y)
            {
                if (x == null) return -1;
                return x.StartDateTime.CompareTo(y.StartDateTime);
            }
        }
        private sealed class EndDateTimeComparer : IComparer<JobStatus>
        {
            public int Compare(JobStatus x, JobStatus y)
            {
                if (x == null) return -1;
                return x.EndDateTime.CompareTo(y.EndDateTime);
            }
        }
        private sealed class JobStatusCodeComparer : IComparer<JobStatus>
        {
            public int Compare(JobStatus x, JobStatus y)
            {
                if (x == null) return -1;
                return x.JobStatusCode.CompareTo(y.JobStatusCode);
            }
        }

        private sealed class JobStatusDisplayComparer : IComparer<JobStatus>
        {
            public int Compare(JobStatus x, JobStatus y)
            {
                if (x == null) return -1;
                return x.JobStatusDisplay.CompareTo(y.JobStatusDisplay);
            }
        }
        #endregion
        #endregion
    }
}
