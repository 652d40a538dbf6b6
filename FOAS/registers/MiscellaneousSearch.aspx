<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.MiscellaneousSearch" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Miscellaneous Register Search</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Miscellaneous" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="Shortcut_Menu" runat="server" ModuleName="Miscellaneous Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Miscellaneous Register Search</td></tr>
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cbosubreg" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td>Quantity</td>
<td><asp:TextBox ID="txtQty" runat="server" CssClass="inputstyle" MaxLength="10"></asp:TextBox></td>
<td></td><td></td>
</tr>
<tr>
<td><span id="SMDateTimeIN" runat="server">DateTime In From</span></td>
<td><FOAS:DatePicker ID="dpDateTimeInFrom" runat="server" DisplayTime="true" /></td>
<td>DateTime In To</td>
<td><FOAS:DatePicker ID="dpDateTimeInTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>DateTime Out From</td>
<td><FOAS:DatePicker ID="dpDateTimeOutFrom" runat="server" DisplayTime="true" /></td>
<td>DateTime Out To</td>
<td><FOAS:DatePicker ID="dpDateTimeOutTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table id="Table3" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr>
<td><asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" /></td>
<td><input type="button" id="btnClear" runat="server" class="inputstyle" value="Clear" onclick="location.href = 'MiscellaneousSearch.aspx';" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Label ID="lblMessg" runat="server" CssClass="error"></asp:Label></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="MiscellaneousSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:GridView ID="gvMiscelleous" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvMiscelleous_PageIndexChanging" OnRowDataBound="gvMiscelleous_RowDataBound" OnSorting="gvMiscelleous_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="SregID" HeaderText="SregID" />
<asp:BoundField DataField="Name" HeaderText="Name" SortExpression="Name" />
<asp:BoundField DataField="Qty" HeaderText="Quantity" SortExpression="Qty" />
<asp:BoundField DataField="DateTime In" HeaderText="DateTime In" SortExpression="DateTimeIn" />
<asp:BoundField DataField="DateTime Out" HeaderText="DateTime Out" SortExpression="DateTimeOut" />
<asp:TemplateField HeaderText="Delete">
<ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CssClass="inputstyle" CommandName="DeleteEntry" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" OnClientClick="return confirm('Delete this entry?');" /></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
</td></tr>
</table>
</td>
</tr>
</table>
</div>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
