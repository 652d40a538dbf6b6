/*
 * Checks the site's report pages end to end against one shared running site and its database. The
 * constructor seeds a set of sub-registers, companies, contacts and people once per run. Each test
 * then inserts register rows under those sub-registers and fetches ReportPreview.aspx with the
 * query string a filter page's script would build. Preview flattens the returned HTML to plain
 * text so the assertions can match a report row as one string of words. Tests that change shared
 * settings, such as user-defined fields or ACL roles, write them to the database that every later
 * test reads.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>
    /// The xUnit collection shares one Site fixture, through SiteCollection, with every class in
    /// "Site" and runs those classes one after another, so all tests here use one web root and one
    /// database.
    /// </summary>
    [Collection("Site")]
    public class ReportTests
    {
        private readonly Site site;
        /// <summary>
        /// xUnit builds a new ReportTests for each test, so this flag is static; without it every
        /// test would insert the seed rows again under the same IDs.
        /// </summary>
        private static bool seeded;

        // The values the filter pages' script sends for an untouched list and untouched date pickers.
        private const string Sel = "%3C-Select-%3E";
        /// <summary>
        /// Starts with "&amp;" so it can be appended straight after another filter string; the
        /// empty values mean no date range.
        /// </summary>
        private const string Dates = "&InDateFrom=&InDateTo=&OutDateFrom=&OutDateTo=";
        /// <summary>
        /// Has no leading "&amp;" because Preview supplies the one before the filters; Dates has to
        /// be appended by the caller.
        /// </summary>
        private const string VisitorFilters = "CardNo=&Name=&Company=&Vehicle=&ToMeet=&VisitorCnt=&Purpose=" + Sel + "&VType=" + Sel + "&Dept=" + Sel;
        private const string KeyFilters = "KeyNo=&Name=&Dept=" + Sel + "&Sect=" + Sel + "&KeyCnt=" + Dates;
        /// <summary>
        /// Starts with "&amp;" because it follows ReturnType and RtnDetails. GpNo=RPTG is a value
        /// that both pass numbers in the material test, RPTG1 and RPTG2, contain.
        /// </summary>
        private const string MaterialFilters = "&GpNo=RPTG&DcNo=&Dept=" + Sel + "&TakenBy=&AuthorizedBy=&DCDateFrom=&DCDateTo=" + Dates;

        public ReportTests(Site site)
        {
            this.site = site;
            if (seeded) return;
            seeded = true;
            // A sub-register of each register of its own ('Report Desk', 9130 + register), so that
            // the counts here see only these rows.
            site.Exec("Insert into SubTypes (ID, Code, Name, SortNo, ParentID) Values (9130, 'SubReg', 'Report Desk', 9, 20), (9131, 'SubReg', 'Report Desk', 9, 21), (9132, 'SubReg', 'Report Desk', 9, 22), (9133, 'SubReg', 'Report Desk', 9, 23), (9134, 'SubReg', 'Report Annex', 9, 28), (9135, 'SubReg', 'Report Desk', 9, 25), (9136, 'SubReg', 'Report Desk', 9, 26), (9137, 'SubReg', 'Report Desk', 9, 27), (9138, 'SubReg', 'Report Desk', 9, 28), (9139, 'SubReg', 'Report Hall', 9, 20)");
            site.Exec("Insert into Company (ID, CompanyName, IsActive) Values (9101, 'Rpt Acme', -1), (9102, 'Rpt Globex', -1)");
            site.Exec("Insert into Contacts (ID, FirstName, LastName, CompanyID, IsActive) Values (9101, 'Alice', 'Adams', 9101, -1), (9102, 'Bob', 'Brown', 9102, -1)");
            // RPT1 and RPT2 are the codes the material passes name as taker and authoriser. IDs
            // 9101 and 9102 are the EmpIDs that the employee, key, vehicle and call rows point at.
            site.Exec("Insert into Employees (ID, Code, Name, LastName, DeptID, SectID, Category, IsActive) Values (9101, 'RPT1', 'Eve', 'Evans', 301, 322, 410, -1), (9102, 'RPT2', 'Dan', 'Dent', 300, 320, 411, -1)");
            // TokenNo RPTCW is the value the contract worker register row and its report go by.
            site.Exec("Insert into ContractWorkers (ID, TokenNo, Name, LastName, DeptID, SectID, Category, IsActive) Values (9101, 'RPTCW', 'Carl', 'Cole', 302, 324, 430, -1)");
            site.Exec("Insert into NonEmployees (ID, TokenNo, Name, LastName, DeptID, SectID, Category, IsActive) Values (9101, 'RPTNE', 'Nina', 'Ng', 303, 326, 420, -1)");
        }

        /// <summary>
        /// Replaces every tag with a space, then decodes entities. Decoding after stripping keeps
        /// an encoded "&amp;lt;Initech&amp;gt;" as the literal text "&lt;Initech&gt;" instead of
        /// removing it as a tag. Non-breaking spaces become plain ones, so a cell holding
        /// "&amp;nbsp;" adds nothing but whitespace. All whitespace runs then collapse to one
        /// space, so "&lt;td&gt;RG1&lt;/td&gt;\n&lt;td&gt;Report&lt;/td&gt;" reads " RG1 Report ".
        /// </summary>
        private static string Text(string html)
        {
            string text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")).Replace('\u00A0', ' ');
            return Regex.Replace(text, "\\s+", " ");
        }

        /// <summary>ReportPreview at the address a filter page's script builds, as text.</summary>
        private string Preview(WebForm web, string type, string page, int subReg, string filters)
        {
            // Only the report type is escaped, because types such as "Visit Count" hold spaces.
            // The filters are passed as they stand, since they already carry the encoded select
            // value.
            return Text(web.Get("reports/ReportPreview.aspx?ReportType=" + Uri.EscapeDataString(type) + "&PageName=" + page + "&SubRegID=" + subReg + "&" + filters));
        }

        /// <summary>
        /// Creates a role and a login for it, and grants the role each ACL module named in modules.
        /// modules is a comma-separated list of quoted names placed straight into an SQL In clause;
        /// null grants nothing.
        /// </summary>
        private void Login(string id, int role, string modules)
        {
            site.Exec("Insert into SubTypes (ID, Code, Name, SortNo) Values (" + role + ", 'UserRole', '" + id + "', 9)");
            // Copies admin's stored Pwd, so the new login enters with the password "admin" as
            // well.
            site.Exec("Insert into UserLogins (LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select '" + id + "', Pwd, 'Report', 'User', " + role + ", -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            if (modules != null) site.Exec("Insert into ACL Select " + role + ", ID, -1, -1, -1, 0, 0, 0, 0, 0 From SubTypes Where Code = 'ACLModule' And Name In (" + modules + ")");
        }

        [Fact]
        public void ReportTabOpensTheFirstAllowedReportAndTheMenuListsTheOthers()
        {
            WebForm web = site.Enter();
            string html = web.Get("reports/ReportsRedirect.aspx");
            // Admin lands on the first report page, the visitor report.
            Assert.EndsWith("/reports/Visitors.aspx", web.Url.AbsolutePath);
            Assert.Contains("<a href='../reports/Employees.aspx'>", html);
            Assert.Contains("<a href='../reports/Miscellaneous.aspx'>", html);
            // The menu on a report page leaves out the page being shown.
            Assert.DoesNotContain("<a href='../reports/Visitors.aspx'>", html);

            // A role with the employee report only, without the export right.
            Login("rptemp", 9140, "'Employee Report', 'Visitor Register'");
            // The running site caches the ACL, so the new role's grants need a reload before the
            // login sees them.
            site.Reload();
            web = site.Enter("rptemp", "admin");
            html = web.Get("reports/ReportsRedirect.aspx");
            Assert.EndsWith("/reports/Employees.aspx", web.Url.AbsolutePath);
            Assert.DoesNotContain("reports/Visitors.aspx'", html);
            // Without the export right, the Excel button is not rendered and a refusal message
            // takes its place.
            Assert.DoesNotContain("btnExpotoXL", html);
            Assert.Contains("Export Data: You are not authorized to perform this operation in this Module!", html);
            // Opening the visitor page by its address is refused as well, and its filter controls
            // are not rendered.
            html = web.Get("reports/Visitors.aspx");
            Assert.Contains("You do not have access to this Module!", html);
            Assert.DoesNotContain("cboReportType", html);

            // No report at all: the visitor report's access error.
            Login("rptnone", 9141, null);
            web = site.Enter("rptnone", "admin");
            html = web.Get("reports/ReportsRedirect.aspx");
            Assert.EndsWith("/reports/Visitors.aspx", web.Url.AbsolutePath);
            Assert.Contains("You do not have access to this Module!", html);
        }

        [Fact]
        public void FilterPagesOfferTheirReportTypesAndSectionsFollowTheDepartment()
        {
            WebForm web = site.Enter();
            // Each key is the page file and the PageName its preview button passes, split at "|".
            // The values are the report types in the order the list must show them.
            var pages = new Dictionary<string, string[]>
            {
                { "Visitors|Visitor", new[] { "General", "Visitors Count Day wise", "Visit Count", "Visitors Overstayed", "Visitors Overstaying", "Appointments List", "Appointments Missed" } },
                { "Employees|Employee", new[] { "General" } },
                { "NonEmployees|NonEmployee", new[] { "General" } },
                { "ContractWorkers|Contractor", new[] { "General" } },
                { "Materials|Material", new[] { "General", "Materials Not Returned" } },
                { "keys|Key", new[] { "General", "Keys Not Returned" } },
                { "calls|Call", new[] { "General" } },
                { "Miscellaneous|Miscellaneous", new[] { "General", "Miscellaneous Count" } },
            };
            foreach (var page in pages)
            {
                string[] parts = page.Key.Split('|');
                string html = web.Get("reports/" + parts[0] + ".aspx");
                Assert.Equal(page.Value, new List<string>(web.Options("cboReportType").Values).ToArray());
                Assert.NotEmpty(web.Options("cboSubReg"));
                // In the raw HTML the quotes around the page name are encoded as &#39;.
                Assert.Contains("return showReport(&#39;" + parts[1] + "&#39;, true);", html);
            }
            web.Get("reports/Employees.aspx");
            // Posting back a department choice refills the section list with that department's
            // sections, after the select entry.
            web.PostBack("cboDept", "", new Dictionary<string, string> { { "cboDept", "301" } });
            Assert.Equal(new[] { "<-Select->", "Main Gate", "Control Room" }, new List<string>(web.Options("cboSect").Values).ToArray());
        }

        [Fact]
        public void VisitorGeneralReportListsFiltersAndSaysWhenEmpty()
        {
            // Angle brackets in a company name check that the report encodes them; Text decodes
            // them back for the match.
            site.Exec("Insert into Company (ID, CompanyName, IsActive) Values (9103, 'Rpt <Initech>', -1)");
            // All rows sit under sub-register 9130 only, so no other test's rows enter these
            // reports. RG2 and RG3 have no expected or actual out time, and RG3 uses the bracketed
            // company.
            site.Exec("Insert into VisitorRegister (CardNo, SRegID, ContactID, CompanyID, ToMeetPersonID, Purpose, DeptID, DateTimeIn, DateTimeOutExpected, DateTimeOut, IsAppointment) Values "
                + "('RG1', 9130, 9101, 9101, 9101, 460, 301, '2024-02-02 09:00:00', '2024-02-02 10:00:00', '2024-02-02 12:00:00', 0), "
                + "('RG2', 9130, 9102, 9102, 9102, 461, 300, '2024-03-01 15:05:00', NULL, NULL, 0), "
                + "('RG3', 9130, 9101, 9103, 9101, 460, 301, '2024-03-02 09:00:00', NULL, NULL, 0)");
            WebForm web = site.Enter();
            string text = Preview(web, "General", "Visitor", 9130, VisitorFilters + Dates);
            Assert.Contains("Report Desk General Report Page 1 of 1", text);
            // Stored year-month-day times are shown day-first with 12-hour clock times.
            Assert.Contains("RG1 Report Desk Alice Adams Rpt Acme Eve Evans Security Business 02/02/2024 09:00 AM 02/02/2024 10:00 AM 02/02/2024 12:00 PM", text);
            // With no expected or actual out time, RG2's row ends after its in time.
            Assert.Contains("RG2 Report Desk Bob Brown Rpt Globex Dan Dent Administration Interview 01/03/2024 3:05 PM", text);
            Assert.Contains("RG3 Report Desk Alice Adams Rpt <Initech> Eve Evans", text);
            // The name filter "bob" matches "Bob Brown" regardless of case, and the in-date lower
            // bound falls after RG1's in time, so RG1 is dropped.
            text = Preview(web, "General", "Visitor", 9130, VisitorFilters.Replace("Name=", "Name=bob") + "&InDateFrom=01/03/2024 12:00 am&InDateTo=&OutDateFrom=&OutDateTo=");
            Assert.Contains("RG2", text);
            Assert.DoesNotContain("RG1", text);
            // The seeded rows are in the departments shown as Security and Administration, so
            // filtering by Production yields the empty-report message.
            Assert.Contains("No records found matching the input criteria", Preview(web, "General", "Visitor", 9130, VisitorFilters.Replace("Dept=" + Sel, "Dept=Production") + Dates));
        }

        [Fact]
        public void VisitorCountsOverstaysAndAppointments()
        {
            // RC1 left after its expected time and RC2 before it. RC3 has not left and its
            // expected out time is long past. The two appointment rows have no in time: one is
            // expected far in the future and one in the past.
            site.Exec("Insert into VisitorRegister (CardNo, SRegID, ContactID, CompanyID, ToMeetPersonID, Purpose, DeptID, DateTimeIn, DateTimeOutExpected, DateTimeOut, DateTimeInExpected, IsAppointment) Values "
                + "('RC1', 9139, 9101, 9101, 9101, 460, 301, '2024-02-02 09:00:00', '2024-02-02 10:00:00', '2024-02-02 12:00:00', NULL, 0), "
                + "('RC2', 9139, 9102, 9102, 9102, 461, 300, '2024-03-01 09:00:00', '2024-03-01 17:00:00', '2024-03-01 11:00:00', NULL, 0), "
                + "('RC3', 9139, 9101, 9101, 9101, 460, 301, '2024-03-01 13:00:00', '2020-03-01 14:00:00', NULL, NULL, 0), "
                + "(NULL, 9139, 9102, 9102, 9101, 460, 301, NULL, NULL, NULL, '2099-01-01 10:00:00', -1), "
                + "(NULL, 9139, 9101, 9101, 9102, 461, 300, NULL, NULL, NULL, '2020-01-01 10:00:00', -1)");
            WebForm web = site.Enter();
            string filters = VisitorFilters + Dates;
            // Appointment rows have no in time and are not counted. RC1 falls on one day and RC2
            // and RC3 on another, giving 1 + 2 = 3.
            Assert.Contains("Date Visitors Count 02/02/2024 1 01/03/2024 2 Total 3", Preview(web, "Visitors Count Day wise", "Visitor", 9139, filters));
            // Counted per visitor: Alice has RC1 and RC3, giving 2, and Bob has RC2, giving 1.
            Assert.Contains("Alice Adams Rpt Acme Security 2 Bob Brown Rpt Globex Administration 1 Total 3", Preview(web, "Visit Count", "Visitor", 9139, filters));
            string text = Preview(web, "Visitors Overstayed", "Visitor", 9139, filters);
            Assert.Contains("Alice Adams Rpt Acme Eve Evans Security Business 02/02/2024 10:00 AM 02/02/2024 12:00 PM", text);
            // RC2 left before its expected time, so it is not an overstay.
            Assert.DoesNotContain("Bob Brown", text);
            // RC3 is still in and past its expected out time.
            Assert.Contains("Alice Adams Rpt Acme Eve Evans Security Business 01/03/2020 2:00 PM Front", Preview(web, "Visitors Overstaying", "Visitor", 9139, filters));
            // Only the future appointment is listed.
            Assert.Contains("Bob Brown Rpt Globex Eve Evans Security Business 01/01/2099 10:00 AM Front", Preview(web, "Appointments List", "Visitor", 9139, filters));
            // The past appointment with no in time is listed as missed.
            Assert.Contains("Alice Adams Rpt Acme Dan Dent Administration Interview 01/01/2020 10:00 AM Front", Preview(web, "Appointments Missed", "Visitor", 9139, filters));
        }

        [Fact]
        public void GeneralReportShowsTheUserDefinedFieldsAndFiltersOnThem()
        {
            // The employee register's UDF1 as a text field in its report.
            site.Exec("Update UdfDefs Set IsActive = -1, Caption = 'Badge' Where RegID = 102 And Code = 'UDF1'");
            site.Exec("Update ReportsConfig Set IncludedInReport = -1 Where RegID = 102 And UDF_FieldName = 'UDF1'");
            // The finally block puts UDF1 back to inactive and out of the report, because the
            // database is shared with every later test.
            try
            {
                site.Exec("Insert into EmployeeRegister (SRegID, EmpID, DateTimeIn, DateTimeOut, UDF1) Values (9131, 9101, '2024-03-01 09:00:00', '2024-03-01 18:00:00', 'Gold'), (9131, 9102, '2024-03-02 09:00:00', NULL, 'Silver')");
                WebForm web = site.Enter();
                string html = web.Get("reports/Employees.aspx");
                Assert.Contains("Badge", html);
                Assert.Contains("id=\"UDF1\"", html);
                // Ends with "&UDF1=" so a value can be appended directly, as with "gol" below.
                string filters = "EmpNo=&Name=&Dept=" + Sel + "&Sect=" + Sel + "&Category=" + Sel + Dates + "&UDF1=";
                string text = Preview(web, "General", "Employee", 9131, filters);
                Assert.Contains("Register Emp Code Name Department Section DateTime In DateTime Out Badge", text);
                Assert.Contains("Report Desk RPT1 Eve Evans Security Main Gate 01/03/2024 09:00 AM 01/03/2024 6:00 PM Gold", text);
                Assert.Contains("RPT2 Dan Dent", text);
                // "gol" matches Gold but not Silver, so only RPT1's row is left.
                text = Preview(web, "General", "Employee", 9131, filters + "gol");
                Assert.Contains("RPT1", text);
                Assert.DoesNotContain("RPT2", text);
                // Eve's category is not Trainee, so filtering by it drops her row.
                Assert.DoesNotContain("RPT1", Preview(web, "General", "Employee", 9131, filters.Replace("Category=" + Sel, "Category=Trainee")));
            }
            finally
            {
                site.Exec("Update UdfDefs Set IsActive = 0, Caption = 'UDF 1' Where RegID = 102 And Code = 'UDF1'");
                site.Exec("Update ReportsConfig Set IncludedInReport = 0, DisplayName = 'UDF 1' Where RegID = 102 And UDF_FieldName = 'UDF1'");
            }
        }

        [Fact]
        public void NonEmployeeContractorCallAndMiscellaneousReports()
        {
            site.Exec("Insert into NonEmployeeRegister (SRegID, TokenNo, DateTimeIn) Values (9132, 'RPTNE', '2024-03-01 08:00:00')");
            site.Exec("Insert into ContractWorkerRegister (SRegID, TokenNo, DateTimeIn) Values (9133, 'RPTCW', '2024-03-01 08:00:00')");
            site.Exec("Insert into CallsRegister (SRegID, [DateTime], CallForID, CallFor, CallFrom, CallSubject, AttendedBy) Values (9137, '2024-03-01 10:00:00', 9101, 'Eve Evans', 'Supplier', 'Invoice', 'Desk')");
            site.Exec("Insert into MiscellaneousRegister (SRegID, Name, Qty, DateTimeIn) Values (9138, 'Newspaper', 2, '2024-03-01 08:00:00'), (9138, 'Newspaper', 3, '2024-03-02 08:00:00'), (9138, 'Parcel', 1, '2024-03-02 09:00:00')");
            WebForm web = site.Enter();
            string people = "TokenNo=&Name=&Dept=" + Sel + "&Sect=" + Sel + "&Category=" + Sel + Dates;
            // The report finds the name, department and category through the token number, since
            // the register row holds only the token.
            Assert.Contains("RPTNE Nina Ng Human Resources Recruitment Consultant 01/03/2024 08:00 AM", Preview(web, "General", "NonEmployee", 9132, people));
            // "carl" is the contract worker, not the non-employee, so this report is empty.
            Assert.Contains("No records found", Preview(web, "General", "NonEmployee", 9132, people.Replace("Name=", "Name=carl")));
            Assert.Contains("RPTCW Carl Cole Production Assembly Skilled 01/03/2024 08:00 AM", Preview(web, "General", "Contractor", 9133, people));
            // The call report takes its own filter names and an in-date range only; "eve" matches
            // the CallFor text.
            string text = Preview(web, "General", "Call", 9137, "CallFor=eve&CallFrom=&Attended=&Subject=&InDateFrom=&InDateTo=");
            Assert.Contains("DateTime From To", text);
            Assert.Contains("Report Desk 01/03/2024 10:00 AM Eve Evans Supplier Invoice Desk", text);
            Assert.Contains("Report Desk Parcel 1 02/03/2024 09:00 AM", Preview(web, "General", "Miscellaneous", 9138, "Name=" + Dates));
            // Quantities are summed per name: Newspaper 2 + 3 = 5, Parcel 1, total 6.
            Assert.Contains("Name Quantity Newspaper 5 Parcel 1 Total 6", Preview(web, "Miscellaneous Count", "Miscellaneous", 9138, "Name=" + Dates));
            // The name filter "parc" leaves only Parcel, so the total is 1.
            Assert.Contains("Name Quantity Parcel 1 Total 1", Preview(web, "Miscellaneous Count", "Miscellaneous", 9138, "Name=parc" + Dates));
        }

        [Fact]
        public void KeysReportAndKeysNotReturnedNameTheirHolders()
        {
            // The holder comes from EmpID, CWID or the free-text Name, one per row. K5 is the only
            // row with an in time, meaning it was returned.
            site.Exec("Insert into KeysRegister (SRegID, DeptID, SectID, EmpID, CWID, Name, KeyNumbers, KeyCount, DateTimeOut, DateTimeIn) Values "
                + "(9136, 301, 322, 9101, NULL, NULL, 'K1,K2', 2, '2024-03-01 08:00:00', NULL), (9136, 302, 324, NULL, 9101, NULL, 'K3', 1, '2024-03-01 09:00:00', NULL), "
                + "(9136, 300, 320, NULL, NULL, 'Walk In', 'K4', 1, '2024-03-01 10:00:00', NULL), (9136, 300, 320, 9102, NULL, NULL, 'K5', 1, '2024-03-01 07:00:00', '2024-03-01 11:00:00')");
            WebForm web = site.Enter();
            string text = Preview(web, "General", "Key", 9136, KeyFilters);
            Assert.Contains("Date Time Out Date Time In", text);
            // The general report includes returned keys.
            Assert.Contains("Report Desk Dan Dent Administration Front Office K5 1 01/03/2024 07:00 AM 01/03/2024 11:00 AM", text);
            text = Preview(web, "Keys Not Returned", "Key", 9136, KeyFilters);
            Assert.Contains("Eve Evans Security Main Gate K1,K2 2", text);
            Assert.Contains("Carl Cole Production Assembly K3 1", text);
            Assert.Contains("Walk In Administration Front Office K4 1", text);
            // K5 was returned, so it is left out.
            Assert.DoesNotContain("K5", text);
            // KeyCnt=1 filters on the key count, and K1,K2 has a count of 2.
            Assert.DoesNotContain("K1,K2", Preview(web, "Keys Not Returned", "Key", 9136, KeyFilters.Replace("KeyCnt=", "KeyCnt=1")));
        }

        [Fact]
        public void MaterialReportsWithReturnDetailsAndNotReturned()
        {
            // A returnable pass of the Outward register, partly returned, and a non-returnable one.
            site.Exec("Insert into MaterialRegister (ID, SRegID, GPNo, GPDt, DCNo, DCDt, DueDt, IsReturnable, IsReturnEntry, TakenByCode, AuthorizedByCode, DeptID) Values "
                + "(9101, 36, 'RPTG1', '2024-03-01 00:00:00', 'D1', '2024-03-01 00:00:00', '2024-03-10 00:00:00', -1, 0, 'RPT1', 'RPT2', 301), "
                + "(9102, 36, 'RPTG1', '2024-03-05 00:00:00', NULL, NULL, NULL, -1, -1, 'RPT1', 'RPT2', 301), "
                + "(9103, 36, 'RPTG2', '2024-03-02 00:00:00', 'D2', '2024-03-02 00:00:00', NULL, 0, 0, 'RPT2', 'RPT1', 300)");
            site.Exec("Insert into MaterialRegisterDetail (EID, SLNo, MtrlDesc, Qty) Values (9101, 1, 'Drill', 2), (9101, 2, 'Ladder <3m>', 1), (9102, 1, 'Drill', 1), (9103, 1, 'Scrap', 5)");
            WebForm web = site.Enter();
            // ReturnType=1 selects returnable passes only, so RPTG2 is absent.
            string text = Preview(web, "General", "Material", 36, "ReturnType=1&RtnDetails=false" + MaterialFilters);
            Assert.Contains("Outward General Report", text);
            Assert.Contains("RPTG1 01/03/2024 D1 01/03/2024 10/03/2024 Security Eve Evans Dan Dent", text);
            Assert.DoesNotContain("RPTG2", text);
            text = Preview(web, "General", "Material", 36, "ReturnType=1&RtnDetails=true" + MaterialFilters);
            // With return details, each sent item carries its return date and quantity. The Drill
            // shows 2 sent and 1 returned; the Ladder has no return.
            Assert.Contains("Material Sent Return Date Return Qty RPTG1 01/03/2024 D1 01/03/2024 Drill 2 05/03/2024 1 RPTG1 01/03/2024 D1 01/03/2024 Ladder <3m> 1 Front", text);
            Assert.Contains("RPTG2 02/03/2024 D2 02/03/2024 Scrap 5", Preview(web, "General", "Material", 36, "ReturnType=0&RtnDetails=false" + MaterialFilters));
            text = Preview(web, "Materials Not Returned", "Material", 36, "ReturnType=1&RtnDetails=false" + MaterialFilters);
            // The columns are sent, returned and pending: Drill 2 − 1 = 1. The Ladder line below
            // reads 1, 0, 1.
            Assert.Contains("RPTG1 Drill 2 1 1 Eve Evans Dan Dent 01/03/2024 10/03/2024", text);
            Assert.Contains("RPTG1 Ladder <3m> 1 0 1", text);
        }

        [Fact]
        public void VehicleGeneralAndFuelConsumptionReports()
        {
            site.Exec("Insert into Vehicles (ID, RegNo, Type, Make, IsActive) Values (9101, 'RPTV1', 600, 'Maruti', -1), (9102, 'RPTV2', 601, 'Tata', -1)");
            // One row names its driver by EmpID and another by free-text Name only.
            site.Exec("Insert into VehicleRegister (SRegID, VehicleID, EmpID, Name, Fuel, Purpose, DateTimeOut, DateTimeIn) Values (9135, 9101, 9101, NULL, 10, 'Delivery', '2024-03-01 08:00:00', '2024-03-01 12:00:00'), "
                + "(9135, 9101, NULL, 'Guest', 5, 'Pickup', '2024-03-02 08:00:00', NULL), (9135, 9102, 9102, NULL, 7, 'Delivery', '2024-03-02 09:00:00', NULL)");
            WebForm web = site.Enter();
            string filters = "Name=&VehicleNo=&Purpose=" + Dates;
            string text = Preview(web, "General", "Vehicle", 9135, filters);
            Assert.Contains("Report Desk RPTV1 Eve Evans Delivery 01/03/2024 08:00 AM 01/03/2024 12:00 PM", text);
            Assert.Contains("Report Desk RPTV1 Guest Pickup", text);
            // Fuel is summed per vehicle: RPTV1 10 + 5 = 15, RPTV2 7, total 22.
            Assert.Contains("Vehicle No Fuel RPTV1 15 RPTV2 7 Total 22", Preview(web, "Vehicle Fuel Consumption", "Vehicle", 9135, filters));
            // "deliv" and "dan" together match only Dan's delivery in RPTV2. Eve drove the RPTV1
            // delivery, so that row drops out.
            Assert.Contains("Vehicle No Fuel RPTV2 7 Total 7", Preview(web, "Vehicle Fuel Consumption", "Vehicle", 9135, filters.Replace("Purpose=", "Purpose=deliv").Replace("Name=", "Name=dan")));
        }

        [Fact]
        public void PreviewPagesTheRowsAndServesExcelAndPrint()
        {
            // 20 rows at the seeded 10 rows a page: two pages.
            for (int i = 0; i < 20; i++)
                site.Exec("Insert into MiscellaneousRegister (SRegID, Name, Qty, DateTimeIn) Values (9134, 'Paged', 1, '2023-01-01 08:" + i.ToString("00") + ":00')");
            WebForm web = site.Enter();
            string filters = "Name=paged" + Dates;
            // The preview renders every page in one response, so both page headers appear in the
            // same text.
            string text = Preview(web, "General", "Miscellaneous", 9134, filters);
            Assert.Contains("Page 1 of 2", text);
            Assert.Contains("Page 2 of 2", text);
            Assert.DoesNotContain("of 3", text);
            Assert.Equal("text/html", web.ContentType);
            // The HTML preview is a print view: it sets hdnPrint and calls window.print.
            Assert.Contains("id=\"hdnPrint\" type=\"hidden\" value=\"True\"", web.Html);
            Assert.Contains("window.print()", web.Html);
            // toExcel=1 returns the same paged content, served with the Excel content type.
            Assert.Contains("Page 2 of 2", Preview(web, "General", "Miscellaneous", 9134, filters + "&toExcel=1"));
            Assert.Equal("application/vnd.ms-excel", web.ContentType);
        }

        [Fact]
        public void PreviewRefusesUnknownModulesMissingFieldsAndParameters()
        {
            WebForm web = site.Enter();
            // An unknown PageName with a non-General report type gives the unknown-module message
            // naming that page.
            Assert.Contains("Foo Invalid/Unknown Report Module!", Preview(web, "Visit Count", "Foo", 9130, VisitorFilters + Dates));
            // With the General type and an unknown page, the message is the one about no fields
            // being selected in Reports Config.
            Assert.Contains("No fields selected for Report preview in this Register. Use Reports Config to select the fields to be displayed!", Preview(web, "General", "Foo", 9130, Dates));
            // With the visitor page but none of its filter fields, the response shows the
            // runtime's null reference message instead of a report.
            Assert.Contains("Object reference not set to an instance of an object", Preview(web, "General", "Visitor", 9130, Dates));
        }
    }
}
