<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.MaterialReturn" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Material Return</title>
<script type="text/javascript">
/* GRN for Inward, GSN for Outward */
function noteVal() {
    var c = document.getElementById('cboSubReg'), n = c.options[c.selectedIndex].text == 'Inward' ? 'GRN' : 'GSN';
    document.getElementById('note').innerHTML = n + ' No';
    document.getElementById('dateFrom').innerHTML = n + ' Date From';
    document.getElementById('dateTo').innerHTML = n + ' Date To';
    return true;
}

/* a returned quantity may not pass the pending one; it dates the return today unless a date is given */
function checkQty(box) {
    var row = box.parentNode.parentNode, inputs = row.getElementsByTagName('input'), pending = 0, date = null;
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].id.indexOf('txtPending') >= 0) pending = parseFloat(inputs[i].value);
        if (inputs[i].id.indexOf('txtDate_txtDate') >= 0) date = inputs[i];
    }
    var q = parseFloat(box.value);
    if (q > pending) {
        alert('Return quantity cannot be more than the pending quantity!');
        box.value = '';
        return false;
    }
    if (q > 0 && date && date.value == '') date.value = document.getElementById('hdnDate').value;
    document.getElementById('hdnCheckVal').value = '1';
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Material" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<input type="hidden" id="hdnDate" runat="server" />
<input type="hidden" id="hdnCheckVal" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="Shortcut_Menu" runat="server" ModuleName="Material Register" /></td>
<td>
<table width="100%" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td class="heading">Material Return</td></tr>
<tr><td><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDept" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr>
<td>GP No</td>
<td><asp:TextBox ID="txtGpNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="146px"></asp:TextBox></td>
<td>Authorized By</td>
<td><asp:TextBox ID="txtAuthBy" runat="server" CssClass="inputstyle" MaxLength="100" Width="146px"></asp:TextBox></td>
</tr>
<tr>
<td id="note" runat="server">GSN/GRN No</td>
<td><asp:TextBox ID="txtDcNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="146px"></asp:TextBox></td>
<td>Taken By</td>
<td><asp:TextBox ID="txtTakenBy" runat="server" CssClass="inputstyle" MaxLength="100" Width="146px"></asp:TextBox></td>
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
<table cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" OnClick="btnSearch_Click1" />
<input type="button" id="btnClear" runat="server" class="inputstyle" value="Clear" onclick="location.href='MaterialReturn.aspx';" />
</td></tr>
</table>
<table id="MaterialReturnSearch" runat="server" width="100%" cellspacing="0" cellpadding="0" border="0">
<tr><td>
<asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="1" Height="5" />
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="False" Width="100%" CssClass="body"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="GPNo" HeaderText="GP No" SortExpression="GPNo" />
<asp:BoundField DataField="id" HeaderText="ID" />
<asp:BoundField DataField="MtrlID" HeaderText="MtrlID" />
<asp:BoundField DataField="dcno" HeaderText="GSN/GRN No" SortExpression="dcno" />
<asp:BoundField DataField="mtrldesc" HeaderText="Material" SortExpression="mtrldesc" />
<asp:TemplateField HeaderText="Return Qty / Pending">
<ItemTemplate><asp:TextBox ID="txtCurrent" runat="server" CssClass="inputstyle" Width="50px" MaxLength="10" onchange="return checkQty(this);"></asp:TextBox> / <asp:TextBox ID="txtPending" runat="server" CssClass="inputstyle_readonly" ReadOnly="true" Width="50px" Text='<%# Eval("Pending") %>'></asp:TextBox></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="Sent" HeaderText="Sent" SortExpression="Sent" />
<asp:TemplateField HeaderText="Return Date">
<ItemTemplate><FOAS:DatePicker ID="txtDate" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="TakenBy" HeaderText="Taken By" SortExpression="TakenBy" />
<asp:BoundField DataField="GP Dt" HeaderText="GP Date" SortExpression="GPDt" />
<asp:BoundField DataField="Due Dt" HeaderText="Due Date" SortExpression="DueDt" />
<asp:BoundField DataField="Received" HeaderText="Received" SortExpression="Received" />
<asp:BoundField DataField="Department" HeaderText="Department" SortExpression="Department" />
</Columns>
<EmptyDataTemplate>No pending materials.</EmptyDataTemplate>
</asp:GridView>
<asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="1" Height="5" />
</td></tr>
</table>
<table cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnSave_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClick="btnCancel_Click" />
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
