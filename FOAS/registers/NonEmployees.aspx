<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.NonEmployees" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - NonEmployee Register</title>
<script type="text/javascript">
// Fills the non-employee's details from the token (wsFOAS getNonEmployeeDetails:
// Name|LastName|SubRegister|DeptName|Category|IsActive|ValidFrom|ValidTo|ImageFileExtn|Expired|ImageUrl).
function getNonEmployeeDetails() {
    var token = document.getElementById('txtTokenNo').value, msg = document.getElementById('lblMsg'),
        boxes = ['txtName', 'txtSubregistetr', 'txtDept', 'txtCategory'];
    for (var i = 0; i < boxes.length; i++) document.getElementById(boxes[i]).value = '';
    if (token == '') return true;
    var x = new XMLHttpRequest();
    x.open('GET', FOAS_ROOT + 'WebServices/wsFOAS.asmx/getNonEmployeeDetails?TokenNo=' + encodeURIComponent(token), true);
    x.onreadystatechange = function () {
        if (x.readyState != 4) return;
        var f = x.responseText.split('|');
        if (f.length < 11) { msg.innerHTML = token + '. This Token No. is invalid!'; return; }
        var v = [(f[0] + ' ' + f[1]).replace(/^\s+|\s+$/g, ''), f[2], f[3], f[4]];
        for (var i = 0; i < boxes.length; i++) document.getElementById(boxes[i]).value = v[i];
        document.getElementById('imgConWorker').src = f[10];
        msg.innerHTML = f[5] != 'True' ? token + ". This NonEmployee's status is inactive!" : (f[9] != '0' ? token + ". This NonEmployee's period has expired!" : '');
    };
    x.send(null);
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="NonEmployee" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr><td colspan="2" class="heading">NonEmployee Register</td></tr>
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="NonEmployee Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr>
<td><span id="lblTokeNoSM" runat="server">Token No</span></td>
<td><asp:TextBox ID="txtTokenNo" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox>
<input type="button" id="btnPopup" runat="server" value="..." class="inputstyle" onclick="window.open('../PopupEmpCw.aspx?Value=nonEmp', 'foasPopupEmpCw', 'width=640,height=480,resizable=yes,scrollbars=yes'); return false;" /></td>
<td rowspan="4" valign="top"><asp:Image ID="imgConWorker" runat="server" Width="80" Height="90" AlternateText="Photo" /></td>
</tr>
<tr>
<td><span id="txtNamebx" runat="server">Name</span></td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle_readonly" ReadOnly="true"></asp:TextBox>
<span id="spLName" runat="server">Last Name <asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle"></asp:TextBox></span></td>
</tr>
<tr>
<td><span id="lblSubregisterSM" runat="server"><%= DEFAULT_REG %></span></td>
<td><div id="divtxtSubRegister" runat="server"><input type="text" id="txtSubregistetr" runat="server" class="inputstyle_readonly" readonly="readonly" /></div></td>
</tr>
<tr>
<td>Department</td>
<td><asp:TextBox ID="txtDept" runat="server" CssClass="inputstyle_readonly" ReadOnly="true"></asp:TextBox></td>
</tr>
<tr>
<td>Category</td>
<td><asp:TextBox ID="txtCategory" runat="server" CssClass="inputstyle_readonly" ReadOnly="true"></asp:TextBox>
<span id="spWork" runat="server">Work Floor <asp:TextBox ID="txtWorkFloor" runat="server" CssClass="inputstyle"></asp:TextBox></span></td>
</tr>
<tr>
<td><span id="lblInDateSM" runat="server">DateTime In</span></td>
<td><FOAS:DatePicker ID="DPTimeIn" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>Remarks</td>
<td><asp:TextBox ID="txtRemarks" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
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
<table id="Table2" runat="server" cellspacing="2" cellpadding="2" border="0">
<tr>
<td><asp:Button ID="btnimgSubmit" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" /></td>
<td><asp:Button ID="imgbtnCancel" runat="server" Text="Clear" CssClass="inputstyle" CommandName="Cancel" OnCommand="Page_Command" CausesValidation="false" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="NonEmployeesSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td class="welcome">&nbsp;NonEmployees checked in</td></tr>
<tr><td>
<asp:GridView ID="gvNonEmployeesReg" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
    OnPageIndexChanging="gvNonEmployeesReg_PageIndexChanging" OnSorting="gvNonEmployeesReg_Sorting" OnRowDataBound="gvNonEmployeesReg_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="SRegID" HeaderText="SRegID" />
<asp:BoundField DataField="TokenNo" HeaderText="Token No" SortExpression="TokenNo" />
<asp:BoundField DataField="FullName" HeaderText="Name" SortExpression="FullName" />
<asp:BoundField DataField="DateTimeInEd" HeaderText="DateTime In" SortExpression="DateTimeIn" />
<asp:TemplateField HeaderText="DateTime Out">
<ItemTemplate><FOAS:DatePicker ID="txtActOUTTime" runat="server" DisplayTime="true" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
<ItemTemplate>
<asp:Button ID="btnOut" runat="server" Text="Out" CssClass="inputstyle" CommandName="UpdateOutDateTime" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" />
<a href='NonEmployees.aspx?ID=<%# Eval("ID") %>'>Edit</a>
</ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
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
