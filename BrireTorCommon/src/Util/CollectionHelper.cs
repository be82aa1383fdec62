/*
 * Holds a case-insensitive membership test over a string list.
 */
using System;
using System.Collections.Generic;

namespace BrireTor.Common.Util
{
    public class CollectionHelper
    {
        /// <summary>
        /// Upper-cases both sides before comparing. An empty list returns false.
        /// </summary>
        public static bool ListItemExists(List<string> _List, string _Item)
        {
            foreach (string _Element in _List)
            {
                if (_Element.ToUpper() == _Item.ToUpper()) { return true; }
            }
            return false;
        }
    }
}
