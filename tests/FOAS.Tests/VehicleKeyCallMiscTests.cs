/*
 * End-to-end tests for the vehicle, key, call and miscellaneous register pages. Each test seeds
 * rows through the shared Site fixture, opens a session with site.Enter and drives the pages
 * through WebForm Get and Post round trips, then checks the database with scalar queries.
 * WebForm.Post always sends the form of the page loaded last, so every Post here follows a Get or
 * Post of the page it targets. The three private helpers find a control's generated name in a grid
 * row, post that row's delete button and confirm the row count fell to zero. One test turns a
 * system setting off and restores it in a finally block, so later tests see the default again.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>The vehicle, key, call and miscellaneous registers and their search pages.</summary>
    [Collection("Site")]
    public class VehicleKeyCallMiscTests
    {
        /// <summary>
        /// The fixture xUnit hands to every test in the "Site" collection; database access, logins,
        /// settings and sent mails all go through it. Each test seeds rows under codes and names of
        /// its own, and its queries find those rows by them.
        /// </summary>
        private readonly Site site;

        public VehicleKeyCallMiscTests(Site site) { this.site = site; }

        /// <summary>A date and time some minutes from now, as the admin's date picker writes it.</summary>
        private static string Stamp(int minutes)
        {
            // The minutes may be negative. The format stops at minutes, so Stamp(0) taken at
            // 14:05:40 gives "... 02:05 PM", which is a little before now; that is why Stamp(0)
            // passes the pages' "cannot be in future" checks while Stamp(30) fails them.
            return WebForm.DatePickerText(DateTime.Now.AddMinutes(minutes));
        }

        /// <summary>The form name of a control in the grid row that shows the text.</summary>
        private static string InRow(string html, string text, string id)
        {
            // The non-greedy Singleline match takes each <tr> up to its first </tr>. The first row
            // that contains the text and holds a name ending in "$" plus the id wins, and its full
            // generated name is returned, e.g. "...$btnDelete". First throws if no row qualifies.
            return Regex.Matches(html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline).Cast<Match>()
                .Where(row => row.Value.Contains(text))
                .Select(row => Regex.Match(row.Value, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\""))
                .First(m => m.Success).Groups[1].Value;
        }

        /// <summary>
        /// The asserts compare the boxed result directly against 0L, 1L and doubles such as 5.5, so
        /// they depend on the type Scalar returns for each column.
        /// </summary>
        private object Value(string sql) { return site.Scalar(sql); }

        /// <summary>Deletes the grid row that shows the text and checks the row is gone.</summary>
        private void DeleteRow(WebForm web, string html, string rowText, string countSql)
        {
            // The html argument is used only to find the button's name. The post itself goes from
            // web's current page, so callers pass the html of the page web holds now.
            web.Post(null, InRow(html, rowText, "btnDelete"));
            Assert.Equal(0L, Value(countSql));
        }

        /// <summary>Searches on a search page and deletes the row found from its result.</summary>
        private void SearchAndDelete(WebForm web, string page, string field, string value, string rowText, string countSql)
        {
            web.Get("registers/" + page);
            // The search result page is the one that carries the delete buttons, so the row is
            // found and deleted from it.
            DeleteRow(web, web.Post(WebForm.FieldValues(field, value), "btnSearch"), rowText, countSql);
        }

        [Fact]
        public void VehicleGoesOutWithAnEmployeeIsEditedToATypedDriverAndDeleted()
        {
            site.Exec("Insert Into Vehicles(RegNo, Type, Make, IsActive) Values ('VH-101', 600, 'Tata', -1)");
            site.Exec("Insert Into Employees(Code, Name, LastName, IsActive) Values ('VE1', 'Ravi', 'Kumar', -1)");
            WebForm web = site.Enter();
            web.Get("registers/Vehicles.aspx");
            // hdntxtEmpType tells the page how to read txtEmpCode. The expected-in time is a
            // minute ago.
            string html = web.Post(WebForm.FieldValues("txtVechRegNo", "VH-101", "txtEmpCode", "VE1", "hdntxtEmpType", "employee", "txtStKm", "1200",
                "txtFuel", "5.5", "txtPurpose", "Bank", "dtExpInTime$txtDate", Stamp(-1)), "btnImgSave");
            string id = Value("Select ID From VehicleRegister Where Purpose = 'Bank'").ToString();
            // The typed code must resolve to the employee's ID in EmpID.
            Assert.Equal(Value("Select ID From Employees Where Code = 'VE1'"), Value("Select EmpID From VehicleRegister Where ID = " + id));
            Assert.Equal(5.5, Value("Select Fuel From VehicleRegister Where ID = " + id));
            // The fresh row is drawn pink, and its driver cell joins Name and LastName into "Ravi
            // Kumar".
            Assert.Matches("background-color:Pink;\">\\s*<td>VH-101</td><td>Ravi Kumar</td>", html);
            // A vehicle that is out is not offered by the vehicle popup.
            Assert.DoesNotContain("VH-101", web.Get("PopupVehicles.aspx"));

            html = web.Get("registers/Vehicles.aspx?ID=" + id);
            Assert.Equal("Ravi Kumar", WebForm.Fields(html)["txtEmpName"]);
            // Clearing the code and typing a name must drop EmpID and keep the typed name, as 66
            // checks.
            web.Post(WebForm.FieldValues("txtEmpCode", "", "txtEmpName", "Visiting Driver", "txtPurpose", "Airport"), "btnImgSave");
            Assert.Equal(1L, Value("Select Count(*) From VehicleRegister Where ID = " + id + " And EmpID Is Null And Name = 'Visiting Driver' And Purpose = 'Airport'"));

            html = web.Get("registers/Vehicles.aspx");
            DeleteRow(web, html, "VH-101", "Select Count(*) From VehicleRegister Where ID = " + id);
            // After deleting the register row, the vehicle is offered by the popup again.
            Assert.Contains("VH-101", web.Get("PopupVehicles.aspx"));
            // a type whose ID is part of the car's (600) lists no car
            site.Exec("Insert Into SubTypes(ID, Code, Name, SortNo, IsActive) Values (60, 'VehType', 'Bus', 3, -1)");
            // The popup is loaded first so the search posts its own form with cboVechType set.
            web.Get("PopupVehicles.aspx");
            Assert.DoesNotContain("VH-101", web.Post(WebForm.FieldValues("cboVechType", "60"), "btnSearch"));
        }

        [Fact]
        public void VehicleCheckOutRefusesUnknownVehiclesAndCodesOneAlreadyOutAndAFutureTime()
        {
            site.Exec("Insert Into Vehicles(RegNo, Type, Make, IsActive) Values ('VH-301', 601, 'Force', -1)");
            WebForm web = site.Enter();
            web.Get("registers/Vehicles.aspx");
            // The refusal message starts with the registration number that was typed.
            Assert.Contains("NOPE! Vehicle No is invalid!", web.Post(WebForm.FieldValues("txtVechRegNo", "NOPE"), "btnImgSave"));
            Assert.Contains("Code is invalid!", web.Post(WebForm.FieldValues("txtVechRegNo", "VH-301", "txtEmpCode", "X9", "hdntxtEmpType", "employee"), "btnImgSave"));
            // The same unknown code X9 gets a different message when the hidden type says
            // contractor.
            Assert.Contains("Token No is invalid!", web.Post(WebForm.FieldValues("txtVechRegNo", "VH-301", "txtEmpCode", "X9", "hdntxtEmpType", "contractor"), "btnImgSave"));
            Assert.Contains("DateTime Out cannot be in future!", web.Post(WebForm.FieldValues("txtVechRegNo", "VH-301", "dtOutTime$txtDate", Stamp(30)), "btnImgSave"));
            // A valid check-out, typed driver and current time, that makes the vehicle out for the
            // next attempt.
            web.Post(WebForm.FieldValues("txtVechRegNo", "VH-301", "txtEmpCode", "", "txtEmpName", "First Driver", "dtOutTime$txtDate", Stamp(0)), "btnImgSave");
            web.Get("registers/Vehicles.aspx");
            // A reload comes first so the post goes from a fresh form. Row 90's count of one shows
            // the refused second check-out wrote nothing.
            Assert.Contains("VH-301! This Vehicle already checked out!", web.Post(WebForm.FieldValues("txtVechRegNo", "VH-301", "txtEmpName", "Second Driver"), "btnImgSave"));
            Assert.Equal(1L, Value("Select Count(*) From VehicleRegister R Inner Join Vehicles V On V.ID = R.VehicleID Where V.RegNo = 'VH-301'"));
        }

        [Fact]
        public void TheListsCheckVehiclesInKeysBackAndEntriesOut()
        {
            site.Exec("Insert Into Vehicles(RegNo, Type, Make, IsActive) Values ('VH-201', 602, 'Ashok', -1)");
            site.Exec("Insert Into ContractWorkers(TokenNo, Name, LastName, IsActive) Values ('VC1', 'Mohan', 'Das', -1)");
            // A key out with no DateTimeIn, and at 99 an item in with no DateTimeOut, so both show
            // in the pending lists.
            site.Exec("Insert Into KeysRegister(SRegID, Name, KeyNumbers, KeyCount, DateTimeOut, CreatedBy) Values (38, 'Store Keeper', 'K-77', 1, '2024-01-02 09:00:00', 'admin')");
            site.Exec("Insert Into MiscellaneousRegister(SRegID, Name, Qty, DateTimeIn, CreatedBy) Values (40, 'Spare Tyre', 1, '2024-01-02 09:00:00', 'admin')");
            // with no back-dated check-outs (the default) there is no time to type: the key comes back now
            WebForm web = site.Enter();
            string html = web.Get("registers/Keys.aspx?SubRegister=38");
            Assert.DoesNotContain("txtTimeIN", html);
            // The row's btnIn alone stamps the return; the list sent back drops the key.
            html = web.Post(null, InRow(html, "K-77", "btnIn"));
            Assert.Equal(1L, Value("Select Count(*) From KeysRegister Where KeyNumbers = 'K-77' And DateTimeIn Is Not Null"));
            Assert.DoesNotContain("K-77", html);
            // With back-dated check-outs allowed, the pending rows carry their own time and KM
            // inputs. The finally block at 128 puts the setting back even if an assert fails.
            site.Setting("system", "Do_Not_Allow_Back_Dated_Checkouts", "False");
            try
            {
                // A new session is opened after the setting changes.
                web = site.Enter();
                web.Get("registers/Vehicles.aspx");
                html = web.Post(WebForm.FieldValues("txtVechRegNo", "VH-201", "txtEmpCode", "VC1", "hdntxtEmpType", "contractor", "txtStKm", "300"), "btnImgSave");
                // The contractor token fills CWID, not EmpID.
                Assert.Equal(Value("Select ID From ContractWorkers Where TokenNo = 'VC1'"), Value("Select CWID From VehicleRegister Where StartKM = 300"));
                Assert.Contains("Mohan Das", html);
                // Every InRow here reads the names from the page saved at 112, although web's
                // current page changes after each refused post, so this relies on the row's
                // control names staying the same across these postbacks.
                Assert.Contains("DateTime In cannot be in future!", web.Post(WebForm.FieldValues(InRow(html, "VH-201", "txtActInTime$txtDate"), Stamp(30)), InRow(html, "VH-201", "btnIn")));
                // Three hours back is earlier than the check-out saved moments before.
                Assert.Contains("DateTime In should be greater than DateTime Out!", web.Post(WebForm.FieldValues(InRow(html, "VH-201", "txtActInTime$txtDate"), Stamp(-180)), InRow(html, "VH-201", "btnIn")));
                // A valid return with end KM 340 over start KM 300 closes the row, and the list
                // sent back drops the vehicle.
                html = web.Post(WebForm.FieldValues(InRow(html, "VH-201", "txtActInTime$txtDate"), Stamp(0), InRow(html, "VH-201", "txtEndKM"), "340"), InRow(html, "VH-201", "btnIn"));
                Assert.Equal(1L, Value("Select Count(*) From VehicleRegister Where StartKM = 300 And EndKM = 340 And DateTimeIn Is Not Null"));
                Assert.DoesNotContain("VH-201", html);

                html = web.Get("registers/Miscellaneous.aspx?SubRegister=40");
                // In dd/MM/yyyy this text is 2 January 2024 at 17:00, which row 123 expects back.
                // It is later than the 09:00 entry, so the back-dated out time is accepted.
                html = web.Post(WebForm.FieldValues(InRow(html, "Spare Tyre", "txtTimeOut$txtDate"), "02/01/2024 05:00 PM"), InRow(html, "Spare Tyre", "btnOut"));
                Assert.Equal(new DateTime(2024, 1, 2, 17, 0, 0), Convert.ToDateTime(Value("Select DateTimeOut From MiscellaneousRegister Where Name = 'Spare Tyre'")));
                Assert.DoesNotContain("Spare Tyre", html);
            }
            finally
            {
                site.Setting("system", "Do_Not_Allow_Back_Dated_Checkouts", "True");
            }
        }

        [Fact]
        public void KeyIssuedToAContractWorkerIsEditedToAnEmployeeSearchedAndDeleted()
        {
            site.Exec("Insert Into Employees(Code, Name, LastName, IsActive) Values ('KE1', 'Sita', 'Raman', -1)");
            site.Exec("Insert Into ContractWorkers(TokenNo, Name, LastName, IsActive) Values ('KC1', 'Arun', 'Nair', -1)");
            WebForm web = site.Enter();
            web.Get("registers/Keys.aspx");
            // Only the code KC1 is typed, yet CWID is set, so the page resolves an untyped code
            // against contract workers, as row 141 shows.
            string html = web.Post(WebForm.FieldValues("txtEmpCode", "KC1", "txtEmpName", "Arun Nair", "txtNoofKeys", "2", "txtKeyNo", "K-11,K-12", "dtInTime$txtDate", Stamp(-1)), "btnSave");
            string id = Value("Select ID From KeysRegister Where KeyNumbers = 'K-11,K-12'").ToString();
            Assert.Equal(Value("Select ID From ContractWorkers Where TokenNo = 'KC1'"), Value("Select CWID From KeysRegister Where ID = " + id));
            Assert.Matches("background-color:Pink;\">\\s*<td>Arun Nair</td><td>K-11,K-12</td>", html);

            Assert.Equal("Arun Nair", WebForm.Fields(web.Get("registers/Keys.aspx?id=" + id))["txtEmpName"]);
            // Switching to an employee must clear CWID as it sets EmpID.
            web.Post(WebForm.FieldValues("txtEmpCode", "KE1", "hdntxtEmpType", "employee", "txtEmpName", "Sita Raman"), "btnSave");
            Assert.Equal(1L, Value("Select Count(*) From KeysRegister Where ID = " + id + " And CWID Is Null And EmpID = (Select ID From Employees Where Code = 'KE1')"));

            web.Get("registers/Keys.aspx");
            // A name with no code leaves both EmpID and CWID null.
            html = web.Post(WebForm.FieldValues("txtEmpName", "Night Guard", "txtNoofKeys", "1", "txtKeyNo", "K-13"), "btnSave");
            Assert.Equal(1L, Value("Select Count(*) From KeysRegister Where Name = 'Night Guard' And EmpID Is Null And CWID Is Null"));
            DeleteRow(web, html, "K-13", "Select Count(*) From KeysRegister Where KeyNumbers = 'K-13'");

            // "Raman" matches the edited row only because row 145 renamed it to Sita Raman.
            SearchAndDelete(web, "KeysSearch.aspx", "txtEmpName", "Raman", "K-11,K-12", "Select Count(*) From KeysRegister Where ID = " + id);
        }

        [Fact]
        public void CallForAPickedEmployeeIsMailedAndKeepsItsEmployeeWhenEdited()
        {
            site.Exec("Insert Into Employees(Code, Name, LastName, MailID1, IsActive) Values ('CE1', 'Meena', 'Iyer', 'meena@example.com', -1)");
            string emp = Value("Select ID From Employees Where Code = 'CE1'").ToString();
            WebForm web = site.Enter();
            // On a new call, the attend-by field is prefilled with the logged-in admin's name.
            Assert.Equal("System Administrator", WebForm.Fields(web.Get("registers/Calls.aspx"))["txtAttendBy"]);
            // hdntxtEmpID carries what the employee picker would set.
            string html = web.Post(WebForm.FieldValues("hdntxtEmpID", emp, "txtCallForId", "Meena Iyer", "txtCallFrom", "Vendor", "txtSubject", "Invoice due"), "ImgSave");
            string id = Value("Select ID From CallsRegister Where CallSubject = 'Invoice due'").ToString();
            // A call for a picked employee with a mail address is flagged as mailed.
            Assert.Equal(1L, Value("Select Count(*) From CallsRegister Where ID = " + id + " And CallForID = " + emp + " And IsItemMailed = -1"));
            // The mailed call is left out of the list sent back, unlike the typed-name call in the
            // next test.
            Assert.DoesNotContain("Invoice due", html);
            // Last throws if no sent mail names the address.
            string mail = site.Mails().Last(m => m.Contains("meena@example.com"));
            Assert.Contains("Call Registered for Meena Iyer", mail);

            html = web.Get("registers/Calls.aspx?id=" + id);
            Assert.Equal("Meena Iyer", WebForm.Fields(html)["txtCallForId"]);
            // Editing only the subject must not lose CallForID.
            web.Post(WebForm.FieldValues("txtSubject", "Invoice paid"), "ImgSave");
            Assert.Equal(1L, Value("Select Count(*) From CallsRegister Where ID = " + id + " And CallForID = " + emp + " And CallSubject = 'Invoice paid'"));

            // an employee with no last name, handed by the picker as "Gopal ", is kept too, as picked and as loaded
            site.Exec("Insert Into Employees(Code, Name, LastName, IsActive) Values ('CE2', 'Gopal', '', -1)");
            string firstNameOnly = Value("Select ID From Employees Where Code = 'CE2'").ToString();
            web.Get("registers/Calls.aspx?id=" + id);
            // The trailing space in "Gopal " is part of the value that must still match the
            // employee.
            web.Post(WebForm.FieldValues("hdntxtEmpID", firstNameOnly, "txtCallForId", "Gopal "), "ImgSave");
            web.Get("registers/Calls.aspx?id=" + id);
            web.Post(WebForm.FieldValues("txtSubject", "Quote signed"), "ImgSave");
            Assert.Equal(1L, Value("Select Count(*) From CallsRegister Where ID = " + id + " And CallForID = " + firstNameOnly + " And CallSubject = 'Quote signed'"));
        }

        [Fact]
        public void CallForATypedNameIsListedUnmailedSearchedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("registers/Calls.aspx");
            // A future call time is refused.
            Assert.Contains("DateTime cannot be in future!", web.Post(WebForm.FieldValues("txtCallForId", "Guest", "DPDateTime$txtDate", Stamp(30)), "ImgSave"));
            web.Post(WebForm.FieldValues("txtCallForId", "Front Desk Guest", "txtCallFrom", "Courier", "txtSubject", "Parcel waiting", "DPDateTime$txtDate", Stamp(0)), "ImgSave");
            // The second save posts from the form the first save returned, so no date is set.
            string html = web.Post(WebForm.FieldValues("txtCallForId", "Lobby Guest", "txtCallFrom", "Taxi", "txtSubject", "Cab arrived"), "ImgSave");
            // A typed name leaves CallForID null and the call unmailed.
            Assert.Equal(1L, Value("Select Count(*) From CallsRegister Where CallFor = 'Front Desk Guest' And CallForID Is Null And IsItemMailed = 0"));
            Assert.Contains("Parcel waiting", html);
            DeleteRow(web, html, "Cab arrived", "Select Count(*) From CallsRegister Where CallSubject = 'Cab arrived'");

            // The search matches part of the name: "Desk Guest" finds "Front Desk Guest".
            SearchAndDelete(web, "CallsSearch.aspx", "txtCallforName", "Desk Guest", "Parcel waiting", "Select Count(*) From CallsRegister Where CallSubject = 'Parcel waiting'");
        }

        [Fact]
        public void MiscellaneousEntryIsRecordedEditedSearchedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("registers/Miscellaneous.aspx");
            Assert.Contains("DateTime In cannot be in future!", web.Post(WebForm.FieldValues("txtName", "Box", "DPDate$txtDate", Stamp(30)), "btnImgSave"));
            web.Post(WebForm.FieldValues("txtName", "Courier Box", "txtQty", "3", "txtRemarks", "For stores", "DPDate$txtDate", Stamp(0)), "btnImgSave");
            // An empty quantity is stored as zero, as row 209 checks.
            string html = web.Post(WebForm.FieldValues("txtName", "Flower Basket", "txtQty", ""), "btnImgSave");
            string id = Value("Select ID From MiscellaneousRegister Where Name = 'Courier Box'").ToString();
            Assert.Equal(0.0, Value("Select Qty From MiscellaneousRegister Where Name = 'Flower Basket'"));
            Assert.Contains("Courier Box", html);

            // Loading by id fills the form, so the post at 213 edits that entry.
            Assert.Equal("3", WebForm.Fields(web.Get("registers/Miscellaneous.aspx?id=" + id))["txtQty"]);
            html = web.Post(WebForm.FieldValues("txtQty", "4"), "btnImgSave");
            Assert.Equal(4.0, Value("Select Qty From MiscellaneousRegister Where ID = " + id));
            // The row to delete comes from the list returned by the edit.
            DeleteRow(web, html, "Flower Basket", "Select Count(*) From MiscellaneousRegister Where Name = 'Flower Basket'");

            SearchAndDelete(web, "MiscellaneousSearch.aspx", "txtName", "Courier", "Courier Box", "Select Count(*) From MiscellaneousRegister Where ID = " + id);
        }

        [Fact]
        public void ARoleWithoutTheseModulesGetsTheAccessError()
        {
            site.Exec("Insert Into SubTypes(Code, Name, IsActive) Values ('UserRole', 'Gate Clerk', -1)");
            // The clerk copies Pwd from the admin row and gets the new role, which grants none of
            // these modules.
            site.Exec("Insert Into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'clerk12', Pwd, 'Gate', 'Clerk', "
                + "(Select ID From SubTypes Where Name = 'Gate Clerk'), -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            WebForm web = site.Enter("clerk12", "admin");
            // Each of the seven register and search pages must refuse the role.
            foreach (string page in new[] { "Vehicles", "Keys", "KeysSearch", "Calls", "CallsSearch", "Miscellaneous", "MiscellaneousSearch" })
            {
                string html = web.Get("registers/" + page + ".aspx");
                Assert.Contains("You do not have access to this Module!", html);
                // divMain missing shows that none of the page body was rendered with the error.
                Assert.DoesNotContain("divMain", html);
            }
        }
    }
}
