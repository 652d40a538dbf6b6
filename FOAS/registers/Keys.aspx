<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Keys" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Key Register</title>
<script type="text/javascript">
/* a name typed over a picked employee or contract worker no longer names them */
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
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Key" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<input type="hidden" id="hdntxtEmpType" runat="server" />
<input type="hidden" id="hdntxtEmpID" runat="server" />
<input type="hidden" id="txtEmpCode" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Key Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Key Register</td></tr>
<tr>
<td><%= DEFAULT_REG %> <span id="SRegSM" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="cboSubreg" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboSubreg_SelectedIndexChanged"></asp:DropDownList></td>
<td>Issued To <span id="EmpNameSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtEmpName" runat="server" CssClass="inputstyle" MaxLength="100" onfocus="this.foasOld = this.value;"></asp:TextBox><input type="button" id="btnPopup" class="inputstyle" value="..." onclick="window.open('../PopupEmpCw.aspx', 'foasPopup', 'width=640,height=520,resizable=yes,scrollbars=yes'); return false;" /></td>
</tr>
<tr>
<td>No of Keys <span id="Span5" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtNoofKeys" runat="server" CssClass="inputstyle" MaxLength="5"></asp:TextBox></td>
<td>Key Nos <span id="Span6" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtKeyNo" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
</tr>
<tr>
<td>Department</td>
<td><asp:DropDownList ID="cbodept" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cbodept_SelectedIndexChanged"></asp:DropDownList></td>
<td>Section</td>
<td><asp:DropDownList ID="cboSect" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>DateTime Out <span id="SpDtOut" runat="server" class="error">*</span></td>
<td><FOAS:DatePicker ID="dtOutDateTime" runat="server" DisplayTime="true" /></td>
<td>Expected DateTime In <span id="ExpDateSM" runat="server" class="error"></span></td>
<td><FOAS:DatePicker ID="dtInTime" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>Remarks</td>
<td colspan="3"><asp:TextBox ID="txtRemarks" runat="server" CssClass="inputstyle" MaxLength="255" Width="300"></asp:TextBox></td>
</tr>
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table id="Table2" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr>
<td><asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" /></td>
<td><asp:Button ID="btnClear" runat="server" Text="Cancel" CssClass="inputstyle" CommandName="Cancel" OnCommand="Page_Command" CausesValidation="false" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Label ID="lblMesg" runat="server" CssClass="error"></asp:Label></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="KeysSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="3" border="0">
<tr><td id="tdRegListCaption" runat="server" class="welcome"></td></tr>
<tr><td>
<asp:GridView ID="gvKeysReg" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvKeysReg_PageIndexChanging" OnRowDataBound="gvKeysReg_RowDataBound" OnSorting="gvKeysReg_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="EmpName" HeaderText="Issued To" SortExpression="EmpName" />
<asp:BoundField DataField="KeyNumbers" HeaderText="Key Nos" SortExpression="KeyNumbers" />
<asp:BoundField DataField="KeyCount" HeaderText="No of Keys" SortExpression="KeyCount" />
<asp:BoundField DataField="DateTimeOutEd" HeaderText="DateTime Out" SortExpression="DateTimeOut" />
<asp:TemplateField HeaderText="DateTime In">
<ItemTemplate>
<FOAS:DatePicker ID="txtTimeIN" runat="server" DisplayTime="true" />
</ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Edit">
<ItemTemplate><asp:Button ID="btnIn" runat="server" Text="Returned" CssClass="inputstyle" CommandName="UpdateOutDateTime" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" /> <a href='Keys.aspx?id=<%# Eval("ID") %>'>Edit</a></ItemTemplate>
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
