<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Contacts" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Contact</title>
<script type="text/javascript">
/* a picked company's ID is dropped when its name is cleared */
function clearCompany() {
    if (document.getElementById('txtCompany').value == '') document.getElementById('hdncomp1').value = '';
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
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Contact" />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Contact" />
</div></td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="4" class="heading">Contact</td></tr>
<tr>
<td>First Name</td>
<td><asp:TextBox ID="TxtFName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Status</td>
<td><asp:DropDownList ID="cboActive" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Last Name <span id="Span2" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="TxtLtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Designation</td>
<td><asp:DropDownList ID="cboDesig" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Company <span id="spComp" runat="server"></span></td>
<td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="100" Width="176px"></asp:TextBox><input type="hidden" id="hdncomp1" runat="server" /><span id="SpCompany" runat="server"><input type="button" value="..." class="inputstyle" onclick="window.open('../PopupCompany.aspx','foasPopup','width=760,height=520,resizable=yes,scrollbars=yes');" /></span></td>
<td>Mobile</td>
<td><asp:TextBox ID="txtPhMob" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Phone (Home)</td>
<td><asp:TextBox ID="TxtPhHome" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Mail ID 1</td>
<td><asp:TextBox ID="TxtMail1" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Phone (Work)</td>
<td><asp:TextBox ID="TxtPhWork" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Mail ID 2</td>
<td><asp:TextBox ID="TxtMail2" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Fax</td>
<td><asp:TextBox ID="TxtFax" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Remarks</td>
<td><asp:TextBox ID="TxtRemarks" runat="server" CssClass="inputstyle" MaxLength="255" Width="200px"></asp:TextBox><span id="spbtn" runat="server"></span><span id="spbtn2" runat="server"></span></td>
</tr>
<tr visible="false">
<td>Salutation</td>
<td><asp:DropDownList ID="cboSalute" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Reports To <span id="Span1" runat="server"></span></td>
<td><asp:TextBox ID="TxtReportsto" runat="server" CssClass="inputstyle"></asp:TextBox><input type="hidden" id="hdnComp2" runat="server" /><span id="spreport" runat="server"></span></td>
</tr>
<tr>
<td></td>
<td colspan="3">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" CausesValidation="false" OnClick="btnClear_Click" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" />
<asp:Button ID="btnSvClear" runat="server" Text="Clear" CssClass="inputstyle" CausesValidation="false" OnClientClick="window.location.href = window.location.href; return false;" />
</td>
</tr>
<tr><td colspan="4"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="ContactsSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body" DataKeyNames="id"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnRowDeleting="grdMain_RowDeleting" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="id" HeaderText="ID" />
<asp:HyperLinkField DataTextField="FullName" HeaderText="Name" SortExpression="FullName" DataNavigateUrlFields="id" DataNavigateUrlFormatString="Contacts.aspx?id={0}" />
<asp:BoundField DataField="Designation" HeaderText="Designation" SortExpression="Designation" />
<asp:BoundField DataField="CompanyID" HeaderText="Company" SortExpression="CompanyID" />
<asp:BoundField DataField="Phone" HeaderText="Phone" SortExpression="Phone" />
<asp:BoundField DataField="Mobile" HeaderText="Mobile" SortExpression="Mobile" />
<asp:BoundField DataField="MailID" HeaderText="Mail ID" SortExpression="MailID" />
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
