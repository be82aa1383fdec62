/*
 * Works out the current Windows account name and answers role questions for that account. The role
 * list is cached in a static field on the first request and stays cached until ClearCache resets
 * it. The account lookups fall back to an empty string when the environment call throws.
 */
using System;
using System.Collections;

/// <summary>
/// Handles user and roles
/// </summary>
namespace BrireTor.CodeSchedule.UI.Util
{
    class SecurityUtil
    {
        static ArrayList marrUserRoles;

        public static bool CanRun()
        {
            ArrayList alRoles = GetUserRoles();
            return alRoles.Count > 0;
        }

        public static bool HasRole(string RoleName)
        {
            ArrayList alRoles = GetUserRoles();
            foreach (string role in alRoles)
            { 
                // The comparison ignores case by lowering both sides. A null RoleName throws as
                // soon as any role is compared.
                if (role.ToLower() == RoleName.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        public static ArrayList GetUserRoles()
        {
            // The cached list is built from the full account name only on the first call or after
            // ClearCache.
            if (marrUserRoles == null)
            {
                marrUserRoles = GetUserRoles(GetFullUserName());
            }

            return marrUserRoles;
        }

        public static ArrayList GetUserRoles(string userName)
        {
            ArrayList arrRoles = new ArrayList ();
            string[] ary = new string[0];

            if (ary != null)
            {
                // Copies each entry of ary into the returned list, in order.
                for (int i = 0; i<ary.Length; i ++)
                {
                    arrRoles.Add(ary[i]);
                }
            }

            return arrRoles;
        }

        public static void ClearCache()
        {
            marrUserRoles = null;
        }

        public static string GetUserName()
        {
            try
            {
                return System.Environment.UserName;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetDomainName()
        {
            try
            {
                return System.Environment.UserDomainName;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetFullUserName()
        {
            try
            {
                string DomainName = GetDomainName();
                if (string.IsNullOrEmpty(DomainName))
                {
                    return GetUserName();
                }
                else
                {
                    return GetDomainName() + "\\" + GetUserName();
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
