/*
 * Reads cookies from the current request and writes cookies to the current response, both through
 * HttpContext.Current, so every method needs a live request. Writes do not change what the reads
 * return within the same request.
 */
using System;
using System.Web;
using System.Collections.Generic;

namespace BrireTor.Common.Util
{
    public class CookieUtil
    {
        public static void WriteCookie(string Name, string Value)
        {
            // DateTime.MinValue acts as a "no expiry" marker, so the cookie written here is a
            // session cookie.
            WriteCookie(Name, Value, DateTime.MinValue);
        }

        public static void WriteCookie(string Name, string Value, DateTime Expires)
        {
            // Drops any cookie of the same name already queued on this response, so only the
            // latest value is sent.
            HttpContext.Current.Response.Cookies.Remove(Name);
            
            HttpCookie obj = new HttpCookie(Name, Value);
            if (Expires != DateTime.MinValue) { obj.Expires = Expires; }
            HttpContext.Current.Response.Cookies.Add(obj);
        }

        public static string GetCookieValue(string CookieName)
        {
            if (HttpContext.Current.Request.Cookies[CookieName] != null)
            {
                return HttpContext.Current.Request.Cookies[CookieName].Value;
            }
            else
            {
                // A missing cookie yields an empty string rather than null.
                return string.Empty;
            }
        }

        public static bool CookieExists(string CookieName)
        {
            return (HttpContext.Current.Request.Cookies[CookieName] != null);
        }

        public static bool GetBoolCookieValue(string CookieName)
        {
            if (HttpContext.Current.Request.Cookies[CookieName] != null)
            {
                // Lower-cased first, so "Yes" or "TRUE" count as true, while "on" or "0" give
                // false.
                string __SValue = HttpContext.Current.Request.Cookies[CookieName].Value.ToLower();
                if (__SValue == "true" || __SValue == "1" || __SValue == "yes")
                {
                    return true;
                }
                else { return false; }
            }
            else
            {
                return false;
            }
        }

        public static void RemoveCookie(string CookieName)
        {
            try
            {
                HttpCookie aCookie = new HttpCookie(CookieName);
                aCookie.Value = string.Empty;
                // A past expiry date makes the browser discard its stored cookie. Any exception
                // here, such as the one thrown with no current request, is ignored.
                aCookie.Expires = DateTime.Now.AddYears(-1);
                HttpContext.Current.Response.Cookies.Add(aCookie);
            }
            catch { }
        }
    }
}
