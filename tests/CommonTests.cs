/*
 * Tests the shared utility library on its own, with no UI. It covers the connection manager's
 * saved list, the file copy, count and delete helpers, a case-insensitive list lookup, and the RSS
 * reader. It also covers the cookie and HTML helpers under a hand-built HttpContext, and per-user
 * registry keys. Most tests make their own scratch state and remove it afterwards, such as a temp
 * folder or registry key named by a new GUID. The connection test works inside a SettingsFolder
 * block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using BrireTor.Common.Data;
using BrireTor.Common.Util;
using Xunit;

namespace BrireTor.CodeSchedule.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ConnectionManagerSavesSelectsAndRemoves()
        {
            using (new SettingsFolder())
            {
                ConnectionManager manager = new ConnectionManager();
                ConnectionString connection = new ConnectionString();
                connection.Name = "Nowhere";
                // The .invalid top-level domain never resolves, so CanConnect below is expected to
                // fail without reaching any server.
                connection.DataSource = "nohost.invalid";
                connection.InitialCatalog = "codeschedule";
                connection.UserId = "user";
                connection.Password = "secret";
                manager.SaveConnectionString(connection);
                manager.SelectConnectionString(connection);

                // The checks come after a Refresh, so they look at the list as it was saved.
                manager.Refresh();
                Assert.Equal("nohost.invalid", manager.ConnectionString.DataSource);
                // Looking up "nowhere" in lower case is expected to find the connection saved as
                // "Nowhere".
                Assert.Equal(connection.ID, manager.GetConnection("nowhere").ID);
                Assert.False(manager.CanConnect());

                // Once the only entry is removed, the list is empty and the current connection
                // string renders as an empty string.
                manager.RemoveConnectionString(manager.GetConnection("Nowhere"));
                manager.Refresh();
                Assert.Empty(manager.ConnectionStrings);
                Assert.Equal(string.Empty, manager.ConnectionString.ToString());
            }
        }

        [Fact]
        public void FileUtilCopiesCountsAndDeletes()
        {
            // A GUID-named folder under the temp path keeps runs apart, and the finally block
            // deletes it.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string source = Path.Combine(root, "source");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "b.log"), "b");
            File.WriteAllText(Path.Combine(source, "sub", "c.txt"), "c");
            try
            {
                string included = Path.Combine(root, "included");
                // With the exclusion flag false, only .txt files are copied, including the one in
                // sub, which gives 2. With it true, below, only b.log is copied.
                FileUtil.WildCardCopy(source, included, "txt", false, false);
                Assert.Equal(2, FileUtil.GetDirectoryFileCount(included));
                Assert.False(File.Exists(Path.Combine(included, "b.log")));

                string excluded = Path.Combine(root, "excluded");
                FileUtil.WildCardCopy(source, excluded, "txt", true, false);
                Assert.Equal(1, FileUtil.GetDirectoryFileCount(excluded));

                // extensions match whatever their case
                string upper = Path.Combine(root, "upper");
                FileUtil.WildCardCopy(source, upper, "TXT", false, false);
                Assert.Equal(2, FileUtil.GetDirectoryFileCount(upper));

                int sourceCount = 0, destCount = 0;
                // The overload with ref counters is expected to return true for the included copy.
                // The two-argument overload counts the single .log file in the source.
                Assert.True(FileUtil.GetWildCardDirectoryFileCount(source, included, "txt", ref sourceCount, ref destCount));
                Assert.Equal(1, FileUtil.GetWildCardDirectoryFileCount(source, "log"));

                // a differential copy leaves a file of the same write time alone
                string copy = Path.Combine(included, "a.txt");
                File.WriteAllText(copy, "changed");
                // Both files get the same fixed write time while their contents differ, so only
                // the flag decides the copy. With true, the copy is skipped and "changed" stays.
                // With false, the file is overwritten with "a".
                DateTime written = new DateTime(2020, 1, 1);
                File.SetLastWriteTime(copy, written);
                File.SetLastWriteTime(Path.Combine(source, "a.txt"), written);
                FileUtil.CopyFile(Path.Combine(source, "a.txt"), copy, true);
                Assert.Equal("changed", File.ReadAllText(copy));
                FileUtil.CopyFile(Path.Combine(source, "a.txt"), copy, false);
                Assert.Equal("a", File.ReadAllText(copy));

                // Afterwards b.log is the only file left at the top of source. GetFiles does not
                // look into sub.
                FileUtil.WildCardDelete(source, "txt", false);
                Assert.Equal(new[] { "b.log" }, Array.ConvertAll(new DirectoryInfo(source).GetFiles(), f => f.Name));

                // The root is expected to keep its trailing separator for a drive path and for a
                // UNC server path, and to be empty for a bare name.
                Assert.Equal("C:\\", FileUtil.GetRootDirectory("C:\\jobs\\run.dll"));
                Assert.Equal("\\\\server\\", FileUtil.GetRootDirectory("\\\\server\\share\\run.dll"));
                Assert.Equal(string.Empty, FileUtil.GetRootDirectory("x"));
            }
            finally
            {
                // DeleteDirectory is expected to remove the whole tree, subfolders included, which
                // the check after the finally block confirms.
                FileUtil.DeleteDirectory(root);
            }
            Assert.False(Directory.Exists(root));
        }

        [Fact]
        public void CollectionHelperIgnoresCase()
        {
            List<string> list = new List<string> { "Alpha", "Beta" };
            Assert.True(CollectionHelper.ListItemExists(list, "BETA"));
            Assert.False(CollectionHelper.ListItemExists(list, "Gamma"));
        }

        [Fact]
        public void RssFeedKeepsMaxEntries()
        {
            string feed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "feed.xml");
            // With a limit of 2, the first two items are kept in feed order, while the call
            // without a limit returns all 3.
            DataTable items = RSSHelper.GetRssFeed(feed, 2);
            Assert.Equal(2, items.Rows.Count);
            Assert.Equal("First", items.Rows[0]["title"]);
            Assert.Equal(3, RSSHelper.GetRssFeed(feed).Rows.Count);

            string empty = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");
            // A channel with no item elements is expected to give an empty table rather than an
            // error.
            File.WriteAllText(empty, "<rss><channel><title>No news</title></channel></rss>");
            Assert.Equal(0, RSSHelper.GetRssFeed(empty, 2).Rows.Count);
            File.Delete(empty);
        }

        [Fact]
        public void CookieAndHtmlUnderHttpContext()
        {
            // outside a web server Mono's web configuration needs the application's paths
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            // The request is for default.aspx with an empty query string. Its cookie collection
            // acts as the cookies a browser sent.
            HttpRequest request = new HttpRequest("default.aspx", "http://localhost/default.aspx", "");
            request.Cookies.Add(new HttpCookie("Remember", "Yes"));
            HttpContext.Current = new HttpContext(request, new HttpResponse(new StringWriter()));
            try
            {
                // Reads go to the request cookies: "Yes" is expected to read as true, and a
                // missing cookie as an empty string.
                Assert.True(CookieUtil.CookieExists("Remember"));
                Assert.True(CookieUtil.GetBoolCookieValue("Remember"));
                Assert.Equal(string.Empty, CookieUtil.GetCookieValue("Missing"));

                // Writes go to the response cookies. Removing a cookie is expected to leave it in
                // the response with an expiry in the past.
                CookieUtil.WriteCookie("Job", "7");
                Assert.Equal("7", HttpContext.Current.Response.Cookies["Job"].Value);
                CookieUtil.RemoveCookie("Job");
                Assert.True(HttpContext.Current.Response.Cookies["Job"].Expires < DateTime.Now);

                // UrlEncode is expected to turn a space into + and & into %26. ConvertValueToText
                // is expected to decode entities back to plain text.
                Assert.Equal("&lt;b&gt;", HtmlUtil.HtmlEncode("<b>"));
                Assert.Equal("a+b%26c", HtmlUtil.UrlEncode("a b&c"));
                Assert.Equal("a & b", HtmlUtil.ConvertValueToText("a &amp; b"));
            }
            finally
            {
                // HttpContext.Current is static, so it is cleared to keep this request out of
                // other tests.
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void RegistryUtilCreatesAndReopensUserKey()
        {
            // The name ends in a new GUID, so the key does not exist yet and opening it without
            // the create flag gives null.
            string name = "software\\briretor\\tests\\" + Guid.NewGuid().ToString("N");
            Assert.Null(RegistryUtil.GetUserRegKey(name, false));
            // The true flag creates the key, and a later open without it reads the value back.
            // DeleteSubKeyTree then removes the key made here.
            RegistryUtil.GetUserRegKey(name, true).SetValue("DiagnosticLogging", "1");
            Assert.Equal("1", RegistryUtil.GetUserRegKey(name, false).GetValue("DiagnosticLogging"));
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(name);
        }
    }
}
