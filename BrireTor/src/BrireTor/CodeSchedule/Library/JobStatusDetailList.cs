namespace BrireTor.CodeSchedule.Library
{
    #region Code Schedule System Generated
    using System;
    using System.ComponentModel;
    using Csla;
    using Csla.Data;
    using System.Web;
    using System.Web.Configuration;

    /// <summary>
    /// JobStatusDetailList Business Object (Editable Root List)
    /// </summary>
    [Serializable()]
    public class JobStatusDetailList : BusinessListBase<JobStatusDetailList, JobStatusDetail>
    {
        #region Code Schedule System Generated
        private bool _IsSortedCore;

        /// <summary>
        /// Retrieves a JobStatusDetail from the collection using the object's primary key property(s)
        /// </summary>
        public JobStatusDetail GetItem(int jobStatusDetailID)
        {
            // Linear search that returns the first item with this ID, or null if none matches.
            foreach (JobStatusDetail item in this)
            {
                if (item.JobStatusDetailID == jobStatusDetailID)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes a JobStatusDetail from the collection using the object's primary key property(s)
        /// </summary>
        public void Remove(int jobStatusDetailID)
        {
            // Removes only the first match. An ID that is not in the list is ignored.
            foreach (JobStatusDetail item in this)
            {
                if (item.JobStatusDetailID == jobStatusDetailID)
                {
                    base.Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Determines whether a JobStatusDetail exists in the collection using the object's primary key property(s)
        /// </summary>
        public bool Contains(int jobStatusDetailID)
        {
            foreach (JobStatusDetail item in this)
            {
                if (item.JobStatusDetailID == jobStatusDetailID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a JobStatusDetail is deleted in the collection using the object's primary key property(s)
        /// </summary>
        public bool ContainsDeleted(int jobStatusDetailID)
        {
            // Searches only the items removed from the list that are still waiting to be deleted.
            foreach (JobStatusDetail item in this.DeletedList)
            {
                if (item.JobStatusDetailID == jobStatusDetailID)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        /// <summary>
        /// The data portal may send the criteria across a process boundary, so the class must stay
        /// serializable.
        /// </summary>
        [Serializable()]
        private class JobStatusDetailListCriteria
        {
            public int JobStatusID;

            public JobStatusDetailListCriteria(int jobStatusID)
            {
                JobStatusID = jobStatusID;
            }
        }

        #region Factory Methods
        /// <summary>
        /// Factory method. Creates a new JobStatusDetailList.
        /// </summary>
        public static JobStatusDetailList NewJobStatusDetailList()
        {
            return new JobStatusDetailList();
        }

        /// <summary>
        /// Factory method. Returns a <see cref="T:JobStatusDetailList" /> object filled with the data retrieved using the "list" Stored Procedure with
        /// the primary key value passed to this method in the <paramref name="JobStatusID" /> argument.
        /// </summary>
        /// <param name="JobStatusID">A primary key value. All records matching this value will be returned.</param>
        public static JobStatusDetailList GetJobStatusDetailList(int JobStatusID)
        {
            return DataPortal.Fetch<JobStatusDetailList>(new JobStatusDetailListCriteria(JobStatusID));
        }
        #endregion

        #region Constructor Methods
        /// <summary>
        /// Private constructor. Objects of this type are created using factory methods.
        /// </summary>
        private JobStatusDetailList()
        {
            // List events stay off while the list is built. Otherwise each Add during a fetch
            // would reach OnListChanged and could trigger a save.
            RaiseListChangedEvents = false;
        }
        #endregion

        #region Data Access


        protected override void DataPortal_Fetch(object criteriaObject)
        {
            Fetch(criteriaObject);
            // Events are turned on only after every row has been added.
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Loads a <see cref="JobStatusDetailList" /> collection using the "list" Stored
        /// Procedure and the JobStatusID of the <see cref="JobStatusDetailListCriteria" /> class.
        /// </summary>
        private void Fetch(object criteriaObject)
        {
            JobStatusDetailListCriteria criteria = criteriaObject as JobStatusDetailListCriteria;
            using (BrireTor.Common.Data.SqlDataProvider data = new BrireTor.Common.Data.SqlDataProvider())
            {
            using (SafeDataReader dr = new SafeDataReader(data.ExecuteDataReader("JobStatusDetailListGetByJobStatusID", new object[] { criteria.JobStatusID })))
            {
                GenerateListFromReader(dr, this);
            }
          }
        }

        private static void GenerateListFromReader(SafeDataReader reader, JobStatusDetailList list)
        {
            while (reader.Read())
            {
                // Each row becomes a child object, so it is saved through the list rather than on
                // its own.
                JobStatusDetail obj = JobStatusDetail.EmptyJobStatusDetailAsChild();
                obj.FetchObject(reader);
                list.Add(obj);
            }
        }
        #endregion


        #region "Update/Save/Commit Methods"
        private System.Collections.Generic.List<string> _BrokenRules = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Returns a reference to the internal _BrokenRules collection object as the names
        /// suggests, it stores any broken business rules for this collection object.
        /// </summary>
        public System.Collections.Generic.List<string> BrokenRules
        {
            get { return _BrokenRules; }
        }

        public override JobStatusDetailList Save()
        {
            // Goes through the data portal, which calls DataPortal_Update below.
            return DataPortal.Update<JobStatusDetailList>(this);
        }

        /// <summary>
        /// Called by <see cref="Save" />. Override this to provide custom saving functionality.
        /// </summary>
        protected override void DataPortal_Update()
        {
            // Cleared on each save, so it holds only the failures from this save.
            _BrokenRules.Clear();
            RaiseListChangedEvents = false;
            // Deletions run first, and DeletedList is cleared afterwards so a later save does not
            // delete them again.
            foreach (JobStatusDetail obj in this.DeletedList)
                obj.DeleteSelf();

            this.DeletedList.Clear();

            foreach (JobStatusDetail obj in Items)
            {
                // An invalid item is skipped rather than stopping the save. Its rule text is
                // collected, and the valid items are still written.
                if (obj.IsValid)
                {
                    if (obj.IsNew)
                    {
                        obj.Insert();
                    }
                    else if (obj.IsDirty)
                    {
                        obj.Update();
                    }
                }
                else
                {
                    _BrokenRules.Add(obj.GetBrokenRules());
                }
            }

            // Events are turned back on only after every item has been written.
            RaiseListChangedEvents = true;
        }
        #endregion

        #region "ItemChanged Event Handler"
        /// <summary>
        /// Handles ListChanged event for the collection
        /// </summary>
        private JobStatusDetail _RemovedItem;

        protected override void RemoveItem(int index)
        {
            // ListChanged gives only the index of the removed item
            _RemovedItem = this.Items[index];
            base.RemoveItem(index);
        }

        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            // a removed item is no longer in the list, and a reset names no item
            JobStatusDetail obj = e.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted ? _RemovedItem : e.NewIndex >= 0 && e.NewIndex < this.Count ? this[e.NewIndex] : null;
            // Only valid, savable items are written at once. A Reset, or an item that fails its
            // rules, passes through without a save.
            if (obj != null && obj.IsValid && obj.IsSavable)
            {
                switch (e.ListChangedType)
                {
                    case System.ComponentModel.ListChangedType.ItemAdded:
                        //add object save below
                        if (obj.IsNew)
                            obj.Save();
                        break;
                    case System.ComponentModel.ListChangedType.ItemChanged:
                        //changed object save below
                        if (obj.IsDirty)
                            obj.Save();
                        break;
                    case System.ComponentModel.ListChangedType.ItemDeleted:
                        //deleted object save below
                        this.DeletedList.Remove(obj);
                        // Delete only marks the item as deleted. The Save after it sends the
                        // delete to the database.
                        obj.Delete();
                        obj.Save();
                        break;
                }
            }
            // The base handler runs after the save, so listeners see the item as it was stored.
            base.OnListChanged(e);
        }

        /// <summary>
        /// Cancels the add-new operation.
        /// </summary>
        /// <param name="itemIndex">The index of the object.</param>
        public override void CancelNew(int itemIndex)
        {
            base.CancelNew(itemIndex);
        }
        /// <summary>
        /// Ends the add-new operation.
        /// </summary>
        /// <param name="itemIndex">The index of the object.</param>
        public override void EndNew(int itemIndex)
        {
            base.EndNew(itemIndex);
        }
        #endregion

        #region "Sorting Methods"
        /// <summary>
        /// Gets the direction the collection is sorted by.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get { return _SortDirection; }
        }

        /// <summary>
        /// Gets whether the collection is sorted.
        /// </summary>
        protected override bool IsSortedCore
        {
            get { return _IsSortedCore; }
        }

        /// <summary>
        /// Gets whether sorting is supported.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        private ListSortDirection _SortDirection;
        private PropertyDescriptor _SortProperty;
        /// <summary>
        /// Gets the property being used to sort.
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _SortProperty; }
        }

        /// <summary>
        /// Sorts the collection by the given property name and direction.
        /// </summary>
        /// <param name="propertyName">The property to sort by.</param>
        /// <param name="isAscending">Sort ascending or descending</param>
        public void Sort(string propertyName, bool isAscending)
        {
            // propertyName must match a JobStatusDetail property name exactly, including case.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(JobStatusDetail));
            _SortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            ApplySortCore(pdc[propertyName], _SortDirection);
        }

        /// <summary>
        /// Actually performs the sort.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="direction"></param>
        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // Sorting in place relies on the inner store being a List<JobStatusDetail>.
            System.Collections.Generic.List<JobStatusDetail> itemsList = (this.Items as System.Collections.Generic.List<JobStatusDetail>);

            _SortProperty = property;
            _SortDirection = direction;

            // The comparers only sort ascending. Descending order is made by reversing afterwards.
            itemsList.Sort(GetCurrentComparer());

            if (direction == ListSortDirection.Descending) itemsList.Reverse();

            _IsSortedCore = true;
            // The index -1 makes OnListChanged find no item, so sorting never triggers a save.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            System.Collections.Generic.List<JobStatusDetail> itemsList = (this.Items as System.Collections.Generic.List<JobStatusDetail>);
            // Sorting runs while _SortProperty is still set, so items end up ascending by the last
            // sort property before the property is cleared.
            itemsList.Sort(GetCurrentComparer());
            _SortProperty = null;
            _IsSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Returns the comparer for the current sort property.
        /// </summary>
        private System.Collections.Generic.IComparer<JobStatusDetail> GetCurrentComparer()
        {
            System.Collections.Generic.IComparer<JobStatusDetail> currentComparer = null;
            currentComparer = null;
            // With no sort property there is no comparer, so the caller gets null.
            if (this.SortPropertyCore == null) return currentComparer;
            switch (this.SortPropertyCore.Name)
            {
                case "JobStatusDetailID":
                    currentComparer = new JobStatusDetailIDComparer();
                    break;
                case "JobStatusID":
                    currentComparer = new JobStatusIDComparer();
                    break;
                case "ProcessID":
                    currentComparer = new ProcessIDComparer();
                    break;
                case "StartDateTime":
                    currentComparer = new StartDateTimeComparer();
                    break;
                case "EndDateTime":
                    currentComparer = new EndDateTimeComparer();
                    break;
                case "ProcessStatusCode":
                    currentComparer = new ProcessStatusCodeComparer();
                    break;
                case "Message":
                    currentComparer = new MessageComparer();
                    break;
            }
            return currentComparer;
        }

        #region "Comparer Classes"
        private sealed class JobStatusDetailIDComparer : System.Collections.Generic.IComparer<JobStatusDetail>
        {
            public int Compare(JobStatusDetail x, JobStatusDetail y)
            {
                // A null x always sorts before y.
                if (x == null) return -1;
                return x.JobStatusDetailID.CompareTo(y.JobStatusDetailID);
            }
        }

        private sealed class JobStatusIDComparer : System.Collections.Generic.IComparer<JobStatusDetail>
        {
            public int Compare(JobStatusDetail x, JobStatusDetail y)
            {
                if (x == null) return -1;
                return x.JobStatusID.CompareTo(y.JobStatusID);
            }
        }

        private sealed class ProcessIDComparer : System.Collections.Generic.IComparer<JobStatusDetail>
        {
            public int Compare(JobStatusDetail x, JobStatusDetail y)
            {
                if (x == null) return -1;
                return x.ProcessID.CompareTo(y.ProcessID);
            }
        }

        private sealed class StartDateTimeComparer : System.Collections.Generic.IComparer<JobStatusDetail>
        {
            public int Compare(JobStatusDetail x, JobStatusDetail y)
            {
                if (x == null) return -1;
                return x.StartDateTime.CompareTo(y.StartDateTime);
            }
        }

        private sealed class EndDateTimeComparer : System.Collections.Generic.IComparer<JobStatusDetail>
        {
            public int Compare(JobStatusDetail x, JobStatusDetail y)
            {
                if (x == null) return -1;
                return x.EndDateTime.CompareTo(y.EndDateTime);
            }
        }

        private sealed class ProcessStatusCodeComparer : System.Collections.Generic.IComparer<JobStatusDetail>
        {
            public int Compare(JobStatusDetail x, JobStatusDetail y)
            {
                if (x == null) return -1;
                return x.ProcessStatusCode.CompareTo(y.ProcessStatusCode);
            }
        }

        private sealed class MessageComparer : System.Collections.Generic.IComparer<JobStatusDetail>
        {
            public int Compare(JobStatusDetail x, JobStatusDetail y)
            {
                if (x == null) return -1;
                // string.CompareTo uses the current culture, so the order of messages can differ
                // between cultures.
                return x.Message.CompareTo(y.Message);
            }
        }
        #endregion

        #endregion
    }
    #endregion
}
