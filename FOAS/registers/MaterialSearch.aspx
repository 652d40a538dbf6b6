<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.MaterialSearch" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Search Gate Passes</title>
<script type="text/javascript">
/* GRN for Inward, GSN for Outward */
function noteVal() {
    var c = document.getElementById('cboSubReg'), t = c.options[c.selectedIndex].text;
    var n = t == 'Inward' ? 'GRN' : t == 'Outward' ? 'GSN' : 'GSN/GRN';
    document.getElementById('note').innerHTML = n + ' No';
    document.getElementById('dateFrom').innerHTML = n + ' Date From';
    document.getElementById('dateTo').innerHTML = n + ' Date To';
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Material" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="Shortcut_Menu" runat="server" ModuleName="Material Register" /></td>
<td>
<table width="100%" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td class="heading">Search Gate Passes</td></tr>
<tr><td><asp:Label ID="lblMesg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="Table3" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
<td>Type</td>
<td><asp:DropDownList ID="cboType" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr>
<td>GP No</td>
<td><asp:TextBox ID="txtGpNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="146px"></asp:TextBox></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDept" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr>
<td id="note" runat="server">GSN/GRN No</td>
<td><asp:TextBox ID="txtDcNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="146px"></asp:TextBox></td>
<td>Authorized By</td>
<td><asp:TextBox ID="txtAuthBy" runat="server" CssClass="inputstyle" MaxLength="100" Width="146px"></asp:TextBox></td>
</tr>
<tr>
<td>Taken By</td>
<td><asp:TextBox ID="txtTakenBy" runat="server" CssClass="inputstyle" MaxLength="100" Width="146px"></asp:TextBox></td>
<td></td><td></td>
</tr>
<tr>
<td>GP Date From</td>
<td><FOAS:DatePicker ID="dpGpDTFrom" runat="server" /></td>
<td>GP Date To</td>
<td><FOAS:DatePicker ID="dpGpDTTo" runat="server" /></td>
</tr>
<tr>
<td id="dateFrom" runat="server">GSN/GRN Date From</td>
<td><FOAS:DatePicker ID="dpDCDTFrom" runat="server" /></td>
<td id="dateTo" runat="server">GSN/GRN Date To</td>
<td><FOAS:DatePicker ID="dpDCDTTo" runat="server" /></td>
</tr>
<tr>
<td>Due Date From</td>
<td><FOAS:DatePicker ID="dpDueDTFrom" runat="server" /></td>
<td>Due Date To</td>
<td><FOAS:DatePicker ID="dpDueDTTo" runat="server" /></td>
</tr>
</table>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<input type="button" id="btnClear" runat="server" class="inputstyle" value="Clear" onclick="location.href='MaterialSearch.aspx';" />
</td></tr>
</table>
<table id="MaterialsSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="0" border="0">
<tr><td>
<asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="1" Height="5" />
<asp:GridView ID="gvMaterialSearch" runat="server" AutoGenerateColumns="False" Width="100%" CssClass="body"
 OnPageIndexChanging="gvMaterialSearch_PageIndexChanging1" OnSorting="gvMaterialSearch_Sorting" OnRowDataBound="gvMaterialSearch_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="GpNo" HeaderText="GpNo" />
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:HyperLinkField DataTextField="GpNo" DataNavigateUrlFields="ID" DataNavigateUrlFormatString="Materials.aspx?ID={0}" HeaderText="GP No" SortExpression="GpNo" />
<asp:BoundField DataField="GP Dt" HeaderText="GP Date" SortExpression="GPDt" />
<asp:BoundField DataField="SubRegister" HeaderText="Register" SortExpression="SubRegister" />
<asp:BoundField DataField="DCNo" HeaderText="GSN/GRN No" SortExpression="DCNo" />
<asp:BoundField DataField="AuthorizedBy" HeaderText="Authorized By" SortExpression="AuthorizedBy" />
<asp:BoundField DataField="TakenBy" HeaderText="Taken By" SortExpression="TakenBy" />
<asp:TemplateField>
<ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DeleteMaterial" CommandArgument='<%# Container.DisplayIndex + 1 %>' OnCommand="Page_Command" OnClientClick="return confirm('Delete this gate pass?');" /></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="Due Dt" HeaderText="Due Date" SortExpression="DueDt" />
<asp:BoundField DataField="DeptName" HeaderText="Department" SortExpression="DeptName" />
</Columns>
<EmptyDataTemplate>No records found.</EmptyDataTemplate>
</asp:GridView>
<asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="1" Height="5" />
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
