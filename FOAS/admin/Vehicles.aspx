<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Vehicles" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Vehicle</title>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdntext" runat="server" />
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><div id="divShortcut" runat="server">
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Vehicle" />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Vehicle" />
</div></td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="4" class="heading">Vehicle</td></tr>
<tr>
<td>Vehicle No <span id="RegSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Status</td>
<td><asp:DropDownList ID="cboStatus" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Make</td>
<td><asp:TextBox ID="txtMake" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Type <span id="TypeSM" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="lstType" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Color</td>
<td><asp:TextBox ID="txtColor" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Year</td>
<td><asp:TextBox ID="txtYear" runat="server" CssClass="inputstyle" MaxLength="10" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Remarks</td>
<td colspan="3"><asp:TextBox ID="txtRemark" runat="server" CssClass="inputstyle" MaxLength="255" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td></td>
<td colspan="3">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" OnClick="btnSearch_Click" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClick="btnClear_Click1" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnSave_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClick="btnCancel_Click1" />
</td>
</tr>
<tr><td colspan="4"><asp:Label ID="lblMessage" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="VehiclesSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body" DataKeyNames="ID"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnRowDeleting="grdMain_RowDeleting" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound" OnSelectedIndexChanged="grdMain_SelectedIndexChanged">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:HyperLinkField DataTextField="RegNo" HeaderText="Vehicle No" SortExpression="RegNo" DataNavigateUrlFields="ID" DataNavigateUrlFormatString="Vehicles.aspx?ID={0}" />
<asp:BoundField DataField="TypeName" HeaderText="Type" SortExpression="TypeName" />
<asp:BoundField DataField="Make" HeaderText="Make" SortExpression="Make" />
<asp:BoundField DataField="Color" HeaderText="Color" SortExpression="Color" />
<asp:BoundField DataField="Year" HeaderText="Year" SortExpression="Year" />
<asp:BoundField DataField="IsActive" HeaderText="Status" SortExpression="IsActive" />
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
