/*
 * Exercises the admin master pages through logged-in sessions, then reads the database directly to
 * check what each save, search and delete wrote. Small helpers fetch an ID as text, add list items
 * with chosen IDs, check that a search shows one row and hides another, and delete the first row
 * of a search result. The pickers are checked by the data-pick text they offer. The test then
 * posts the picked name together with the hidden ID the picker would fill, which is what the
 * master pages use to tell a picked entry from a typed one.
 */
using Xunit;

namespace FOAS.Tests
{
    /// <summary>The admin masters (companies, contacts, employees, materials, vehicles) and the
    /// pickers that fill them.</summary>
    [Collection("Site")]
    public class MasterDataTests
    {
        private readonly Site site;

        public MasterDataTests(Site site) { this.site = site; }

        /// <summary>
        /// Scalar gives an object, and ToString turns it into text: an ID ready to join into the
        /// next SQL, or the "||"-joined text that some tests compare as a whole.
        /// </summary>
        private string Id(string sql) { return site.Scalar(sql).ToString(); }

        /// <summary>A list item of the given code, added after the seeded ones.</summary>
        private void AddListItem(int id, string code, string name)
        {
            // The caller chooses the ID, and -1 stores a true IsActive. The IDs used are 3010,
            // 5410 and 6010, which begin with the digits of the seeded items 301, 541 and 601. The
            // searches therefore show that filtering by the shorter ID does not also take in the
            // longer one.
            site.Exec("Insert Into SubTypes(ID, Code, Name, SortNo, IsActive) Values (" + id + ", '" + code + "', '" + name + "', 9, -1)");
        }

        /// <summary>Searches a master's grid by one list value: the first row shows, the second not.</summary>
        private void SearchShows(WebForm web, string page, string list, string value, string shown, string notShown)
        {
            web.Get(page);
            string html = web.Post(WebForm.FieldValues(list, value), "btnSearch");
            // The angle brackets make the value match a whole cell, so "E200" cannot be found
            // inside a longer text.
            Assert.Contains(">" + shown + "<", html);
            Assert.DoesNotContain(">" + notShown + "<", html);
        }

        /// <summary>Searches a master's grid for each value and deletes the first row: the
        /// referenced one is refused with the message, the other one goes.</summary>
        private void DeleteRefusedThenDone(WebForm web, string page, string field, string referenced, string other, string message)
        {
            web.Get(page);
            web.Post(WebForm.FieldValues(field, referenced), "btnSearch");
            // Delete$0 is the grid's delete command on row 0, the first row of the search just
            // run; the search must come first so that this row is the intended record.
            Assert.Contains(message, web.PostBack("grdMain", "Delete$0"));
            web.Post(WebForm.FieldValues(field, other), "btnSearch");
            // This delete is not checked here; the callers count the row afterwards.
            web.PostBack("grdMain", "Delete$0");
        }

        [Fact]
        public void CompanyIsAddedSearchedEditedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("admin/company.aspx?new=1");
            // 490 is a seeded company type; a save that succeeds returns to the company list.
            web.Post(WebForm.FieldValues("TxtCompName", "Acme Forge", "TxtCity", "Pune", "cbotype", "490", "TxtPhone1", "020 555"), "btnSave");
            Assert.EndsWith("/admin/company.aspx", web.Url.AbsolutePath);
            string id = Id("Select ID From Company Where CompanyName = 'Acme Forge'");
            // IsActive was not posted, yet the new company is stored as active.
            Assert.Equal(true, site.Scalar("Select IsActive From Company Where ID = " + id));

            web.Get("admin/company.aspx?Search=1");
            // "pun" finds the city "Pune", so the city search matches part of the text.
            Assert.Contains("company.aspx?id=" + id, web.Post(WebForm.FieldValues("TxtCity", "pun"), "btnSearch"));
            web.Get("admin/company.aspx?Search=1");
            // Type 491 leaves the new company out, so the type filter is applied to the search.
            Assert.DoesNotContain("company.aspx?id=" + id, web.Post(WebForm.FieldValues("cbotype", "491"), "btnSearch"));

