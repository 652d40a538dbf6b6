/*
 * Drives the visitor pass template designer and the pass print popup through HTTP round trips on
 * the shared Site fixture, then checks both the returned HTML and the database rows. Helpers put a
 * checked-in visitor, with image files on disk, and a minimal one-cell template straight into the
 * database. Other helpers find a grid row by its cell text and step the new-template wizard with
 * Next. Several tests change global rows, such as which template is selected or the badge logo
 * config, and set them back inside the test so later tests in the collection see template 1
 * selected again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>admin/VPDesigner (pass templates and the new-template wizard) and PopupPrint.</summary>
    [Collection("Site")]
    public class VisitorPassTests
    {
        /// <summary>
        /// Shared collection fixture that every test here uses for sessions, SQL and the web root
        /// path.
        /// </summary>
        private readonly Site site;

        /// <summary>
        /// xUnit passes in the "Site" collection fixture, so all classes in that collection share
        /// one site and its database.
        /// </summary>
        public VisitorPassTests(Site site) { this.site = site; }

        /// <summary>A checked-in visitor with a photo and a signature on file; returns the pass no.</summary>
        private long Visitor(string first)
        {
            // Unique names keep runs apart, and each file holds a single byte because only its
            // presence and its path in the rendered HTML are checked.
            string photo = Site.UniqueName("v") + ".jpg", sign = Site.UniqueName("s") + ".png";
            File.WriteAllBytes(Path.Combine(site.WebRoot, "include", "images", "visitor", photo), new byte[] { 1 });
            File.WriteAllBytes(Path.Combine(site.WebRoot, "include", "images", "sign", sign), new byte[] { 2 });
            // Each later insert finds the row just added with max(ID), so these statements must
            // run in this order with no other inserts between them.
            site.Exec("Insert into Company(CompanyName) values ('Acme " + first + "')");
            site.Exec("Insert into Contacts(FirstName, LastName, CompanyID) values ('" + first + "', 'Doe', (Select max(ID) from Company))");
            site.Exec("Insert into VisitorRegister(ContactID, CompanyID, ToMeetPersonName, DateTimeIn, ImageFileName, SignatureImageFileName, CreatedBy, CreatedOn) values ((Select max(ID) from Contacts), "
                + "(Select max(ID) from Company), 'Bob Host', '2026-12-14 09:30:00', '" + photo + "', '" + sign + "', 'admin', '2026-12-14 09:30:00')");
            // The unboxing cast only works if the scalar comes back as a long; any other numeric
            // type throws.
            return (long)site.Scalar("Select max(ID) from VisitorRegister");
        }

        /// <summary>A one-cell template, neither default nor selected.</summary>
        private void Template(string name)
        {
            // -1 is the true value in these flag columns, as in the other inserts of both files.
            site.Exec("Insert into VisitorPassDesigner(Name, ColCount, RowCount, IsActive) values ('" + name + "', 1, 1, -1)");
            // The values are positional, and max(ID) ties the single cell to the template inserted
            // just before.
            site.Exec("Insert into VisitorPassDetails values ((Select max(ID) from VisitorPassDesigner), 1, -1, 'HW', '25')");
        }

        /// <summary>The grid row of the list that shows the text.</summary>
        private static string Row(string html, string text)
        {
            // The negative lookahead keeps each match inside one tr element, and Singleline lets
            // rows span lines. The text must be a whole cell content between > and <, so a name
            // that is only part of a cell does not match. First throws if no row has it.
            return Regex.Matches(html, "<tr[^>]*>(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).First(r => r.Contains(">" + text + "<"));
        }

        /// <summary>Clicks the delete image of the template's row.</summary>
        private static string Delete(WebForm web, string name)
        {
            // Takes the generated input name ending in imgDelete from that row only. An image
            // button submits its click as name.x and name.y, which is how the page tells which
            // row's image was pressed.
            string button = Regex.Match(Row(web.Html, name), "name=\"([^\"]*imgDelete)\"").Groups[1].Value;
            return web.Post(WebForm.FieldValues(button + ".x", "3", button + ".y", "3"));
        }

        /// <summary>Runs a one-cell wizard with nothing in its cell up to the pass no prompt.</summary>
        private static string ToPassNo(WebForm web, string name)
        {
            // ?new=1 opens the wizard instead of the list.
            web.Get("admin/VPDesigner.aspx?new=1");
            Step(web, "txtName", name, "txtRowCount", "1", "txtColCount", "1");
            // Each pass posts the current page unchanged. The four passes walk from the step 1
            // page to the step 5 page.
            for (int step = 2; step <= 5; step++) Step(web);
            // The only cell's field choice is left empty. With nothing in the cell, the next Next
            // already lands on the pass no prompt, which the callers assert.
            Step(web, "ddl0_0", "");
            return Step(web);
        }

        /// <summary>Posts the wizard page with the given fields and Next.</summary>
        private static string Step(WebForm web, params string[] pairs) { return web.Post(WebForm.FieldValues(pairs), "btnNext"); }

        /// <summary>
        /// The 3 by 2 layout built here is traced through all seven steps, the preview and the
        /// saved rows.
        /// </summary>
        [Fact]
        public void TheWizardBuildsPreviewsAndSavesANewTemplate()
        {
            long pass = Visitor(Site.UniqueName("Ann"));
            string name = Site.UniqueName("Badge");
            WebForm web = site.Enter();
            web.Get("admin/VPDesigner.aspx?new=1");
            // The first post carries the header. The 8 px left margin and the 3 by 2 size come
            // back later in the preview and the stored row.
            string html = Step(web, "txtName", name, "txtDesc", "Wide badge", "txtRowCount", "3", "txtColCount", "2", "txtTopMargin", "10", "txtLeftMargin", "8",
                "txtVisitorImgHeight", "50", "txtVisitorImgWidth", "40", "cboCellBorder", "1", "cboWrapText", "0");
            Assert.Contains("Step 1 of 7", html);
            // Row heights sit in the last column, column widths in the last row.
            html = Step(web, "txt0_2", "40", "txt3_0", "150", "txt3_1", "90");
            // In a 3 by 2 grid, txt0_2 is the first row's height and txt3_0 and txt3_1 are the two
            // column widths. 150 + 90 gives the 240 reported by the preview.
            Assert.Contains("Step 2 of 7", html);
            // Step 2 takes column spans. The bottom row's first cell spans 2, so the next page has
            // no txt2_1 for the cell it covers.
            html = Step(web, "txt2_0", "2");
            Assert.Contains("Step 3 of 7", html);
            Assert.DoesNotContain("name=\"txt2_1\"", html);
            // Step 3 takes row spans. The first row's second cell spans 2 rows, so the next page
            // has no alignment list for the cell below it.
            html = Step(web, "txt0_1", "2");
            Assert.Contains("Step 4 of 7", html);
            Assert.DoesNotContain("ddl_horizontal1_1", html);
            // Step 4 takes alignment. Only the merged bottom cell is set, to Center.
            html = Step(web, "ddl_horizontal2_0", "Center");
            Assert.Contains("Step 5 of 7", html);
            Assert.Contains("Visitor Photo", web.Options("ddl0_0").Values);
            // Cell 1,1 becomes a label, 1,2 the photo (stretched over two rows by its span), and
            // the first cells of rows 2 and 3 the contact and company fields.
            html = Step(web, "ddl0_0", "__CVP_FIELD_LABEL", "ddl0_1", "__CVP_IMAGE_VISITOR", "ddl1_0", "__CVP_FIELD_$CONTACT", "ddl2_0", "__CVP_FIELD_$COMPANY");
            Assert.Contains("Step 6 of 7", html);
            // Choosing a label makes step 6 give that cell a style box prefilled with LabelStyle.
            Assert.Equal("LabelStyle", WebForm.Fields(html)["txt0_0"]);
            html = Step(web);
            Assert.Contains("Step 7 of 7", html);
            // Step 7 takes the label's text. Without a pass no the wizard asks for one before it
            // can preview.
            html = Step(web, "txt0_0", "Visitor");
            Assert.Contains("Enter an existing Pass No for a preview!", html);
            // The preview renders the seeded visitor through the new layout: label text, contact
            // name, photo path, left margin and the 150 + 90 pixel width.
            html = Step(web, "txtPassNo", pass.ToString());
            Assert.Contains(">Visitor</td>", html);
            Assert.Contains("Ann" + Site.RunId, html);
            Assert.Contains("include/images/visitor/", html);
            Assert.Contains("margin-left:8px", html);
            Assert.Contains("Pixel:240 x 90", html);
            // Save posts only the button, so the wizard must hold the earlier steps' values
            // itself. It then returns to the list page.
            html = web.Post(null, "btnSave");
            Assert.EndsWith("/admin/VPDesigner.aspx", web.Url.AbsolutePath);
            Assert.Contains(name, html);
            // A border choice of 1 in the form is stored as -1, and a new template is saved
            // unselected.
            string id = site.Scalar("Select ID from VisitorPassDesigner where Name = '" + name + "' and RowCount = 3 and ColCount = 2 and LeftMargin = 8 and CellBorder = -1 and IsSelected = 0").ToString();
            // Details rows are 1-based: form cell 0_1 is stored as RowNo 1, ColNo 2. Kind F holds
            // the chosen field, kind C holds the bottom row's column span of 2, and the label's
            // typed text replaces its field code in row 1, column 1.
            Assert.Equal("__CVP_IMAGE_VISITOR", site.Scalar("Select DataValue from VisitorPassDetails where ID = " + id + " and RowNo = 1 and ColNo = 2 and DataKind = 'F'"));
            Assert.Equal("2", site.Scalar("Select DataValue from VisitorPassDetails where ID = " + id + " and RowNo = 3 and ColNo = 1 and DataKind = 'C'"));
            Assert.Equal("Visitor", site.Scalar("Select DataValue from VisitorPassDetails where ID = " + id + " and RowNo = 1 and ColNo = 1 and DataKind = 'F'"));
        }

        [Fact]
        public void PrintsAVisitorsPassWithTheSelectedTemplate()
        {
            // (ID = 1) * -1 is -1 for template 1 and 0 for every other row, so only template 1 is
            // selected.
            site.Exec("Update VisitorPassDesigner set IsSelected = (ID = 1) * -1");
            File.WriteAllBytes(Path.Combine(site.WebRoot, "include", "images", "badge.gif"), new byte[] { 3 });
            // The logo is read from Config, so each change is followed by Reload. It is cleared
            // right after the page is fetched, before any assert can fail.
            site.Exec("Update Config set [Value] = 'badge.gif' where Category = 'system' and Name = 'BadgeLogo'");
            site.Reload();
            string first = Site.UniqueName("Pat");
            long pass = Visitor(first);
            // The angle brackets in the last name check that the pass HTML-encodes it.
            site.Exec("Update Contacts set LastName = 'Doe <Jr>' where FirstName = '" + first + "'");
            WebForm web = site.Enter();
            string html = web.Get("PopupPrint.aspx?PassNo=" + pass + "&Print=True");
            site.Exec("Update Config set [Value] = '' where Category = 'system' and Name = 'BadgeLogo'");
            site.Reload();
            Assert.Contains(first + " Doe &lt;Jr&gt;", html);
            Assert.Contains("Acme " + first, html);
            Assert.Contains("Bob Host", html);
            // A regex is used because the cell has attributes; &nbsp; must sit directly before the
            // pass no.
            Assert.Matches("<td[^>]*>&nbsp;" + pass + "</td>", html);
            // Both image paths are built from the file names stored on the register row.
            Assert.Contains("src=\"/include/images/visitor/" + site.Scalar("Select ImageFileName from VisitorRegister where ID = " + pass) + "\"", html);
            Assert.Contains("src=\"/include/images/sign/" + site.Scalar("Select SignatureImageFileName from VisitorRegister where ID = " + pass) + "\"", html);
            Assert.Contains("src=\"/include/images/badge.gif\"", html);
            Dictionary<string, string> fields = WebForm.Fields(html);
            // Print=True comes back in a hidden field. For template 1 the popup window size fields
            // are 160 by 410.
            Assert.Equal("True", fields["hdnPrint"]);
            Assert.Equal("160", fields["hdnWindowHeight"]);
            Assert.Equal("410", fields["hdnWindowWidth"]);
        }
        [Fact]
        public void ALargerGridKeepsEachCellsOwnValue()
        {
            WebForm web = site.Enter();
            web.Get("admin/VPDesigner.aspx?new=1");
            // 11 rows by 10 columns give field names with two-digit indexes.
            string html = Step(web, "txtName", Site.UniqueName("Big"), "txtRowCount", "11", "txtColCount", "10");
            // Another designer's wizard meanwhile leaves this one as it is.
            WebForm other = site.Enter();
            // This second session posts its own 1 by 1 header in between; the first wizard's next
            // page must still reflect its own 11 by 10 values.
            other.Get("admin/VPDesigner.aspx?new=1");
            Step(other, "txtName", Site.UniqueName("Small"), "txtRowCount", "1", "txtColCount", "1");
            // Step 1 lists the row heights (last column) and then the column widths (last row).
            List<string> names = Regex.Matches(html, "name=\"(txt[0-9_]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // names[0] to names[10] are the 11 row heights and names[11] to names[20] the 10
            // column widths. This sets row 2 to 45 px and column 1 to 150 px, which the next page
            // renders as styles.
            html = Step(web, names[1], "45", names[11], "150");
            Assert.Contains("<tr style=\"height:45px;\">", html);
            Assert.Contains("style=\"width:150px;\"", html);
        }
        [Fact]
        public void TheListMarksATemplateSelectedAndDeletesOne()
        {
            string keep = Site.UniqueName("Keep"), drop = Site.UniqueName("Drop");
            // Both templates are 1 by 1 and active.
            Template(keep);
            Template(drop);
            WebForm web = site.Enter();
            // ?search=1 opens the template list instead of the wizard.
            string html = web.Get("admin/VPDesigner.aspx?search=1");
            Assert.Contains(drop, html);
            // The standard template's row renders no delete image.
            Assert.DoesNotContain("imgDelete", Row(html, "Standard"));
            // The row's Edit command postback is what marks a template selected; its index is read
            // from that row's link.
            web.PostBack("grdMain", Regex.Match(Row(html, keep), "Edit\\$\\d+").Value);
            Assert.Contains(">Yes<", Row(web.Html, keep));
            // Selecting another template clears the flag on template 1.
            Assert.Equal(true, site.Scalar("Select IsSelected from VisitorPassDesigner where Name = '" + keep + "'"));
            Assert.Equal(false, site.Scalar("Select IsSelected from VisitorPassDesigner where ID = 1"));
            html = Delete(web, drop);
            Assert.DoesNotContain(drop, html);
            // Deleting a template also removes its details rows, so no details row is left without
            // a template.
            Assert.Equal(0L, site.Scalar("Select Count(*) from VisitorPassDetails where ID not in (Select ID from VisitorPassDesigner)"));
            // The selected template stays.
            Assert.Contains("Default Visitor Pass Template cannot be deleted!", Delete(web, keep));
            Assert.Equal(1L, site.Scalar("Select Count(*) from VisitorPassDesigner where Name = '" + keep + "'"));
            // Makes template 1 the selected one again for later tests. This line is reached only
            // if every assert above passed.
            site.Exec("Update VisitorPassDesigner set IsSelected = (ID = 1) * -1");
        }

        [Fact]
        public void TheWizardRefusesATakenNameABadSpanAndAMissingOrUnknownPassNo()
        {
            WebForm web = site.Enter();
            web.Get("admin/VPDesigner.aspx?new=1");
            // The lowercase name still clashes with the existing standard template, and the page
            // stays on the header form.
            string html = Step(web, "txtName", "standard");
            Assert.Contains("Visitor Pass Name already exists!", html);
            Assert.Contains("name=\"txtName\"", html);
            web.Get("admin/VPDesigner.aspx?new=1");
            Step(web, "txtName", Site.UniqueName("Span"), "txtRowCount", "1", "txtColCount", "1");
            // Moves to the column span page, where a span of 2 in a one-column grid is refused.
            Step(web);
            Assert.Contains("Invalid value for Column Span!", Step(web, "txt0_0", "2"));
            Assert.Contains("Enter an existing Pass No for a preview!", ToPassNo(web, Site.UniqueName("Empty")));
            // A blank pass no gets its own message, not the preview prompt.
            Assert.Contains("You did not give a Pass No.!", Step(web, "txtPassNo", " "));
            // A fresh wizard reaches the prompt again. The next line relies on no register row
            // having ID 99999999.
            ToPassNo(web, Site.UniqueName("Unknown"));
            Assert.Contains("Enter a valid Pass No.!", Step(web, "txtPassNo", "99999999"));
        }

        [Fact]
        public void PrintSaysWhenThePassOrASelectedTemplateIsMissing()
        {
            WebForm web = site.Enter();
            // A pass no with no register row gives the no-data message.
            Assert.Contains("No Data!", web.Get("PopupPrint.aspx?PassNo=99999999"));
            // All templates are unselected for one request only and restored before the asserts,
            // because other tests print with template 1.
            site.Exec("Update VisitorPassDesigner set IsSelected = 0");
            string html = web.Get("PopupPrint.aspx?PassNo=1");
            site.Exec("Update VisitorPassDesigner set IsSelected = (ID = 1) * -1");
            Assert.Contains("No default Visitor Pass Selected!", html);
            // With no template selected, the popup height field is 200, against 160 when template
            // 1 prints.
            Assert.Equal("200", WebForm.Fields(html)["hdnWindowHeight"]);
        }

        [Fact]
        public void ARoleWithoutTheRightGetsTheAccessError()
        {
            string login = Site.UniqueName("gate");
            // A fresh role that at first has no ACL row.
            site.Exec("Insert into SubTypes(Code, Name, SortNo, IsActive) values ('UserRole', 'Gate " + login + "', 9, -1)");
            string role = site.Scalar("Select max(ID) from SubTypes").ToString();
            // Copies the admin's stored Pwd value, so the new login signs in with the same
            // password the admin uses.
            site.Exec("Insert into UserLogins(LoginID, Pwd, Name, LastName, RoleID, IsActive, IsAdmin, DTFormatID) Select '" + login + "', Pwd, 'Gate', 'User', " + role + ", -1, 0, 1 From UserLogins Where LoginID = 'admin'");
            WebForm web = site.Enter(login, "admin");
            string html = web.Get("admin/VPDesigner.aspx?search=1");
            Assert.Contains("You do not have access to this Module!", html);
            // Besides the message, the module body divMain is not rendered at all.
            Assert.DoesNotContain("id=\"divMain\"", html);
            // Enabled and List only: the list shows, without select and delete, and no new template.
            site.Exec("Insert into ACL Select " + role + ", ID, -1, -1, 0, 0, 0, 0, 0, 0 From SubTypes Where Code = 'ACLModule' And Name = 'Visitor Pass Designer'");
            // Reload follows the ACL insert before the page is fetched again.
            site.Reload();
            html = web.Get("admin/VPDesigner.aspx?search=1");
            Assert.Contains("Delete: You are not authorized to perform this operation in this Module!", html);
            Assert.Contains("Standard", html);
            // No Edit$ postbacks means no select command, and the list has no print link.
            Assert.DoesNotContain("Edit$", html);
            Assert.DoesNotContain("PopupPrint.aspx", html);
            html = web.Get("admin/VPDesigner.aspx?new=1");
            Assert.Contains("Add Data: You are not authorized to perform this operation in this Module!", html);
            // The wizard refuses adding and renders no Next button.
            Assert.DoesNotContain("btnNext", html);
        }
    }
}
