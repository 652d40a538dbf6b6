/*
 * Exercises the visitor register, its sub-register lists and the appointment pages end to end
 * through WebForm sessions on the shared Site, checking the rendered pages and the rows written. A
 * dictionary builder supplies a full check-in form. CheckIn posts that form and then finds the new
 * entry by first name, so every visitor name in the collection must be unique. RowField finds a
 * grid row's button or date input by the row's text. Tests that switch a UDF definition or a
 * Config flag put it back in a finally block, so later tests see the defaults again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    [Collection("Site")]
    public class VisitorTests
    {
        /// <summary>
        /// Shared collection fixture for sessions, SQL and the web root.
        /// </summary>
        private readonly Site site;

        public VisitorTests(Site site) { this.site = site; }

        /// <summary>
        /// Field values for a check-in form. The two combo boxes take fixed option values, and the
        /// time in is written in the date picker's text format.
        /// </summary>
        private static Dictionary<string, string> Visitor(string name, string company, DateTime timeIn)
        {
            return new Dictionary<string, string> {
                { "txtName", name }, { "txtLName", "Visitor" }, { "txtPhone", "555 0101" }, { "txtCompany", company },
                { "txtAddress", "1 Mill Road" }, { "txtCity", "Pune" }, { "cboPOV", "461" }, { "cboDepartment", "301" },
                { "txtPerToMet", "Front Desk" }, { "dpkDateTimeIn$txtDate", WebForm.DatePickerText(timeIn) } };
        }

        /// <summary>Checks a visitor in on the Main Gate register and returns the new entry's ID.</summary>
        private long CheckIn(WebForm web, string name, string company, DateTime timeIn, string button = "btnSave")
        {
            web.Get("registers/Visitors.aspx");
            web.Post(Visitor(name, company, timeIn), button);
            // Looks the entry up by first name alone, so each caller must use a name no other
            // register entry has; the unboxing cast needs a long result.
            return (long)site.Scalar("Select V.ID From VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID Where C.FirstName = '" + name + "'");
        }

        /// <summary>The name of the grid row's input whose name ends with the given text.</summary>
        private static string RowField(string html, string rowText, string ending)
        {
            // Takes the first row that contains the text, then the first input name in it ending
            // with the suffix, such as a generated name ending in btnOut.
            string row = Regex.Matches(html, "<tr[^>]*>(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(rowText)).Value;
            return Regex.Matches(row, "name=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).First(n => n.EndsWith(ending));
        }

        [Fact]
        public void CheckInWithNewCompanyItemsPhotoSignatureAndUdfThenPassPrints()
        {
            // Turns UDF1 on under a new caption so the visitor form shows it; the finally block
            // restores it.
            site.Exec("Update UdfDefs Set IsActive = -1, Caption = 'Badge Colour' Where RegID = 100 And Code = 'UDF1'");
            site.Exec("Insert into Employees(Code, Name, LastName, DeptID, IsActive) Values ('E900', 'Meera', 'Nair', 301, -1)");
            // The employee's ID is posted below as the person to meet.
            long emp = (long)site.Scalar("Select ID From Employees Where Code = 'E900'");
            WebForm web = site.Enter();
            try
            {
                // The upload page is opened with the file name 127.0.0.1.jpg, the same name the
                // photo is later fetched under. The upload answers with a plain text status.
                web.Get("UploadSignatureFile.aspx?FileName=127.0.0.1.jpg");
                Assert.Equal("OK_UPLOAD_SUCCESSFULL", web.Upload("file", "sign.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }).Trim());
                web.Get("registers/Visitors.aspx");
                Assert.Contains("Badge Colour", web.Html);
                // btnGetImage makes the page show the photo stored under that same name.
                Assert.Contains("/include/images/visitor/127.0.0.1.jpg", web.Post(null, "btnGetImage"));
                Dictionary<string, string> form = Visitor("Anita", "Acme Tools", DateTime.Now.AddMinutes(-5));
                form["hdnToMeetPersonID"] = emp.ToString();
                form["txtPerToMet"] = "Meera Nair";
                // Items are code^description^qty^taken, separated by |. They are stored as Laptop
                // qty 1 taken -1 and Bag qty 2 taken 0, as checked below.
                form["hdnVisitorItems"] = "LT1^Laptop^1^1|BG^Bag^2^0|";
                // With CAPTURE as the last sign click, the save stores the uploaded signature
                // under the new entry's ID plus .jpg, and the photo is stored the same way.
                form["hdnSignLastClick"] = "CAPTURE";
                form["UDF1"] = "Green";
                string html = web.Post(form, "btnSave");
                long id = (long)site.Scalar("Select Max(ID) From VisitorRegister");
                // After saving, the page redirects with print=<id> and sets up an automatic pass
                // print.
                Assert.Contains("print=" + id, web.Url.Query);
                Assert.Contains("Meera Nair", html);
                Assert.Equal(id.ToString(), WebForm.Fields(html)["hdnPrintPassID"]);
                Assert.Equal("True", WebForm.Fields(html)["hdnAutoPrintAfterSave"]);
                Assert.Contains("PopupPrint.aspx?Print=1&PassNo=", html);
                // One concatenated string checks company, contact names, purpose, department, host
                // ID, UDF value, both image names and IsAppointment 0 in a single query.
                Assert.Equal("Acme Tools|Anita|Visitor|461|301|" + emp + "|Green|" + id + ".jpg|" + id + ".jpg|0", site.Scalar(
                    "Select Cm.CompanyName || '|' || C.FirstName || '|' || C.LastName || '|' || V.Purpose || '|' || V.DeptID || '|' || V.ToMeetPersonID || '|' || V.UDF1 || '|' || V.ImageFileName || '|' || V.SignatureImageFileName || '|' || V.IsAppointment" +
                    " From (VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID) Inner Join Company Cm On Cm.ID = V.CompanyID Where V.ID = " + id));
                // The subquery orders items by SortNo for group_concat, and the CAST turns Qty
                // into a whole number.
                Assert.Equal("Laptop 1 -1|Bag 2 0", site.Scalar("Select group_concat(ItemDesc || ' ' || CAST(Qty AS INTEGER) || ' ' || IsItemTaken, '|') From (Select * From VisitorItems Where EID = " + id + " Order By SortNo)"));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(site.WebRoot, "include", "images", "sign", id + ".jpg")));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(site.WebRoot, "include", "images", "visitor", id + ".jpg")));
            }
            finally
            {
                // Puts UDF1 back even when an assert fails.
                site.Exec("Update UdfDefs Set IsActive = 0, Caption = 'UDF 1' Where RegID = 100 And Code = 'UDF1'");
            }
        }
        [Fact]
        public void AFutureTimeABadUdfDateAndAMissingTimeInAreRefused()
        {
            // UDF2 becomes a date field so an impossible date can be posted.
            site.Exec("Update UdfDefs Set IsActive = -1, Type = 'Date', Caption = 'Permit Date' Where RegID = 100 And Code = 'UDF2'");
            WebForm web = site.Enter();
            try
            {
                web.Get("registers/Visitors.aspx");
                // A time in two hours ahead is refused.
                Assert.Contains("Time In cannot be in future!", web.Post(Visitor("Future", "", DateTime.Now.AddHours(2)), "btnSave"));
                Dictionary<string, string> form = Visitor("Baddate", "", DateTime.Now.AddMinutes(-1));
                // 31/02/2024 fits the dd/MM/yyyy shape but is not a real date.
                form["UDF2$txtDate"] = "31/02/2024";
                Assert.Contains("Invalid date format in Permit Date! Please enter the date in dd/MM/yyyy", web.Post(form, "btnSave"));
                form = Visitor("Notime", "", DateTime.Now);
                // An empty time in is not caught by the page: the save throws, and the site's
                // exception page shows the parse message.
                form["dpkDateTimeIn$txtDate"] = "";
                form["UDF2$txtDate"] = "";
                web.Post(form, "btnSave");
                Assert.EndsWith("/exception.aspx", web.Url.AbsolutePath);
                Assert.Contains("<b>Message:</b> String was not recognized as a valid DateTime.", web.Html);
                // None of the three attempts left a register entry.
                Assert.Equal(0L, site.Scalar("Select Count(*) From VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID Where C.FirstName In ('Future', 'Baddate', 'Notime')"));
            }
            finally
            {
                site.Exec("Update UdfDefs Set IsActive = 0, Type = 'Text', Caption = 'UDF 2' Where RegID = 100 And Code = 'UDF2'");
            }
        }

        [Fact]
        public void SaveCopyEditCheckOutAndDeleteOpenVisits()
        {
            // Back-dated checkouts are allowed so a visitor can be checked out ten minutes ago;
            // the finally block sets the flag back to True.
            site.Exec("Update Config Set [Value] = 'False' Where Name = 'Do_Not_Allow_Back_Dated_Checkouts'");
            // A non-admin login with role 10, using the admin's stored password.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'clerk', Pwd, 'Desk', 'Clerk', 10, -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            try
            {
                WebForm web = site.Enter();
                // btnCopy saves and reopens the form as a copy that keeps the company and clears
                // the name.
                long first = CheckIn(web, "Dev", "Globex", DateTime.Now.AddMinutes(-30), "btnCopy");
                Assert.Contains("id=" + first + "&Copy=1", web.Url.Query);
                Dictionary<string, string> copy = WebForm.Fields(web.Html);
                Assert.Equal("Globex", copy["txtCompany"]);
                Assert.Equal("", copy["txtName"]);
                // Only the name, last name and time in are posted, yet both entries end up with
                // one company ID, so the copy carries its company through.
                web.Post(new Dictionary<string, string> { { "txtName", "Esha" }, { "txtLName", "Visitor" }, { "dpkDateTimeIn$txtDate", WebForm.DatePickerText(DateTime.Now.AddMinutes(-30)) } }, "btnSave");
                Assert.Equal(1L, site.Scalar("Select Count(Distinct V.CompanyID) From VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID Where C.FirstName In ('Dev', 'Esha')"));

                web.Get("registers/Visitors.aspx?id=" + first);
                Assert.Equal("Dev", WebForm.Fields(web.Html)["txtName"]);
                // A form opened with ?id edits that entry in place when only remarks are posted.
                web.Post(new Dictionary<string, string> { { "txtRemarks", "Edited" } }, "btnSave");
                Assert.Equal("Edited", site.Scalar("Select Remarks From VisitorRegister Where ID = " + first));

                string html = web.Get("registers/Visitors.aspx");
                // The row's out button with nothing else posted sets DateTimeOut on the first
                // entry.
                web.Post(null, RowField(html, ">Dev Visitor<", "btnOut"));
                Assert.Equal(1L, site.Scalar("Select Count(*) From VisitorRegister Where DateTimeOut Is Not Null And ID = " + first));
                html = web.Get("registers/Visitors.aspx");
                string outAt = RowField(html, ">Esha Visitor<", "dpkDateTimeOut$txtDate"), button = RowField(html, ">Esha Visitor<", "btnOut");
                // An hour ahead is refused. Ten minutes ago is then stored, and the first 16
                // characters check it to the minute.
                Assert.Contains("Time Out cannot be in future!", web.Post(new Dictionary<string, string> { { outAt, WebForm.DatePickerText(DateTime.Now.AddHours(1)) } }, button));
                DateTime at = DateTime.Now.AddMinutes(-10);
                web.Post(new Dictionary<string, string> { { outAt, WebForm.DatePickerText(at) } }, button);
                Assert.Equal(at.ToString("yyyy-MM-dd HH:mm"), site.Scalar("Select substr(DateTimeOut, 1, 16) From VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID Where C.FirstName = 'Esha'"));

                // Three open visits to delete under different conditions.
                CheckIn(web, "Fay", "", DateTime.Now.AddMinutes(-5));
                CheckIn(web, "Gus", "", DateTime.Now.AddMinutes(-5));
                CheckIn(web, "Hal", "", DateTime.Now.AddMinutes(-5));
                html = web.Get("registers/Visitors.aspx");
                web.Post(null, RowField(html, ">Fay Visitor<", "btnDelete"));
                Assert.Equal(0L, site.Scalar("Select Count(*) From Contacts C Inner Join VisitorRegister V On C.ID = V.ContactID Where C.FirstName = 'Fay'"));
                // closed after the list was shown: the admin may still delete it, a clerk may not
                html = web.Get("registers/Visitors.aspx");
                // The list was fetched while both were open. They are closed only afterwards, so
                // the delete must judge the entry as it is when the post arrives.
                site.Exec("Update VisitorRegister Set DateTimeOut = CreatedOn Where ContactID In (Select ID From Contacts Where FirstName In ('Gus', 'Hal'))");
                web.Post(null, RowField(html, ">Gus Visitor<", "btnDelete"));
                Assert.Equal(0L, site.Scalar("Select Count(*) From Contacts C Inner Join VisitorRegister V On C.ID = V.ContactID Where C.FirstName = 'Gus'"));
                // Reopened so the clerk's list, fetched next, shows it with a delete button, then
                // closed again before the clerk posts.
                site.Exec("Update VisitorRegister Set DateTimeOut = Null Where ContactID In (Select ID From Contacts Where FirstName = 'Hal')");
                WebForm clerk = site.Enter("clerk", "admin");
                html = clerk.Get("registers/Visitors.aspx");
                site.Exec("Update VisitorRegister Set DateTimeOut = CreatedOn Where ContactID In (Select ID From Contacts Where FirstName = 'Hal')");
                Assert.Contains("This entry is closed and cannot be deleted by a non-admin!", clerk.Post(null, RowField(html, ">Hal Visitor<", "btnDelete")));
            }
            finally
            {
                site.Exec("Update Config Set [Value] = 'True' Where Name = 'Do_Not_Allow_Back_Dated_Checkouts'");
            }
        }

        [Fact]
        public void OpenVisitsAreListedPerSubRegisterWithOverdueRowsHighlightedSortedAndPaged()
        {
            // Eleven visits go to sub-register 31 and the twelfth, LstMain, to 30. All came in two
            // hours ago; only index 3 was due out an hour ago and is therefore overdue.
            for (int i = 0; i < 12; i++)
            {
                site.Exec("Insert into Contacts(FirstName, LastName, IsActive) Values ('Lst" + (i == 11 ? "Main" : i.ToString("00")) + "', 'Queue', -1)");
                // Max(ID) from Contacts ties each visit to the contact inserted just before.
                site.Exec("Insert into VisitorRegister(SRegID, ContactID, PersonCount, DateTimeIn, DateTimeOutExpected, IsAppointment) Select " + (i == 11 ? 30 : 31) + ", Max(ID), 1, datetime('now', 'localtime', '-2 hours'), datetime('now', 'localtime', '" + (i == 3 ? "-1" : "+3") + " hours'), 0 From Contacts");
            }
            WebForm web = site.Enter();
            // The first page lists Lst00 but not Lst10, and LstMain from the other sub-register is
            // absent.
            string html = web.Get("registers/Visitors.aspx?SubRegister=31");
            Assert.Contains("Visitor Register: Reception", html);
            Assert.Contains("Lst00 Queue", html);
            Assert.DoesNotContain("Lst10 Queue", html);
            // Only the overdue row gets the pink background.
            Assert.Matches(new Regex("<tr[^>]*background-color:Pink[^>]*>(?:(?!</tr>).)*Lst03 Queue", RegexOptions.Singleline), html);
            Assert.DoesNotMatch(new Regex("<tr[^>]*background-color:Pink[^>]*>(?:(?!</tr>).)*Lst02 Queue", RegexOptions.Singleline), html);
            Assert.DoesNotContain("LstMain Queue", html);
            // One sort click puts Lst10 before Lst09, so the order is descending. Page 2 then
            // holds Lst00 but not Lst01, which fits ten rows a page for the eleven visits.
            html = web.PostBack("gvVisitorPass", "Sort$VisitorName");
            Assert.True(html.IndexOf("Lst10 Queue") < html.IndexOf("Lst09 Queue"));
            html = web.PostBack("gvVisitorPass", "Page$2");
            Assert.Contains("Lst00 Queue", html);
            Assert.DoesNotContain("Lst01 Queue", html);
        }

        [Fact]
        public void ARoleWithoutTheRightsGetsTheAccessErrors()
        {
            // Role 9901 gets one ACL row; the asserts show listing works while adding does not.
            site.Exec("Insert into SubTypes(ID, Code, Name, SortNo, IsActive) Values (9901, 'UserRole', 'Guard', 9, -1)");
            site.Exec("Insert into ACL Values (9901, 100, -1, -1, -1, 0, 0, 0, 0, 0)");
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'guard', Pwd, 'Gate', 'Guard', 9901, -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            WebForm web = site.Enter("guard", "admin");
            string html = web.Get("registers/Visitors.aspx");
            Assert.Contains("Add Data: You are not authorized to perform this operation in this Module!", html);
            Assert.DoesNotContain("name=\"btnSave\"", html);
            Assert.Contains("Visitor Register: Main Gate", html);
            // The items popup reports its buttons disabled through hdnBtnStatus.
            Assert.Equal("false", WebForm.Fields(web.Get("PopupVisitorItems.aspx"))["hdnBtnStatus"]);
            // Both appointment pages refuse this role, and the search page renders no grid.
            Assert.Contains("You do not have access to this Module!", web.Get("registers/Appointments.aspx"));
            Assert.Contains("You do not have access to this Module!", web.Get("registers/AppointmentsSearch.aspx"));
            Assert.DoesNotContain("gvAppointments", web.Html);
        }

        [Fact]
        public void BookEditFindOpenAsVisitAndDeleteAppointments()
        {
            WebForm web = site.Enter();
            // Two days ahead at 10:00 keeps the booking in the future whenever the test runs.
            DateTime when = DateTime.Today.AddDays(2).AddHours(10);
            Dictionary<string, string> form = new Dictionary<string, string> {
                { "txtName", "Gita" }, { "txtLName", "Guest" }, { "txtCompany", "Initech" }, { "cboPOV", "460" }, { "txtPerToMet", "HR Desk" },
                { "dpkDateTimeIn$txtDate", WebForm.DatePickerText(DateTime.Now.AddHours(-1)) } };
            web.Get("registers/Appointments.aspx");
            // An expected time one hour ago is refused, and nothing is written, not even the
            // contact.
            Assert.Contains("Expected DateTime In cannot be in Past!", web.Post(form, "btnSave"));
            Assert.Equal(0L, site.Scalar("Select Count(*) From Contacts Where FirstName = 'Gita'"));
            form["dpkDateTimeIn$txtDate"] = WebForm.DatePickerText(when);
            web.Post(form, "btnSave");
            long id = (long)site.Scalar("Select V.ID From VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID Where C.FirstName = 'Gita'");
            // -1 marks an appointment, and the expected time is stored as yyyy-MM-dd HH:mm:ss.
            Assert.Equal("-1|" + when.ToString("yyyy-MM-dd HH:mm:ss") + "|Initech", site.Scalar("Select V.IsAppointment || '|' || V.DateTimeInExpected || '|' || Cm.CompanyName From VisitorRegister V Inner Join Company Cm On Cm.ID = V.CompanyID Where V.ID = " + id));

            // The save edits the appointment of the address, whatever record ID the form posts.
            site.Exec("Insert Into VisitorRegister (ContactID, Remarks, DateTimeInExpected, IsAppointment) Values (1, 'Other', '2099-01-01 10:00:00', -1)");
            object other = site.Scalar("Select max(ID) From VisitorRegister");
            web.Get("registers/Appointments.aspx?id=" + id);
            Assert.Equal(WebForm.DatePickerText(when), WebForm.Fields(web.Html)["dpkDateTimeIn$txtDate"], StringComparer.OrdinalIgnoreCase);
            // txtID carries the other entry's ID, but only the entry opened through ?id is
            // changed.
            web.Post(new Dictionary<string, string> { { "txtRemarks", "Bring ID" }, { "dpkDateTimeIn$txtDate", WebForm.DatePickerText(when.AddHours(1)) }, { "txtID", other.ToString() } }, "btnSave");
            Assert.Equal("Bring ID|" + when.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss"), site.Scalar("Select Remarks || '|' || DateTimeInExpected From VisitorRegister Where ID = " + id));
            Assert.Equal("Other", site.Scalar("Select Remarks From VisitorRegister Where ID = " + other));

            web.Get("registers/AppointmentsSearch.aspx");
            Assert.DoesNotContain(">Gita Guest<", web.Html);
            // The name search ignores case; with both date fields cleared, the booking the first
            // page did not list is found.
            Assert.Contains(">Gita Guest<", web.Post(new Dictionary<string, string> { { "txtName", "gita" }, { "dpkDateTimeInFrom$txtDate", "" }, { "dpkDateTimeInTo$txtDate", "" } }, "ImgSearch"));
            Assert.DoesNotContain(">Gita Guest<", web.Post(new Dictionary<string, string> { { "txtName", "nobody" } }, "ImgSearch"));
            // The calendar postback argument is the day count from the base date in the code.
            // Clicking that day lists the booking and fills the From date.
            string html = web.PostBack("calAppDate", (when.Date - new DateTime(2000, 1, 1)).Days.ToString());
            Assert.Contains(">Gita Guest<", html);
            Assert.StartsWith(when.ToString("dd/MM/yyyy"), WebForm.Fields(html)["dpkDateTimeInFrom$txtDate"]);

            form["txtName"] = "Hari";
            web.Get("registers/Appointments.aspx");
            web.Post(form, "btnSave");
            web.Get("registers/AppointmentsSearch.aspx");
            html = web.PostBack("calAppDate", (when.Date - new DateTime(2000, 1, 1)).Days.ToString());
            // Takes the first Delete$n command after the second booking's name, which belongs to
            // its row.
            int row = Regex.Matches(html, "Delete\\$(\\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).First(n => html.IndexOf("Delete$" + n) > html.IndexOf(">Hari Guest<"));
            Assert.DoesNotContain(">Hari Guest<", web.PostBack("gvAppointments", "Delete$" + row));
            Assert.Equal(0L, site.Scalar("Select Count(*) From VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID Where C.FirstName = 'Hari'"));

            // The search list offers a Create Pass action for the booking.
            Assert.Contains("Create Pass", html);
            // Opening the appointment on the visitor page and saving checks it in: IsAppointment
            // becomes 0 and DateTimeIn gets a value.
            web.Get("registers/Visitors.aspx?id=" + id);
            Assert.Equal("Gita", WebForm.Fields(web.Html)["txtName"]);
            Assert.Contains(">Gita Guest<", web.Post(null, "btnSave"));
            Assert.Equal("0|1", site.Scalar("Select IsAppointment || '|' || (DateTimeIn Is Not Null) From VisitorRegister Where ID = " + id));
        }
    }
}
