/*
 * Covers material gate passes from saving and editing through search, delete, returns and
 * escalation mails to role access, all against the shared site and database. The constructor seeds
 * three employees, a laptop material owned by the third one and a gate clerk login only once,
 * because xunit builds a new instance for each test. Pass writes a pass and its lines straight
 * into the tables, so the search, edit and return tests do not depend on the save form; Form
 * builds the fields that this form posts. Each test keeps to its own MT-1xx gate pass numbers
 * because rows stay between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>Material gate passes, their search, returns and escalation mails.</summary>
    [Collection("Site")]
    public class MaterialTests
    {
        /// <summary>
        /// Inward and Outward are SRegID values for the sub register lists; Admin and Security are
        /// department IDs, the same as the DeptID of the seeded employees.
        /// </summary>
        private const string Inward = "35", Outward = "36", Admin = "300", Security = "301";
        /// <summary>
        /// Static so that it outlives the per-test instances; it is set on the first construction,
        /// and the seeding below runs only once.
        /// </summary>
        private static bool seeded;
        /// <summary>
        /// ID of the seeded MT-LAP material, used by the "#" lines in Pass and by the hdnPop rows
        /// posted for it.
        /// </summary>
        private static long laptop;
        private readonly Site site;

        public MaterialTests(Site site)
        {
            this.site = site;
            if (seeded) return;
            seeded = true;
            // IsActive and IsAuthorizer take -1 for true and 0 for false. The second employee has
            // an address only in MailID2, so the escalation mails that reach it show that this
            // field is used as well.
            site.Exec("Insert into Employees(Code, Name, LastName, MailID1, MailID2, DeptID, IsActive, IsAuthorizer) Values "
                + "('MTA', 'Asha', 'Rao', 'asha.mt@mail.example', '', 300, -1, -1), ('MTB', 'Bala', 'Iyer', '', 'bala.mt@mail.example', 301, -1, 0), "
                + "('MTC', 'Chitra', 'Nair', 'chitra.mt@mail.example', '', 302, -1, 0)");
            // The laptop's owner is the third employee, and that address receives the asset
            // movement mail.
            site.Exec("Insert into Materials(Code, Description, AssetID, AssetOwner, IsActive) Select 'MT-LAP', 'Laptop', 'AS-77', ID, -1 From Employees Where Code = 'MTC'");
            // The clerk copies admin's Pwd and RoleID and is the CreatedBy of every pass that Pass
            // writes.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'mtclerk', Pwd, 'Gate', 'Clerk', RoleID, -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            laptop = (long)site.Scalar("Select ID From Materials Where Code = 'MT-LAP'");
        }

        /// <summary>
        /// Day gives the dd/MM/yyyy text the date pickers take; Sql gives the yyyy-MM-dd HH:mm:ss
        /// text the tables hold, always at midnight. An offset of -1 gives yesterday.
        /// </summary>
        private static string Day(int offset) { return DateTime.Today.AddDays(offset).ToString("dd/MM/yyyy"); }
        private static string Sql(int offset) { return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd HH:mm:ss"); }

        /// <summary>A pass with its lines ("desc:qty" free text, or "#:qty" the laptop), put straight into the tables.</summary>
        private long Pass(string gp, string sreg, bool returnable, string dept, string auth, string taken, int gpDay, int dueDay, params string[] lines)
        {
            // Values are spliced into the SQL, so they must not hold a quote. The DC number is
            // "DC-" plus the GP number and DCDt equals GPDt, which the search test relies on. A
            // returnable pass is stored as -1 and any other as 0, and a null authorizer or taker
            // is stored as NULL.
            site.Exec("Insert into MaterialRegister(SRegID, GPNo, GPDt, DCNo, DCDt, DueDt, IsReturnable, IsReturnEntry, TakenByCode, AuthorizedByCode, DeptID, CreatedBy, CreatedOn) Values ("
                + sreg + ", '" + gp + "', '" + Sql(gpDay) + "', 'DC-" + gp + "', '" + Sql(gpDay) + "', '" + Sql(dueDay) + "', " + (returnable ? -1 : 0) + ", 0, "
                + (taken == null ? "NULL" : "'" + taken + "'") + ", " + (auth == null ? "NULL" : "'" + auth + "'") + ", " + dept + ", 'mtclerk', '2020-01-01 10:00:00')");
            // Max(ID) is taken as the row just inserted, which holds as long as nothing else
            // writes to the table in between.
            long id = (long)site.Scalar("Select Max(ID) From MaterialRegister");
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line splits on ':' into a description and a quantity. "#" puts the laptop's
                // ID in MtrlID and NULL in MtrlDesc; any other description leaves MtrlID NULL. For
                // example, "Cables:3" given second becomes SLNo 2, MtrlID NULL, MtrlDesc 'Cables',
                // Qty 3.
                string[] l = lines[i].Split(':');
                site.Exec("Insert into MaterialRegisterDetail(EID, SLNo, MtrlID, MtrlDesc, Qty) Values (" + id + ", " + (i + 1) + ", "
                    + (l[0] == "#" ? laptop + ", NULL" : "NULL, '" + l[0] + "'") + ", " + l[1] + ")");
            }
            return id;
        }

        private static Dictionary<string, string> Form(string sreg, string ret, string gp, string gpDate, string auth, string taken, string pop)
        {
            // cboDept is always Admin. hdnPop holds the lines as rows ended by '|', with fields
            // split by '^'. The third field is 1 in rows posted new and 0 in rows loaded from a
            // saved pass.
            var f = new Dictionary<string, string> { { "cboSubRegID", sreg }, { "cboReturnType", ret }, { "txtGp", gp }, { "dtDate$txtDate", gpDate }, { "cboDept", Admin }, { "hdnPop", pop } };
            // A picked employee is a code in the hidden field together with that employee's full
            // name in the text box; the save test below shows that a mismatch between the two is
            // refused.
            if (auth != null) { f["hdnAuthorizer"] = auth; f["txtAuthorizer"] = auth == "MTA" ? "Asha Rao" : "Bala Iyer"; }
            if (taken != null) { f["hdnTakenBy"] = taken; f["txtTakenBy"] = taken == "MTB" ? "Bala Iyer" : "Asha Rao"; }
            return f;
        }

        /// <summary>
        /// Loads a fresh Materials page first, so the post carries that page's form state.
        /// </summary>
        private string Save(WebForm web, Dictionary<string, string> form)
        {
            web.Get("registers/Materials.aspx");
            return web.Post(form, "btnSave");
        }

        [Fact]
        public void GatePassesAreSavedWithTheirLinesAndTheAssetOwnerIsMailed()
        {
            // Turned on for this test only and turned off again at its end, so saves in later
            // tests send no asset mail.
            site.Setting("reg_materials", "enable_asset_movement_mail", "True");
            WebForm web = site.Enter();
            // Two lines: the laptop picked from the list with its ID, owner and asset, and
            // free-text Cables with quantity 3.
            var form = Form(Outward, "1", "MT-100", Day(0), "MTA", "MTB", "Laptop^1^1^^" + laptop + "^^Chitra Nair^AS-77|Cables^3^1^^^^^|");
            form["dtDueDate$txtDate"] = Day(5);
            form["txtDCNo"] = "GSN-9";
            Save(web, form);
            Assert.EndsWith("/registers/Materials.aspx", web.Url.AbsolutePath);
            // Return type "1" is stored as IsReturnable -1; CreatedBy is admin, the login that
            // site.Enter uses.
            Assert.Equal("-1|MTA|MTB|admin", site.Scalar("Select IsReturnable || '|' || AuthorizedByCode || '|' || TakenByCode || '|' || CreatedBy From MaterialRegister Where GPNo = 'MT-100'"));
            // A picked line keeps only its MtrlID, and a free-text line keeps its description and
            // quantity, so row 1 reads "1:<laptop>:" and row 2 reads "2::Cables:3".
            Assert.Equal("1:" + laptop + ":|2::Cables:3", site.Scalar("Select group_concat(SLNo || ':' || IfNull(MtrlID, '') || ':' || IfNull(MtrlDesc, '') || IIf(MtrlID Is Null, ':' || Cast(Qty As Int), ''), '|') From (Select D.* From MaterialRegisterDetail D Join MaterialRegister M On M.ID = D.EID Where M.GPNo = 'MT-100' Order By SLNo)"));
            // Single fails unless exactly one captured mail goes to the owner.
            string mail = site.Mails().Single(m => m.Contains("chitra.mt@mail.example"));
            Assert.Contains("Asset Moved", mail);
            Assert.Contains("AS-77", mail);

            // an inward, non-returnable pass needs no people
            Save(web, Form(Inward, "0", "MT-101", Day(-1), null, null, "Chairs^4^1^^^^^|"));
            // An authorizer and taker that were never given read back as NULL, shown here as empty
            // text.
            Assert.Equal("0|||35", site.Scalar("Select IsReturnable || '|' || IfNull(AuthorizedByCode, '') || '|' || IfNull(TakenByCode, '') || '|' || SRegID From MaterialRegister Where GPNo = 'MT-101'"));
            site.Setting("reg_materials", "enable_asset_movement_mail", "False");
        }

        [Fact]
        public void SavingRefusesFutureDatesUnpickedPeopleAndDuplicateNumbers()
        {
            WebForm web = site.Enter();
            string pop = "Desk^1^1^^^^^|";
            // Each of these posts is refused before anything is stored, as the count at the end
            // checks.
            Assert.Contains("GP Date cannot be in future!", Save(web, Form(Outward, "0", "MT-110", Day(1), null, null, pop)));
            var form = Form(Inward, "0", "MT-110", Day(0), null, null, pop);
            // A future DC date is called GRN Date on an inward pass, and GSN Date once the same
            // form is switched to outward.
            form["dtDcDate$txtDate"] = Day(2);
            Assert.Contains("GRN Date cannot be in future!", Save(web, form));
            form["cboSubRegID"] = Outward;
            Assert.Contains("GSN Date cannot be in future!", Save(web, form));
            // Return type "1" needs both an authorizer and a taker picked from the list.
            Assert.Contains("Pick an Authorizer Employee from the list!", Save(web, Form(Outward, "1", "MT-110", Day(0), null, "MTB", pop)));
            Assert.Contains("Pick an TakenBy Employee from the list!", Save(web, Form(Outward, "1", "MT-110", Day(0), "MTA", null, pop)));
            form = Form(Outward, "0", "MT-110", Day(0), "MTA", null, pop);
            // A code in the hidden field paired with a name that does not match it is refused as
            // well.
            form["txtAuthorizer"] = "Someone Else";
            Assert.Contains("Pick an Authorizer Employee from the list!", Save(web, form));
            form = Form(Outward, "0", "MT-110", Day(0), null, null, pop);
            // A typed name with no code behind it is refused, even on a pass that is not
            // returnable.
            form["txtTakenBy"] = "Typed Name";
            Assert.Contains("Pick an TakenBy Employee from the list!", Save(web, form));
            Assert.Equal(0L, site.Scalar("Select Count(*) From MaterialRegister Where GPNo = 'MT-110'"));
            // The first MT-111 is written straight into the tables, so only the number check can
            // refuse the post.
            Pass("MT-111", Outward, false, Admin, null, null, 0, 0, "Desk:1");
            Assert.Contains("MT-111! This GP # already exists! GP # cannot be duplicated!", Save(web, Form(Outward, "0", "MT-111", Day(0), null, null, pop)));
        }

        [Fact]
        public void APassIsEditedUntilAReturnEntryExists()
        {
            // A returnable pass with the laptop and two free-text lines, plus a second pass under
            // the same number in the inward register, which the edit must leave alone.
            long id = Pass("MT-120", Outward, true, Admin, "MTA", "MTB", -2, 3, "#:1", "Cables:3", "Mouse:2");
            long other = Pass("MT-120", Inward, false, Security, null, null, -1, -1, "Chairs:2");
            WebForm web = site.Enter();
            var f = WebForm.Fields(web.Get("registers/Materials.aspx?ID=" + id));
            Assert.Equal("MT-120", f["txtGp"]);
            Assert.Equal("Asha Rao", f["txtAuthorizer"]);
            Assert.Equal(Day(3), f["dtDueDate$txtDate"]);
            // Rows loaded from the pass carry 0 in the third field and repeat their description;
            // the laptop row also carries its ID twice, the owner and the asset.
            Assert.Equal("Laptop^1^0^Laptop^" + laptop + "^" + laptop + "^Chitra Nair^AS-77|Cables^3^0^Cables^^^^|Mouse^2^0^Mouse^^^^|", f["hdnPop"]);
            // Posted on the page loaded above: Cables changes to 5, Toner is added as a new row,
            // and Mouse goes into hdnDel to be removed.
            web.Post(new Dictionary<string, string> {
                { "txtRemarks", "repaired" }, { "hdnTakenBy", "MTA" }, { "txtTakenBy", "Asha Rao" },
                { "hdnPop", "Laptop^1^0^Laptop^" + laptop + "^" + laptop + "^Chitra Nair^AS-77|Cables^5^0^Cables^^^^|Toner^1^1^^^^^|" },
                { "hdnDel", "Mouse^2^0^Mouse^^^^|" } }, "btnSave");
            Assert.EndsWith("/registers/Materials.aspx", web.Url.AbsolutePath);
            Assert.Equal("repaired|MTA|admin", site.Scalar("Select Remarks1 || '|' || TakenByCode || '|' || LastModifiedBy From MaterialRegister Where ID = " + id));
            // another pass under the same number is left as it was
            Assert.Equal("35|", site.Scalar("Select SRegID || '|' || IfNull(Remarks1, '') From MaterialRegister Where ID = " + other));
            // The free-text lines after the save: Mouse is gone, Cables is 5 and Toner is 1. The
            // laptop line is left out by MtrlID Is Null.
            Assert.Equal("Cables:5|Toner:1", site.Scalar("Select group_concat(MtrlDesc || ':' || Cast(Qty As Int), '|') From (Select * From MaterialRegisterDetail Where EID = " + id + " And MtrlID Is Null Order By SLNo)"));

            Pass("MT-120", Outward, true, Admin, null, null, 0, 0, "Cables:1");
            // Marking the newest pass under the same number as a return entry locks the first
            // pass, even though they are separate rows.
            site.Exec("Update MaterialRegister Set IsReturnEntry = -1 Where ID = (Select Max(ID) From MaterialRegister)");
            string html = web.Get("registers/Materials.aspx?ID=" + id);
            Assert.Contains("Return entry exists! Material details cannot be edited!", html);
            Assert.DoesNotContain("btnSave", html);
            Assert.Equal("1", WebForm.Fields(html)["hdnCheckMaterial"]);
        }

        /// <summary>
        /// Posts the filters on a fresh search page and returns the GP numbers of the result links
        /// in the order they are shown.
        /// </summary>
        private List<string> Search(WebForm web, Dictionary<string, string> filters)
        {
            web.Get("registers/MaterialSearch.aspx");
            string html = web.Post(filters, "btnSearch");
            return Regex.Matches(html, ">(MT-\\d+)</a>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void PassesAreFoundByEachFilter()
        {
            // MT-130 and MT-131 differ in every filter: register, type, department, people and
            // dates. MT-130 has GP day -10 and is due at -5; MT-131 has GP day -3 and is due at
            // +4.
            Pass("MT-130", Outward, true, Admin, "MTA", "MTB", -10, -5, "Desk:1");
            Pass("MT-131", Inward, false, Security, "MTB", "MTA", -3, 4, "Desk:1");
            WebForm web = site.Enter();
            // Each call keeps the MT-13 number filter, which matches both passes, and adds one
            // more filter that must leave only gp.
            Action<string, string, string> finds = (field, value, gp) =>
            {
                var filters = new Dictionary<string, string> { { "txtGpNo", "MT-13" } };
                filters[field] = value;
                Assert.Equal(new[] { gp }, Search(web, filters));
            };
            Assert.Equal(new[] { "MT-130", "MT-131" }, Search(web, new Dictionary<string, string> { { "txtGpNo", "MT-13" } }));
            finds("cboSubReg", Inward, "MT-131");
            finds("cboType", "1", "MT-130");
            finds("cboDept", Security, "MT-131");
            finds("txtGpNo", "MT-130", "MT-130");
            finds("txtDcNo", "DC-MT-131", "MT-131");
            finds("txtAuthBy", "Asha", "MT-130");
            finds("txtTakenBy", "Asha", "MT-131");
            // Day -5 falls between the two GP dates and, since Pass makes them equal, the two DC
            // dates. A "from" of -5 keeps MT-131 (-3), and a "to" of -5 keeps MT-130 (-10).
            finds("dpGpDTFrom$txtDate", Day(-5), "MT-131");
            finds("dpGpDTTo$txtDate", Day(-5), "MT-130");
            finds("dpDCDTFrom$txtDate", Day(-5), "MT-131");
            finds("dpDCDTTo$txtDate", Day(-5), "MT-130");
            // Today falls between the due dates: MT-131 is due at +4 and MT-130 at -5.
            finds("dpDueDTFrom$txtDate", Day(0), "MT-131");
            finds("dpDueDTTo$txtDate", Day(0), "MT-130");
        }

        [Fact]
        public void APassWithoutReturnEntryIsDeleted()
        {
            long kept = Pass("MT-148", Outward, true, Admin, "MTA", "MTB", -1, 1, "Desk:1");
            Pass("MT-148", Outward, true, Admin, null, null, 0, 0, "Desk:1");
            // The newest MT-148 row becomes a return entry. It does not show in the search below,
            // which lists only two numbers.
            site.Exec("Update MaterialRegister Set IsReturnEntry = -1 Where ID = (Select Max(ID) From MaterialRegister)");
            long gone = Pass("MT-149", Outward, false, Admin, null, null, -1, 1, "Desk:1");
            WebForm web = site.Enter();
            Assert.Equal(new[] { "MT-148", "MT-149" }, Search(web, new Dictionary<string, string> { { "txtGpNo", "MT-14" }, { "cboSubReg", Outward }, { "dpGpDTFrom$txtDate", Day(-1) } }));
            // The postback targets of the delete links, in the order of the listed passes: MT-148
            // first, then MT-149.
            string[] delete = Regex.Matches(web.Html, "__doPostBack\\(&#39;([^&]*lnkDelete)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Contains("Return entry exists! Cannot be deleted!", web.PostBack(delete[0]));
            web.PostBack(delete[1]);
            Assert.EndsWith("/registers/MaterialSearch.aspx", web.Url.AbsolutePath);
            Assert.Equal(0L, site.Scalar("Select Count(*) From MaterialRegister Where ID = " + gone));
            Assert.Equal(0L, site.Scalar("Select Count(*) From MaterialRegisterDetail Where EID = " + gone));
            Assert.Equal(1L, site.Scalar("Select Count(*) From MaterialRegister Where ID = " + kept));
        }

        [Fact]
        public void TheMaterialPopupListsActiveMaterialsToPick()
        {
            // An inactive material that also matches "laptop" must not be offered.
            site.Exec("Insert into Materials(Code, Description, IsActive) Values ('MT-OLD', 'Old laptop', 0)");
            WebForm web = site.Enter();
            web.Get("PopupMaterialMaster.aspx");
            string html = web.Post(new Dictionary<string, string> { { "txtDescri", "laptop" } }, "btnSearch");
            // The pick link carries the material's ID, description, owner name and asset ID in
            // data attributes.
            Assert.Contains("data-id='" + laptop + "' data-desc='Laptop' data-owner='Chitra Nair' data-asset='AS-77'>MT-LAP</a>", html);
            Assert.DoesNotContain("MT-OLD", html);
            // Posted on the result page, a code that matches nothing gives the empty message.
            Assert.Contains("No materials found.", web.Post(new Dictionary<string, string> { { "txtCode", "MT-NONE" } }, "btnSearch"));
        }

        /// <summary>
        /// Lists the pending lines of outward passes with this GP number on a fresh return page.
        /// </summary>
        private string ReturnSearch(WebForm web, string gp)
        {
            web.Get("registers/MaterialReturn.aspx");
            return web.Post(new Dictionary<string, string> { { "cboSubReg", Outward }, { "txtGpNo", gp } }, "btnSearch");
        }

        /// <summary>
        /// Returns the form names that end in "$" plus id, which are the inputs of the repeated
        /// grid rows, in page order.
        /// </summary>
        private static string[] Named(string html, string id)
        {
            return Regex.Matches(html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void ReturnsAreRecordedAgainstThePendingQuantities()
        {
            long id = Pass("MT-160", Outward, true, Admin, "MTA", "MTB", -3, 2, "#:2", "Cables:5");
            WebForm web = site.Enter();
            string html = ReturnSearch(web, "MT-160");
            // Names of the quantity and date inputs, one pair per pending line, in grid order; the
            // first pair is the laptop and the second is Cables.
            string[] current = Named(html, "txtCurrent"), date = Named(html, "txtDate$txtDate");
            // Pending starts at the full quantities, 2 and 5; they are sorted because the grid
            // order is not what this checks.
            Assert.Equal(new[] { "2", "5" }, Named(html, "txtPending").Select(n => WebForm.Fields(html)[n]).OrderBy(q => q));
            // Returns all 2 laptops today and 2 Cables yesterday; both dates lie between the GP
            // date and today.
            web.Post(new Dictionary<string, string> { { current[0], "2" }, { date[0], Day(0) }, { current[1], "2" }, { date[1], Day(-1) } }, "btnSave");
            Assert.EndsWith("/registers/MaterialReturn.aspx", web.Url.AbsolutePath);
            // Each returned line is stored as a further pass row under the same GP number, two
            // here besides the original.
            Assert.Equal("-1|2", site.Scalar("Select Min(IsReturnEntry) || '|' || Count(*) From MaterialRegister Where GPNo = 'MT-160' And ID <> " + id));
            html = ReturnSearch(web, "MT-160");
            // The laptop is fully returned and drops out, while Cables stays with 5 - 2 = 3
            // pending.
            Assert.Equal(new[] { "3" }, Named(html, "txtPending").Select(n => WebForm.Fields(html)[n]));
            Assert.Contains(">Cables<", html);
            current = Named(html, "txtCurrent"); date = Named(html, "txtDate$txtDate");
            web.Post(new Dictionary<string, string> { { current[0], "3" }, { date[0], Day(0) } }, "btnSave");
            // Returning the last 3 leaves no pending line to show.
            Assert.Empty(Named(ReturnSearch(web, "MT-160"), "txtPending"));
        }

        [Fact]
        public void AReturnNeedsANumberAndADateBetweenTheGatePassAndToday()
        {
            Pass("MT-161", Outward, true, Admin, "MTA", "MTB", -3, 2, "Cables:5", "Hoses:2");
            WebForm web = site.Enter();
            string[] current = Named(ReturnSearch(web, "MT-161"), "txtCurrent"), date = Named(web.Html, "txtDate$txtDate");
            // One day after today is refused as a future date.
            Assert.Contains("Return Date cannot be in future!", web.Post(new Dictionary<string, string> { { current[0], "1" }, { date[0], Day(1) } }, "btnSave"));
            // Day -4 falls before the GP date at day -3.
            Assert.Contains("Return Date cannot be less than GP Date!", web.Post(new Dictionary<string, string> { { current[0], "1" }, { date[0], Day(-4) } }, "btnSave"));
            // A refused row leaves the rows before it unsaved too.
            Assert.Contains("Return quantity must be a number!", web.Post(new Dictionary<string, string> { { current[0], "1" }, { date[0], Day(0) }, { current[1], "one" }, { date[1], Day(0) } }, "btnSave"));
            // Only the original pass exists, so none of the refused posts stored a return.
            Assert.Equal(1L, site.Scalar("Select Count(*) From MaterialRegister Where GPNo = 'MT-161'"));
        }

        /// <summary>
        /// Counts captured mails whose X-RcptTo header names the address and whose text holds the
        /// GP number and the title as element text.
        /// </summary>
        private int Mails(string to, string gp, string title)
        {
            return site.Mails().Count(m => m.Contains("X-RcptTo: " + to) && m.Contains(gp) && m.Contains(">" + title + "<"));
        }

        /// <summary>
        /// Sets every MEM_ marker back to an old value, a day for the codes ending in Dy and a
        /// period for the others, so the next login treats each escalation period as not yet done.
        /// </summary>
        private void OldMarkers()
        {
            site.Exec("Update SubTypes Set Name = Case When Code Like '%Dy' Then '1/1/2000' Else '1/2000' End Where Code Like 'MEM_%'");
        }

        [Fact]
        public void OverdueMaterialsAreEscalatedOncePerPeriodAfterALogin()
        {
            // Two overdue passes: MT-170, outward in Security and due two days ago, and MT-171,
            // inward in Admin with the laptop and due yesterday.
            Pass("MT-170", Outward, true, Security, "MTA", "MTB", -9, -2, "Cables:2");
            Pass("MT-171", Inward, true, Admin, "MTB", "MTC", -9, -1, "#:1");
            OldMarkers();
            // Logging in is enough to send the escalation mails.
            site.Enter();
            Assert.Equal(1, Mails("asha.mt@mail.example", "MT-170", "Authorizer"));
            Assert.Equal(1, Mails("bala.mt@mail.example", "MT-170", "Taken By"));
            Assert.Equal(2, Mails("security.head@example.com", "MT-170", "Department Head"));
            Assert.Equal(1, Mails("bala.mt@mail.example", "MT-171", "Authorizer"));
            Assert.Equal(1, Mails("chitra.mt@mail.example", "MT-171", "Taken By"));
            Assert.Equal(2, Mails("admin.head@example.com", "MT-171", "Department Head"));
            DateTime t = DateTime.Today;
            // The week of the year counted from the first day of the year, with weeks starting on
            // Sunday, in the same form the weekly marker stores.
            int week = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(t, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
            // After sending, the markers hold today's day, week and month as d/M/yyyy, week/yyyy
            // and M/yyyy with no zero padding, read in ID order.
            Assert.Equal(t.Day + "/" + t.Month + "/" + t.Year + "|" + week + "/" + t.Year + "|" + t.Month + "/" + t.Year,
                site.Scalar("Select group_concat(Name, '|') From (Select Name From SubTypes Where Code In ('MEM_In_Dy', 'MEM_In_Wy', 'MEM_In_My') Order By ID)"));
            Assert.Equal(0L, site.Scalar("Select Count(*) From SubTypes Where Code Like 'MEM_%' And Name Like '%2000'"));
            // A second login within the same periods sends nothing, because the markers are
            // already current.
            int all = site.Mails().Count;
            site.Enter();
            Assert.Equal(all, site.Mails().Count);

            // turning a setting off stops its mail
            OldMarkers();
            // With the outward daily setting off, MT-170's authorizer gets no new mail, but its
            // department head still gets two more and MT-171's taker gets one more.
            site.Setting("reg_materials", "enable_daily_escalations_out", "False");
            site.Enter();
            Assert.Equal(1, Mails("asha.mt@mail.example", "MT-170", "Authorizer"));
            Assert.Equal(4, Mails("security.head@example.com", "MT-170", "Department Head"));
            Assert.Equal(2, Mails("chitra.mt@mail.example", "MT-171", "Taken By"));
            OldMarkers();
            // The master switch stops every escalation mail, even though the markers are old
            // again.
            site.Setting("reg_materials", "enable_mail_escalations", "False");
            all = site.Mails().Count;
            site.Enter();
            Assert.Equal(all, site.Mails().Count);
            // Both settings go back on for later tests.
            site.Setting("reg_materials", "enable_daily_escalations_out", "True");
            site.Setting("reg_materials", "enable_mail_escalations", "True");
        }

        [Fact]
        public void ARoleWithoutTheRightsGetsTheAccessErrors()
        {
            // Two new roles: only MT Gate gets an ACL row below, and MT None gets none at all.
            site.Exec("Insert into SubTypes(Code, Name, SortNo, IsActive) Values ('UserRole', 'MT Gate', 9, -1), ('UserRole', 'MT None', 9, -1)");
            site.Exec("Insert into ACL Select ID, 105, -1, 0, 0, 0, 0, 0, 0, 0 From SubTypes Where Name = 'MT Gate'");
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'mtgate', Pwd, 'Gate', 'Keeper', (Select ID From SubTypes Where Name = 'MT Gate'), -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select 'mtnone', Pwd, 'No', 'Rights', (Select ID From SubTypes Where Name = 'MT None'), -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            // Reloaded after the roles, ACL rows and logins are added, and before those logins are
            // used.
            site.Reload();
            long id = Pass("MT-180", Outward, false, Admin, null, null, 0, 0, "Desk:1");
            WebForm web = site.Enter("mtgate");
            string html = web.Get("registers/Materials.aspx");
            Assert.Contains("Add Data: You are not authorized to perform this operation in this Module!", html);
            Assert.DoesNotContain("btnSave", html);
            Assert.Contains("View: You are not authorized to perform this operation in this Module!", web.Get("registers/Materials.aspx?ID=" + id));
            Assert.DoesNotContain("MT-180", web.Html);
            Assert.Contains("Search: You are not authorized to perform this operation in this Module!", web.Get("registers/MaterialSearch.aspx"));
            // The return page is refused under the Search right.
            Assert.Contains("Search: You are not authorized to perform this operation in this Module!", web.Get("registers/MaterialReturn.aspx"));
            web = site.Enter("mtnone");
            // A role with no ACL row is refused every page with the module message and no form,
            // which the missing cboDept shows.
            foreach (string page in new[] { "Materials", "MaterialSearch", "MaterialReturn" })
            {
                html = web.Get("registers/" + page + ".aspx");
                Assert.Contains("You do not have access to this Module!", html);
                Assert.DoesNotContain("cboDept", html);
            }
        }
    }
}
