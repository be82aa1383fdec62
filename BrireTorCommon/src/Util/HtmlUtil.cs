/*
 * Thin text helpers. The two encoders go through the current request's server utility, so they
 * need a live HttpContext.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace BrireTor.Common.Util
{
	public class HtmlUtil
	{
        public static string ConvertValueToText(string _Html)
        {
            // Decodes only "&amp;" and leaves other entities alone, e.g. "a &amp;lt; b" becomes "a
            // &lt; b".
            return _Html.Replace("&amp;", "&");
        }

        public static string HtmlEncode(string _Text)
        {
            return HttpContext.Current.Server.HtmlEncode(_Text);
        }

        public static string UrlEncode(string _Url)
        {
            return HttpContext.Current.Server.UrlEncode(_Url);
        }
	}
}