            web.Get("admin/company.aspx?id=" + id);
            Assert.Equal("Acme Forge", WebForm.Fields(web.Html)["TxtCompName"]);
            // Only the changed fields are given and the rest are posted as the page loaded them,
            // so the name stays; cboActive "0" makes the company inactive.
            web.Post(WebForm.FieldValues("TxtCity", "Mumbai", "cboActive", "0"), "btnSave");
            Assert.Equal("Mumbai", site.Scalar("Select City From Company Where ID = " + id));
            Assert.Equal(false, site.Scalar("Select IsActive From Company Where ID = " + id));

            web.Get("admin/company.aspx?Search=1");
            web.Post(WebForm.FieldValues("TxtCompName", "Acme Forge"), "btnSearch");
            // Deletes the first row of a search for the name, which is this company.
            web.PostBack("grdMain", "Delete$0");
            Assert.Equal(0L, site.Scalar("Select Count(*) From Company Where ID = " + id));
        }

        [Fact]
        public void ContactIsPickedForACompanyAndTheCompanyForAContact()
        {
            WebForm web = site.Enter();
            web.Get("admin/company.aspx?new=1");
            web.Post(WebForm.FieldValues("TxtCompName", "Initech"), "btnSave");
            string company = Id("Select ID From Company Where CompanyName = 'Initech'");

            // a new contact: the company typed by name, then picked in PopupCompany
            web.Get("admin/Contacts.aspx?new=1");
            // A company name typed without the picker's hidden ID is refused, even though the rest
            // of the contact is valid.
            Assert.Contains("Company or pick a Company", web.Post(WebForm.FieldValues("TxtLtName", "Smith", "txtCompany", "Nobody Ltd"), "btnSave"));
            // The picker is fetched in a second session so the contact form keeps its state; each
            // pick carries fields joined by "^", starting with the company's ID and name.
            string popup = site.Enter().Get("PopupCompany.aspx");
            Assert.Contains("data-pick='" + company + "^Initech^", popup);
            // hdncomp1 is the hidden field the picker fills; with it set, the contact saves and
            // its CompanyID is the picked company.
            web.Post(WebForm.FieldValues("TxtFName", "Jane", "TxtLtName", "Smith", "cboDesig", "520", "txtCompany", "Initech", "hdncomp1", company, "TxtPhWork", "111"), "btnSave");
            string contact = Id("Select ID From Contacts Where LastName = 'Smith'");
            Assert.Equal(long.Parse(company), site.Scalar("Select CompanyID From Contacts Where ID = " + contact));

            // the contact picked for the company in PopupContacts, as contact 1
            WebForm pick = site.Enter();
            // callfrom tells the picker which box of the opener the pick is for, and the page
            // echoes that value back.
            pick.Get("PopupContacts.aspx?callfrom=contact1");
            string picker = pick.Post(WebForm.FieldValues("txtName", "Jane"), "btnSearch");
            Assert.Contains("value=\"contact1\"", picker);
            // The pick reads: contact ID, full name, first and last name joined by "|", work
            // phone, an empty field, then the company's ID and name.
            Assert.Contains("data-pick='" + contact + "^Jane Smith^Jane|Smith^111^^" + company + "^Initech^", picker);
            web.Get("admin/company.aspx?id=" + company);
            // Setting hdncont1 alongside the typed name stores the contact as Contact1.
            web.Post(WebForm.FieldValues("txtContact1", "Jane Smith", "hdncont1", contact), "btnSave");
            Assert.Equal(long.Parse(contact), site.Scalar("Select Contact1 From Company Where ID = " + company));
            // saved again as loaded, and a contact typed by hand that is no contact
            web.Get("admin/company.aspx?id=" + company);
            Assert.Equal("Jane Smith", WebForm.Fields(web.Html)["txtContact1"]);
            // A contact loaded with the page keeps its hidden ID, so saving without touching it
            // passes the check.
            web.Post(WebForm.FieldValues("TxtCity", "Delhi"), "btnSave");
            Assert.Equal("Delhi", site.Scalar("Select City From Company Where ID = " + company));
            web.Get("admin/company.aspx?id=" + company);
            // A name typed into the contact 2 box with no hidden ID is refused, and the message
            // names the field.
            Assert.Contains("Contact 2!This field value is invalid!", web.Post(WebForm.FieldValues("TxtContact2", "Nobody"), "btnSave"));

            // a visitor entered by first name only becomes a contact whose last name is empty;
            // PopupContacts hands its name as "Cher " and a company keeps it as contact 2
            site.Exec("Insert Into Contacts(FirstName, LastName, IsActive) Values ('Cher', '', -1)");
            string firstNameOnly = Id("Select ID From Contacts Where FirstName = 'Cher'");
            pick.Get("PopupContacts.aspx?callfrom=contact2");
            // With an empty last name, the picker gives the full name with a trailing space and
            // gives the name parts as "first|".
            Assert.Contains("data-pick='" + firstNameOnly + "^Cher ^Cher|^", pick.Post(WebForm.FieldValues("txtName", "Cher"), "btnSearch"));
            web.Get("admin/company.aspx?new=1");
            // The name is posted with its trailing space, as the picker gives it, together with
            // the hidden ID, and the contact is stored as Contact2.
            web.Post(WebForm.FieldValues("TxtCompName", "Cher Records", "TxtContact2", "Cher ", "hdncont2", firstNameOnly), "btnSave");
            Assert.Equal(long.Parse(firstNameOnly), site.Scalar("Select Contact2 From Company Where CompanyName = 'Cher Records'"));

            // a company with contacts is not deleted, nor one that exists already added again
            web.Get("admin/company.aspx?Search=1");
            web.Post(WebForm.FieldValues("TxtCompName", "Initech"), "btnSearch");
            // The delete is refused because the contact saved above points to this company.
            Assert.Contains("Cannot delete this Company! It's being referenced by Contact/Visitor Register!", web.PostBack("grdMain", "Delete$0"));
            web.Get("admin/company.aspx?new=1");
            // The existing name in other letter case still counts as a duplicate.
            Assert.Contains("Company already exists!", web.Post(WebForm.FieldValues("TxtCompName", "initech"), "btnSave"));
        }

