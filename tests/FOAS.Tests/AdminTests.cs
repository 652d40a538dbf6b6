using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>The admin screens: users, roles, settings, logos, escalation status, webcam servers, profile.</summary>
    [Collection("Site")]
    public class AdminTests
    {
        private readonly Site site;

        public AdminTests(Site site) { this.site = site; }

        private static Dictionary<string, string> F(params string[] pairs)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>A role made in the database, with the given rights (E L V I U D X M as 1/0) on the named modules.</summary>
        private long Role(string name, params string[] moduleRights)
        {
            site.Exec("Insert into SubTypes(Code, Name, SortNo, IsActive, DefaultModuleID) values('UserRole', '" + name + "', 9, -1, 130)");
            long id = (long)site.Scalar("Select ID From SubTypes Where Code = 'UserRole' And Name = '" + name + "'");
            for (int i = 0; i < moduleRights.Length; i += 2)
            {
                string flags = string.Join(",", System.Linq.Enumerable.Select(moduleRights[i + 1], c => c == '1' ? "-1" : "0"));
                site.Exec("Insert into ACL Select " + id + ", ID, " + flags + " From SubTypes Where Code = 'ACLModule' And Name = '" + moduleRights[i] + "'");
            }
            return id;
        }

        /// <summary>Adds a user through the Users page, as an admin does.</summary>
        private string AddUser(WebForm admin, string login, string password, long role, string isAdmin = "0")
        {
            admin.Get("admin/Users.aspx?new=1");
            return admin.Post(F("txtLoginID", login, "txtName", "Test", "txtLName", login, "cboRole", role.ToString(), "cboAdmin", isAdmin,
                "cboStatus", "1", "cboDateFormat", "4", "txtPwd", password, "txtCpwd", password), "btnSave");
        }

        [Fact]
        public void AddedUserEntersAndSeesOnlyWhatTheRoleAllows()
        {
            WebForm admin = site.Enter();
            long role = Role("Clerks", "Setting", "11100000", "Mail Escalation Status", "10000000");
            AddUser(admin, "clerk1", "pass1", role);
            Assert.EndsWith("/admin/Users.aspx", admin.Url.AbsolutePath);
            Assert.Equal(role, site.Scalar("Select RoleID From UserLogins Where LoginID = 'clerk1' And IsAdmin = 0 And IsActive <> 0 And DTFormatID = 4"));

            WebForm clerk = site.Enter("clerk1", "pass1");
            string html = clerk.Get("admin/AdminRedirect.aspx");
            Assert.EndsWith("/admin/Settings.aspx", clerk.Url.AbsolutePath);
            Assert.Contains("MailEscalations.aspx", html);
            Assert.DoesNotContain("Users.aspx", html);
            html = clerk.Get("admin/Users.aspx");
            Assert.Contains("You do not have access to this Module!", html);
            Assert.DoesNotContain("name=\"txtLoginID\"", html);
        }

        [Fact]
        public void UsersAreFoundByEachFilter()
        {
            long role = Role("Searchers");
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
                Dictionary<string, string> fields = F("txtLoginID", "srch_", "txtName", "", "txtLName", "", "cboRole", "0", "cboStatus", "", "cboAdmin", "");
                fields[search[0]] = search[1];
                string html = admin.Post(fields, "btnSearch");
                Assert.True(search[2] == (html.Contains("ID=srch_a") ? "a" : "") + (html.Contains("ID=srch_b") ? "b" : ""), search[0] + "=" + search[1]);
            }
        }
    }
}
