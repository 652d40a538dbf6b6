<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.ContractWorkersSearch" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Search Contractor Entries</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Contractor" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr><td colspan="2" class="heading">Search Contractor Entries</td></tr>
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Contractor Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboSubregister" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDepartment" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td><span id="Span2" runat="server">Token No</span></td>
<td><asp:TextBox ID="txtTokenNo" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td><span id="Span1" runat="server">Name</span></td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td>DateTime In From</td>
<td><FOAS:DatePicker ID="DPTimeInFrom" runat="server" DisplayTime="true" /></td>
<td>To</td>
<td><FOAS:DatePicker ID="DPTimeInTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>DateTime Out From</td>
<td><FOAS:DatePicker ID="DPTimeOutFrom" runat="server" DisplayTime="true" /></td>
<td>To</td>
<td><FOAS:DatePicker ID="DPTimeOutTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td id="TDCaption1" runat="server" visible="false"></td><td id="TDUDF1" runat="server" visible="false"></td>
<td id="TDCaption4" runat="server" visible="false"></td><td id="TDUDF4" runat="server" visible="false"></td>
</tr>
<tr>
<td id="TDCaption2" runat="server" visible="false"></td><td id="TDUDF2" runat="server" visible="false"></td>
<td id="TDCaption5" runat="server" visible="false"></td><td id="TDUDF5" runat="server" visible="false"></td>
</tr>
<tr>
<td id="TDCaption3" runat="server" visible="false"></td><td id="TDUDF3" runat="server" visible="false"></td>
<td id="TDCaption6" runat="server" visible="false"></td><td id="TDUDF6" runat="server" visible="false"></td>
</tr>
</table>
<asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label>
<table id="Table3" runat="server" cellspacing="2" cellpadding="2" border="0">
<tr>
<td><asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" /></td>
<td><asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" CausesValidation="false" OnClientClick="location.href='ContractWorkersSearch.aspx'; return false;" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="ContractWorkerSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td>
<asp:GridView ID="gvContractWorkerReg" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
    OnPageIndexChanging="gvContractWorkerReg_PageIndexChanging" OnSorting="gvContractWorkerReg_Sorting" OnRowDataBound="gvContractWorkerReg_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="SRegID" HeaderText="SRegID" />
<asp:BoundField DataField="TokenNo" HeaderText="Token No" SortExpression="TokenNo" />
<asp:BoundField DataField="FullName" HeaderText="Name" SortExpression="FullName" />
<asp:BoundField DataField="DateTime In" HeaderText="DateTime In" SortExpression="DateTimeIn" />
<asp:BoundField DataField="DateTime Out" HeaderText="DateTime Out" SortExpression="DateTimeOut" />
<asp:TemplateField>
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
