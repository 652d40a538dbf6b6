<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.UserRoles" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - User Roles</title>
</head>
<body>
<form id="frmACL" runat="server">
<input type="hidden" id="txtRoleID" runat="server" />
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><div id="divShortcut" runat="server">
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="User Role" /><br />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="User Role" />
</div></td>
<td><div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="4" border="0" class="body">
<tr><td colspan="2" class="heading">User Roles</td></tr>
<tr>
<td>Role <span id="SpanRole" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtRole" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td><span id="spDefaultModule" runat="server">Default Module</span></td>
<td><span id="spcboDefaultModule" runat="server"><asp:DropDownList ID="cboModules" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></span></td>
</tr>
<tr><td colspan="2"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
<tr>
<td></td>
<td>
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" OnClick="btnSearch_Click" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="document.getElementById('txtRole').value = ''; return false;" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnSave_Click" OnClientClick="if (document.getElementById('txtRole').value.replace(/\s/g, '') == '') { alert('Please enter the Role!'); return false; }" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClick="btnCancel_Click" />
</td>
</tr>
</table>
<table id="UsersSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="4" border="0">
<tr><td>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ModuleID" Visible="false" />
<asp:BoundField HeaderText="Module" DataField="ModuleName" />
<asp:TemplateField HeaderText="Enabled">
<HeaderTemplate><asp:CheckBox ID="chkHEnabled" runat="server" Text="Enabled" AutoPostBack="true" OnCheckedChanged="chkEnabled_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkEnabled" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="List">
<HeaderTemplate><asp:CheckBox ID="chkHList" runat="server" Text="List" AutoPostBack="true" OnCheckedChanged="chkList_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkList" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="View">
<HeaderTemplate><asp:CheckBox ID="chkHView" runat="server" Text="View" AutoPostBack="true" OnCheckedChanged="chkView_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkView" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Insert">
<HeaderTemplate><asp:CheckBox ID="chkHInsert" runat="server" Text="Insert" AutoPostBack="true" OnCheckedChanged="chkInsert_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkInsert" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Update">
<HeaderTemplate><asp:CheckBox ID="chkHUpdate" runat="server" Text="Update" AutoPostBack="true" OnCheckedChanged="chkUpdate_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkUpdate" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Delete">
<HeaderTemplate><asp:CheckBox ID="chkHDelete" runat="server" Text="Delete" AutoPostBack="true" OnCheckedChanged="chkDelete_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkDelete" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Export">
<HeaderTemplate><asp:CheckBox ID="chkHExport" runat="server" Text="Export" AutoPostBack="true" OnCheckedChanged="chkExport_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkExport" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Import">
<HeaderTemplate><asp:CheckBox ID="chkHImport" runat="server" Text="Import" AutoPostBack="true" OnCheckedChanged="chkImport_Changed" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkImport" runat="server" /></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
<asp:GridView ID="grdRole" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnRowDeleting="grdRole_RowDeleting" OnPageIndexChanging="grdRole_PageIndexChanging" OnSorting="grdRole_Sorting" OnRowDataBound="grdRole_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" Visible="false" />
<%-- Search binds this grid twice in one request, which Mono's HyperLinkField does not take: a template link. --%>
<asp:TemplateField HeaderText="Name" SortExpression="Name">
<ItemTemplate><asp:HyperLink ID="lnkRole" runat="server" NavigateUrl='<%# "UserRoles.aspx?Role=" + Server.UrlEncode(Eval("Name").ToString()) %>' Text='<%# Eval("Name") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
<ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this Role?');">Delete</asp:LinkButton></ItemTemplate>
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