        [Fact]
        public void EmployeeIsAddedWithItsSectionAndManagerEditedSearchedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("admin/Employees.aspx?new=1");
            // cboAuthorizer "1" makes this employee an authorizer, so the authorizer-only picker
            // below lists it.
            web.Post(WebForm.FieldValues("txtCode", "E100", "txtName", "Asha", "txtLName", "Kale", "cboAuthorizer", "1"), "btnUpdate");
            string boss = Id("Select ID From Employees Where Code = 'E100'");

            // the department fills the section list; the manager is picked in PopupEmployees
            web.Get("admin/Employees.aspx?new=1");
            // Choosing department 301 posts back and refills the section list; this must happen
            // before a section can be chosen.
            web.PostBack("cboDepartment", "", WebForm.FieldValues("cboDepartment", "301"));
            // The list holds "0" for no section, then the two sections under department 301.
            Assert.Equal(new[] { "0", "322", "323" }, web.Options("cboSectID").Keys);
            // An employee pick reads: ID, code, full name, then the name parts joined by "|".
            Assert.Contains("data-pick='" + boss + "^E100^Asha Kale^Asha|Kale^'", site.Enter().Get("PopupEmployees.aspx?IsAuthorizer=True"));
            web.Post(WebForm.FieldValues("txtCode", "E200", "txtName", "Vikram", "cboSectID", "322", "cboBGrpID", "400", "txtReportsTo", "Asha Kale", "hdnEmpID", boss), "btnUpdate");
            Assert.EndsWith("/admin/Employees.aspx", web.Url.AbsolutePath);
            string id = Id("Select ID From Employees Where Code = 'E200'");
            // DeptID comes from the department chosen in the earlier postback, which is still
            // selected in the form. The database joins the four IDs into one text, e.g. "301 322
            // 400 17" for a manager whose ID is 17.
            Assert.Equal("301 322 400 " + boss, Id("Select DeptID || ' ' || SectID || ' ' || BGrpID || ' ' || ReportsToID From Employees Where ID = " + id));

