<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupCompany" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Pick a Company</title>
<script type="text/javascript">
/* hands the picked company to its opener: admin/Contacts (hdncomp1) or a visitor or
   appointment entry (hdnCompanyID and the address) */
function pick(a) {
    var v = a.getAttribute('data-pick').split('^');
    foasSetOpener('txtCompany', v[1]);
    foasSetOpener('hdncomp1', v[0]);
    if (foasSetOpener('hdnCompanyID', v[0])) {
        foasSetOpener('txtAddress', v[2]);
        foasSetOpener('txtAddress2', v[3]);
        foasSetOpener('txtCity', v[4]);
        foasSetOpener('txtPinCode', v[5]);
    }
    window.close();
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<table width="100%" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="4" class="heading">Pick a Company</td></tr>
<tr>
<td>Company Name</td>
<td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="100" Width="180px"></asp:TextBox></td>
<td>City</td>
<td><asp:TextBox ID="txtCity" runat="server" CssClass="inputstyle" MaxLength="50" Width="180px"></asp:TextBox></td>
</tr>
<tr>
<td>Type</td>
<td><asp:DropDownList ID="cboType" runat="server" CssClass="inputstyle" Width="184px"></asp:DropDownList></td>
<td>Category</td>
<td><asp:DropDownList ID="cboCategory" runat="server" CssClass="inputstyle" Width="184px"></asp:DropDownList></td>
</tr>
<tr>
<td>Group</td>
<td><asp:DropDownList ID="cboGroup" runat="server" CssClass="inputstyle" Width="184px"></asp:DropDownList></td>
<td colspan="2">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="window.location.href = window.location.href; return false;" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClientClick="window.close(); return false;" />
</td>
</tr>
<tr><td colspan="4"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:TemplateField HeaderText="Company Name" SortExpression="companyname"><ItemTemplate><a href="#" onclick="return pick(this);" data-pick='<%# Server.HtmlEncode(Eval("id") + "^" + Eval("companyname") + "^" + Eval("AddressLine1") + "^" + Eval("AddressLine2") + "^" + Eval("city") + "^" + Eval("pin")) %>'><%# Server.HtmlEncode(Convert.ToString(Eval("companyname"))) %></a></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="city" HeaderText="City" SortExpression="city" />
<asp:BoundField DataField="phone" HeaderText="Phone" SortExpression="phone" />
<asp:BoundField DataField="type" HeaderText="Type" SortExpression="type" />
<asp:BoundField DataField="category" HeaderText="Category" SortExpression="category" />
<asp:BoundField DataField="Group" HeaderText="Group" SortExpression="Group" />
<asp:BoundField DataField="contact1" HeaderText="Contact" SortExpression="contact1" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
