/*
 * Drives the user-defined-field and report-column admin pages through a WebForm logged into the
 * shared Site, then reads what was saved straight from its SQLite database with Site.Scalar. The
 * first two tests wrap their work in Restoring, nested when two tables change, so the UdfDefs,
 * NonEmployeeRegister and ReportsConfig rows they alter are put back even when an assertion fails.
 * Grid cells are named for posting through Row. The last test adds a role and login of its own to
 * check that both pages refuse a user without module rights.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>admin/UDF.aspx (user-defined fields per register) and admin/ReportsConfig.aspx (the
    /// columns of a register's report).</summary>
    [Collection("Site")]
    public class ReportFieldsTests
    {
        private readonly Site site;

        /// <summary>
        /// xUnit hands every class in the "Site" collection the same Site instance and runs those
        /// classes one after another, so database changes here are seen by the other tests.
        /// </summary>
        public ReportFieldsTests(Site site) { this.site = site; }

        /// <summary>
        /// Row n (1 for the first data row) posts as grdMain$ctl0{n+1}$field, e.g. Row(1,
        /// "txtCaption") gives grdMain$ctl02$txtCaption; the fixed 0 keeps the name right only
        /// while n+1 is a single digit.
        /// </summary>
        private static string Row(int n, string field) { return "grdMain$ctl0" + (n + 1) + "$" + field; }

        /// <summary>Runs a test that changes the rows of a table the other tests share, and puts them back.</summary>
        private void Restoring(string table, string where, Action test)
        {
            // Dropping first clears a copy left by an aborted run; the snapshot holds only the
            // rows that match the filter.
            site.Exec("Drop Table If Exists Saved" + table + "; Create Table Saved" + table + " As Select * From " + table + " Where " + where);
            // The finally deletes every row matching the filter, including rows the test inserted,
            // then reinserts the snapshot; rows the test moved out of the filter are left as they
            // are.
            try { test(); }
            finally { site.Exec("Delete From " + table + " Where " + where + "; Insert Into " + table + " Select * From Saved" + table + "; Drop Table Saved" + table); }
        }

        [Fact]
        public void UserDefinedFieldsOfARegisterAreSavedAndAChangedListKeyClearsTheRegisterColumn()
        {
            // The inner Restoring puts NonEmployeeRegister back first, then the outer one restores
            // UdfDefs.
            Restoring("UdfDefs", "RegID In (103, 104)", () => Restoring("NonEmployeeRegister", "UDF2 = 'kept'", () =>
            {
                // This row's UDF1 value must be cleared once UDF1 becomes a list with a new key,
                // while its UDF2 stays.
                site.Exec("Insert into NonEmployeeRegister (TokenNo, UDF1, UDF2, CreatedBy) Values (NULL, '300', 'kept', 'admin')");
                WebForm web = site.Enter();
                web.Get("admin/UDF.aspx?ModuleName=103");
                Assert.Equal("103", WebForm.Fields(web.Html)["cboModuleList"]);
                // IsActivate "1" is stored as -1, and cboKey "Dept|" is stored as just Dept.
                web.Post(new Dictionary<string, string>
                {
                    { Row(1, "txtCaption"), "Badge Colour" }, { Row(1, "IsActivate"), "1" }, { Row(1, "TypeList"), "List" },
                    { Row(1, "txtSortno"), "2" }, { Row(1, "txtMaxLen"), "30" }, { Row(1, "cboKey"), "Dept|" },
                    { Row(2, "txtCaption"), "Vendor" }, { Row(2, "IsActivate"), "1" }, { Row(2, "TypeList"), "Date" },
                    { Row(2, "txtSortno"), "1" }, { Row(2, "txtMaxLen"), "" }, { "hdnType", "1|" },
                }, "btnUpdate");
                Assert.EndsWith("/admin/UDF.aspx", web.Url.AbsolutePath);
                // Concatenating with ifnull turns NULL columns into empty pieces, so
                // "Vendor|Date|-1|1||" means no size and no list key.
                const string udf = "Select Caption||'|'||Type||'|'||IsActive||'|'||ifnull(SortNo, '')||'|'||ifnull(MaxSize, '')||'|'||ifnull(DropDownKey, '') From UdfDefs Where RegID = 103 And Code = ";
                Assert.Equal("Badge Colour|List|-1|2|30|Dept", site.Scalar(udf + "'UDF1'"));
                Assert.Equal("Vendor|Date|-1|1||", site.Scalar(udf + "'UDF2'"));
                // 1L because SQLite's count comes back boxed as a long, which would not equal an
                // int.
                Assert.Equal(1L, site.Scalar("Select count(*) From NonEmployeeRegister Where UDF1 Is Null And UDF2 = 'kept'"));

                // The page shows what was saved, so saving it again keeps it.
                Dictionary<string, string> form = WebForm.Fields(web.Html);
                Assert.Equal("Dept|", form[Row(1, "cboKey")]);
                Assert.Equal("Date", form[Row(2, "TypeList")]);
                web.Post(null, "btnUpdate");
                Assert.Equal("Badge Colour|List|-1|2|30|Dept", site.Scalar(udf + "'UDF1'"));

                // Another register: the grid follows the list; an inactive field keeps its type.
                web.PostBack("cboModuleList", "", new Dictionary<string, string> { { "cboModuleList", "104" } });
                // Register 104's first field still has its default caption, so the grid was
                // rebuilt for the new register.
                Assert.Equal("UDF 1", WebForm.Fields(web.Html)[Row(1, "txtCaption")]);
                web.Post(new Dictionary<string, string> { { Row(1, "TypeList"), "Date" }, { Row(1, "txtCaption"), "Gate" } }, "btnUpdate");
                // The caption changed to Gate, but Type stays Text and IsActive stays 0; sort 1
                // and size 50 were not posted.
                Assert.Equal("Gate|Text|0|1|50|", site.Scalar(udf.Replace("103", "104") + "'UDF1'"));
            }));
        }

        [Fact]
        public void ReportColumnsOfARegisterAreChosenOrderedAndSized()
        {
            Restoring("UdfDefs", "RegID = 104", () => Restoring("ReportsConfig", "RegID = 104", () =>
            {
                site.Exec("Update UdfDefs Set IsActive = -1, Caption = 'Permit No' Where RegID = 104 And Code = 'UDF2'");
                WebForm web = site.Enter();
                web.Get("admin/ReportsConfig.aspx");
                // Merely opening the page has copied UDF2's new caption and active flag into
                // ReportsConfig.
                Assert.Equal("Permit No|-1", site.Scalar("Select DisplayName||'|'||IsActive From ReportsConfig Where RegID = 104 And UDF_FieldName = 'UDF2'"));
                web.PostBack("cboRepMod", "", new Dictionary<string, string> { { "cboRepMod", "104" } });
                // lstRepFields holds the columns in the report, lstFields the rest, including the
                // newly activated field.
                Assert.Equal(new[] { "Token No", "Name", "Department", "Section", "Category", "DateTime In", "DateTime Out" }, web.Options("lstRepFields").Values);
                Assert.Equal(new[] { "Register", "Remarks", "Permit No" }, web.Options("lstFields").Values);
                Assert.StartsWith("Token No|Name|Department|", WebForm.Fields(web.Html)["hdnFieldName"]);

                // What the page's script hands over on Save: the two lists as "caption^expression|" and the widths.
                web.Post(new Dictionary<string, string>
                {
                    { "txtRight", "Name^x|Token No^x|Permit No^UDF2|Register^st.Name|" }, { "txtTDWidth", "160|70|90|110|" },
                    { "txtLeft", "Department^x|Section^x|Category^x|DateTime In^x|DateTime Out^x|Remarks^x|" },
                }, "btnSave");
                Assert.EndsWith("/admin/ReportsConfig.aspx", web.Url.AbsolutePath);
                // SortNo is the position in txtRight and Width the matching txtTDWidth entry, e.g.
                // Permit No is third, so 3 and 90; Register is stored under the
                // <%SUB_REG_CAPTION%> placeholder.
                Assert.Equal("Name:1:160 Token No:2:70 Permit No:3:90 <%SUB_REG_CAPTION%>:4:110", site.Scalar(
                    "Select group_concat(DisplayName||':'||SortNo||':'||Width, ' ') From (Select * From ReportsConfig Where RegID = 104 And IncludedInReport <> 0 Order By SortNo)"));
                // Columns posted in txtLeft stay in ReportsConfig with IncludedInReport 0.
                Assert.Equal(1L, site.Scalar("Select count(*) From ReportsConfig Where RegID = 104 And DisplayName = 'Department' And IncludedInReport = 0"));

                // Opened again, the report's columns show in their saved order; another report brings its own widths only.
                web.PostBack("cboRepMod", "", new Dictionary<string, string> { { "cboRepMod", "104" } });
                // The placeholder shows back as Register.
                Assert.Equal(new[] { "Name", "Token No", "Permit No", "Register" }, web.Options("lstRepFields").Values);
                web.PostBack("cboRepMod", "", new Dictionary<string, string> { { "cboRepMod", "109" } });
                Assert.DoesNotContain("Permit No", WebForm.Fields(web.Html)["hdnFieldName"]);
            }));
        }

        [Fact]
        public void ALoginWithoutRightsOnTheModulesIsTurnedAway()
        {
            // A role with no ACL rows.
            site.Exec("Insert or Ignore into SubTypes (ID, Code, Name, SortNo, IsActive) Values (3092, 'UserRole', 'No Rights', 9, -1)");
            // The login copies admin's stored password, so Enter's default password works; Insert
            // or Ignore lets the test rerun on the same database.
            site.Exec("Insert or Ignore into UserLogins (LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'noright', Pwd, 'Desk', 'Clerk', 3092, -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            WebForm web = site.Enter("noright");
            foreach (string page in new[] { "UDF", "ReportsConfig" })
            {
                string html = web.Get("admin/" + page + ".aspx");
                Assert.Contains("You do not have access to this Module!", html);
                Assert.DoesNotContain("btnSave", html.Replace("rcSave", ""));
                Assert.DoesNotContain("btnUpdate", html);
            }
        }
    }
}
