<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Employees" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Employee</title>
<script type="text/javascript">
/* a picked manager's ID is dropped when the name is cleared */
function clearReportsTo() {
    if (document.getElementById('txtReportsTo').value == '') document.getElementById('hdnEmpID').value = '';
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><div id="divShortcuts" runat="server">
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Employee" />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Employee" />
</div></td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="4" class="heading">Employee</td></tr>
<tr>
<td id="Td1" runat="server">Code <span id="CodeSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtCode" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox>
<asp:RequiredFieldValidator ID="rfvCode" runat="server" ControlToValidate="txtCode" ErrorMessage="Enter the Code!" CssClass="error" EnableClientScript="false" Display="Dynamic" /></td>
<td id="tdlblactstart" runat="server">Status</td>
<td><asp:DropDownList ID="cboStatus" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td id="Td2" runat="server">First Name <span id="NameSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox>
<asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" ErrorMessage="Enter the Name!" CssClass="error" EnableClientScript="false" Display="Dynamic" /></td>
<td>Authorizer</td>
<td><asp:DropDownList ID="cboAuthorizer" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Last Name</td>
<td><asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Business Group</td>
<td><asp:DropDownList ID="cboBGrpID" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td id="Td3" runat="server">Father's Name <span id="spFName" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtFatherName" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDepartment" runat="server" CssClass="inputstyle" Width="204px" AutoPostBack="true" OnSelectedIndexChanged="cboDepartment_SelectedIndexChanged"></asp:DropDownList></td>
</tr>
<tr>
<td>Address</td>
<td><asp:TextBox ID="txtAddress" runat="server" CssClass="inputstyle" MaxLength="255" Width="200px"></asp:TextBox></td>
<td>Section</td>
<td><asp:DropDownList ID="cboSectID" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Mail ID 1</td>
<td><asp:TextBox ID="txtMailID1" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
<td>Category</td>
<td><asp:DropDownList ID="cboCatg" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Mail ID 2</td>
<td><asp:TextBox ID="txtMailID2" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
<td id="Td4" runat="server">Reports To</td>
<td id="Td5" runat="server"><asp:TextBox ID="txtReportsTo" runat="server" CssClass="inputstyle" MaxLength="100" Width="176px"></asp:TextBox><input type="hidden" id="hdnEmpID" runat="server" /><span id="spnReportto" runat="server"><input type="button" id="btnPopup" runat="server" value="..." class="inputstyle" onclick="window.open('../PopupEmployees.aspx','foasPopup','width=760,height=520,resizable=yes,scrollbars=yes');" /></span></td>
</tr>
<tr>
<td></td>
<td colspan="3">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CausesValidation="false" OnClick="btnSearch_Click" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" CausesValidation="false" OnClick="btnClear_Click" />
<asp:Button ID="btnUpdate" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnUpdate_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" CausesValidation="false" OnClick="btnCancel_Click" />
</td>
</tr>
<tr><td colspan="4"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="EmployeesSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body" DataKeyNames="ID"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnRowDeleting="grdMain_RowDeleting" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound" OnSelectedIndexChanged="grdMain_SelectedIndexChanged">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:HyperLinkField DataTextField="Code" HeaderText="Code" SortExpression="Code" DataNavigateUrlFields="ID" DataNavigateUrlFormatString="Employees.aspx?ID={0}" />
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="FullName" HeaderText="Name" SortExpression="FullName" />
<asp:BoundField DataField="DeptName" HeaderText="Department" SortExpression="DeptName" />
<asp:BoundField DataField="SectName" HeaderText="Section" SortExpression="SectName" />
<asp:BoundField DataField="CategoryName" HeaderText="Category" SortExpression="CategoryName" />
<asp:BoundField DataField="ReportsToName" HeaderText="Reports To" SortExpression="ReportsToName" />
<asp:BoundField DataField="IsActive" HeaderText="Status" SortExpression="IsActive" />
<asp:CommandField ShowDeleteButton="true" DeleteText="Delete" />
</Columns>
</asp:GridView>
</td></tr>
</table>
</div>
</td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
