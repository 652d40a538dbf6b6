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
        private readonly Site site;

        public VisitorTests(Site site) { this.site = site; }

        /// <summary>A date in the admin's format, dd/MM/yyyy hh:mm tt.</summary>
        private static string Date(DateTime d) { return d.ToString("dd/MM/yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture); }

        private static Dictionary<string, string> Visitor(string name, string company, DateTime timeIn)
        {
            return new Dictionary<string, string> {
                { "txtName", name }, { "txtLName", "Visitor" }, { "txtPhone", "555 0101" }, { "txtCompany", company },
                { "txtAddress", "1 Mill Road" }, { "txtCity", "Pune" }, { "cboPOV", "461" }, { "cboDepartment", "301" },
                { "txtPerToMet", "Front Desk" }, { "dpkDateTimeIn$txtDate", Date(timeIn) } };
        }

        /// <summary>Checks a visitor in on the Main Gate register and returns the new entry's ID.</summary>
        private long CheckIn(WebForm web, string name, string company, DateTime timeIn, string button = "btnSave")
        {
            web.Get("registers/Visitors.aspx");
            web.Post(Visitor(name, company, timeIn), button);
            return (long)site.Scalar("Select V.ID From VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID Where C.FirstName = '" + name + "'");
        }

        /// <summary>The name of the grid row's input whose name ends with the given text.</summary>
        private static string RowField(string html, string rowText, string ending)
        {
            string row = Regex.Matches(html, "<tr[^>]*>(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(rowText)).Value;
            return Regex.Matches(row, "name=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).First(n => n.EndsWith(ending));
        }

        [Fact]
        public void CheckInWithNewCompanyItemsPhotoSignatureAndUdfThenPassPrints()
        {
            site.Exec("Update UdfDefs Set IsActive = -1, Caption = 'Badge Colour' Where RegID = 100 And Code = 'UDF1'");
            site.Exec("Insert into Employees(Code, Name, LastName, DeptID, IsActive) Values ('E900', 'Meera', 'Nair', 301, -1)");
            long emp = (long)site.Scalar("Select ID From Employees Where Code = 'E900'");
            WebForm web = site.Enter();
            try
            {
                web.Get("UploadSignatureFile.aspx?FileName=127.0.0.1.jpg");
                Assert.Equal("OK_UPLOAD_SUCCESSFULL", web.Upload("file", "sign.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }).Trim());
                web.Get("registers/Visitors.aspx");
                Assert.Contains("Badge Colour", web.Html);
                Assert.Contains("/include/images/visitor/127.0.0.1.jpg", web.Post(null, "btnGetImage"));
                Dictionary<string, string> form = Visitor("Anita", "Acme Tools", DateTime.Now.AddMinutes(-5));
                form["hdnToMeetPersonID"] = emp.ToString();
                form["txtPerToMet"] = "Meera Nair";
                form["hdnVisitorItems"] = "LT1^Laptop^1^1|BG^Bag^2^0|";
                form["hdnSignLastClick"] = "CAPTURE";
                form["UDF1"] = "Green";
                string html = web.Post(form, "btnSave");
                Assert.Equal("", Regex.Match(html, "id=\"lblErrMsg\"[^>]*>([^<]*)").Groups[1].Value);
                long id = (long)site.Scalar("Select Max(ID) From VisitorRegister");
                Assert.Contains("print=" + id, web.Url.Query);
                Assert.Contains("Meera Nair", html);
                Assert.Equal(id.ToString(), WebForm.Fields(html)["hdnPrintPassID"]);
                Assert.Equal("True", WebForm.Fields(html)["hdnAutoPrintAfterSave"]);
                Assert.Contains("PopupPrint.aspx?Print=1&PassNo=", html);
                Assert.Equal("Acme Tools|Anita|Visitor|461|301|" + emp + "|Green|" + id + ".jpg|" + id + ".jpg|0", site.Scalar(
                    "Select Cm.CompanyName || '|' || C.FirstName || '|' || C.LastName || '|' || V.Purpose || '|' || V.DeptID || '|' || V.ToMeetPersonID || '|' || V.UDF1 || '|' || V.ImageFileName || '|' || V.SignatureImageFileName || '|' || V.IsAppointment" +
                    " From (VisitorRegister V Inner Join Contacts C On C.ID = V.ContactID) Inner Join Company Cm On Cm.ID = V.CompanyID Where V.ID = " + id));
                Assert.Equal("Laptop 1 -1|Bag 2 0", site.Scalar("Select group_concat(ItemDesc || ' ' || CAST(Qty AS INTEGER) || ' ' || IsItemTaken, '|') From (Select * From VisitorItems Where EID = " + id + " Order By SortNo)"));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(site.WebRoot, "include", "images", "sign", id + ".jpg")));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(site.WebRoot, "include", "images", "visitor", id + ".jpg")));
            }
            finally
            {
                site.Exec("Update UdfDefs Set IsActive = 0, Caption = 'UDF 1' Where RegID = 100 And Code = 'UDF1'");
            }
        }
    }
}
