/*
 * Loads every row returned by the ProcessListGet stored procedure into a read-only list of Process
 * objects, with lookup by ProcessID and sorting on five properties. GetList calls
 * DataPortal.Fetch, which reaches DataPortal_Fetch and then Fetch. Fetch reads the rows through a
 * SafeDataReader and builds each item with Process.GetProcess, which fills a Process from the row
 * and marks it old. Sort, ApplySortCore and RemoveSortCore keep the current direction, property
 * and sorted flag in fields that the Core overrides report to data binding, and each reorder
 * raises a Reset event.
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
    /// ProcessROList (read only list).<br/>
    /// This is a generated <see cref="ProcessROList"/> business object.
    /// </summary>
    /// <remarks>
    /// <para>A list of <see cref="Process"/> objects.</para>
    /// </remarks>
    [Serializable()]
    public class ProcessROList : ReadOnlyListBase<ProcessROList, Process>
    {
        #region Business Methods

        /// <summary>
        /// Returns a <see cref="Process"/> item from the collection.
        /// </summary>
        /// <param name="processID">The Process ID.</param>
        /// <returns>A <see cref="Process"/> object.</returns>
        public Process GetItem(int processID)
        {
            // Walks the items in their current order and returns the first Process with a matching
            // ProcessID, or null when none matches or the list is empty.
            foreach (Process child in this)
            {
                if (child.ProcessID == processID)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether a <see cref="Process"/> item is in the collection.
        /// </summary>
        /// <param name="processID">The Process ID.</param>
        /// <returns><c>true</c> if the Process is a member of the collection.</returns>
        public bool Contains(int processID)
        {
            // Same walk as GetItem, reduced to a yes or no answer.
            foreach (Process process in this)
            {
                if (process.ProcessID == processID)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="ProcessROList"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="ProcessROList"/> collection.</returns>
        public static ProcessROList GetList()
        {
            // The empty criteria object exists so that DataPortal dispatches to DataPortal_Fetch
            // for this list type.
            return DataPortal.Fetch<ProcessROList>(new ProcessListCriteria() );
        }

        #endregion

        #region Constructor

		/// <summary>
		/// Private to force creation through GetList and DataPortal.
		/// </summary>
		private ProcessROList()
		{
			/* require use of factory method */
		}

        #endregion

        #region Criteria

        [Serializable()]
        private class ProcessListCriteria
        {
            public ProcessListCriteria()
            {

            }
        }

        #endregion

        #region Data Access mobjRoot

        /// <summary>
        /// Loads a <see cref="ProcessROList"/> collection from the database.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            // Any criteria that is not a ProcessListCriteria becomes null here; Fetch ignores the
            // value, so every process is loaded regardless.
            ProcessListCriteria processListCriteria = criteria as ProcessListCriteria;
            Fetch(processListCriteria);
        }

        private void Fetch(ProcessListCriteria criteriaObject)
        {
            // Add is rejected by ReadOnlyListBase while IsReadOnly is true, so the flag stays off
            // until the last row has been added.
            this.IsReadOnly = false;

            using (SqlDataProvider provider = new SqlDataProvider())
            {
                // Disposing the SafeDataReader and then the provider at the end of these blocks
                // releases the reader and the provider even when a row fails to load.
                using (SafeDataReader reader = new SafeDataReader(provider.ExecuteDataReader("ProcessListGet")))
                {
                    while (reader.Read())
                    {
                        // Each row becomes a Process that is already marked old, so it counts as
                        // an existing record and not a new one.
                        Process obj = Process.GetProcess(reader);
                        Add(obj);
                    }
                    reader.Close();
                }
            }
            this.IsReadOnly = true;
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Builds one Process per row in reader order and appends it to the given list; the list
        /// must not be read-only while this runs.
        /// </summary>
        private static void GenerateListFromReader(SafeDataReader reader, ProcessROList list)
        {
            while (reader.Read())
            {
                Process obj = Process.GetProcess(reader);
                list.Add(obj);
            }
        }

        #endregion

        #region Sortable Members

        // we manage the sort ourselves.
        private ListSortDirection _SortDirection;
        /// <summary>
        /// True after ApplySortCore and false after RemoveSortCore, exposed through IsSortedCore.
        /// </summary>
        private bool _IsSortedCore;
        /// <summary>
        /// Holds the descriptor of the last applied sort, or null when there is none;
        /// GetCurrentComparer switches on its Name.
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

        protected override bool SupportsSortingCore
        {
            // Always true, so binding sources may request sorts on this list.
            get { return true; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _SortProperty; }
        }

        public void Sort(string propertyName, bool isAscending)
        {
            // The descriptor lookup is by property name on Process; an unknown name gives null,
            // which reaches ApplySortCore as the sort property.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Process));            
            _SortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            ApplySortCore(properties[propertyName], _SortDirection);            
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<Process> list = this.Items as List<Process>;
            _SortProperty = property;
            _SortDirection = direction;
            // When GetCurrentComparer returns null, List.Sort uses the default comparer for
            // Process.
            list.Sort(GetCurrentComparer());
            // Descending is the ascending order reversed: ProcessIDs 5, 2, 9 become 2, 5, 9 and
            // then 9, 5, 2.
            if (direction == ListSortDirection.Descending)
                list.Reverse();
            _IsSortedCore = true;
            // Reset with index -1 signals a complete reorder, so bound controls refresh every row.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            List<Process> list = this.Items as List<Process>;
            // Sorting happens while _SortProperty still holds the last property, so the items end
            // ascending by it before the sort state is cleared.
            list.Sort(GetCurrentComparer());
            _SortProperty = null;
            _IsSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Get the current comparer, based upon the current sort property.
        /// </summary>
        /// <returns></returns>
        private IComparer<Process> GetCurrentComparer()
        {
            IComparer<Process> currentComparer = null;
            // Returns null when no sort property is set; the default branch below does the same
            // for any name other than the five listed.
            if (this.SortPropertyCore == null)
                return currentComparer;
            switch (this.SortPropertyCore.Name)
            {
                case "ProcessID":
                    currentComparer = new ProcessIDComparer();
                    break;
                case "Name":                    
                    currentComparer = new NameComparer();
                    break;
                case "Description":
                    currentComparer = new DescriptionComparer();
                    break;
                case "AssemblyPath":
                    currentComparer = new AssemblyPathComparer();
                    break;
                case "TypeName":
                    currentComparer = new TypeNameComparer();
                    break;
                default:
                    break;
            }
            return currentComparer;
        }

        /// <summary>
        /// Comparer for property <see cref="ProcessID"/>.
        /// </summary>
        private sealed class ProcessIDComparer : IComparer<Process>
        {
            public int Compare(Process x, Process y)
            {
                // A null x is ordered ahead of y.
                if (x == null) return -1;
                return x.ProcessID.CompareTo(y.ProcessID);
            }
        }
        /// <summary>
        /// Comparer for property <see cref="Name"/>.
        /// </summary>
        private sealed class NameComparer : IComparer<Process>
        {
            public int Compare(Process x, Process y)
            {
                if (x == null) return -1;
                // Ordered by String.CompareTo, which compares the names using the current culture.
                return x.Name.CompareTo(y.Name);
            }
        }

        /// <summary>
        /// Comparer for property <see cref="Description"/>.
        /// </summary>
        private sealed class DescriptionComparer : IComparer<Process>
        {
            public int Compare(Process x, Process y)
            {
                if (x == null) return -1;
                return x.Description.CompareTo(y.Description);
            }
        }

        /// <summary>
        /// Comparer for property <see cref="AssemblyPath"/>.
        /// </summary>
        private sealed class AssemblyPathComparer : IComparer<Process>
        {
            public int Compare(Process x, Process y)
            {
                if (x == null) return -1;
                // AssemblyPath values are compared as strings in the current culture.
                return x.AssemblyPath.CompareTo(y.AssemblyPath);
            }
        }

        /// <summary>
        /// Comparer for property <see cref="TypeName"/>.
        /// </summary>
        private sealed class TypeNameComparer : IComparer<Process>
        {
            public int Compare(Process x, Process y)
            {
                if (x == null) return -1;
                // TypeName values are compared as strings in the current culture.
                return x.TypeName.CompareTo(y.TypeName);
            }
        }

        #endregion
    }
}
