/*
 * Drives the login page and the pages behind it over HTTP against the running site that the Site
 * fixture shares, using WebForm to load a page and post its own form back with a named button.
 * Logins added through site.Exec copy admin's Pwd, so "admin" is their password as well.
 * site.Enter gives a session already past the licence check, which a plain login here cannot pass.
 * Each test builds its own WebForm, so cookies and session never carry over from one test to the
 * next.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>
    /// Every class in the Site collection uses one site and one database, and their tests are not
    /// run side by side, so rows inserted here stay for later tests; that is why each test inserts
    /// login ids of its own.
    /// </summary>
    [Collection("Site")]
    public class LoginTests
    {
        private readonly Site site;

        public LoginTests(Site site) { this.site = site; }

        /// <summary>
        /// A fresh WebForm, with cookies of its own, that has already loaded Login.aspx, so the
        /// next Post sends that page's fields.
        /// </summary>
        private WebForm LoginPage()
        {
            WebForm web = new WebForm(site.BaseUrl);
            web.Get("Login.aspx");
            return web;
        }

        [Fact]
        public void CorrectLoginStopsAtTheLicenceCheck()
        {
            WebForm web = LoginPage();
            // Right credentials still leave the browser on Login.aspx; asking for sitemap.aspx
            // afterwards lands there again, which shows that no session was opened.
            string html = web.Post(new Dictionary<string, string> { { "txtLoginID", "admin" }, { "txtPwd", "admin" } }, "btnLogin");
            Assert.Contains("License violation!", html);
            Assert.EndsWith("/Login.aspx", web.Url.AbsolutePath);
            web.Get("sitemap.aspx");
            Assert.EndsWith("/Login.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void WrongPasswordAndDisabledLoginGetTheirMessages()
        {
            WebForm web = LoginPage();
            Assert.Contains("Invalid Login ID/ Password!", web.Post(new Dictionary<string, string> { { "txtLoginID", "admin" }, { "txtPwd", "wrong" } }, "btnLogin"));
            // The idle login copies admin's Pwd and RoleID with IsActive 0, so the password
            // "admin" is correct and only the disabled flag can refuse it.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin) Select 'idle', Pwd, 'Idle', 'User', RoleID, 0, 0 From UserLogins Where LoginID = 'admin'");
            web = LoginPage();
            Assert.Contains("This login has been disabled by the Admin!", web.Post(new Dictionary<string, string> { { "txtLoginID", "idle" }, { "txtPwd", "admin" } }, "btnLogin"));
        }

        [Fact]
        public void ResetClearsTheFormAndTheLoginIdIsRemembered()
        {
            WebForm web = LoginPage();
            string html = web.Post(new Dictionary<string, string> { { "txtLoginID", "someone" }, { "txtPwd", "x" } }, "btnReset");
            Assert.Equal("", WebForm.Fields(html)["txtLoginID"]);
            // Once a foas_uid cookie is set, Login.aspx fills txtLoginID from it.
            web.Cookies.Add(web.Url, new Cookie("foas_uid", "admin"));
            Assert.Equal("admin", WebForm.Fields(web.Get("Login.aspx"))["txtLoginID"]);
            web.Post(new Dictionary<string, string> { { "txtLoginID", "admin" }, { "txtPwd", "wrong" } }, "btnLogin");
            Assert.Null(new WebForm(site.BaseUrl).Cookies.GetCookies(web.Url)["foas_uid"]);
        }

        [Fact]
        public void BehindTheCheckAPageShowsHeaderMenusAndFooter()
        {
            WebForm web = site.Enter();
            string html = web.Get("sitemap.aspx");
            Assert.EndsWith("/sitemap.aspx", web.Url.AbsolutePath);
            Assert.Contains("lnkTabMenuVisitor", html);
            Assert.Contains("Welcome", html);
            Assert.Contains(System.DateTime.Now.Year.ToString(), html);
            Assert.Contains("Users.aspx", html);
            Assert.Contains("__valrotia_footer.gif", html);
            Assert.Contains("Register.aspx", html);

            // a login of the same role that is no admin is not offered the licence
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin) Select 'menuuser', Pwd, 'Menu', 'User', RoleID, -1, 0 From UserLogins Where LoginID = 'admin'");
            // menuuser has admin's role but IsAdmin 0 and IsActive -1, so it is active; it gets
            // the role's Users.aspx link but not Register.aspx.
            html = site.Enter("menuuser").Get("sitemap.aspx");
            Assert.Contains("Users.aspx", html);
            Assert.DoesNotContain("Register.aspx", html);
        }

        [Fact]
        public void SignOutEndsTheSession()
        {
            WebForm web = site.Enter();
            // After signout.aspx the same cookies no longer give access, and sitemap.aspx sends
            // the browser back to the login page.
            web.Get("signout.aspx");
            web.Get("sitemap.aspx");
            Assert.EndsWith("/Login.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void AMissingPageEndsAtTheErrorPage()
        {
            Assert.Contains("Page Not Found!", site.Enter().Get("nonexistent.aspx"));
        }

        [Fact]
        public void AnErrorShowsOnlyToTheUserWhoMetIt()
        {
            // Two separate sessions; only the first one meets the error.
            WebForm web = site.Enter(), other = site.Enter();
            Dictionary<string, string> fields = WebForm.Fields(web.Get("registers/Visitors.aspx"));
            fields["txtLName"] = "Erring";
            fields["txtPerToMet"] = "Front Desk";
            // The empty date makes the save fail with a DateTime parse error, and that failure
            // sends the browser to exception.aspx.
            fields["dpkDateTimeIn$txtDate"] = "";
            fields["btnSave"] = "x";
            // The failed save's redirect is not followed at once, so the other user asks for the error page first.
            using (HttpClient raw = new HttpClient(new HttpClientHandler { CookieContainer = web.Cookies, AllowAutoRedirect = false }))
                Assert.EndsWith("/exception.aspx", raw.PostAsync(web.Url, new FormUrlEncodedContent(fields)).Result.Headers.Location.ToString());
            // The second session asks first and sees no message, so the error is kept for the
            // session that raised it.
            Assert.DoesNotContain("<b>Message:</b>", other.Get("exception.aspx"));
            Assert.Contains("<b>Message:</b> String was not recognized as a valid DateTime.", web.Get("exception.aspx"));
        }

        [Fact]
        public void TestListsTheServerVariables()
        {
            WebForm web = site.Enter();
            web.Get("Test.aspx");
            // A null field set posts the page's own fields back with btnGet.
            Assert.Contains("SERVER_NAME", web.Post(null, "btnGet"));
        }
    }
}
