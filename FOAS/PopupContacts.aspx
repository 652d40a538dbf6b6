<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupContacts" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Pick a Contact</title>
<script type="text/javascript">
/* hands the picked contact to its opener: hdnPath (?callfrom=) "contact1" or "contact2" is
   admin/company's contact 1 or 2; otherwise a visitor or appointment entry, which takes the
   name, phone, mail, company and address */
function pick(a) {
    var v = a.getAttribute('data-pick').split('^');
    var path = document.getElementById('hdnPath').value;
    if (path == 'contact1') {
        foasSetOpener('txtContact1', v[1]);
        foasSetOpener('hdncont1', v[0]);
    } else if (path == 'contact2') {
        foasSetOpener('TxtContact2', v[1]);
        foasSetOpener('hdncont2', v[0]);
    } else {
        var name = v[2].split('|');
        foasSetOpener('hdnContactID', v[0]);
        foasSetOpener('txtName', name[0].replace(/^\s+|\s+$/g, ''));
        foasSetOpener('txtLName', name[1]);
        foasSetOpener('txtPhone', v[3]);
        foasSetOpener('txtEmailID', v[4]);
        foasSetOpener('hdnCompanyID', v[5]);
        foasSetOpener('txtCompany', v[6]);
        foasSetOpener('txtAddress', v[7]);
        foasSetOpener('txtAddress2', v[8]);
        foasSetOpener('txtCity', v[9]);
        foasSetOpener('txtPinCode', v[10]);
    }
    window.close();
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdnPath" runat="server" />
<table width="100%" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="4" class="heading">Pick a Contact</td></tr>
<tr>
<td>Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="180px"></asp:TextBox></td>
<td>Designation</td>
<td><asp:DropDownList ID="cboDesig" runat="server" CssClass="inputstyle" Width="184px"></asp:DropDownList></td>
</tr>
<tr>
<td>Company</td>
<td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="100" Width="180px"></asp:TextBox></td>
<td colspan="2">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="window.location.href = window.location.href; return false;" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClientClick="window.close(); return false;" />
</td>
</tr>
</table>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:TemplateField HeaderText="Name" SortExpression="FullName"><ItemTemplate><a href="#" onclick="return pick(this);" data-pick='<%# Server.HtmlEncode(Eval("ID") + "^" + Eval("FullName") + "^" + Eval("sFullName") + "^" + Eval("PhoneWork") + "^" + Eval("Mail1") + "^" + Eval("CompanyID") + "^" + Eval("CompanyName") + "^" + Eval("Address") + "^" + Eval("Address1") + "^" + Eval("City") + "^" + Eval("PIN")) %>'><%# Server.HtmlEncode(Convert.ToString(Eval("FullName"))) %></a></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CompanyName" HeaderText="Company Name" SortExpression="CompanyName" />
<asp:BoundField DataField="City" HeaderText="City" SortExpression="City" />
<asp:BoundField DataField="PhoneWork" HeaderText="Phone" SortExpression="PhoneWork" />
<asp:BoundField DataField="Mail1" HeaderText="Mail ID" SortExpression="Mail1" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
