#region Using

using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using Csla;
using Csla.Data;
using System.Text;
using Csla.Core;

using BrireTor.Common.Data;
#endregion

namespace BrireTor.CodeSchedule.Library
{
    /// <summary>
    /// ProcessSettingList (editable child list).<br/>
    /// This is a generated <see cref="ProcessSettingList"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an editable child list.<br/>
    /// This class is a collection of <see cref="ProcessSetting"/> objects.
    /// </remarks>
    [Serializable()]
    public class ProcessSettingList : BusinessListBase<ProcessSettingList, ProcessSetting>
    {
        #region Business Methods

        /// <summary>
        /// Returns a <see cref="ProcessSetting"/> item from the collection.
        /// </summary>
        /// <param name="processSettingID">The Process Setting ID.</param>
        /// <returns>A <see cref="ProcessSetting"/> object.</returns>
        public ProcessSetting GetItem(int processSettingID)
        {
            foreach (ProcessSetting child in this)
            {
                if (child.ProcessSettingID == processSettingID)
                {
                    return child;
                }
            }
            return null;
        }
        /// <summary>
        /// Removes a <see cref="ProcessSetting"/> item from the collection.
        /// </summary>
        /// <param name="processSettingID">The Process Setting ID.</param>
        public void Remove(int processSettingID)
        {
            // Removes only the first match; the break also stops the loop before the changed list
            // can invalidate the enumerator.
            foreach (ProcessSetting child in this)
            {
                if (child.ProcessSettingID == processSettingID)
                {
                    Remove(child);
                    break;
                }
            }
        }
        /// <summary>
        /// Determines whether a <see cref="ProcessSetting"/> item is in the collection.
        /// </summary>
        /// <param name="processSettingID">The Process Setting ID.</param>
        /// <returns><c>true</c> if the ProcessSetting is a member of the collection.</returns>
        public bool Contains(int processSettingID)
        {
            foreach (ProcessSetting processSetting in this)
            {
                if (processSetting.ProcessSettingID == processSettingID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Determines whether a <see cref="ProcessSetting"/> item is in the collection's DeletedList.
        /// </summary>
        /// <param name="processSettingID">The Process Setting ID.</param>
        /// <returns><c>true</c> if the ProcessSetting is a member of the collection's DeletedList.</returns>
        public bool ContainsDeleted(int processSettingID)
        {
            // In a root list, OnListChanged takes a savable removed item out of DeletedList at
            // once, so such items are not found here.
            foreach (ProcessSetting processSetting in DeletedList)
            {
                if (processSetting.ProcessSettingID == processSettingID)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="ProcessSettingList"/> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="ProcessSettingList"/> collection.</returns>
        public static ProcessSettingList NewList()
        {
            // The constructor leaves RaiseListChangedEvents off and only DataPortal_Fetch turns it
            // on, so a list from NewList raises no ListChanged events and does not save items as
            // they change.
            return new ProcessSettingList();
        }
        /// <summary>
        /// Factory method. Loads a <see cref="ProcessSettingList"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="ProcessSettingList"/> collection.</returns>
        public static ProcessSettingList GetList(int ProcessID, bool IsChild)
        {
            // IsChild true leaves saving to the caller; false makes a root list that writes each
            // change to the database as it happens.
            return DataPortal.Fetch<ProcessSettingList>(new ProcessSettingListCriteria(ProcessID, IsChild));
        }

        #endregion

        #region Constructor

        private ProcessSettingList()
        {
            // Events stay off while rows are loaded, so filling the list fires no ItemAdded and
            // starts no inserts.
            this.RaiseListChangedEvents = false;
			/* require use of factory method */
		}

        #endregion

        #region Criteria

        [Serializable()]
        private class ProcessSettingListCriteria
        {
            public int ProcessID;
            public bool IsChild;
            public ProcessSettingListCriteria(int processID, bool isChild)
            {
                ProcessID = processID;
                IsChild = isChild;
            }
        }

        #endregion

        #region Data Access mobjRoot

        /// <summary>
        /// Loads a <see cref="ProcessSettingList"/> collection from the database.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            ProcessSettingListCriteria processSettingListCriteria = criteria as ProcessSettingListCriteria;
            Fetch(processSettingListCriteria);
            // Turned on only after every row is in, so from here edits reach OnListChanged.
            RaiseListChangedEvents = true;
        }

        private void Fetch(ProcessSettingListCriteria criteriaObject)
        {
            using (SqlDataProvider provider = new SqlDataProvider())
            {
                using (SafeDataReader reader = new SafeDataReader(provider.ExecuteDataReader("ProcessSetting_ListGetByProcessID", criteriaObject.ProcessID)))
                {
                    // The child flag decides whether later edits are saved by OnListChanged or
                    // left to the parent.
                    if (criteriaObject.IsChild)
                        MarkAsChild();
                    GenerateListFromReader(reader, this);
                    reader.Close();
                }
            }
        }

        #endregion

        #region Support Methods

        private static void GenerateListFromReader(SafeDataReader reader, ProcessSettingList list)
        {
            while (reader.Read())
            {
                // Each row gets a blank child from the data portal with no query of its own, then
                // is filled from the current row.
                ProcessSetting obj = ProcessSetting.EmptyProcessSettingAsChild();
                obj.FetchObject(reader);
                list.Add(obj);
            }
        }

        public string GetBrokenRules()
        {
            StringBuilder sb = new StringBuilder();

            // Only invalid items add text; each item's text ends in a newline, and the result is
            // empty when every item is valid.
            foreach (ProcessSetting processSetting in this.Items)
            {
                if (!processSetting.IsValid)
                {
                    sb.Append(processSetting.GetBrokenRules());
                }
            }

            return sb.ToString();
        }

        #endregion

        #region Synchronized Results
        
        #region Data Access mobjRoot (called by child items)

        /// <summary>
        /// Saves all pending changes of this collection.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        public override ProcessSettingList Save()
        {
            // Runs DataPortal_Update through the data portal.
            return DataPortal.Update<ProcessSettingList>(this);
        }
        /// <summary>
        /// Flushes all pending data operations.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
        {
            // With events off, state changes made by Insert and Update raise no ItemChanged, so
            // OnListChanged does not start a second save.
            RaiseListChangedEvents = false;
            // do all deletions first:
            // go through all DeletedList items first
            foreach (ProcessSetting item in DeletedList)
            {
                item.DeleteSelf();
            }
            // then clear the "to be deleted" list
            DeletedList.Clear();
            // Finally, go through the main list and insert new items
            // and update changed ones.
            foreach (ProcessSetting item in Items)
            {
                // Invalid items are left unsaved and raise no error; GetBrokenRules lists what
                // stops them.
                if (item.IsValid)
                {
                    if (item.IsNew)
                    {
                        item.Insert();
                    }
                    else if (item.IsDirty)
                    {
                        item.Update();
                    }
                }
            }
            
            RaiseListChangedEvents = true;
        }
        #endregion

        #region Handle changes made to the property of any mobjRoot item

        /// <summary>
        /// Saves the changed item right away when the list is not a child, and raises the ListChanged event
        /// </summary>
        private ProcessSetting _RemovedItem;

        protected override void RemoveItem(int index)
        {
            // ListChanged gives only the index of the removed item
            _RemovedItem = Items[index];
            // The base call puts the item in DeletedList and raises ItemDeleted, whose handler
            // reads _RemovedItem.
            base.RemoveItem(index);
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // A child list leaves saving to its parent; a root list stores each change as soon as
            // it is made.
            if (!IsChild)
            {
                // a removed item is no longer in Items, and a reset names no item
                ProcessSetting child = e.ListChangedType == ListChangedType.ItemDeleted ? _RemovedItem : e.NewIndex >= 0 && e.NewIndex < Items.Count ? Items[e.NewIndex] : null;
                // if we're not saving the entire list...
                if (child != null && child.IsValid && child.IsSavable)
                {
                    // IsSavable requires the item to be changed and valid, so an unchanged item is
                    // not written. A Reset has index -1 and yields no item, so sorting saves
                    // nothing.
                    switch (e.ListChangedType)
                    {
                        case ListChangedType.ItemAdded:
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
                        case ListChangedType.ItemDeleted:
                            // deleted from the database right away, as added and changed items are saved
                            DeletedList.Remove(child);
                            // Taken out of DeletedList first, so a later Save of the list does not
                            // delete it a second time.
                            child.Delete();
                            child.Save();
                            break;
                    }
                }
            }
            // Bound controls are notified only after any immediate save has run.
            base.OnListChanged(e); // Call base handler
        }
        #endregion

        #endregion

        #region NewBinding

        public override void CancelNew(int itemIndex)
        {
            base.CancelNew(itemIndex);
        }

        public override void EndNew(int itemIndex)
        {
            base.EndNew(itemIndex);
        }

        #endregion

        #region Sortable Members

        // we manage the sort ourselves.
        private ListSortDirection _SortDirection;
        private bool _IsSortedCore;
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
            get { return true; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _SortProperty; }
        }

        public void Sort(string propertyName, bool isAscending)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(ProcessSetting));
            _SortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            ApplySortCore(properties[propertyName], _SortDirection);            
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<ProcessSetting> list = this.Items as List<ProcessSetting>;
            _SortProperty = property;
            _SortDirection = direction;
            list.Sort(GetCurrentComparer());
            if (direction == ListSortDirection.Descending)
                list.Reverse();
            _IsSortedCore = true;
            // This Reset passes through the override above, but index -1 selects no item, so
            // sorting never triggers a save.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            List<ProcessSetting> list = this.Items as List<ProcessSetting>;
            // Uses the sort property still set before it is cleared, so the items keep the last
            // ascending order.
            list.Sort(GetCurrentComparer());
            _SortProperty = null;
            _IsSortedCore = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Get the current comparer, based upon the current sort property.
        /// </summary>
        /// <returns></returns>
        private IComparer<ProcessSetting> GetCurrentComparer()
        {
            IComparer<ProcessSetting> currentComparer = null;
            if (this.SortPropertyCore == null)
                return currentComparer;
            switch (this.SortPropertyCore.Name)
            {
                case "ProcessSettingID":
                    currentComparer = new ProcessSettingIDComparer();
                    break;
                case "ProcessID":
                    currentComparer = new ProcessIDComparer();
                    break;
                case "SettingName":
                    currentComparer = new SettingNameComparer();
                    break;
                default:
                    break;
            }
            return currentComparer;
        }

        /// <summary>
        /// Comparer for property <see cref="ProcessSettingID"/>.
        /// </summary>
        private sealed class ProcessSettingIDComparer : IComparer<ProcessSetting>
        {
            public int Compare(ProcessSetting x, ProcessSetting y)
            {
                // A null x is ordered before y.
                if (x == null) return -1;
                return x.ProcessSettingID.CompareTo(y.ProcessSettingID);
            }
        }
        /// <summary>
        /// Comparer for property <see cref="ProcessID"/>.
        /// </summary>
        private sealed class ProcessIDComparer : IComparer<ProcessSetting>
        {
            public int Compare(ProcessSetting x, ProcessSetting y)
            {
                if (x == null) return -1;
                return x.ProcessID.CompareTo(y.ProcessID);
            }
        }
        /// <summary>
        /// Comparer for property <see cref="SettingName"/>.
        /// </summary>
        private sealed class SettingNameComparer : IComparer<ProcessSetting>
        {
            public int Compare(ProcessSetting x, ProcessSetting y)
            {
                if (x == null) return -1;
                // Names compare by the current culture.
                return x.SettingName.CompareTo(y.SettingName);
            }
        }

        #endregion

    }
}
