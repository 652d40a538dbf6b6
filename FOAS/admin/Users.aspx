<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Users" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Users</title>
<script type="text/javascript">
// An admin has every right, so the role does not apply to him.
function setModuleValue() {
    var admin = document.getElementById('cboAdmin'), role = document.getElementById('cboRole');
    if (admin.value == '1') role.selectedIndex = 0;
    role.disabled = (admin.value == '1');
}
function checkUser() {
    var login = document.getElementById('txtLoginID'), pwd = document.getElementById('txtPwd'), cpwd = document.getElementById('txtCpwd');
    if (login.value.replace(/\s/g, '') == '') { alert('Please enter the Login ID!'); return false; }
    if (document.getElementById('txtLName').value.replace(/\s/g, '') == '') { alert('Please enter the Last Name!'); return false; }
    if (!login.readOnly && pwd.value == '') { alert('Please enter the Password!'); return false; }
    if (pwd.value != cpwd.value) { alert('The Password and its confirmation differ!'); return false; }
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><div id="divShortcut" runat="server">
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="User" /><br />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="User" />
</div></td>
<td><div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="4" border="0" class="body">
<tr><td colspan="4" class="heading">Users</td></tr>
<tr>
<td>Login ID <span id="lblLoginSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtLoginID" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Status</td>
<td><asp:DropDownList ID="cboStatus" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td><span id="lblNameNM" runat="server">First Name</span><span id="lblNameSM" runat="server"></span></td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Admin</td>
<td><asp:DropDownList ID="cboAdmin" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td><span id="spLName" runat="server">Last Name</span> <span id="spLNameAs" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Role</td>
<td><asp:DropDownList ID="cboRole" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td><span id="lblPwd" runat="server">Password</span> <span id="lblPStarMark" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtPwd" runat="server" TextMode="Password" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td><span id="spDateFormat" runat="server">Date Format</span></td>
<td><span id="spcboDateFormat" runat="server"><asp:DropDownList ID="cboDateFormat" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></span></td>
</tr>
<tr>
<td><span id="lblCpwd" runat="server">Confirm Password</span> <span id="lblCPStarMark" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtCpwd" runat="server" TextMode="Password" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td colspan="2"></td>
</tr>
<tr><td colspan="4"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
<tr>
<td></td>
<td colspan="3">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" OnClick="btnSearch_Click" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClick="btnClear_Click" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnUpdate_Click" OnClientClick="return checkUser();" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClick="btnCancel_Click" />
</td>
</tr>
</table>
<table id="UsersSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="4" border="0">
<tr><td>
<asp:GridView ID="gvwUsers" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnRowDeleting="gvwUsers_RowDeleting" OnPageIndexChanging="gvwUsers_PageIndexChanging" OnSorting="gvwUsers_Sorting" OnRowDataBound="gvwUsers_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="LoginID" Visible="false" />
<asp:HyperLinkField HeaderText="Login ID" DataTextField="LoginID" DataNavigateUrlFields="LoginID" DataNavigateUrlFormatString="Users.aspx?ID={0}" SortExpression="LoginID" />
<asp:BoundField HeaderText="Last Name" DataField="Name" SortExpression="Name" />
<asp:BoundField HeaderText="Role" DataField="UserRole" SortExpression="UserRole" />
<asp:BoundField HeaderText="Admin" DataField="IsAdmin" SortExpression="IsAdmin" />
<asp:BoundField HeaderText="Status" DataField="IsActive" SortExpression="IsActive" />
<asp:TemplateField>
<ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this User?');">Delete</asp:LinkButton></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
</td></tr>
</table>
</div></td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
