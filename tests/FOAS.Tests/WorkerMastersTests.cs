/*
 * Drives the two worker master pages end to end through WebForm, checking each outcome in the
 * database, on disk or in the returned HTML. Each theory runs once per page, and Of maps the page
 * name to the table, control, folder and message names that differ between them, so one test body
 * serves both. Rows are seeded straight into the tables through the Site fixture. Each test then
 * GETs a page and posts its form back. Every Post sends the fields of the page last read, so each
 * test's calls must keep the order a user's clicks would take.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>admin/NonEmployees.aspx and admin/ContractWorkers.aspx: the two masters share their
    /// jobs, so each test runs on both.</summary>
    [Collection("Site")]
    public class WorkerMastersTests
    {
        /// <summary>
        /// The Site fixture shared by the "Site" collection; it runs SQL, gives the web root and
        /// opens WebForm sessions.
        /// </summary>
        private readonly Site site;

        /// <summary>
        /// xUnit injects the collection's single Site instance, so every test class in the
        /// collection works on the same site.
        /// </summary>
        public WorkerMastersTests(Site site) { this.site = site; }

        private sealed class Master
        {
            /// <summary>
            /// The names one master uses for its page, table, grid, upload input, image folder,
            /// register table, the word its messages use for a worker, and its token-check web
            /// method.
            /// </summary>
            public string Page, Table, Grid, Upload, Image, Folder, Register, Who, Service;
        }

        private static Master Of(string page)
        {
            // Any page name other than "NonEmployees" gets the contract-worker names.
            return page == "NonEmployees"
                ? new Master { Page = page, Table = "NonEmployees", Grid = "gvNonEmployees", Upload = "fluNonEmployees", Image = "imgNonEmployee", Folder = "nonemp", Register = "NonEmployeeRegister", Who = "NonEmployee", Service = "checkNonEmpTokenExist" }
                : new Master { Page = page, Table = "ContractWorkers", Grid = "grdMain", Upload = "fluConWorker", Image = "imgContWorker", Folder = "cw", Register = "ContractWorkerRegister", Who = "Contractor", Service = "checkCWTokenExist" };
        }

        /// <summary>
        /// values is pasted after the quoted token as raw SQL: it must hold the 15 remaining
        /// columns in the listed order, with strings already quoted and NULL written out.
        /// </summary>
        private void Insert(Master m, string token, string values)
        {
            site.Exec("Insert into " + m.Table + " (TokenNo, Name, LastName, SRegID, DeptID, SectID, Category, BGrpID, BldgID, FloorID, IsActive, Address, City, DOB, ValidFrom, ValidTo) Values ('" + token + "', " + values + ")");
        }

        private string ImagePath(Master m, string file)
        {
            // Builds the path of a photo under the site's web root in include/images/<folder>, so
            // tests can check the file on disk.
            return Path.Combine(site.WebRoot, "include", "images", m.Folder, file);
        }

        [Theory, InlineData("NonEmployees"), InlineData("ContractWorkers")]
        public void AddThenEditKeepsEveryFieldAndTheDepartmentFillsItsSections(string page)
        {
            Master m = Of(page);
            WebForm web = site.Enter();
            web.Get("admin/" + m.Page + ".aspx?new=1");
            // Before a department is chosen, the section list holds only the "0" entry.
            Assert.Equal(new[] { "0" }, web.Options("cboSec").Keys);
            // Posting the department as __EVENTTARGET makes the page refill the section list for
            // department 300.
            web.PostBack("cboDeptID", "", WebForm.FieldValues("cboDeptID", "300"));
            Assert.Equal(new[] { "Front Office", "Accounts" }, web.Options("cboSec").Values.Skip(1));
            // The column query below maps cboBulding to BldgID (440), cboWork to FloorID (451) and
            // cboBusiness to BGrpID (400). Dates go in as dd/MM/yyyy.
            web.Post(WebForm.FieldValues("txtToken", "ADD-1", "txtName", "Asha", "txtLName", "Rao", "cboSec", "321", "cboCategory", m.Page == "NonEmployees" ? "420" : "430",
                "cboBulding", "440", "cboWork", "451", "cboBusiness", "400", "txtAddress", "1 Hill Road", "txtCity", "Pune",
                "txtDatePicker$txtDate", "25/12/1990", "txtValidFrom$txtDate", "01/02/2026", "txtValidTo$txtDate", "31/12/2026", "txtRemarks", "night shift"), "btnSave");
            // Url comes from the final request after redirects, so this checks the save ended on
            // the master page itself.
            Assert.EndsWith("/admin/" + m.Page + ".aspx", web.Url.AbsolutePath);
            string row = "Select SRegID||'|'||Name||'|'||LastName||'|'||ifnull(DeptID, '')||'|'||ifnull(SectID, '')||'|'||BldgID||'|'||FloorID||'|'||BGrpID||'|'||City||'|'||DOB||'|'||ValidFrom||'|'||ValidTo||'|'||IsActive||'|'||Remarks||'|'||CreatedBy From " + m.Table + " Where TokenNo = 'ADD-1'";
            string sreg = m.Page == "NonEmployees" ? "33" : "34";
            // The expected SRegID differs by master (33 or 34). The date "25/12/1990" is stored as
            // 1990-12-25 00:00:00, and -1 marks the row active.
            Assert.Equal(sreg + "|Asha|Rao|300|321|440|451|400|Pune|1990-12-25 00:00:00|2026-02-01 00:00:00|2026-12-31 00:00:00|-1|night shift|admin", site.Scalar(row));

            // Reads back what a browser would post from the edit page, so each check sees the
            // control's current value.
            Dictionary<string, string> form = WebForm.Fields(web.Get("admin/" + m.Page + ".aspx?TokenNo=ADD-1"));
            Assert.Equal("ADD-1", form["txtToken"]);
            Assert.Equal("321", form["cboSec"]);
            Assert.Equal("25/12/1990", form["txtDatePicker$txtDate"]);
            Assert.Equal("31/12/2026", form["txtValidTo$txtDate"]);
            Assert.Equal("1", form["cboStatus"]);
            // Setting cboStatus to 0 makes the row inactive. The "0" department and section are
            // stored as NULL, which ifnull shows as empty.
            web.Post(WebForm.FieldValues("txtLName", "Rao-Iyer", "cboStatus", "0", "cboDeptID", "0", "cboSec", "0"), "btnSave");
            Assert.EndsWith("/admin/" + m.Page + ".aspx", web.Url.AbsolutePath);
            // CreatedBy is dropped from the query here, and the editing login is checked in
            // LastModifiedBy instead.
            Assert.Equal(sreg + "|Asha|Rao-Iyer|||440|451|400|Pune|1990-12-25 00:00:00|2026-02-01 00:00:00|2026-12-31 00:00:00|0|night shift", site.Scalar(row.Replace("||'|'||CreatedBy", "")));
            Assert.Equal("admin", site.Scalar("Select LastModifiedBy From " + m.Table + " Where TokenNo = 'ADD-1'"));
        }

        [Theory, InlineData("NonEmployees"), InlineData("ContractWorkers")]
        public void SearchFiltersByEachField(string page)
        {
            Master m = Of(page);
            // "Or Ignore" lets the second theory run reuse department 3011 without a duplicate
            // error.
            site.Exec("Insert or Ignore into SubTypes (ID, Code, Name, SortNo, IsActive) Values (3011, 'Dept', 'Logistics', 9, -1)");
            string sreg = m.Page == "NonEmployees" ? "33" : "34", catg = m.Page == "NonEmployees" ? "421" : "431";
            // NS1 fills every filterable column and is active. NS2 leaves most of them NULL and is
            // inactive, so each filter can tell the two apart.
            Insert(m, "NS1", "'Ravi', 'Kumar', " + sreg + ", 301, 323, " + catg + ", 401, 441, 451, -1, 'Hill Road', 'Pune', '1985-03-04 00:00:00', '2026-01-10 00:00:00', '2026-06-30 00:00:00'");
            Insert(m, "NS2", "'Meena', 'Shah', NULL, 3011, NULL, NULL, NULL, NULL, NULL, 0, 'Lake View', 'Delhi', NULL, '2025-01-01 00:00:00', '2027-01-01 00:00:00'");
            WebForm web = site.Enter();
            // Each case pairs the posted filters with the sorted tokens expected. The text filters
            // match any case and any part, e.g. "avi" finds Ravi and "s2" finds NS2. NS1's
            // validity dates fall between 01/01/2026 and 31/12/2026, while NS2's 2025 start and
            // 2027 end fall outside, so each date bound alone finds only NS1.
            var cases = new List<KeyValuePair<Dictionary<string, string>, string>>
            {
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues(), "NS1 NS2"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboSubReg", sreg), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboWork", "451"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboBusiness", "401"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboDeptID", "301"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboDeptID", "3011"), "NS2"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboCategory", catg), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboBulding", "441"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboDeptID", "301", "cboSec", "323"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtName", "avi"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtLName", "sha"), "NS2"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("cboStatus", "0"), "NS2"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtAddress", "hill"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtCity", "delhi"), "NS2"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtToken", "s2"), "NS2"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtDatePicker$txtDate", "04/03/1985"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtValidFrom$txtDate", "01/01/2026"), "NS1"),
                new KeyValuePair<Dictionary<string, string>, string>(WebForm.FieldValues("txtValidTo$txtDate", "31/12/2026"), "NS1"),
            };
            foreach (var c in cases)
            {
                // Each case starts from a fresh search page so earlier filters are not carried
                // over.
                web.Get("admin/" + m.Page + ".aspx?search=1");
                // The section list holds 323 only after the department postback, so that must come
                // before the search.
                if (c.Key.ContainsKey("cboSec")) web.PostBack("cboDeptID", "", WebForm.FieldValues("cboDeptID", c.Key["cboDeptID"]));
                string html = web.Post(c.Key, "btnSearch");
                // Takes tokens only from the grid's NS links, ignoring rows other tests leave, and
                // sorts them so the order matches the expected text.
                string found = string.Join(" ", Regex.Matches(html, "TokenNo=(NS\\d)\"").Cast<Match>().Select(x => x.Groups[1].Value).OrderBy(x => x));
                // The failure message names the case's filters and what was found.
                Assert.True(c.Value == found, string.Join(",", c.Key) + " found " + found);
            }
            // A click on the Token No header sorts the list the other way.
            web.Get("admin/" + m.Page + ".aspx?search=1");
            web.Post(WebForm.FieldValues("txtToken", "NS"), "btnSearch");
            // Sort$TokenNo is the grid's sort command for that column, posted as the event
            // argument.
            string sorted = web.PostBack(m.Grid, "Sort$TokenNo");
            int ns2 = sorted.IndexOf("TokenNo=NS2\""), ns1 = sorted.IndexOf("TokenNo=NS1\"");
            // Both must be present, and NS2 must come first.
            Assert.True(ns2 > 0 && ns2 < ns1);
        }

        [Theory, InlineData("NonEmployees"), InlineData("ContractWorkers")]
        public void DeleteAndTheRefusalsOfSave(string page)
        {
            Master m = Of(page);
            Insert(m, "DEL-1", "'Old', 'Hand', NULL, NULL, NULL, NULL, NULL, NULL, NULL, -1, '', '', NULL, NULL, NULL");
            // DEL-2 gets a register row below, so its delete must be refused while DEL-1's goes
            // through.
            Insert(m, "DEL-2", "'In', 'Use', NULL, NULL, NULL, NULL, NULL, NULL, NULL, -1, '', '', NULL, NULL, NULL");
            site.Exec("Insert into " + m.Register + " (TokenNo, DateTimeIn, CreatedBy) Values ('DEL-2', '2026-01-05 09:00:00', 'admin')");
            WebForm web = site.Enter();

            web.Get("admin/" + m.Page + ".aspx?new=1");
            // The lower-case "del-1" still counts as taken, so the duplicate check ignores case.
            Assert.Contains("Token No already exists!", web.Post(WebForm.FieldValues("txtToken", "del-1", "txtLName", "X"), "btnSave"));
            Assert.Contains("Date of Birth cannot be in future!", web.Post(WebForm.FieldValues("txtToken", "DEL-3", "txtLName", "X", "txtDatePicker$txtDate", "01/01/2099"), "btnSave"));
            // The refused save must leave no row behind.
            Assert.Equal(0L, site.Scalar("Select count(*) From " + m.Table + " Where TokenNo = 'DEL-3'"));

            web.Get("admin/" + m.Page + ".aspx?search=1");
            web.Post(WebForm.FieldValues("txtToken", "DEL-2"), "btnSearch");
            // Delete$0 is the delete command of the grid's first row, which the token search has
            // narrowed to DEL-2.
            Assert.Contains("Cannot delete this " + m.Who + "! It's being referenced by " + m.Who, web.PostBack(m.Grid, "Delete$0"));
            web.Get("admin/" + m.Page + ".aspx?search=1");
            web.Post(WebForm.FieldValues("txtToken", "DEL-1"), "btnSearch");
            web.PostBack(m.Grid, "Delete$0");
            Assert.EndsWith("/admin/" + m.Page + ".aspx", web.Url.AbsolutePath);
            Assert.Equal(0L, site.Scalar("Select count(*) From " + m.Table + " Where TokenNo = 'DEL-1'"));
            // The refused delete must leave DEL-2 in place.
            Assert.Equal(1L, site.Scalar("Select count(*) From " + m.Table + " Where TokenNo = 'DEL-2'"));
        }

        [Theory, InlineData("NonEmployees"), InlineData("ContractWorkers")]
        public void PhotoComesFromTheWebcamOrAnUploadAndCanBeCleared(string page)
        {
            Master m = Of(page);
            WebForm web = site.Enter();
            web.Get("admin/" + m.Page + ".aspx?new=1");
            // Each capture writes a temporary "__" file under the token's name, with a time query
            // that keeps it from being cached.
            for (int i = 0; i < 3; i++) // the photo can be taken again
                Assert.Contains("/" + m.Folder + "/__CAM-1.jpg?time=", web.Post(WebForm.FieldValues("txtToken", "CAM-1"), "btnGetImage"));
            // Saving renames the temporary photo to the token's name and stores its extension.
            web.Post(WebForm.FieldValues("txtToken", "CAM-1", "txtLName", "Lens"), "btnSave");
            Assert.Equal("jpg", site.Scalar("Select ImageFileExtn From " + m.Table + " Where TokenNo = 'CAM-1'"));
            Assert.True(File.Exists(ImagePath(m, "CAM-1.jpg")));
            Assert.False(File.Exists(ImagePath(m, "__CAM-1.jpg")));

            Assert.Contains("/" + m.Folder + "/CAM-1.jpg?time=", web.Get("admin/" + m.Page + ".aspx?TokenNo=CAM-1"));
            // Posting btn_inline as __EVENTTARGET runs the upload, and a .txt file is refused.
            Assert.Contains("Please select a valid image file to upload", web.Upload(m.Upload, "notes.txt", new byte[] { 65 }, WebForm.FieldValues("__EVENTTARGET", "btn_inline")));
            byte[] png;
            // Builds a real 8x8 PNG in memory for the upload.
            using (Bitmap b = new Bitmap(8, 8))
            using (MemoryStream s = new MemoryStream()) { b.Save(s, ImageFormat.Png); png = s.ToArray(); }
            // An uploaded photo is kept under the client's address until the record is saved.
            Assert.Contains("/" + m.Folder + "/127.0.0.1.png?time=", web.Upload(m.Upload, "face.png", png, WebForm.FieldValues("__EVENTTARGET", "btn_inline")));
            // A null set posts the page's fields as they stand, photo included.
            web.Post(null, "btnSave");
            Assert.Equal("png", site.Scalar("Select ImageFileExtn From " + m.Table + " Where TokenNo = 'CAM-1'"));
            Assert.True(File.Exists(ImagePath(m, "CAM-1.png")));
            // A new photo replaces the old file rather than sitting beside it.
            Assert.False(File.Exists(ImagePath(m, "CAM-1.jpg")));

            web.Get("admin/" + m.Page + ".aspx?TokenNo=CAM-1");
            // Clearing shows the placeholder image right away, but the record changes only on the
            // following save.
            Assert.Contains("__photo_unavailable.gif", web.Post(null, "btnClearImage"));
            web.Post(null, "btnSave");
            // A cleared photo leaves an empty extension, not NULL, and its file is gone.
            Assert.Equal("", site.Scalar("Select ImageFileExtn From " + m.Table + " Where TokenNo = 'CAM-1'"));
            Assert.False(File.Exists(ImagePath(m, "CAM-1.png")));

            // A token that names a parent folder saves the record but puts no photo outside the image folder.
            web.Get("admin/" + m.Page + ".aspx?new=1");
            web.Upload(m.Upload, "face.png", png, WebForm.FieldValues("__EVENTTARGET", "btn_inline"));
            Assert.Contains("Data saved successfully but failed to upload the " + m.Who + " image file!", web.Post(WebForm.FieldValues("txtToken", "../CAM-2", "txtLName", "Lens"), "btnSave"));
            // Path.Combine keeps the "..", so this checks the parent of the image folder.
            Assert.False(File.Exists(ImagePath(m, "../CAM-2.png")));

            // A webcam server configured for the client's address that does not answer.
            site.Exec("Insert into SubTypes (ID, Code, Name, SortNo, IsActive) Values (3090, 'RWCS', '127.0.0.1^http://127.0.0.1:9/frame.jpg', 1, -1)");
            // The row is removed in finally, so later tests and the other master's run start
            // without this webcam entry.
            try
            {
                web.Get("admin/" + m.Page + ".aspx?TokenNo=CAM-1");
                string html = web.Post(null, "btnGetImage");
                // On failure the page names the URL it tried for this address.
                Assert.Contains("Configured/Default Webcam Server URL for the IP: http://127.0.0.1:9/frame.jpg", html);
                Assert.Contains("__photo_unavailable.gif", html);
            }
            finally
            {
                site.Exec("Delete From SubTypes Where ID = 3090");
            }
        }

        [Theory, InlineData("NonEmployees"), InlineData("ContractWorkers")]
        public void TheTokenBoxAsksTheWebServiceWhetherTheTokenIsTaken(string page)
        {
            Master m = Of(page);
            Insert(m, "TOK-1", "'', 'Taken', NULL, NULL, NULL, NULL, NULL, NULL, NULL, -1, '', '', NULL, NULL, NULL");
            WebForm web = site.Enter();
            string html = web.Get("admin/" + m.Page + ".aspx?new=1");
            Assert.Contains("onblur=\"javascript:return " + m.Service + "()\"", html);
            Assert.Contains("WebServices/wsFOAS.asmx/" + m.Service + "?TokenNo=", html);
            // The method answers in plain text, and the lower-case "tok-1" finds TOK-1, so the
            // lookup ignores case.
            Assert.Equal("Exists", web.Get("WebServices/wsFOAS.asmx/" + m.Service + "?TokenNo=tok-1"));
            Assert.Equal("Not Exists", web.Get("WebServices/wsFOAS.asmx/" + m.Service + "?TokenNo=TOK-9"));
        }

        [Theory, InlineData("NonEmployees"), InlineData("ContractWorkers")]
        public void ALoginWithoutRightsOnTheModuleIsTurnedAway(string page)
        {
            // A role with no ACL rows.
            site.Exec("Insert or Ignore into SubTypes (ID, Code, Name, SortNo, IsActive) Values (3092, 'UserRole', 'No Rights', 9, -1)");
            // The new login copies admin's password hash, so it can sign in like admin but holds
            // the role with no rights.
            site.Exec("Insert or Ignore into UserLogins (LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'noright', Pwd, 'Desk', 'Clerk', 3092, -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            string html = site.Enter("noright").Get("admin/" + page + ".aspx?new=1");
            Assert.Contains("You do not have access to this Module!", html);
            // The refused page must not render the form's save button.
            Assert.DoesNotContain("btnSave", html);
        }
    }
}
