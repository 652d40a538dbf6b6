<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupEmpCw" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title><%= sTitle %></title>
<script type="text/javascript">
// Hands the picked person to the opener's fields that exist there: Employees (txtEmpCode,
// hdnEmpID), NonEmployees and ContractWorkers (txtTokenNo), Calls (hdntxtEmpID, txtCallForId),
// Keys and Vehicles (txtEmpCode, txtEmpName, hdntxtEmpID, hdntxtEmpType = employee/contractor);
// then lets the opener fill the rest from the web service.
function pick(a) {
    var w = window.opener;
    if (w && !w.closed) {
        var d = w.document, type = document.getElementById('cboEmployeesType');
        var set = function (id, v) { var e = d.getElementById(id); if (e) e.value = v; };
        var code = a.getAttribute('data-code'), name = a.getAttribute('data-name'), id = a.getAttribute('data-id');
        set('txtEmpCode', code); set('txtTokenNo', code); set('hdnEmpID', id); set('hdntxtEmpID', id);
        set('txtEmpName', name); set('txtCallForId', name);
        set('hdntxtEmpType', type ? type.value : (document.getElementById('hdntxtNEmp').value == '2' ? 'contractor' : 'employee'));
        if (w.getEmployeeDetails) w.getEmployeeDetails();
        if (w.getNonEmployeeDetails) w.getNonEmployeeDetails();
        if (w.getTokenDetails) w.getTokenDetails();
    }
    window.close();
    return false;
}
function clearSearch() {
    document.getElementById('txtEmpCode').value = '';
    document.getElementById('txtEmpName').value = '';
    document.getElementById('cboDepartment').selectedIndex = 0;
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdntxtNEmp" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0" class="body">
<tr><td colspan="4" class="heading"><%= Search %></td></tr>
<tr id="trType" runat="server" visible="false">
<td id="tdTye" runat="server">Type</td>
<td id="tdDrop" runat="server" colspan="3">
<asp:DropDownList ID="cboEmployeesType" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboEmployeesType_SelectedIndexChanged1">
<asp:ListItem Value="employee" Text="Employee" />
<asp:ListItem Value="contractor" Text="Contractor" />
</asp:DropDownList></td>
</tr>
<tr>
<td id="tdCode" runat="server"><span id="sptoken" runat="server">Token No</span><span id="spCode" runat="server">Code</span></td>
<td id="Td3" runat="server"><asp:TextBox ID="txtEmpCode" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td id="Td1" runat="server">Name</td>
<td><asp:TextBox ID="txtEmpName" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td id="Td2" runat="server">Department</td>
<td colspan="3"><asp:DropDownList ID="cboDepartment" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td colspan="4">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="return clearSearch();" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClientClick="window.close(); return false;" />
<asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
<asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
</td>
</tr>
<tr><td colspan="4" class="welcome"><%= sTitle %></td></tr>
<tr><td colspan="4">
<asp:GridView ID="gvPopupEmp" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
    OnPageIndexChanging="gvPopupEmp_PageIndexChanging" OnSorting="gvPopupEmp_Sorting" OnRowDataBound="gvPopupEmp_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:TemplateField HeaderText="Code" SortExpression="Code">
<ItemTemplate><a href="#" onclick="return pick(this);" data-id='<%# Eval("ID") %>' data-code='<%# Server.HtmlEncode(Eval("Code").ToString()) %>' data-name='<%# Server.HtmlEncode(Eval("FullName").ToString()) %>'><%# Server.HtmlEncode(Eval("Code").ToString()) %></a></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="FullName" HeaderText="Name" SortExpression="FullName" />
<asp:BoundField DataField="Department" HeaderText="Department" SortExpression="Department" />
<asp:BoundField DataField="Section" HeaderText="Section" SortExpression="Section" />
</Columns>
</asp:GridView>
</td></tr>
</table>
</form>
</body>
</html>
