/*
 * Tests for the admin screens that drive the site as a browser through WebForm sessions from the
 * shared Site fixture, while setting up and checking rows straight in the database through Exec
 * and Scalar. Roles and users are often inserted directly and then used through the pages; a page
 * post sends the form that the preceding Get or Post returned. Because every test in the "Site"
 * collection shares one database, each test uses its own role and login names. The settings test
 * puts back the values it changed in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>The admin screens: users, roles, settings, logos, escalation status, webcam servers, profile.</summary>
    [Collection("Site")]
    public class AdminTests
    {
        private readonly Site site;

        /// <summary>
        /// xUnit passes in the Site instance shared by the "Site" collection, so database rows made
        /// by one test stay visible to later ones.
        /// </summary>
        public AdminTests(Site site) { this.site = site; }

        /// <summary>A role made in the database, with the given rights (E L V I U D X M as 1/0) on the named modules.</summary>
        private long Role(string name, params string[] moduleRights)
        {
            // The name is pasted into the SQL as is, so it must hold no quote, and it must be
            // unique: the lookup below casts the first matching ID to long.
            site.Exec("Insert into SubTypes(Code, Name, SortNo, IsActive, DefaultModuleID) values('UserRole', '" + name + "', 9, -1, 130)");
            long id = (long)site.Scalar("Select ID From SubTypes Where Code = 'UserRole' And Name = '" + name + "'");
            // moduleRights comes in pairs of module name and flags, so an odd count throws at i +
            // 1; with no arguments the role has no ACL rows.
            for (int i = 0; i < moduleRights.Length; i += 2)
            {
                // Each character becomes an Access boolean, '1' giving -1 and anything else 0;
                // "11100000" gives "-1,-1,-1,0,0,0,0,0", which fills the eight rights columns in
                // order.
                string flags = string.Join(",", moduleRights[i + 1].Select(c => c == '1' ? "-1" : "0"));
                // One ACL row per module whose SubTypes name matches; a misspelled module name
                // inserts nothing and raises no error.
                site.Exec("Insert into ACL Select " + id + ", ID, " + flags + " From SubTypes Where Code = 'ACLModule' And Name = '" + moduleRights[i] + "'");
            }
            return id;
        }

        /// <summary>Adds a user through the Users page, as an admin does.</summary>
        private string AddUser(WebForm admin, string login, string password, long role)
        {
            // The new-user form is loaded first because Post submits the page that was last
            // fetched.
            admin.Get("admin/Users.aspx?new=1");
            // The user is active and not an admin, with date format 4; the returned HTML is the
            // page after saving, where any error message appears.
            return admin.Post(WebForm.FieldValues("txtLoginID", login, "txtName", "Test", "txtLName", login, "cboRole", role.ToString(), "cboAdmin", "0",
                "cboStatus", "1", "cboDateFormat", "4", "txtPwd", password, "txtCpwd", password), "btnSave");
        }

        [Fact]
        public void AddedUserEntersAndSeesOnlyWhatTheRoleAllows()
        {
            WebForm admin = site.Enter();
            long role = Role("Clerks", "Setting", "11100000", "Mail Escalation Status", "10000000");
            admin.Get("admin/AdminRedirect.aspx");
            Assert.EndsWith("/admin/Users.aspx", admin.Url.AbsolutePath);
            AddUser(admin, "clerk1", "pass1", role);
            Assert.EndsWith("/admin/Users.aspx", admin.Url.AbsolutePath);
            // Checks that the posted status, admin flag and date format reached the row as IsAdmin
            // 0, a nonzero IsActive and DTFormatID 4.
            Assert.Equal(role, site.Scalar("Select RoleID From UserLogins Where LoginID = 'clerk1' And IsAdmin = 0 And IsActive <> 0 And DTFormatID = 4"));

            WebForm clerk = site.Enter("clerk1", "pass1");
            string html = clerk.Get("admin/AdminRedirect.aspx");
            // The clerk has no rights on the User module, so the redirect lands on Settings, a
            // module the role may use, rather than on Users.
            Assert.EndsWith("/admin/Settings.aspx", clerk.Url.AbsolutePath);
            Assert.Contains("MailEscalations.aspx", html);
            // The Mail Escalation Status right makes its link show, while the missing User rights
            // leave out any link to Users.aspx.
            Assert.DoesNotContain("Users.aspx", html);
            html = clerk.Get("admin/Users.aspx");
            Assert.Contains("You do not have access to this Module!", html);
            Assert.DoesNotContain("name=\"txtLoginID\"", html);
        }

        [Fact]
        public void UserIsEditedWithANewPasswordThenDeleted()
        {
            WebForm admin = site.Enter();
            long role = Role("Editors", "User", "11111100");
            // Role 10 is the Administrator role, as the profile test shows, so edit1 can reach the
            // Users page later.
            AddUser(admin, "edit1", "first", 10);
            admin.Get("admin/Users.aspx?ID=edit1");
            Assert.Equal("Test", WebForm.Fields(admin.Html)["txtName"]);
            // Only the changed fields are posted, and the new password must match its
            // confirmation.
            admin.Post(WebForm.FieldValues("txtName", "Changed", "cboRole", role.ToString(), "cboDateFormat", "2", "txtPwd", "second", "txtCpwd", "second"), "btnSave");
            Assert.Equal(1L, site.Scalar("Select Count(*) From UserLogins Where LoginID = 'edit1' And Name = 'Changed' And RoleID = " + role + " And DTFormatID = 2"));
            WebForm user = site.Enter("edit1", "second");
            // Logging in with "second" proves that the password changed, and the page shows the
            // new name followed by the last name.
            Assert.Contains("Changed edit1", user.Get("admin/Users.aspx"));
            Assert.EndsWith("/admin/Users.aspx", user.Url.AbsolutePath);

            admin.Get("admin/Users.aspx");
            string html = admin.Post(WebForm.FieldValues("txtLoginID", "edit1"), "btnSearch");
            // The delete link's postback target is taken from the search results, where the page
            // HTML-encodes the quotes around it as &#39;.
            admin.PostBack(Regex.Match(html, "__doPostBack\\(&#39;([^&]*lnkDelete)&#39;").Groups[1].Value);
            Assert.Equal(0L, site.Scalar("Select Count(*) From UserLogins Where LoginID = 'edit1'"));
            // The built-in admin login still exists, so adding it again must be refused as a
            // duplicate.
            Assert.Contains("Login ID already exists!", AddUser(admin, "admin", "x", 10));
        }

        /// <summary>The name of a module's box in the role's rights grid.</summary>
        private static string Box(string html, string module, string right)
        {
            // Singleline lets ".*?" cross lines from the module's name cell to the first checkbox
            // whose name ends in "$chk" plus the right; when nothing matches, the result is an
            // empty name.
            return Regex.Match(html, "<td>" + module + "</td>.*?name=\"([^\"]*\\$chk" + right + ")\"", RegexOptions.Singleline).Groups[1].Value;
        }

        [Fact]
        public void RoleIsAddedWithItsRightsAndEditsApplyToItsUsersAtOnce()
        {
            WebForm admin = site.Enter();
            admin.Get("admin/UserRoles.aspx?New=1");
            // Posting the header Delete box with no value unchecks it, which clears Delete in
            // every row of the grid in the returned page.
            string html = admin.PostBack("grdMain$ctl01$chkHDelete", "", WebForm.FieldValues("grdMain$ctl01$chkHDelete", null));
            Assert.DoesNotMatch("chkDelete\"[^>]*checked", html);
            // A null value leaves the User module's Enabled box unchecked, so that one right stays
            // off.
            admin.Post(WebForm.FieldValues("txtRole", "Guards", "cboModules", "130", Box(html, "User", "Enabled"), null), "btnSave");
            Assert.EndsWith("/admin/UserRoles.aspx", admin.Url.AbsolutePath);
            long role = (long)site.Scalar("Select ID From SubTypes Where Code = 'UserRole' And Name = 'Guards' And DefaultModuleID = 130");
            // Every one of the 36 module rows is saved with View on and Delete off, and the next
            // line finds Enabled off only for User.
            Assert.Equal(36L, site.Scalar("Select Count(*) From ACL Where RoleID = " + role + " And [Delete] = 0 And [View] <> 0"));
            Assert.Equal(1L, site.Scalar("Select Count(*) From ACL Where RoleID = " + role + " And [Enabled] = 0"));
            AddUser(admin, "guard1", "pass1", role);
            WebForm guard = site.Enter("guard1", "pass1");
            Assert.Contains("You do not have access to this Module!", guard.Get("admin/Users.aspx"));

            // The role is reopened by name to change its rights, with guard still logged in.
            html = admin.Get("admin/UserRoles.aspx?Role=Guards");
            Assert.DoesNotMatch("name=\"" + Regex.Escape(Box(html, "User", "Enabled")) + "\"[^>]*checked", html);
            // Turning Enabled back on takes effect on guard's next request, without a new login.
            admin.Post(WebForm.FieldValues(Box(html, "User", "Enabled"), "on"), "btnSave");
            html = guard.Get("admin/Users.aspx");
            Assert.DoesNotContain("You do not have access to this Module!", html);
            Assert.Contains("ID=guard1", guard.Post(WebForm.FieldValues("txtLoginID", "guard1"), "btnSearch"));
            // Delete is still off for the role, so the found user shows no delete link.
            Assert.DoesNotContain("lnkDelete", guard.Html);
        }

        [Fact]
        public void RoleListStartsWithTheSelectText()
        {
            WebForm admin = site.Enter();
            admin.Get("admin/UserRoles.aspx?New=1");
            admin.Post(WebForm.FieldValues("txtRole", "Aides", "cboModules", "130"), "btnSave");
            admin.Get("admin/Users.aspx?new=1");
            Dictionary<string, string> roles = admin.Options("cboRole");
            Assert.Contains("Aides", roles.Values);
            // The placeholder entry comes first, with key "0", ahead of the role names.
            Assert.Equal(new KeyValuePair<string, string>("0", "<-Select->"), roles.First());
        }

        [Fact]
        public void RolesAreSearchedAndOneInUseIsNotDeleted()
        {
            WebForm admin = site.Enter();
            long role = Role("Porters");
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) values('porter1', 'x', 'P', 'Porter', " + role + ", -1, 0, 1)");
            admin.Get("admin/UserRoles.aspx?Search=1");
            // The search matches part of a name, so "orter" finds Porters and leaves out
            // Administrator.
            string html = admin.Post(WebForm.FieldValues("txtRole", "orter"), "btnSearch");
            Assert.Contains("Role=Porters", html);
            Assert.DoesNotContain("Role=Administrator", html);
            string delete = Regex.Match(html, "__doPostBack\\(&#39;([^&]*lnkDelete)&#39;").Groups[1].Value;
            // porter1 still holds the role, so deleting it is refused.
            Assert.Contains("Role cannot be deleted! User(s) exists with this Role!", admin.PostBack(delete));
            site.Exec("Delete From UserLogins Where LoginID = 'porter1'");
            // The search is repeated so that the grid shows the row again under the same postback
            // name that was captured before.
            admin.Get("admin/UserRoles.aspx?Search=1");
            admin.Post(WebForm.FieldValues("txtRole", "Porters"), "btnSearch");
            admin.PostBack(delete);
            // Both counts are added, so a result of 0 shows that the role and all of its ACL rows
            // are gone.
            Assert.Equal(0L, site.Scalar("Select (Select Count(*) From SubTypes Where ID = " + role + ") + (Select Count(*) From ACL Where RoleID = " + role + ")"));
        }

        /// <summary>Sets a setting through the Settings page: a text or number, or the text of a list item.</summary>
        private string Setting(WebForm admin, string name, string value)
        {
            // The setting's ID is looked up by name to open its edit page; a name with no row
            // gives no usable ID.
            admin.Get("admin/Settings.aspx?id=" + site.Scalar("Select ID From Config Where Name = '" + name + "'"));
            // A setting shown as a list (field cboLiskKey) is set by the key of the option whose
            // text equals value; First throws when no option has that text.
            if (!admin.Html.Contains("name=\"cboLiskKey\"")) return admin.Post(WebForm.FieldValues("txtValue", value), "btnSave");
            return admin.Post(WebForm.FieldValues("cboLiskKey", admin.Options("cboLiskKey").First(o => o.Value == value).Key), "btnSave");
        }

        [Fact]
        public void SettingsAreFoundAndChangedValuesApplyAtOnce()
        {
            WebForm admin = site.Enter();
            admin.Get("admin/Settings.aspx");
            // The name search matches settings in more than one category, here reg_materials and
            // reg_calls, until cboCategory narrows it down.
            string html = admin.Post(WebForm.FieldValues("txtName", "mail_cc"), "btnSearch");
            Assert.Contains("<td>reg_materials</td>", html);
            Assert.Contains("<td>reg_calls</td>", html);
            html = admin.Post(WebForm.FieldValues("txtName", "mail_cc", "cboCategory", "reg_calls"), "btnSearch");
            Assert.DoesNotContain("<td>reg_materials</td>", html);
            Assert.Contains("<td>reg_calls</td>", html);
            Assert.Contains("Config value cannot be empty!", Setting(admin, "Grid_Pager_Next_Page_text", ""));
            // The settings are shared by every later test, so the finally block restores them even
            // when an assertion fails.
            try
            {
                Setting(admin, "Grid_Pager_Next_Page_text", "Onward");
                Setting(admin, "grid_page_size", "1");
                Setting(admin, "enable_daily_escalations_in", "False");
                Assert.EndsWith("/admin/Settings.aspx", admin.Url.AbsolutePath);
                html = admin.Post(WebForm.FieldValues("txtName", "mail_cc"), "btnSearch");
                Assert.Contains("Onward", html);
                // With grid_page_size at 1, the results list exactly one setting link.
                Assert.Single(Regex.Matches(html, "Settings.aspx\\?id="));
                html = admin.Get("admin/MailEscalations.aspx");
                // Turning off daily inbound escalations shows No for inbound only, while outbound
                // stays Yes.
                Assert.Contains("<td id=\"tdDEInStatus\">No</td>", html);
                Assert.Contains("<td id=\"tdDEOutStatus\">Yes</td>", html);
                // The page shows the name of each of the six escalation SubTypes in a cell whose
                // class ends in "LS".
                foreach (string code in new[] { "MEM_In_Dy", "MEM_In_Wy", "MEM_In_My", "MEM_Out_Dy", "MEM_Out_Wy", "MEM_Out_My" })
                    Assert.Contains("LS\">" + site.Scalar("Select Name From SubTypes Where Code = '" + code + "'") + "</td>", html);
            }
            finally
            {
                Setting(admin, "Grid_Pager_Next_Page_text", "Next >");
                Setting(admin, "grid_page_size", "10");
                Setting(admin, "enable_daily_escalations_in", "True");
            }
        }

        private static byte[] Png(int width, int height)
        {
            // A blank bitmap of the given size encoded as PNG, enough for the upload to be taken
            // as an image.
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(width, height))
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void LogosAreUploadedShownAndCleared()
        {
            WebForm admin = site.Enter();
            admin.Get("admin/Logos.aspx");
            // Two bytes named .txt are rejected before any logo is stored.
            Assert.Contains("Company Logo: Please select a valid image file", admin.Upload("fluCompanyLogo", "notes.txt", new byte[] { 65, 66 }, null, "btnUpload"));
            admin.Upload("fluCompanyLogo", "logo.png", Png(300, 40), null, "btnUpload");
            string logo = (string)site.Scalar("Select [Value] From Config Where Name = 'CompanyLogo'");
            Assert.EndsWith(".png", logo);
            string html = admin.Get("admin/Logos.aspx");
            // A 300 by 40 logo is shown with width 200 and height 40, from the stored file name
            // under include/images.
            Assert.Contains("<img src='../include/images/" + logo + "' width='200' height='40'>", html);
            Assert.Matches("imgCompanyLogo\" src=\"[^\"]*" + logo, html);
            // A PNG sent under a .gif name is still accepted.
            admin.Upload("fluBadgeLogo", "badge.gif", Png(20, 30), null, "btnUpload");
            string badge = (string)site.Scalar("Select [Value] From Config Where Name = 'BadgeLogo'");
            Assert.Matches("imgBadgeLogo\" src=\"[^\"]*" + badge, admin.Get("admin/Logos.aspx"));
            admin.Post(null, "btnClearCompLogo");
            admin.Post(null, "btnClearBadgeLogo");
            // Clearing leaves both Config rows in place with an empty value, so the count of rows
            // with a nonempty value falls to 0.
            Assert.Equal(0L, site.Scalar("Select Count(*) From Config Where Name In ('CompanyLogo', 'BadgeLogo') And [Value] <> ''"));
            Assert.DoesNotContain("include/images/" + logo, admin.Get("admin/Logos.aspx"));
        }

        [Fact]
        public void WebcamServersAreAddedChangedAndRemoved()
        {
            WebForm admin = site.Enter();
            admin.Get("admin/WebcamServers.aspx");
            // The page's script keeps the list and sends it whole, as 'ip^url|...|'.
            string html = admin.Post(WebForm.FieldValues("hdnInsVal", "127.0.0.9^" + site.WebcamUrl + "|10.1.1.1^http://127.0.0.1:1/none.jpg|"), "btnSave");
            // The page lists the servers back as ip^url^n^, numbered from 1 in the order they were
            // sent.
            Assert.Contains("127.0.0.9^" + site.WebcamUrl + "^1^", html);
            Assert.Contains("10.1.1.1^http://127.0.0.1:1/none.jpg^2^", html);
            using (System.Net.WebClient client = new System.Net.WebClient())
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, client.DownloadData(site.WebcamUrl).Take(2));
            // Sending a one-entry list replaces the whole set; each server is stored as one RWCS
            // SubTypes row named ip^url.
            admin.Post(WebForm.FieldValues("hdnInsVal", "127.0.0.9^http://127.0.0.1:2/frame.jpg|"), "btnSave");
            Assert.Equal("127.0.0.9^http://127.0.0.1:2/frame.jpg", site.Scalar("Select Group_Concat(Name) From SubTypes Where Code = 'RWCS'"));
            admin.Post(WebForm.FieldValues("hdnInsVal", ""), "btnSave");
            Assert.Equal(0L, site.Scalar("Select Count(*) From SubTypes Where Code = 'RWCS'"));
        }

        [Fact]
        public void ProfileChangesOwnNameDateFormatAndPassword()
        {
            // self1 is given admin's password hash and role 10, so it logs in with "admin" and its
            // profile shows Administrator.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'self1', Pwd, 'Old', 'Name', 10, -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            WebForm user = site.Enter("self1", "admin");
            Assert.Contains("showUserProfile()", user.Get("sitemap.aspx"));
            Assert.Equal("Administrator", WebForm.Fields(user.Get("userProfile.aspx"))["txtRole"]);
            Assert.Contains("Profile successfully updated!", user.Post(WebForm.FieldValues("txtName", "New", "txtLName", "Person", "cboDateFormat", "3"), "btnOK"));
            Assert.Equal(1L, site.Scalar("Select Count(*) From UserLogins Where LoginID = 'self1' And Name = 'New' And LastName = 'Person' And DTFormatID = 3"));
            Assert.Contains("New Person", user.Get("sitemap.aspx"));
            user.Get("userProfile.aspx");
            // Each wrong step is refused, first a wrong current password and then a new password
            // that does not match its confirmation; only the third post changes it.
            Assert.Contains("Password in invalid!", user.Post(WebForm.FieldValues("txtPassword", "wrong", "txtNewPassword", "fresh1", "txtNewPassword2", "fresh1"), "btnOK"));
            Assert.Contains("Please retype your new password correctly!", user.Post(WebForm.FieldValues("txtPassword", "admin", "txtNewPassword", "fresh1", "txtNewPassword2", "fresh2"), "btnOK"));
            Assert.Contains("Password successfully changed!", user.Post(WebForm.FieldValues("txtPassword", "admin", "txtNewPassword", "fresh1", "txtNewPassword2", "fresh1"), "btnOK"));
            // The stored password no longer equals admin's, which shows that the change reached
            // the database.
            Assert.Equal(1L, site.Scalar("Select Count(*) From UserLogins Where LoginID = 'self1' And Pwd <> (Select Pwd From UserLogins Where LoginID = 'admin')"));
        }

        [Fact]
        public void EachPageRefusesAndHidesWhatTheRoleMayNotDo()
        {
            WebForm admin = site.Enter();
            // Each module gets only the first right, and Logo the third as well; Mail Escalation
            // Status gets no row at all.
            long role = Role("Viewers", "User", "10000000", "User Role", "10000000", "Setting", "10000000", "Logo", "10100000", "Webcam Server", "10000000");
            AddUser(admin, "viewer1", "pass1", role);
            WebForm viewer = site.Enter("viewer1", "pass1");
            Assert.Contains("You do not have access to this Module!", viewer.Get("admin/MailEscalations.aspx"));
            Assert.DoesNotContain("tdMEStatus", viewer.Html);
            foreach (string page in new[] { "Users.aspx", "UserRoles.aspx", "Settings.aspx" })
            {
                // With only the first right on these modules, each list page refuses to search and
                // leaves out its search button.
                Assert.Contains("Search: You are not authorized to perform this operation in this Module!", viewer.Get("admin/" + page));
                Assert.DoesNotContain("name=\"btnSearch\"", viewer.Html);
            }
            Assert.Contains("Add Data: You are not authorized", viewer.Get("admin/Users.aspx?new=1"));
            Assert.DoesNotContain("name=\"btnSave\"", viewer.Html);
            // The Logo module's extra right still does not allow adding, so the upload button is
            // left out.
            Assert.Contains("Add Data: You are not authorized", viewer.Get("admin/Logos.aspx"));
            Assert.DoesNotContain("name=\"btnUpload\"", viewer.Html);
            // The Webcam Servers page passes the role's rights to its script in hdnACL, and this
            // role gets "111".
            Assert.Contains("name=\"hdnACL\" id=\"hdnACL\" type=\"hidden\" value=\"111\"", viewer.Get("admin/WebcamServers.aspx"));
        }

        [Fact]
        public void UsersAreFoundByEachFilter()
        {
            long role = Role("Searchers");
            // srch_a is active, not an admin and in the new role; srch_b is inactive, an admin and
            // in role 10, so each filter tells them apart.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) values('srch_a', 'x', 'Alpha', 'Seeker', " + role + ", -1, 0, 1)");
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) values('srch_b', 'x', 'Beta', 'Finder', 10, 0, -1, 1)");
            WebForm admin = site.Enter();
            admin.Get("admin/Users.aspx?search=1");
            string[][] searches =
            {
                new[] { "txtLoginID", "srch_", "ab" }, new[] { "txtName", "Alph", "a" }, new[] { "txtLName", "Finder", "b" },
                new[] { "cboRole", role.ToString(), "a" }, new[] { "cboStatus", "1", "a" }, new[] { "cboStatus", "0", "b" }, new[] { "cboAdmin", "1", "b" },
            };
            foreach (string[] search in searches)
            {
                // Each search starts from the same fields, with the login prefix limiting the
                // results to these two users and the other filters left blank, "0" or empty, so
                // only the one changed field decides which user is found.
                Dictionary<string, string> fields = WebForm.FieldValues("txtLoginID", "srch_", "txtName", "", "txtLName", "", "cboRole", "0", "cboStatus", "", "cboAdmin", "");
                fields[search[0]] = search[1];
                string html = admin.Post(fields, "btnSearch");
                // The found IDs are joined into "a", "b" or "ab"; with cboStatus "0" only srch_b
                // should appear, giving "b", and a failure message names the filter that went
                // wrong.
                Assert.True(search[2] == (html.Contains("ID=srch_a") ? "a" : "") + (html.Contains("ID=srch_b") ? "b" : ""), search[0] + "=" + search[1]);
            }
        }
    }
}
