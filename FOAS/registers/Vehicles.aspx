<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Vehicle" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Vehicle Register</title>
<script type="text/javascript">
/* a name typed over a picked employee or contract worker no longer names them (the code-behind
   also hangs this on the hidden txtEmpCode) */
function clearEmpCode() {
    var name = document.getElementById('txtEmpName');
    if (name.foasOld !== undefined && name.value != name.foasOld) {
        document.getElementById('txtEmpCode').value = '';
        document.getElementById('hdntxtEmpID').value = '';
        document.getElementById('hdntxtEmpType').value = '';
    }
    return true;
}
</script>
</head>
<body>
<form id="form2" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Vehicle" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<input type="hidden" id="hdntxtEmpType" runat="server" />
<input type="hidden" id="hdntxtEmpID" runat="server" />
<input type="hidden" id="txtEmpCode" runat="server" />
<table id="Table2" runat="server" width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Vehicle Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Vehicle Register</td></tr>
<tr>
<td><%= DEFAULT_REG %> <span class="error">*</span></td>
<td><asp:DropDownList ID="cboSubreg" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboSubreg_SelectedIndexChanged"></asp:DropDownList></td>
<td>Vehicle No <span class="error">*</span></td>
<td><asp:TextBox ID="txtVechRegNo" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox><input type="button" id="btnVehicle" class="inputstyle" value="..." onclick="window.open('../PopupVehicles.aspx', 'foasPopup', 'width=640,height=520,resizable=yes,scrollbars=yes'); return false;" /></td>
</tr>
<tr>
<td>Driver</td>
<td><asp:TextBox ID="txtEmpName" runat="server" CssClass="inputstyle" MaxLength="100" onfocus="this.foasOld = this.value;" onblur="return clearEmpCode();"></asp:TextBox><input type="button" id="btnPopup" class="inputstyle" value="..." onclick="window.open('../PopupEmpCw.aspx', 'foasPopup', 'width=640,height=520,resizable=yes,scrollbars=yes'); return false;" /></td>
<td>Start KM</td>
<td><asp:TextBox ID="txtStKm" runat="server" CssClass="inputstyle" MaxLength="10"></asp:TextBox></td>
</tr>
<tr>
<td>DateTime Out <span class="error">*</span></td>
<td><FOAS:DatePicker ID="dtOutTime" runat="server" DisplayTime="true" /></td>
<td>Expected DateTime In</td>
<td><FOAS:DatePicker ID="dtExpInTime" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>Fuel</td>
<td><asp:TextBox ID="txtFuel" runat="server" CssClass="inputstyle" MaxLength="10"></asp:TextBox></td>
<td>Purpose</td>
<td><asp:TextBox ID="txtPurpose" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
</tr>
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table id="Table3" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr>
<td><asp:Button ID="btnImgSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" /></td>
<td><asp:Button ID="btnImgClear" runat="server" Text="Cancel" CssClass="inputstyle" CommandName="Cancel" OnCommand="Page_Command" CausesValidation="false" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Label ID="lblMesg" runat="server" CssClass="error"></asp:Label></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="VehiclesSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="3" border="0">
<tr><td id="tdRegListCaption" runat="server" class="welcome"></td></tr>
<tr><td>
<asp:GridView ID="gvVehicleReg" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvVehicleReg_PageIndexChanging1" OnRowDataBound="gvVehicleReg_RowDataBound" OnSorting="gvVehicleReg_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="RegNo" HeaderText="Vehicle No" SortExpression="RegNo" />
<asp:BoundField DataField="EmpName" HeaderText="Driver" SortExpression="EmpName" />
<asp:BoundField DataField="DateTimeOUTEd" HeaderText="DateTime Out" SortExpression="DateTimeOut" />
<asp:BoundField DataField="Purpose" HeaderText="Purpose" SortExpression="Purpose" />
<asp:BoundField DataField="StartKM" HeaderText="Start KM" SortExpression="StartKM" />
<asp:TemplateField HeaderText="DateTime In">
<ItemTemplate>
<FOAS:DatePicker ID="txtActInTime" runat="server" DisplayTime="true" />
</ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="End KM / In / Edit">
<ItemTemplate><asp:TextBox ID="txtEndKM" runat="server" CssClass="inputstyle" Width="60" MaxLength="10"></asp:TextBox>
<asp:Button ID="btnIn" runat="server" Text="In" CssClass="inputstyle" CommandName="UpdateOutDateTime" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" /> <a href='Vehicles.aspx?ID=<%# Eval("ID") %>'>Edit</a></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
<ItemTemplate><asp:TextBox ID="Highlight" runat="server" Text='<%# Eval("Highlight") %>'></asp:TextBox></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Delete">
<ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CssClass="inputstyle" CommandName="Delete" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" OnClientClick="return confirm('Delete this entry?');" /></ItemTemplate>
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
