/*
 * Runs the employee, non-employee and contractor registers end to end. It covers check-in by code
 * or token with its refusals, editing an open entry, check-out and delete from the list, and
 * paging and sorting. It also covers each filter of the search pages, the PopupEmpCw picker, the
 * wsFOAS web service and the access check. Person and Entry seed master and register rows straight
 * into the database under unique names, so each test can pick out its own rows. RowButton finds
 * the button of one grid row to click, and Open gives a logged-in session already on a page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>Employee, non-employee and contractor registers, their searches, PopupEmpCw and wsFOAS.</summary>
    [Collection("Site")]
    public class PeopleRegistersTests
    {
        private readonly Site site;

        public PeopleRegistersTests(Site site) { this.site = site; }

        /// <summary>
        /// Invariant culture and a 24-hour pattern give text such as "2024-03-05 14:30:00" whatever
        /// the machine's culture.
        /// </summary>
        private static string Iso(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        /// <summary>An employee master (Employees) or a non-employee / contractor master (NonEmployees,
        /// ContractWorkers: token, sub-register "Main Gate", validity dates); returns its code or token.</summary>
        private string Person(string table, string name, bool active = true, string validFrom = "2020-01-01 00:00:00", string validTo = "2099-01-01 00:00:00", int dept = 300)
        {
            // The table's first letter, E, N or C, is passed to Site.UniqueName for the new code
            // or token.
            string code = Site.UniqueName(table.Substring(0, 1));
            // Employees are keyed by Code and get section 320. The other two masters take a token,
            // sub-register 33 or 34, and validity dates, where a null date is written as NULL.
            // True is stored as -1 and false as 0.
            if (table == "Employees")
                site.Exec("Insert into Employees(Code, Name, LastName, DeptID, SectID, IsActive) values ('" + code + "', '" + name + "', 'Lee', " + dept + ", 320, " + (active ? -1 : 0) + ")");
            else
                site.Exec("Insert into " + table + "(TokenNo, Name, LastName, DeptID, SRegID, IsActive, ValidFrom, ValidTo) values ('" + code + "', '" + name + "', 'Lee', " + dept + ", "
                    + (table == "NonEmployees" ? 33 : 34) + ", " + (active ? -1 : 0) + ", " + (validFrom == null ? "NULL" : "'" + validFrom + "'") + ", " + (validTo == null ? "NULL" : "'" + validTo + "'") + ")");
            return code;
        }

        /// <summary>An entry in a register table, by token (or EmpID for EmployeeRegister); returns its ID.</summary>
        private long Entry(string table, string who, DateTime timeIn, DateTime? timeOut = null, int sreg = 32)
        {
            // EmployeeRegister refers to the employee by EmpID, found here from the code in a
            // subquery; the other registers hold the token itself.
            string person = table == "EmployeeRegister" ? "EmpID" : "TokenNo";
            string value = table == "EmployeeRegister" ? "(Select ID from Employees where Code = '" + who + "')" : "'" + who + "'";
            // Sub-register 32 is the default, and a null time out leaves the entry open, that is,
            // still checked in.
            site.Exec("Insert into " + table + "(SRegID, " + person + ", DateTimeIn, DateTimeOut, Remarks, CreatedBy, CreatedOn) values (" + sreg + ", " + value + ", '" + Iso(timeIn) + "', "
                + (timeOut == null ? "NULL" : "'" + Iso(timeOut.Value) + "'") + ", 'seeded', 'admin', '" + Iso(DateTime.Now) + "')");
            // The largest ID is taken as the row just added.
            return (long)site.Scalar("Select max(ID) from " + table);
        }

        /// <summary>The form name of the button with the given ID in the grid row that shows the text.</summary>
        private static string RowButton(string html, string rowText, string id)
        {
            // Each match is one table row. The "(?!</tr>)" check stops a match from running past
            // its own closing tag, and Singleline lets it cross line breaks. First throws when no
            // row holds the text.
            Match row = Regex.Matches(html, "<tr[^>]*>(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(rowText));
            // The button's name ends in "$" plus the given ID, e.g. "grid$ctl03$btnOut", and
            // posting that name clicks it in this row; with no such button the result is empty
            // text.
            return Regex.Match(row.Value, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
        }

        private WebForm Open(string path)
        {
            WebForm web = site.Enter();
            web.Get(path);
            return web;
        }

        [Fact]
        public void AnEmployeeIsCheckedInByCodeAndTheOpenEntryEdited()
        {
            string code = Person("Employees", "Ann");
            WebForm web = Open("registers/Employees.aspx");
            string html = web.Post(WebForm.FieldValues("txtEmpCode", code, "txtRem", "visiting stores"), "ImgSave");
            Assert.EndsWith("/registers/Employees.aspx", web.Url.AbsolutePath);
            Assert.Contains(code, html);
            // The entry must be open, in sub-register 32, and carry the posted remarks.
            long id = (long)site.Scalar("Select R.ID from EmployeeRegister R inner join Employees E on E.ID = R.EmpID where E.Code = '" + code + "' and R.Remarks = 'visiting stores' and R.SRegID = 32 and R.DateTimeOut is null");

            html = web.Get("registers/Employees.aspx?id=" + id);
            Assert.Equal("Ann Lee", WebForm.Fields(html)["txtEmpName"]);
            // Department 300, the default in Person, shows as Administration.
            Assert.Equal("Administration", WebForm.Fields(html)["txtDept"]);
            // Saving the loaded entry with new remarks updates that row rather than checking the
            // employee in again.
            web.Post(WebForm.FieldValues("txtRem", "back at desk"), "ImgSave");
            Assert.EndsWith("/registers/Employees.aspx", web.Url.AbsolutePath);
            Assert.Equal("back at desk", site.Scalar("Select Remarks from EmployeeRegister where ID = " + id));
        }

        [Fact]
        public void EmployeeCheckInRefusesUnknownInactiveAlreadyInAndFutureEntries()
        {
            string idle = Person("Employees", "Idle", active: false), busy = Person("Employees", "Busy");
            Entry("EmployeeRegister", busy, DateTime.Now.AddHours(-1));
            WebForm web = Open("registers/Employees.aspx");
            Assert.Contains("NOBODY. Invalid Code!", web.Post(WebForm.FieldValues("txtEmpCode", "NOBODY"), "ImgSave"));
            Assert.Contains(idle + ". This Employee's status is inactive!", web.Post(WebForm.FieldValues("txtEmpCode", idle), "ImgSave"));
            Assert.Contains(busy + ". This Employee is already checked in!", web.Post(WebForm.FieldValues("txtEmpCode", busy), "ImgSave"));
            // A new, valid employee with the time in set two hours ahead is refused for the time
            // alone.
            Assert.Contains("DateTime In cannot be in future!", web.Post(WebForm.FieldValues("txtEmpCode", Person("Employees", "Early"), "DPDateTimeIn$txtDate", WebForm.DatePickerText(DateTime.Now.AddHours(2))), "ImgSave"));
            // Only the one seeded entry exists for these codes, so no refused check-in wrote a
            // row.
            Assert.Equal(1L, site.Scalar("Select count(*) from EmployeeRegister R inner join Employees E on E.ID = R.EmpID where E.Code in ('" + idle + "', '" + busy + "')"));
        }

        [Fact]
        public void EmployeesAreCheckedOutAndDeletedFromTheListOfTheirSubRegister()
        {
            // A sub-register of its own under parent 21, named with the run ID, gives this test a
            // list holding only its own entries.
            site.Exec("Insert into SubTypes(Code, Name, SortNo, ParentID, IsActive) values ('SubReg', 'Back Gate " + Site.RunId + "', 2, 21, -1)");
            long sreg = (long)site.Scalar("Select max(ID) from SubTypes");
            string leaving = Person("Employees", "Leaving"), wrong = Person("Employees", "Wrong"), other = Person("Employees", "Other");
            long outId = Entry("EmployeeRegister", leaving, DateTime.Now.AddHours(-2), sreg: (int)sreg);
            long delId = Entry("EmployeeRegister", wrong, DateTime.Now.AddHours(-1), sreg: (int)sreg);
            Entry("EmployeeRegister", other, DateTime.Now.AddHours(-1));

            WebForm web = Open("registers/Employees.aspx");
            // Choosing the sub-register posts back and lists only its entries, with its name in
            // the heading.
            string html = web.PostBack("cboSubReg", "", WebForm.FieldValues("cboSubReg", sreg.ToString()));
            Assert.Contains("Employee Register : Back Gate " + Site.RunId, html);
            Assert.Contains(leaving, html);
            Assert.DoesNotContain(other, html);
            html = web.Post(null, RowButton(html, leaving, "btnOut"));
            // Check-out returns to the list of the same sub-register.
            Assert.EndsWith("SubRegister=" + sreg, web.Url.Query);
            Assert.NotEqual(DBNull.Value, site.Scalar("Select DateTimeOut from EmployeeRegister where ID = " + outId));
            // A checked-out entry drops out of the list, which shows only open entries.
            Assert.DoesNotContain(leaving, html);
            web.Post(null, RowButton(html, wrong, "btnDelete"));
            Assert.Equal(0L, site.Scalar("Select count(*) from EmployeeRegister where ID = " + delId));
        }

        [Fact]
        public void TheEmployeeListPagesAndSorts()
        {
            site.Exec("Insert into SubTypes(Code, Name, SortNo, ParentID, IsActive) values ('SubReg', 'Canteen " + Site.RunId + "', 3, 21, -1)");
            long sreg = (long)site.Scalar("Select max(ID) from SubTypes");
            List<string> codes = Enumerable.Range(0, 12).Select(i => Person("Employees", "Pager")).ToList();
            // Entry i is made 100 - i minutes ago, so the twelve times rise in the same order as
            // the list of codes.
            for (int i = 0; i < codes.Count; i++) Entry("EmployeeRegister", codes[i], DateTime.Now.AddMinutes(-100 + i), sreg: (int)sreg);

            WebForm web = Open("registers/Employees.aspx?SubRegister=" + sreg);
            // Ten rows fit on a page.
            Assert.Equal(10, codes.Count(c => web.Html.Contains(">" + c + "<")));
            string html = web.PostBack("gvEmployeesReg", "Page$2");
            // Page 2 holds only the two entries made last.
            Assert.Equal(new[] { codes[10], codes[11] }, codes.Where(c => html.Contains(">" + c + "<")));
            html = web.PostBack("gvEmployeesReg", "Sort$Code");
            List<string> shown = codes.Where(c => html.Contains(">" + c + "<")).OrderBy(c => html.IndexOf(">" + c + "<")).ToList();
            // The expected rows are the codes sorted descending in ordinal order with ten skipped,
            // which are the two lowest codes, highest first. So the sort by code runs descending
            // and the grid stays on its second page.
            Assert.Equal(codes.OrderByDescending(c => c, StringComparer.Ordinal).Skip(10), shown);
            site.Exec("Delete from EmployeeRegister where SRegID = " + sreg);
        }
        [Theory]
        [InlineData("NonEmployees", "NonEmployeeRegister", "txtSubregistetr", 33)]
        [InlineData("ContractWorkers", "ContractWorkerRegister", "txtSubRegister", 34)]
        public void ATokenHolderIsCheckedInAndTheOpenEntryEdited(string page, string table, string subRegisterBox, int subRegisterId)
        {
            string token = Person(page, "Tom");
            WebForm web = Open("registers/" + page + ".aspx");
            // the page's script fills the sub-register (and name, department, category) from wsFOAS
            string html = web.Post(WebForm.FieldValues("txtTokenNo", token, subRegisterBox, "Main Gate", "txtRemarks", "night shift"), "btnimgSubmit");
            // The page path is compared ignoring case.
            Assert.Equal("/registers/" + page + ".aspx", web.Url.AbsolutePath, StringComparer.OrdinalIgnoreCase);
            Assert.Contains(token, html);
            // The stored SRegID is the master's sub-register, 33 or 34, the one shown as Main
            // Gate.
            long id = (long)site.Scalar("Select ID from " + table + " where TokenNo = '" + token + "' and SRegID = " + subRegisterId + " and Remarks = 'night shift' and DateTimeOut is null");

            html = web.Get("registers/" + page + ".aspx?ID=" + id);
            Assert.Equal("Tom Lee", WebForm.Fields(html)["txtName"]);
            Assert.Equal("Main Gate", WebForm.Fields(html)[subRegisterBox]);
            web.Post(WebForm.FieldValues("txtRemarks", "day shift"), "btnimgSubmit");
            Assert.Equal("day shift", site.Scalar("Select Remarks from " + table + " where ID = " + id));
        }

        [Theory]
        [InlineData("NonEmployees", "NonEmployeeRegister", "NonEmployee", "Non-Employee")]
        [InlineData("ContractWorkers", "ContractWorkerRegister", "Contractor", "Contractor")]
        public void TokenCheckInRefusesUnknownInactiveExpiredAlreadyInAndFutureEntries(string page, string table, string word, string inWord)
        {
            // One person is inactive, one has validity that ended in 2021, and one already has an
            // open entry.
            string idle = Person(page, "Idle", active: false), old = Person(page, "Old", validTo: "2021-01-01 00:00:00"), busy = Person(page, "Busy");
            Entry(table, busy, DateTime.Now.AddHours(-1));
            WebForm web = Open("registers/" + page + ".aspx");
            // A null time posts the current time; a time is given only for the future check.
            Func<string, string, string> save = (token, time) => web.Post(WebForm.FieldValues("txtTokenNo", token, "DPTimeIn$txtDate", time ?? WebForm.DatePickerText(DateTime.Now)), "btnimgSubmit");
            Assert.Contains("NOBODY. This Token No. is invalid!", save("NOBODY", null));
            Assert.Contains(idle + ". This " + word + "'s status is inactive!", save(idle, null));
            Assert.Contains(old + ". This " + word + "'s period has expired!", save(old, null));
            // The already-checked-in message uses its own word for the kind of person, hence the
            // separate parameter.
            Assert.Contains(busy + ". This " + inWord + " is already checked in!", save(busy, null));
            Assert.Contains("DateTime In cannot be in future!", save(Person(page, "Early"), WebForm.DatePickerText(DateTime.Now.AddHours(2))));
            // Only the seeded open entry exists for these tokens, so no refusal wrote a row.
            Assert.Equal(1L, site.Scalar("Select count(*) from " + table + " where TokenNo in ('" + idle + "', '" + old + "', '" + busy + "')"));
            // validity dates left blank in the master do not limit the check-in
            string open = Person(page, "Open", validFrom: null, validTo: null);
            save(open, null);
            Assert.Equal(1L, site.Scalar("Select count(*) from " + table + " where TokenNo = '" + open + "'"));
        }

        [Theory]
        [InlineData("NonEmployees", "NonEmployeeRegister")]
        [InlineData("ContractWorkers", "ContractWorkerRegister")]
        public void TokenHoldersAreCheckedOutAndDeletedFromTheList(string page, string table)
        {
            string leaving = Person(page, "Leaving"), wrong = Person(page, "Wrong");
            long outId = Entry(table, leaving, DateTime.Now.AddHours(-2));
            long delId = Entry(table, wrong, DateTime.Now.AddHours(-1));
            WebForm web = Open("registers/" + page + ".aspx");
            // The entries seeded with sub-register 32 are in the list the page opens with.
            string html = web.Post(null, RowButton(web.Html, leaving, "btnOut"));
            Assert.NotEqual(DBNull.Value, site.Scalar("Select DateTimeOut from " + table + " where ID = " + outId));
            Assert.DoesNotContain(leaving, html);
            web.Post(null, RowButton(html, wrong, "btnDelete"));
            Assert.Equal(0L, site.Scalar("Select count(*) from " + table + " where ID = " + delId));
        }
        /// <summary>
        /// Each row gives a search page, its master and register tables, the seeded sub-register,
        /// and the names of its controls, which differ from page to page.
        /// </summary>
        [Theory]
        [InlineData("EmployeesSearch", "Employees", "EmployeeRegister", 32, "cboSubReg", "txtEmCode", "txtEmpName", "DPDateTime")]
        [InlineData("NonEmployeesSearch", "NonEmployees", "NonEmployeeRegister", 33, "cboSubregister", "txtTokenNo", "txtName", "dpDateTime")]
        [InlineData("ContractWorkersSearch", "ContractWorkers", "ContractWorkerRegister", 34, "cboSubregister", "txtTokenNo", "txtName", "DPTime")]
        public void ARegisterIsSearchedByEachFilterAndEntriesDeletedFromTheSearch(string page, string master, string table, int subRegister, string subRegisterBox, string codeBox, string nameBox, string dates)
        {
            // a sub-register whose ID holds the digits of the seeded one
            int other = subRegister * 1000 + Site.UniqueNumber();
            // For example, 32 with a unique number of 7 gives 32007. The parent is the
            // sub-register less 11, so 32, 33 and 34 fall under 21, 22 and 23.
            site.Exec("Insert into SubTypes(ID, Code, Name, SortNo, ParentID, IsActive) values (" + other + ", 'SubReg', 'Side Gate " + other + "', 5, " + (subRegister - 11) + ", -1)");
            // Beta is put in department 301, while alpha keeps the default 300.
            string alpha = Person(master, "Alpha" + Site.RunId), beta = Person(master, "Beta" + Site.RunId, dept: 301);
            long open = Entry(table, alpha, DateTime.Now.AddDays(-3), sreg: other);
            // Alpha has been in since three days ago in the new sub-register; beta came ten days
            // ago and left nine days ago in the seeded one.
            long closed = Entry(table, beta, DateTime.Now.AddDays(-10), DateTime.Now.AddDays(-9), subRegister);
            WebForm web = site.Enter();
            // Each search reloads the page first, so only the one filter given is set.
            Func<string, string, string> search = (field, value) => { web.Get("registers/" + page + ".aspx"); return web.Post(WebForm.FieldValues(field, value), "btnSearch"); };
            Action<string, string, string> finds = (result, shown, hidden) => { Assert.Contains(">" + shown + "<", result); Assert.DoesNotContain(">" + hidden + "<", result); };

            // Searching the seeded sub-register shows beta but not alpha, whose ID merely starts
            // with the same digits, so the filter matches the whole ID.
            finds(search(subRegisterBox, subRegister.ToString()), beta, alpha);
            finds(search(subRegisterBox, other.ToString()), alpha, beta);
            finds(search(codeBox, alpha), alpha, beta);
            finds(search(nameBox, "Beta" + Site.RunId + " Lee"), beta, alpha);
            finds(search("cboDepartment", "301"), beta, alpha);
            // Time in from five days ago takes alpha (three days ago) but not beta (ten days ago);
            // the next search, time in up to five days ago, takes the reverse.
            finds(search(dates + "InFrom$txtDate", WebForm.DatePickerText(DateTime.Now.AddDays(-5))), alpha, beta);
            finds(search(dates + "InTo$txtDate", WebForm.DatePickerText(DateTime.Now.AddDays(-5))), beta, alpha);
            // Time out from an hour before nine days ago takes beta; alpha has no time out, so it
            // fails both time-out filters.
            finds(search(dates + "OutFrom$txtDate", WebForm.DatePickerText(DateTime.Now.AddDays(-9).AddHours(-1))), beta, alpha);
            string html = search(dates + "OutTo$txtDate", WebForm.DatePickerText(DateTime.Now));
            finds(html, beta, alpha);

            // the admin may delete a closed entry too
            html = web.Post(null, RowButton(html, ">" + beta + "<", "btnDelete"));
            Assert.EndsWith("/registers/" + page + ".aspx", web.Url.AbsolutePath);
            html = web.Post(null, RowButton(search(codeBox, alpha), ">" + alpha + "<", "btnDelete"));
            // Both the closed and the open entry are gone.
            Assert.Equal(0L, site.Scalar("Select count(*) from " + table + " where ID in (" + open + ", " + closed + ")"));
        }
        [Fact]
        public void APersonIsPickedInPopupEmpCwForEachOpener()
        {
            string emp = Person("Employees", "Pia", dept: 302), worker = Person("ContractWorkers", "Cole"), visitor = Person("NonEmployees", "Nell");
            WebForm web = site.Enter();
            // Keys and Vehicles: employees or contractors, chosen by type
            string html = web.Get("PopupEmpCw.aspx");
            // Opened with no Value, the picker offers a choice between employees and contractors.
            Assert.Contains("cboEmployeesType", html);
            Assert.Contains("data-code='" + emp + "' data-name='Pia Lee'", web.Post(WebForm.FieldValues("cboDepartment", "302"), "btnSearch"));
            // Switching the type to contractor posts back with the department cleared ("0") and
            // the name filled; the list then shows tokens and only the contractor.
            html = web.PostBack("cboEmployeesType", "", WebForm.FieldValues("cboEmployeesType", "contractor", "cboDepartment", "0", "txtEmpName", "Cole Lee"));
            Assert.Contains("Token No", html);
            Assert.Contains("data-code='" + worker + "'", html);
            Assert.DoesNotContain("data-code='" + emp + "'", html);
            // Employees and Calls: employees only; NonEmployees and ContractWorkers: by token
            web.Get("PopupEmpCw.aspx?Value=calls");
            Assert.Contains("data-code='" + emp + "'", web.Post(WebForm.FieldValues("txtEmpCode", emp), "btnSearch"));
            web.Get("PopupEmpCw.aspx?Value=nonEmp");
            html = web.Post(WebForm.FieldValues("txtEmpCode", visitor), "btnSearch");
            Assert.Contains("data-code='" + visitor + "' data-name='Nell Lee'", html);
            Assert.Equal("1", WebForm.Fields(html)["hdntxtNEmp"]);
            web.Get("PopupEmpCw.aspx?Value=contract");
            html = web.Post(WebForm.FieldValues("txtEmpName", "Cole"), "btnSearch");
            Assert.Contains("data-code='" + worker + "'", html);
            Assert.Equal("2", WebForm.Fields(html)["hdntxtNEmp"]);
        }

        [Fact]
        public void TheWebServiceAnswersOverHttpGetAndPost()
        {
            string emp = Person("Employees", "Wes"), worker = Person("ContractWorkers", "Otto", validTo: "2021-01-01 00:00:00"), visitor = Person("NonEmployees", "Vera", validFrom: null, validTo: null);
            WebForm web = site.Enter();
            // Each call goes through the logged-in session and its cookies.
            Func<string, string> get = method => web.Get("WebServices/wsFOAS.asmx/" + method);
            Assert.Contains(">Hello World</string>", get("HelloWorld"));
            string id = site.Scalar("Select ID from Employees where Code = '" + emp + "'").ToString();
            // The reply is first name, last name, department name, ID, code and active flag,
            // joined by "|".
            Assert.Equal("Wes|Lee|Administration|" + id + "|" + emp + "|True", get("getEmployeeDetails?Code=" + emp));
            // A form POST with the same cookies gives the same reply as the GET.
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = web.Cookies }))
                Assert.Equal("Wes|Lee|Administration|" + id + "|" + emp + "|True", client.PostAsync(site.BaseUrl + "WebServices/wsFOAS.asmx/getEmployeeDetails", new FormUrlEncodedContent(WebForm.FieldValues("Code", emp))).Result.Content.ReadAsStringAsync().Result);
            Assert.Equal("Invalid", get("getEmployeeDetails?Code=NOBODY"));
            // An expired token still gets its details; the validity dates come back as "1/1/2020
            // 12:00:00 AM", and the photo field gives the stock image path.
            Assert.Equal("Otto|Lee|Main Gate|Administration||True|1/1/2020 12:00:00 AM|1/1/2021 12:00:00 AM||1|/include/images/__photo_unavailable.gif", get("getTokenDetails?TokenNo=" + worker));
            // With no validity dates in the master, those fields are empty.
            Assert.Equal("Vera|Lee|Main Gate|Administration||True||||0|/include/images/__photo_unavailable.gif", get("getNonEmployeeDetails?TokenNo=" + visitor));
            // A contractor's token is not a non-employee's, so the non-employee look-up answers
            // Invalid.
            Assert.Equal("Invalid", get("getNonEmployeeDetails?TokenNo=" + worker));
            Assert.Equal("Exists", get("checkCWTokenExist?TokenNo=" + worker));
            Assert.Equal("Not Exists", get("checkCWTokenExist?TokenNo=" + visitor));
            Assert.Equal("Exists", get("checkNonEmpTokenExist?TokenNo=" + visitor));
        }

        [Fact]
        public void ARoleWithoutTheRegisterRightGetsTheAccessError()
        {
            string login = Site.UniqueName("clerk");
            site.Exec("Insert into SubTypes(Code, Name, SortNo, IsActive) values ('UserRole', 'Clerk " + login + "', 9, -1)");
            // The new login copies the admin's stored password and takes the role just added,
            // which has no register rights.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select '" + login + "', Pwd, 'Clerk', 'User', (Select max(ID) from SubTypes), -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            WebForm web = site.Enter(login, "admin");
            foreach (string page in new[] { "Employees", "EmployeesSearch", "NonEmployees", "NonEmployeesSearch", "ContractWorkers", "ContractWorkersSearch" })
            {
                string html = web.Get("registers/" + page + ".aspx");
                Assert.Contains("You do not have access to this Module!", html);
                // The main block of the page is absent from the HTML.
                Assert.DoesNotContain("id=\"divMain\"", html);
            }
        }
    }
}
