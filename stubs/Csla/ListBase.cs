// Stand-in for CSLA .NET's list base classes (CSLA .NET is served by no registry here).
// Written from this repo's callers: BindingList-based lists, with a deleted list for editable ones.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Csla
{
    [Serializable]
    public abstract class BusinessListBase<T, C> : BindingList<C>
        where T : BusinessListBase<T, C>
        where C : Core.BusinessBase
    {
        private readonly List<C> _DeletedList = new List<C>();
        private bool _IsChild;

        protected List<C> DeletedList
        {
            get { return _DeletedList; }
        }

        public bool IsChild
        {
            get { return _IsChild; }
        }

        protected void MarkAsChild()
        {
            _IsChild = true;
        }

        public virtual bool IsDirty
        {
            get
            {
                if (_DeletedList.Count > 0) return true;
                foreach (C item in Items)
                {
                    if (item.IsDirty) return true;
                }
                return false;
            }
        }

        public virtual bool IsValid
        {
            get
            {
                foreach (C item in Items)
                {
                    if (!item.IsValid) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A removed item is marked deleted and kept in the deleted list until the list is saved.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            C item = Items[index];
            item.Delete();
            if (!item.IsNew)
            {
                _DeletedList.Add(item);
            }
            base.RemoveItem(index);
        }

        public virtual T Save()
        {
            // The list goes straight to the data portal, without the checks CSLA .NET's Save makes
            // first to refuse a child list or an invalid one.
            return DataPortal.Update((T)this);
        }

        protected virtual void DataPortal_Fetch(object criteria)
        {
            throw new NotSupportedException("DataPortal_Fetch");
        }

        protected virtual void DataPortal_Update()
        {
            throw new NotSupportedException("DataPortal_Update");
        }
    }

    [Serializable]
    public abstract class ReadOnlyListBase<T, C> : BindingList<C>
        where T : ReadOnlyListBase<T, C>
    {
        private bool _IsReadOnly = true;

        /// <summary>
        /// While true, items can not be added, replaced or removed.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _IsReadOnly; }
            protected set { _IsReadOnly = value; }
        }

        protected override void InsertItem(int index, C item)
        {
            CheckReadOnly();
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, C item)
        {
            CheckReadOnly();
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            CheckReadOnly();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            CheckReadOnly();
            base.ClearItems();
        }

        private void CheckReadOnly()
        {
            if (_IsReadOnly)
            {
                throw new NotSupportedException("The list is read only");
            }
        }

        protected virtual void DataPortal_Fetch(object criteria)
        {
            throw new NotSupportedException("DataPortal_Fetch");
        }
    }
}
