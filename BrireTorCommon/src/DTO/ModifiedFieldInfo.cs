/*
 * Turns LINQ to SQL change-tracking entries into serializable records that hold a member's name
 * plus its original and current values. The two static methods are the entry points: the list
 * method calls the single-item method once per entry. Because the class is marked Serializable,
 * the stored values must also be serializable for a whole record to serialize.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;

namespace BrireTor.Common.DTO
{
    [Serializable]
    public class ModifiedFieldInfo
    {
        private string m_sName = string.Empty;
        private object m_oOriginalValue;
        private object m_oCurrentValue;

        /// <summary>
        /// 当前发生了修改的字段名称
        /// </summary>
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public object OriginalValue
        {
            get { return m_oOriginalValue; }
            set { m_oOriginalValue = value; }
        }

        public object CurrentValue
        {
            get { return m_oCurrentValue; }
            set { m_oCurrentValue = value; }
        }


        /// <summary>
        /// Returns an empty list, never null, when the input is null or has no entries. Otherwise
        /// it keeps the input order, one record per entry.
        /// </summary>
        public static List<ModifiedFieldInfo> GetModifiedFieldInfoList(ModifiedMemberInfo[] _ModifiedMembers)
        {
            List<ModifiedFieldInfo> _Result = new List<ModifiedFieldInfo>();
            if (_ModifiedMembers != null && _ModifiedMembers.Length > 0)
            {
                foreach (ModifiedMemberInfo _Member in _ModifiedMembers)
                {
                    _Result.Add(GetModifiedFieldInfo(_Member));
                }
            }
            return _Result;
        }


        public static ModifiedFieldInfo GetModifiedFieldInfo(ModifiedMemberInfo _ModifiedMemberInfo)
        {
            ModifiedFieldInfo _Result = new ModifiedFieldInfo();
            // Only the member's name is kept; its MemberInfo itself is dropped.
            _Result.Name = _ModifiedMemberInfo.Member.Name;
            _Result.OriginalValue = _ModifiedMemberInfo.OriginalValue;
            _Result.CurrentValue = _ModifiedMemberInfo.CurrentValue;
            return _Result;
        }

    }
}
