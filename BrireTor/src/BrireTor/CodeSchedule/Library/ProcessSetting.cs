/*
 * ProcessSetting is a CSLA business object for one setting of a process. Its static factories
 * check the Can* methods and go through DataPortal, while a private constructor fills an instance
 * from a data reader when a list is loaded. NewProcessSettingAsChild creates a child object and
 * ties it to a process by ID, and DataPortal_Create marks the object as a child when its criteria
 * ask for it.
 */
using System;
using System.Security;
using System.Security.Permissions;
using Csla;
using Csla.Data;
using Csla.Core;
using Csla.Validation;

namespace BrireTor.CodeSchedule.Library
{
    [Serializable]
    public class ProcessSetting : ProcessSettingBase<ProcessSetting>
    {

        #region " Factory Methods "

        private ProcessSetting()
        {
        }

        private ProcessSetting(SafeDataReader dr)
        {
            FetchObject(dr);
            // MarkOld records the object as stored and unchanged, so Save updates it instead of
            // inserting it.
            MarkOld();
        }

        #endregion

        #region " Validation Rules "

        #region " Base Class Overrides "
        public override bool IsValid { get { return base.IsValid; } }
        public override bool IsDirty { get { return base.IsDirty; } }
        public override string GetBrokenRules()
        {
            return base.GetBrokenRules();
        }

        #endregion
        protected override void AddCustomRules()
        {
        }

        #endregion

        #region " Authorization Rules "

        protected override void AddAuthorizationRules()
        {
        }

        /// <summary>
        /// As written, each Can* method returns true, so the checks in the factories and Save
        /// always pass.
        /// </summary>
        public static bool CanAddObject()
        {
            return true;
        }

        public static bool CanGetObject()
        {
            return true;
        }

        public static bool CanDeleteObject()
        {
            return true;
        }

        public static bool CanEditObject()
        {
            return true;
        }

        #endregion

        #region " Factory Methods "

        public static ProcessSetting NewProcessSetting()
        {
            if (!CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to create ProcessSetting");
            }

            return DataPortal.Create<ProcessSetting>(new ProcessSettingCriteria());
        }

        public static ProcessSetting NewProcessSettingAsChild(int ProcessID)
        {
            if (!CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to create ProcessSetting.");
            }
            ProcessSetting ps = DataPortal.Create<ProcessSetting>(new ProcessSettingCriteria(true, false));
            // ProcessID is set after DataPortal.Create returns, which binds the new child to its
            // process.
            ps.ProcessID = ProcessID;
            return ps;
        }

        internal static ProcessSetting EmptyProcessSettingAsChild()
        {
            if (!CanGetObject())
            {
                throw new System.Security.SecurityException("User not authorized to view ProcessSetting.");
            }
            // An empty child is obtained through Fetch, not Create.
            return DataPortal.Fetch<ProcessSetting>(new ProcessSettingCriteria(true, true));
        }

        public static ProcessSetting GetProcessSetting(int processSettingID)
        {
            if (!CanGetObject())
            {
                throw new System.Security.SecurityException("User not authorized to view ProcessSetting.");
            }

            ProcessSetting obj = DataPortal.Fetch<ProcessSetting>(new ProcessSettingCriteria(processSettingID));

            // When Populated is false, null is returned instead of an unfilled object.
            if (obj.Populated)
                return obj;

            return null;
        }

        //Doesn't call the DataPortal, just populates the object from DataReader
        internal static ProcessSetting GetProcessSetting(SafeDataReader dr)
        {
            return new ProcessSetting(dr);
        }

        public static void DeleteProcessSetting(int processSettingID)
        {
            if (!CanDeleteObject())
            {
                throw new System.Security.SecurityException("User not authorized to remove ProcessSetting.");
            }
            DataPortal.Delete(new ProcessSettingCriteria(processSettingID));
        }

        public override ProcessSetting Save()
        {
            // The checks run in the order delete, add, edit, and the edit check applies to every
            // save.
            if (this.IsDeleted && !CanDeleteObject())
            {
                throw new System.Security.SecurityException("User not authorized to remove ProcessSetting.");
            }
            if (this.IsNew && !CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to add ProcessSetting.");
            }
            if (!CanEditObject())
            {
                throw new System.Security.SecurityException("User not authorized to update ProcessSetting.");
            }
            return base.Save();
        }

        #endregion

        #region " Data Access "
        //Base classes handle normal processing, but allow an option to do custom processing
        [RunLocal]
        protected void DataPortal_Create(Object criteriaObject)
        {
            // RunLocal keeps this create on the client without a trip to a remote data portal. The
            // criteria must be a ProcessSettingCriteria, as the factories above supply.
            ProcessSettingCriteria criteria = criteriaObject as ProcessSettingCriteria;

            // MarkAsChild makes the object part of a parent, so it is saved through the parent
            // rather than on its own.
            if (criteria.IsChild)
            {
                MarkAsChild();
            }
        }

        #endregion

        #region " Equals and GetHashCode "

        public static bool Equals(object a, object b)
        {
            // Both arguments must be ProcessSetting instances, so two nulls compare false here,
            // unlike object.Equals(a, b).
            return (a is ProcessSetting
              && (b is ProcessSetting
              && a.Equals(b)));

        }

        #endregion
    }
}
