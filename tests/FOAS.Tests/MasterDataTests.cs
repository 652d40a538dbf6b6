using System.Collections.Generic;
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

        private static Dictionary<string, string> F(params string[] pairs)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        private string Id(string sql) { return site.Scalar(sql).ToString(); }

        [Fact]
        public void CompanyIsAddedSearchedEditedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("admin/company.aspx?new=1");
            web.Post(F("TxtCompName", "Acme Tools", "TxtCity", "Pune", "cbotype", "490", "TxtPhone1", "020 555"), "btnSave");
            Assert.EndsWith("/admin/company.aspx", web.Url.AbsolutePath);
            string id = Id("Select ID From Company Where CompanyName = 'Acme Tools'");
            Assert.Equal(true, site.Scalar("Select IsActive From Company Where ID = " + id));

            web.Get("admin/company.aspx?Search=1");
            Assert.Contains("company.aspx?id=" + id, web.Post(F("TxtCity", "pun"), "btnSearch"));
            web.Get("admin/company.aspx?Search=1");
            Assert.DoesNotContain("company.aspx?id=" + id, web.Post(F("cbotype", "491"), "btnSearch"));

            web.Get("admin/company.aspx?id=" + id);
            Assert.Equal("Acme Tools", WebForm.Fields(web.Html)["TxtCompName"]);
            web.Post(F("TxtCity", "Mumbai", "cboActive", "0"), "btnSave");
            Assert.Equal("Mumbai", site.Scalar("Select City From Company Where ID = " + id));
            Assert.Equal(false, site.Scalar("Select IsActive From Company Where ID = " + id));

            web.Get("admin/company.aspx?Search=1");
            web.Post(F("TxtCompName", "Acme Tools"), "btnSearch");
            web.PostBack("grdMain", "Delete$0");
            Assert.Equal(0L, site.Scalar("Select Count(*) From Company Where ID = " + id));
        }

        [Fact]
        public void ContactIsPickedForACompanyAndTheCompanyForAContact()
        {
            WebForm web = site.Enter();
            web.Get("admin/company.aspx?new=1");
            web.Post(F("TxtCompName", "Globex"), "btnSave");
            string company = Id("Select ID From Company Where CompanyName = 'Globex'");

            // a new contact: the company typed by name, then picked in PopupCompany
            web.Get("admin/Contacts.aspx?new=1");
            Assert.Contains("Company or pick a Company", web.Post(F("TxtLtName", "Smith", "txtCompany", "Nobody Ltd"), "btnSave"));
            string popup = site.Enter().Get("PopupCompany.aspx");
            Assert.Contains("data-pick='" + company + "^Globex^", popup);
            web.Post(F("TxtFName", "Jane", "TxtLtName", "Smith", "cboDesig", "520", "txtCompany", "Globex", "hdncomp1", company, "TxtPhWork", "111"), "btnSave");
            string contact = Id("Select ID From Contacts Where LastName = 'Smith'");
            Assert.Equal(long.Parse(company), site.Scalar("Select CompanyID From Contacts Where ID = " + contact));

            // the contact picked for the company in PopupContacts, as contact 1
            string picker = site.Enter().Get("PopupContacts.aspx?callfrom=contact1");
            Assert.Contains("value=\"contact1\"", picker);
            Assert.Contains("data-pick='" + contact + "^Jane Smith^Jane|Smith^111^^" + company + "^Globex^", picker);
            web.Get("admin/company.aspx?id=" + company);
            web.Post(F("txtContact1", "Jane Smith", "hdncont1", contact), "btnSave");
            Assert.Equal(long.Parse(contact), site.Scalar("Select Contact1 From Company Where ID = " + company));
            // saved again as loaded, and a contact typed by hand that is no contact
            web.Get("admin/company.aspx?id=" + company);
            Assert.Equal("Jane Smith", WebForm.Fields(web.Html)["txtContact1"]);
            web.Post(F("TxtCity", "Delhi"), "btnSave");
            Assert.Equal("Delhi", site.Scalar("Select City From Company Where ID = " + company));
            web.Get("admin/company.aspx?id=" + company);
            Assert.Contains("Contact 2!This field value is invalid!", web.Post(F("TxtContact2", "Nobody"), "btnSave"));

            // a company with contacts is not deleted, nor one that exists already added again
            web.Get("admin/company.aspx?Search=1");
            web.Post(F("TxtCompName", "Globex"), "btnSearch");
            Assert.Contains("Cannot delete this Company! It's being referenced by Contact/Visitor Register!", web.PostBack("grdMain", "Delete$0"));
            web.Get("admin/company.aspx?new=1");
            Assert.Contains("Company already exists!", web.Post(F("TxtCompName", "globex"), "btnSave"));
        }

        [Fact]
        public void ContactIsSearchedEditedAndDeleted()
        {
            WebForm web = site.Enter();
            web.Get("admin/Contacts.aspx?new=1");
            web.Post(F("TxtFName", "Ravi", "TxtLtName", "Kumar", "cboDesig", "521", "TxtMail1", "ravi@example.com"), "btnSave");
            string id = Id("Select ID From Contacts Where LastName = 'Kumar'");
            site.Exec("Insert Into Company(CompanyName, Contact2, IsActive) Values ('Initech', " + id + ", -1)");

            web.Get("admin/Contacts.aspx?Search=1");
            Assert.Contains("Contacts.aspx?id=" + id, web.Post(F("cboDesig", "521", "TxtMail1", "ravi@"), "btnSearch"));
            Assert.DoesNotContain("Contacts.aspx?id=" + id, web.Post(F("cboDesig", "520"), "btnSearch"));

            // made inactive, it shows and stays inactive; a blank last name is refused
            web.Get("admin/Contacts.aspx?id=" + id);
            web.Post(F("cboActive", "0"), "btnSave");
            web.Get("admin/Contacts.aspx?id=" + id);
            Assert.Equal("0", WebForm.Fields(web.Html)["cboActive"]);
            Assert.Contains("Lastname should not be Empty", web.Post(F("TxtLtName", "", "TxtFName", "R"), "btnSave"));
            web.Get("admin/Contacts.aspx?id=" + id);
            web.Post(F("TxtPhWork", "222"), "btnSave");
            Assert.Equal(false, site.Scalar("Select IsActive From Contacts Where ID = " + id));
            Assert.Equal("Ravi", site.Scalar("Select FirstName From Contacts Where ID = " + id));

            // deleting it clears the company's contact
            web.Get("admin/Contacts.aspx?Search=1");
            web.Post(F("TxtLtName", "Kumar"), "btnSearch");
            web.PostBack("grdMain", "Delete$0");
            Assert.EndsWith("/admin/Contacts.aspx", web.Url.AbsolutePath);
            Assert.Equal(0L, site.Scalar("Select Count(*) From Contacts Where ID = " + id));
            Assert.Equal(System.DBNull.Value, site.Scalar("Select Contact2 From Company Where CompanyName = 'Initech'"));
        }
    }
}