            // a manager saved with a first name only: PopupEmployees hands "Ravi " as the name
            web.Get("admin/Employees.aspx?new=1");
            web.Post(WebForm.FieldValues("txtCode", "E110", "txtName", "Ravi"), "btnUpdate");
            string firstNameOnly = Id("Select ID From Employees Where Code = 'E110'");
            WebForm picker = site.Enter();
            picker.Get("PopupEmployees.aspx");
            // An employee with no last name is handed over as "first " with a trailing space, with
            // "first|" as its parts.
            Assert.Contains("data-pick='" + firstNameOnly + "^E110^Ravi ^Ravi|^", picker.Post(WebForm.FieldValues("txtEmpCode", "E110"), "btnImgSearch"));
            web.Get("admin/Employees.aspx?new=1");
            // Posting the name with its trailing space plus the hidden ID stores that employee as
            // ReportsToID.
            web.Post(WebForm.FieldValues("txtCode", "E210", "txtName", "Lata", "txtLName", "Rao", "txtReportsTo", "Ravi ", "hdnEmpID", firstNameOnly), "btnUpdate");
            Assert.Equal(firstNameOnly, Id("Select ReportsToID From Employees Where Code = 'E210'"));

            // edit: the section shows in its department's list; the business group is cleared
            web.Get("admin/Employees.aspx?ID=" + id);
            // On edit the stored section is selected, so the section list has been filled from the
            // employee's department.
            Assert.Equal("322", WebForm.Fields(web.Html)["cboSectID"]);
            Assert.Equal("Asha Kale", WebForm.Fields(web.Html)["txtReportsTo"]);
            // A business group of "0" means none and is stored as NULL rather than 0.
            web.Post(WebForm.FieldValues("cboBGrpID", "0", "txtLName", "Singh"), "btnUpdate");
            Assert.Equal("Singh", site.Scalar("Select LastName From Employees Where ID = " + id));
            Assert.Equal(System.DBNull.Value, site.Scalar("Select BGrpID From Employees Where ID = " + id));

            // search by department: an employee of department 3010 is not one of department 301
            AddListItem(3010, "Dept", "Stores");
            // E300 belongs to department 3010, whose ID starts with 301.
            site.Exec("Insert Into Employees(Code, Name, DeptID, IsActive) Values ('E300', 'Other', 3010, -1)");
            SearchShows(web, "admin/Employees.aspx?search=1", "cboDepartment", "301", "E200", "E300");
            // The employee picker applies the same department filter and also leaves out the
            // employee of department 3010.
            picker.Get("PopupEmployees.aspx");
            string html = picker.Post(WebForm.FieldValues("cboDepartment", "301"), "btnImgSearch");
            Assert.Contains("^E200^", html);
            Assert.DoesNotContain("^E300^", html);
            // The session is still on the search page: department "0" lifts that filter and
            // cboAuthorizer "1" keeps only authorizers, so E100 shows and E200 does not.
            html = web.Post(WebForm.FieldValues("cboDepartment", "0", "cboAuthorizer", "1"), "btnSearch");
            Assert.Contains(">E100<", html);
            Assert.DoesNotContain(">E200<", html);

