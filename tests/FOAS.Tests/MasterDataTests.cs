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
    }
}
