// Stand-in for CSLA .NET's editable business objects (CSLA .NET is served by no registry here).
// Written from this repo's callers: new/old/dirty/deleted/child state and validation rules.
using System;
using System.Runtime.CompilerServices;
using Csla.Validation;

namespace Csla.Core
{
    [Serializable]
    public abstract class BusinessBase
    {
        private bool _IsNew = true;
        private bool _IsDirty = true;
        private bool _IsDeleted;
        private bool _IsChild;
        private ValidationRules _ValidationRules;

        protected BusinessBase()
        {
            _ValidationRules = new ValidationRules(this);
            AddBusinessRules();
            AddAuthorizationRules();
        }

        public bool IsNew
        {
            get { return _IsNew; }
        }

        public virtual bool IsDirty
        {
            get { return _IsDirty; }
        }

        public virtual bool IsValid
        {
            get { return _ValidationRules.IsValid; }
        }

        public virtual bool IsSavable
        {
            get { return IsDirty && IsValid; }
        }

        public bool IsDeleted
        {
            get { return _IsDeleted; }
        }

        public bool IsChild
        {
            get { return _IsChild; }
        }

        protected ValidationRules ValidationRules
        {
            get { return _ValidationRules; }
        }

        public BrokenRulesCollection BrokenRulesCollection
        {
            get { return _ValidationRules.BrokenRules; }
        }

        protected internal void MarkOld()
        {
            _IsNew = false;
            _IsDirty = false;
        }

        protected internal void MarkNew()
        {
            _IsNew = true;
            _IsDirty = true;
            _IsDeleted = false;
        }

        protected void MarkAsChild()
        {
            _IsChild = true;
        }

        public void Delete()
        {
            _IsDeleted = true;
            _IsDirty = true;
        }

        /// <summary>
        /// Marks the object dirty and checks the rules of the property that called it.
        /// </summary>
        protected void PropertyHasChanged([CallerMemberName] string propertyName = "")
        {
            _IsDirty = true;
            _ValidationRules.CheckRules(propertyName);
        }

        /// <summary>
        /// The objects register no authorization rules, so every property may be read.
        /// </summary>
        public bool CanReadProperty(string propertyName, bool throwOnFalse)
        {
            return true;
        }

        /// <summary>
        /// The objects register no authorization rules, so every property may be written.
        /// </summary>
        public bool CanWriteProperty(string propertyName, bool throwOnFalse)
        {
            return true;
        }

        protected virtual object GetIdValue()
        {
            return null;
        }

        protected virtual void AddBusinessRules()
        {
        }

        protected virtual void AddAuthorizationRules()
        {
        }

        protected virtual void DataPortal_Fetch(object criteria)
        {
            throw new NotSupportedException("DataPortal_Fetch");
        }

        protected virtual void DataPortal_Insert()
        {
            throw new NotSupportedException("DataPortal_Insert");
        }

        protected virtual void DataPortal_Update()
        {
            throw new NotSupportedException("DataPortal_Update");
        }

        protected virtual void DataPortal_DeleteSelf()
        {
            throw new NotSupportedException("DataPortal_DeleteSelf");
        }
    }
}

namespace Csla
{
    [Serializable]
    public abstract class BusinessBase<T> : Core.BusinessBase where T : BusinessBase<T>
    {
        /// <summary>
        /// Saves the object through the data portal; an invalid object is refused.
        /// </summary>
        public virtual T Save()
        {
            if (!IsValid)
            {
                throw new ValidationException("Object is not valid and can not be saved");
            }
            return DataPortal.Update((T)this);
        }
    }
}
