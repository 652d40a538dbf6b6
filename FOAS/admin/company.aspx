<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Company" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Company</title>
<script type="text/javascript">
/* a picked contact's ID is dropped when its name is cleared */
function clearContact(txt, hdn) {
    if (document.getElementById(txt).value == '') document.getElementById(hdn).value = '';
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdnSave" runat="server" />
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><div id="divShortcut" runat="server">
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Company" />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Company" />
</div></td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="4" class="heading">Company</td></tr>
<tr>
<td>Company Name <span id="Span1" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="TxtCompName" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
<td>Status</td>
<td><asp:DropDownList ID="cboActive" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Address Line 1</td>
<td><asp:TextBox ID="TxtAddress1" runat="server" CssClass="inputstyle" MaxLength="255" Width="200px"></asp:TextBox></td>
<td>Type</td>
<td><asp:DropDownList ID="cbotype" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Address Line 2</td>
<td><asp:TextBox ID="TxtAddress2" runat="server" CssClass="inputstyle" MaxLength="255" Width="200px"></asp:TextBox></td>
<td>Category</td>
<td><asp:DropDownList ID="cboCategory" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>City</td>
<td><asp:TextBox ID="TxtCity" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Group</td>
<td><asp:DropDownList ID="cboGroup" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Pin</td>
<td><asp:TextBox ID="TxtPin" runat="server" CssClass="inputstyle" MaxLength="20" Width="200px"></asp:TextBox></td>
<td>Phone 1</td>
<td><asp:TextBox ID="TxtPhone1" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Email</td>
<td><asp:TextBox ID="TxtEmail" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
<td>Phone 2</td>
<td><asp:TextBox ID="TxtPhone2" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Website</td>
<td><asp:TextBox ID="TxtWeb" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
<td>Fax</td>
<td><asp:TextBox ID="TxtFax" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Contact 1</td>
<td><asp:TextBox ID="txtContact1" runat="server" CssClass="inputstyle" MaxLength="100" Width="176px" onblur="return clearContact('txtContact1','hdncont1');"></asp:TextBox><input type="hidden" id="hdncont1" runat="server" /><span id="spconbtn" runat="server"><input type="button" value="..." class="inputstyle" onclick="window.open('../PopupContacts.aspx?callfrom=contact1','foasPopup','width=760,height=520,resizable=yes,scrollbars=yes');" /></span></td>
<td>Contact 2</td>
<td><asp:TextBox ID="TxtContact2" runat="server" CssClass="inputstyle" MaxLength="100" Width="176px" onblur="return clearContact('TxtContact2','hdncont2');"></asp:TextBox><input type="hidden" id="hdncont2" runat="server" /><span id="spcont2" runat="server"><input type="button" value="..." class="inputstyle" onclick="window.open('../PopupContacts.aspx?callfrom=contact2','foasPopup','width=760,height=520,resizable=yes,scrollbars=yes');" /></span></td>
</tr>
<tr>
<td></td>
<td colspan="3">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" CausesValidation="false" OnClientClick="window.location.href = window.location.href; return false;" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" />
<asp:Button ID="btnSvClear" runat="server" Text="Clear" CssClass="inputstyle" CausesValidation="false" OnClientClick="window.location.href = window.location.href; return false;" />
</td>
</tr>
<tr><td colspan="4"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="CompanySearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body" DataKeyNames="id"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnRowDeleting="grdMain_RowDeleting" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="id" HeaderText="ID" />
<asp:HyperLinkField DataTextField="companyname" HeaderText="Company Name" SortExpression="companyname" DataNavigateUrlFields="id" DataNavigateUrlFormatString="company.aspx?id={0}" />
<asp:BoundField DataField="city" HeaderText="City" SortExpression="city" />
<asp:BoundField DataField="phone" HeaderText="Phone" SortExpression="phone" />
<asp:BoundField DataField="Email" HeaderText="Email" SortExpression="Email" />
<asp:BoundField DataField="type" HeaderText="Type" SortExpression="type" />
<asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
<asp:CommandField ShowDeleteButton="true" DeleteText="Delete" />
</Columns>
</asp:GridView>
</td></tr>
</table>
</div>
</td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
