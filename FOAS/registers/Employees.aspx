<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Employees" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Employee Register</title>
<script type="text/javascript">
// Fills name and department from the employee code (wsFOAS getEmployeeDetails: Name|LastName|DeptName|ID|Code|IsActive).
function getEmployeeDetails() {
    var code = document.getElementById('txtEmpCode').value, name = document.getElementById('txtEmpName'),
        dept = document.getElementById('txtDept'), id = document.getElementById('hdnEmpID'), msg = document.getElementById('lblMesg');
    name.value = ''; dept.value = ''; id.value = '';
    if (code == '') return true;
    var x = new XMLHttpRequest();
    x.open('GET', FOAS_ROOT + 'WebServices/wsFOAS.asmx/getEmployeeDetails?Code=' + encodeURIComponent(code), true);
    x.onreadystatechange = function () {
        if (x.readyState != 4) return;
        var f = x.responseText.split('|');
        if (f.length < 6) { msg.innerHTML = code + '. Invalid Code!'; return; }
        name.value = (f[0] + ' ' + f[1]).replace(/^\s+|\s+$/g, ''); dept.value = f[2]; id.value = f[3];
        msg.innerHTML = f[5] == 'True' ? '' : code + ". This Employee's status is inactive!";
    };
    x.send(null);
    return true;
}
function showEmpPopup() {
    window.open('../PopupEmpCw.aspx?Value=calls', 'foasPopupEmpCw', 'width=640,height=480,resizable=yes,scrollbars=yes');
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Employee" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<input type="hidden" id="hdnEmpID" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr><td colspan="2" class="heading">Employee Register</td></tr>
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Employee Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr>
<td><span id="lblSubregSM" runat="server"><%= DEFAULT_REG %></span></td>
<td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboSubReg_SelectedIndexChanged"></asp:DropDownList></td>
<td><span id="DateTimeSM" runat="server">DateTime In</span></td>
<td><FOAS:DatePicker ID="DPDateTimeIn" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td><span id="EmpCodeSM" runat="server">Code</span></td>
<td><asp:TextBox ID="txtEmpCode" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox>
<input type="button" id="btnPopup" runat="server" value="..." class="inputstyle" onclick="return showEmpPopup();" /></td>
<td>Name</td>
<td><asp:TextBox ID="txtEmpName" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox>
<span id="spLName" runat="server">Last Name <asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle"></asp:TextBox></span></td>
</tr>
<tr>
<td>Department</td>
<td><asp:TextBox ID="txtDept" runat="server" CssClass="inputstyle_readonly" ReadOnly="true"></asp:TextBox></td>
<td>Remarks</td>
<td><asp:TextBox ID="txtRem" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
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
<asp:Label ID="lblMesg" runat="server" CssClass="error"></asp:Label>
<table id="Table2" runat="server" cellspacing="2" cellpadding="2" border="0">
<tr>
<td><asp:Button ID="ImgSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" /></td>
<td><asp:Button ID="ImgClear" runat="server" Text="Clear" CssClass="inputstyle" CommandName="Cancel" OnCommand="Page_Command" CausesValidation="false" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="EmployeesSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td id="tdRegListCaption" runat="server" class="welcome"></td></tr>
<tr><td>
<asp:GridView ID="gvEmployeesReg" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
    OnPageIndexChanging="gvEmployeesReg_PageIndexChanging1" OnSorting="gvEmployeesReg_Sorting" OnRowDataBound="gvEmployeesReg_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
<asp:BoundField DataField="FullName" HeaderText="Name" SortExpression="FullName" />
<asp:BoundField DataField="Department" HeaderText="Department" SortExpression="Department" />
<asp:BoundField DataField="Remarks" HeaderText="Remarks" SortExpression="Remarks" />
<asp:BoundField DataField="DateTimeInEd" HeaderText="DateTime In" SortExpression="DateTimeIn" />
<asp:TemplateField HeaderText="DateTime Out">
<ItemTemplate><FOAS:DatePicker ID="txtActOUTTime" runat="server" DisplayTime="true" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
<ItemTemplate>
<asp:Button ID="btnOut" runat="server" Text="Out" CssClass="inputstyle" CommandName="UpdateOutDateTime" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" />
<a href='Employees.aspx?id=<%# Eval("ID") %>'>Edit</a>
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