            // refusals: blank name, duplicate code, unknown manager, a manager named on a gate pass
            web.Get("admin/Employees.aspx?new=1");
            Assert.Contains("Enter the Name!", web.Post(WebForm.FieldValues("txtCode", "E400"), "btnUpdate"));
            // Code matching ignores letter case, so "e100" is the existing E100.
            Assert.Contains("Code already exists!", web.Post(WebForm.FieldValues("txtCode", "e100", "txtName", "Dup"), "btnUpdate"));
            Assert.Contains("Enter a valid Reports To employee name", web.Post(WebForm.FieldValues("txtCode", "E400", "txtName", "New", "txtReportsTo", "Nobody"), "btnUpdate"));
            // A gate pass naming E100 as authorizer makes that employee referenced, so its delete
            // is refused while E300 is deleted.
            site.Exec("Insert Into MaterialRegister(GPNo, AuthorizedByCode) Values ('GP1', 'E100')");
            DeleteRefusedThenDone(web, "admin/Employees.aspx?search=1", "txtCode", "E100", "E300", "Cannot delete this Employee! It's being referenced by one or more Registers!");
            Assert.Equal(0L, site.Scalar("Select Count(*) From Employees Where Code = 'E300'"));
        }

        [Fact]
        public void MaterialIsAddedWithItsOwnerSearchedEditedAndDeleted()
        {
            WebForm web = site.Enter();
            site.Exec("Insert Into Employees(Code, Name, LastName, IsActive) Values ('M1', 'Meera', 'Iyer', -1)");
            string owner = Id("Select ID From Employees Where Code = 'M1'");
            web.Get("admin/Materials.aspx?new=1");
            // An owner name that matches no employee is refused before anything is saved.
            Assert.Contains("Enter a valid Assert Owner name", web.Post(WebForm.FieldValues("txtCode", "LAP1", "txtDesc", "Laptop", "txtAssetOwner", "Nobody"), "btnUpdate"));
            // No hidden ID is posted for the owner: the page finds the employee from the typed
            // full name, as the stored AssetOwner shows.
            web.Post(WebForm.FieldValues("txtCode", "LAP1", "txtDesc", "Laptop", "cboType", "541", "txtRate", "1200.5", "txtAssetID", "A-1", "txtAssetOwner", "Meera Iyer"), "btnUpdate");
            Assert.EndsWith("/admin/Materials.aspx", web.Url.AbsolutePath);
            string id = Id("Select ID From Materials Where Code = 'LAP1'");
            Assert.Equal("541 1200.5 " + owner, Id("Select Type || ' ' || Rate || ' ' || AssetOwner From Materials Where ID = " + id));

            // refusals: a code or an asset ID that exists
            web.Get("admin/Materials.aspx?new=1");
            // A duplicate code is refused whatever its letter case, and so is a second material
            // with an existing asset ID.
            Assert.Contains("Code already exists!", web.Post(WebForm.FieldValues("txtCode", "lap1", "txtDesc", "Again"), "btnUpdate"));
            Assert.Contains("Assert ID already exist!", web.Post(WebForm.FieldValues("txtCode", "LAP2", "txtDesc", "Again", "txtAssetID", "A-1"), "btnUpdate"));

            // search by type: type 5410 is not type 541
            AddListItem(5410, "MtrlType", "Spare");
            site.Exec("Insert Into Materials(Code, Description, Type, IsActive) Values ('SP1', 'Spare part', 5410, -1)");
            SearchShows(web, "admin/Materials.aspx?search=1", "cboType", "541", "LAP1", "SP1");
            // With the type filter off ("0"), "spare" finds "Spare part", so the description
            // search matches part of the text in either case.
            Assert.Contains(">SP1<", web.Post(WebForm.FieldValues("cboType", "0", "txtDesc", "spare"), "btnSearch"));

            // edit: the owner shows by name; made inactive with no asset ID
            web.Get("admin/Materials.aspx?ID=" + id);
            Assert.Equal("Meera Iyer", WebForm.Fields(web.Html)["txtAssetOwner"]);
            // Clearing the asset ID stores NULL, not empty text, and cboStatus "0" makes the
            // material inactive.
            web.Post(WebForm.FieldValues("cboStatus", "0", "txtAssetID", ""), "btnUpdate");
            Assert.Equal(false, site.Scalar("Select IsActive From Materials Where ID = " + id));
            Assert.Equal(System.DBNull.Value, site.Scalar("Select AssetID From Materials Where ID = " + id));

            // a material on a gate pass is not deleted; another one is
            site.Exec("Insert Into MaterialRegisterDetail(EID, SLNo, MtrlID, Qty) Values (1, 1, " + id + ", 1)");
            DeleteRefusedThenDone(web, "admin/Materials.aspx?search=1", "txtCode", "LAP1", "SP1", "Cannot delete this Material! It's being referenced by one or more Registers!");
            Assert.Equal(0L, site.Scalar("Select Count(*) From Materials Where Code = 'SP1'"));
        }

        [Fact]
        public void VehicleIsAddedSearchedEditedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("admin/Vehicles.aspx?new=1");
            web.Post(WebForm.FieldValues("txtNo", "MH12 AB 1", "lstType", "601", "txtMake", "Tata", "txtYear", "2020"), "btnSave");
            Assert.EndsWith("/admin/Vehicles.aspx", web.Url.AbsolutePath);
            string id = Id("Select ID From Vehicles Where RegNo = 'MH12 AB 1'");
            web.Get("admin/Vehicles.aspx?new=1");
            // Vehicle numbers are compared ignoring letter case.
            Assert.Contains("Vehicle No already exists!", web.Post(WebForm.FieldValues("txtNo", "mh12 ab 1", "lstType", "600"), "btnSave"));

            // search by type: type 6010 is not type 601
            AddListItem(6010, "VehType", "Bus");
            site.Exec("Insert Into Vehicles(RegNo, Type, IsActive) Values ('KA01 B 2', 6010, -1)");
            SearchShows(web, "admin/Vehicles.aspx?search=1", "lstType", "601", "MH12 AB 1", "KA01 B 2");
            // With the type filter off, txtNo "KA01" finds "KA01 B 2" from part of the number.
            Assert.Contains(">KA01 B 2<", web.Post(WebForm.FieldValues("lstType", "0", "txtNo", "KA01"), "btnSearch"));

            web.Get("admin/Vehicles.aspx?ID=" + id);
            Assert.Equal("Tata", WebForm.Fields(web.Html)["txtMake"]);
            // cboStatus "0" makes the vehicle inactive in the same save.
            web.Post(WebForm.FieldValues("txtColor", "White", "cboStatus", "0"), "btnSave");
            Assert.Equal("White", site.Scalar("Select Color From Vehicles Where ID = " + id));
            Assert.Equal(false, site.Scalar("Select IsActive From Vehicles Where ID = " + id));

            // A register row for this vehicle makes it referenced; the "MH12" search then lists it
            // first, and the "KA01" search lists the other vehicle.
            site.Exec("Insert Into VehicleRegister(VehicleID) Values (" + id + ")");
            DeleteRefusedThenDone(web, "admin/Vehicles.aspx?search=1", "txtNo", "MH12", "KA01", "Cannot delete this Vehicle! It's being referenced by one or more Registers!");
            Assert.Equal(0L, site.Scalar("Select Count(*) From Vehicles Where RegNo = 'KA01 B 2'"));
        }

        [Fact]
        public void SubTypeItemPopupShowsTheMailIdForDepartmentsAndChecksAccess()
        {
            // The item's values arrive in the query string. For a Dept item the page shows a mail
            // ID box, and for the admin hdnBtnStatus stays empty.
            string html = site.Enter().Get("PopupSubTypesItems.aspx?Status=true&Code=Dept&SortNo=3&Name=Stores&IsActive=0&MailID=s%40example.com");
            Assert.Equal("Dept", WebForm.Fields(html)["hdnCode"]);
            Assert.Contains("id=\"txtMailId\"", html);
            Assert.Equal("", WebForm.Fields(html)["hdnBtnStatus"]);
            // A Sect item gets no mail ID box.
            Assert.DoesNotContain("id=\"txtMailId\"", site.Enter().Get("PopupSubTypesItems.aspx?Code=Sect"));

            // a login without the Sub Type rights can open it but not hand an item back
            AddListItem(9190, "UserRole", "MD Clerk");
            // The new login copies the admin's stored password but has role 9190, made just above,
            // and IsAdmin 0.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin) Select 'mdclerk', Pwd, 'Clerk', 'One', 9190, -1, 0 From UserLogins Where LoginID = 'admin'");
            html = site.Enter("mdclerk").Get("PopupSubTypesItems.aspx?Code=Dept");
            // hdnBtnStatus "false" is what keeps this login from handing an item back, and the
            // page says it is not authorized.
            Assert.Equal("false", WebForm.Fields(html)["hdnBtnStatus"]);
            Assert.Contains("not authorized", html.ToLower());
        }

        [Fact]
        public void ContactIsSearchedEditedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("admin/Contacts.aspx?new=1");
            web.Post(WebForm.FieldValues("TxtFName", "Ravi", "TxtLtName", "Kumar", "cboDesig", "521", "TxtMail1", "ravi@example.com"), "btnSave");
            string id = Id("Select ID From Contacts Where LastName = 'Kumar'");
            // The company points to the contact as Contact2, for the delete check at the end.
            site.Exec("Insert Into Company(CompanyName, Contact2, IsActive) Values ('Initech', " + id + ", -1)");

            web.Get("admin/Contacts.aspx?Search=1");
            // The designation and part of the mail address together find the contact; designation
            // 520 leaves it out.
            Assert.Contains("Contacts.aspx?id=" + id, web.Post(WebForm.FieldValues("cboDesig", "521", "TxtMail1", "ravi@"), "btnSearch"));
            Assert.DoesNotContain("Contacts.aspx?id=" + id, web.Post(WebForm.FieldValues("cboDesig", "520"), "btnSearch"));

            // made inactive, it shows and stays inactive; a blank last name is refused
            web.Get("admin/Contacts.aspx?id=" + id);
            web.Post(WebForm.FieldValues("cboActive", "0"), "btnSave");
            web.Get("admin/Contacts.aspx?id=" + id);
            // Reloaded, the form shows the inactive state that was saved.
            Assert.Equal("0", WebForm.Fields(web.Html)["cboActive"]);
            // A blank last name is refused, and the first name "R" sent with it is not written.
            Assert.Contains("Lastname should not be Empty", web.Post(WebForm.FieldValues("TxtLtName", "", "TxtFName", "R"), "btnSave"));
            web.Get("admin/Contacts.aspx?id=" + id);
            web.Post(WebForm.FieldValues("TxtPhWork", "222"), "btnSave");
            Assert.Equal(false, site.Scalar("Select IsActive From Contacts Where ID = " + id));
            // After the refused save, a later save of another field keeps the contact inactive and
            // its first name unchanged.
            Assert.Equal("Ravi", site.Scalar("Select FirstName From Contacts Where ID = " + id));

            // deleting it clears the company's contact
            web.Get("admin/Contacts.aspx?Search=1");
            web.Post(WebForm.FieldValues("TxtLtName", "Kumar"), "btnSearch");
            web.PostBack("grdMain", "Delete$0");
            Assert.EndsWith("/admin/Contacts.aspx", web.Url.AbsolutePath);
            Assert.Equal(0L, site.Scalar("Select Count(*) From Contacts Where ID = " + id));
            // Unlike a referenced company, a referenced contact is deleted, and the company's
            // Contact2 is set to NULL.
            Assert.Equal(System.DBNull.Value, site.Scalar("Select Contact2 From Company Where CompanyName = 'Initech'"));
        }
    }
}
