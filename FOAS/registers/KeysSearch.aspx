<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.KeysSearch" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Key Register Search</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Key" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Key Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Key Register Search</td></tr>
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboSubreg" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Issued To</td>
<td><asp:TextBox ID="txtEmpName" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td>No of Keys</td>
<td><asp:TextBox ID="txtNoofKeys" runat="server" CssClass="inputstyle" MaxLength="5"></asp:TextBox></td>
<td>Key Nos</td>
<td><asp:TextBox ID="txtKeyNo" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
</tr>
<tr>
<td><span id="lblDept" runat="server">Department</span></td>
<td><asp:DropDownList ID="cbodept" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cbodept_SelectedIndexChanged"></asp:DropDownList></td>
<td>Section</td>
<td><asp:DropDownList ID="cboSect" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>DateTime Out From</td>
<td><FOAS:DatePicker ID="dpDateTimeOutFrom" runat="server" DisplayTime="true" /></td>
<td>DateTime Out To</td>
<td><FOAS:DatePicker ID="dpDateTimeOutTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>DateTime In From</td>
<td><FOAS:DatePicker ID="dpDateTimeInFrom" runat="server" DisplayTime="true" /></td>
<td>DateTime In To</td>
<td><FOAS:DatePicker ID="dpDatetimeInTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table id="Table3" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr>
<td><asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" /></td>
<td><asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="location.href = 'KeysSearch.aspx'; return false;" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Label ID="lblMesg" runat="server" CssClass="error"></asp:Label></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="KeysSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:GridView ID="gvKeysReg" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvKeysReg_PageIndexChanging" OnRowDataBound="gvKeysReg_RowDataBound" OnSorting="gvKeysReg_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="EmpID" HeaderText="EmpID" />
<asp:BoundField DataField="CwID" HeaderText="CwID" />
<asp:BoundField DataField="EmpName" HeaderText="Issued To" SortExpression="EmpName" />
<asp:BoundField DataField="KeyNumbers" HeaderText="Key Nos" SortExpression="KeyNumbers" />
<asp:BoundField DataField="KeyCount" HeaderText="No of Keys" SortExpression="KeyCount" />
<asp:BoundField DataField="SubRegister" HeaderText="Register" SortExpression="SubRegister" />
<asp:BoundField DataField="Department" HeaderText="Department" SortExpression="Department" />
<asp:BoundField DataField="DateTime Out" HeaderText="DateTime Out" SortExpression="DateTimeOut" />
<asp:BoundField DataField="DateTime In" HeaderText="DateTime In" SortExpression="DateTimeIn" />
<asp:TemplateField>
<ItemTemplate><asp:TextBox ID="Highlight" runat="server" Text='<%# Eval("Highlight") %>'></asp:TextBox></ItemTemplate>
</asp:TemplateField>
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
