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
        private const string Inward = "35", Outward = "36", Admin = "300", Security = "301";
        private static bool seeded;
        private static long laptop;
        private readonly Site site;

        public MaterialTests(Site site)
        {
            this.site = site;
            if (seeded) return;
            seeded = true;
            site.Exec("Insert into Employees(Code, Name, LastName, MailID1, MailID2, DeptID, IsActive, IsAuthorizer) Values "
                + "('MTA', 'Asha', 'Rao', 'asha.mt@mail.example', '', 300, -1, -1), ('MTB', 'Bala', 'Iyer', '', 'bala.mt@mail.example', 301, -1, 0), "
                + "('MTC', 'Chitra', 'Nair', 'chitra.mt@mail.example', '', 302, -1, 0)");
            site.Exec("Insert into Materials(Code, Description, AssetID, AssetOwner, IsActive) Select 'MT-LAP', 'Laptop', 'AS-77', ID, -1 From Employees Where Code = 'MTC'");
            laptop = (long)site.Scalar("Select ID From Materials Where Code = 'MT-LAP'");
        }

        private static string Day(int offset) { return DateTime.Today.AddDays(offset).ToString("dd/MM/yyyy"); }
        private static string Sql(int offset) { return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd HH:mm:ss"); }

        /// <summary>A pass with its lines ("desc:qty" free text, or "#:qty" the laptop), put straight into the tables.</summary>
        private long Pass(string gp, string sreg, bool returnable, string dept, string auth, string taken, int gpDay, int dueDay, params string[] lines)
        {
            site.Exec("Insert into MaterialRegister(SRegID, GPNo, GPDt, DCNo, DCDt, DueDt, IsReturnable, IsReturnEntry, TakenByCode, AuthorizedByCode, DeptID, CreatedBy, CreatedOn) Values ("
                + sreg + ", '" + gp + "', '" + Sql(gpDay) + "', 'DC-" + gp + "', '" + Sql(gpDay) + "', '" + Sql(dueDay) + "', " + (returnable ? -1 : 0) + ", 0, "
                + (taken == null ? "NULL" : "'" + taken + "'") + ", " + (auth == null ? "NULL" : "'" + auth + "'") + ", " + dept + ", 'clerk', '2020-01-01 10:00:00')");
            long id = (long)site.Scalar("Select Max(ID) From MaterialRegister");
            for (int i = 0; i < lines.Length; i++)
            {
                string[] l = lines[i].Split(':');
                site.Exec("Insert into MaterialRegisterDetail(EID, SLNo, MtrlID, MtrlDesc, Qty) Values (" + id + ", " + (i + 1) + ", "
                    + (l[0] == "#" ? laptop + ", NULL" : "NULL, '" + l[0] + "'") + ", " + l[1] + ")");
            }
            return id;
        }

        private static Dictionary<string, string> Form(string sreg, string ret, string gp, string gpDate, string auth, string taken, string pop)
        {
            var f = new Dictionary<string, string> { { "cboSubRegID", sreg }, { "cboReturnType", ret }, { "txtGp", gp }, { "dtDate$txtDate", gpDate }, { "cboDept", Admin }, { "hdnPop", pop } };
            if (auth != null) { f["hdnAuthorizer"] = auth; f["txtAuthorizer"] = auth == "MTA" ? "Asha Rao" : "Bala Iyer"; }
            if (taken != null) { f["hdnTakenBy"] = taken; f["txtTakenBy"] = taken == "MTB" ? "Bala Iyer" : "Asha Rao"; }
            return f;
        }

        private string Save(WebForm web, Dictionary<string, string> form)
        {
            web.Get("registers/Materials.aspx");
            return web.Post(form, "btnSave");
        }

        [Fact]
        public void GatePassesAreSavedWithTheirLinesAndTheAssetOwnerIsMailed()
        {
            site.Setting("reg_materials", "enable_asset_movement_mail", "True");
            WebForm web = site.Enter();
            var form = Form(Outward, "1", "MT-100", Day(0), "MTA", "MTB", "Laptop^1^1^^" + laptop + "^^Chitra Nair^AS-77|Cables^3^1^^^^^|");
            form["dtDueDate$txtDate"] = Day(5);
            form["txtDCNo"] = "GSN-9";
            Save(web, form);
            Assert.EndsWith("/registers/Materials.aspx", web.Url.AbsolutePath);
            Assert.Equal("-1|MTA|MTB|admin", site.Scalar("Select IsReturnable || '|' || AuthorizedByCode || '|' || TakenByCode || '|' || CreatedBy From MaterialRegister Where GPNo = 'MT-100'"));
            Assert.Equal("1:" + laptop + ":|2::Cables:3", site.Scalar("Select group_concat(SLNo || ':' || IfNull(MtrlID, '') || ':' || IfNull(MtrlDesc, '') || IIf(MtrlID Is Null, ':' || Cast(Qty As Int), ''), '|') From (Select D.* From MaterialRegisterDetail D Join MaterialRegister M On M.ID = D.EID Where M.GPNo = 'MT-100' Order By SLNo)"));
            string mail = site.Mails().Single(m => m.Contains("chitra.mt@mail.example"));
            Assert.Contains("Asset Moved", mail);
            Assert.Contains("AS-77", mail);

            // an inward, non-returnable pass needs no people
            Save(web, Form(Inward, "0", "MT-101", Day(-1), null, null, "Chairs^4^1^^^^^|"));
            Assert.Equal("0|||35", site.Scalar("Select IsReturnable || '|' || IfNull(AuthorizedByCode, '') || '|' || IfNull(TakenByCode, '') || '|' || SRegID From MaterialRegister Where GPNo = 'MT-101'"));
            site.Setting("reg_materials", "enable_asset_movement_mail", "False");
        }

        [Fact]
        public void SavingRefusesFutureDatesUnpickedPeopleAndDuplicateNumbers()
        {
            WebForm web = site.Enter();
            string pop = "Desk^1^1^^^^^|";
            Assert.Contains("GP Date cannot be in future!", Save(web, Form(Outward, "0", "MT-110", Day(1), null, null, pop)));
            var form = Form(Inward, "0", "MT-110", Day(0), null, null, pop);
            form["dtDcDate$txtDate"] = Day(2);
            Assert.Contains("GRN Date cannot be in future!", Save(web, form));
            form["cboSubRegID"] = Outward;
            Assert.Contains("GSN Date cannot be in future!", Save(web, form));
            Assert.Contains("Pick an Authorizer Employee from the list!", Save(web, Form(Outward, "1", "MT-110", Day(0), null, "MTB", pop)));
            Assert.Contains("Pick an TakenBy Employee from the list!", Save(web, Form(Outward, "1", "MT-110", Day(0), "MTA", null, pop)));
            form = Form(Outward, "0", "MT-110", Day(0), "MTA", null, pop);
            form["txtAuthorizer"] = "Someone Else";
            Assert.Contains("Pick an Authorizer Employee from the list!", Save(web, form));
            form = Form(Outward, "0", "MT-110", Day(0), null, null, pop);
            form["txtTakenBy"] = "Typed Name";
            Assert.Contains("Pick an TakenBy Employee from the list!", Save(web, form));
            Assert.Equal(0L, site.Scalar("Select Count(*) From MaterialRegister Where GPNo = 'MT-110'"));
            Pass("MT-111", Outward, false, Admin, null, null, 0, 0, "Desk:1");
            Assert.Contains("MT-111! This GP # already exists! GP # cannot be duplicated!", Save(web, Form(Outward, "0", "MT-111", Day(0), null, null, pop)));
        }

        [Fact]
        public void APassIsEditedUntilAReturnEntryExists()
        {
            long id = Pass("MT-120", Outward, true, Admin, "MTA", "MTB", -2, 3, "#:1", "Cables:3", "Mouse:2");
            WebForm web = site.Enter();
            var f = WebForm.Fields(web.Get("registers/Materials.aspx?ID=" + id));
            Assert.Equal("MT-120", f["txtGp"]);
            Assert.Equal("Asha Rao", f["txtAuthorizer"]);
            Assert.Equal(Day(3), f["dtDueDate$txtDate"]);
            Assert.Equal("Laptop^1^0^Laptop^" + laptop + "^" + laptop + "^Chitra Nair^AS-77|Cables^3^0^Cables^^^^|Mouse^2^0^Mouse^^^^|", f["hdnPop"]);
            web.Post(new Dictionary<string, string> {
                { "txtRemarks", "repaired" }, { "hdnTakenBy", "MTA" }, { "txtTakenBy", "Asha Rao" },
                { "hdnPop", "Laptop^1^0^Laptop^" + laptop + "^" + laptop + "^Chitra Nair^AS-77|Cables^5^0^Cables^^^^|Toner^1^1^^^^^|" },
                { "hdnDel", "Mouse^2^0^Mouse^^^^|" } }, "btnSave");
            Assert.EndsWith("/registers/Materials.aspx", web.Url.AbsolutePath);
            Assert.Equal("repaired|MTA|admin", site.Scalar("Select Remarks1 || '|' || TakenByCode || '|' || LastModifiedBy From MaterialRegister Where ID = " + id));
            Assert.Equal("Cables:5|Toner:1", site.Scalar("Select group_concat(MtrlDesc || ':' || Cast(Qty As Int), '|') From (Select * From MaterialRegisterDetail Where EID = " + id + " And MtrlID Is Null Order By SLNo)"));

            Pass("MT-120", Outward, true, Admin, null, null, 0, 0, "Cables:1");
            site.Exec("Update MaterialRegister Set IsReturnEntry = -1 Where ID = (Select Max(ID) From MaterialRegister)");
            string html = web.Get("registers/Materials.aspx?ID=" + id);
            Assert.Contains("Return entry exists! Material details cannot be edited!", html);
            Assert.DoesNotContain("btnSave", html);
            Assert.Equal("1", WebForm.Fields(html)["hdnCheckMaterial"]);
        }

        private List<string> Search(WebForm web, Dictionary<string, string> filters)
        {
            web.Get("registers/MaterialSearch.aspx");
            string html = web.Post(filters, "btnSearch");
            return Regex.Matches(html, ">(MT-\\d+)</a>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void PassesAreFoundByEachFilter()
        {
            Pass("MT-130", Outward, true, Admin, "MTA", "MTB", -10, -5, "Desk:1");
            Pass("MT-131", Inward, false, Security, "MTB", "MTA", -3, 4, "Desk:1");
            WebForm web = site.Enter();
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
            finds("dpGpDTFrom$txtDate", Day(-5), "MT-131");
            finds("dpGpDTTo$txtDate", Day(-5), "MT-130");
            finds("dpDCDTFrom$txtDate", Day(-5), "MT-131");
            finds("dpDCDTTo$txtDate", Day(-5), "MT-130");
            finds("dpDueDTFrom$txtDate", Day(0), "MT-131");
            finds("dpDueDTTo$txtDate", Day(0), "MT-130");
        }

        [Fact]
        public void APassWithoutReturnEntryIsDeleted()
        {
            long kept = Pass("MT-148", Outward, true, Admin, "MTA", "MTB", -1, 1, "Desk:1");
            Pass("MT-148", Outward, true, Admin, null, null, 0, 0, "Desk:1");
            site.Exec("Update MaterialRegister Set IsReturnEntry = -1 Where ID = (Select Max(ID) From MaterialRegister)");
            long gone = Pass("MT-149", Outward, false, Admin, null, null, -1, 1, "Desk:1");
            WebForm web = site.Enter();
            Assert.Equal(new[] { "MT-148", "MT-149" }, Search(web, new Dictionary<string, string> { { "txtGpNo", "MT-14" }, { "cboSubReg", Outward }, { "dpGpDTFrom$txtDate", Day(-1) } }));
            string[] delete = Regex.Matches(web.Html, "__doPostBack\\(&#39;([^&]*lnkDelete)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Contains("Return entry exists! Cannot be deleted!", web.PostBack(delete[0]));
            web.PostBack(delete[1]);
            Assert.EndsWith("/registers/MaterialSearch.aspx", web.Url.AbsolutePath);
            Assert.Equal(0L, site.Scalar("Select Count(*) From MaterialRegister Where ID = " + gone));
            Assert.Equal(0L, site.Scalar("Select Count(*) From MaterialRegisterDetail Where EID = " + gone));
            Assert.Equal(1L, site.Scalar("Select Count(*) From MaterialRegister Where ID = " + kept));
        }
    }
}
