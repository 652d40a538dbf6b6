<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.NonEmployees" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - NonEmployees</title>
<script type="text/javascript">
// New mode: tell the user at once when the typed token no. is already taken.
function checkNonEmpTokenExist() {
    var box = document.getElementById('txtToken');
    if (box.value.replace(/\s/g, '') == '') return true;
    var req = new XMLHttpRequest();
    req.open('GET', '../WebServices/wsFOAS.asmx/checkNonEmpTokenExist?TokenNo=' + encodeURIComponent(box.value), false);
    req.send(null);
    if (req.responseText.replace(/^\s+/, '').indexOf('Exists') == 0) {
        alert('Token No already exists!');
        box.value = '';
        box.focus();
        return false;
    }
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<input type="hidden" id="hdnImageFile" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160">
<div id="divShortcut" runat="server"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="NonEmployee" /></div>
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="NonEmployee" />
</td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">NonEmployees</td></tr>
<tr>
<td><%= DEFAULT_REG %> <span id="SubRegSM" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle" Width="200px"></asp:DropDownList></td>
<td id="Td4" runat="server">Status</td>
<td id="Td5" runat="server"><asp:DropDownList ID="cboStatus" runat="server" CssClass="inputstyle" Width="200px"></asp:DropDownList></td>
</tr>
<tr>
<td>Token No <span id="TokenSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtToken" runat="server" CssClass="inputstyle" MaxLength="50" Width="196px"></asp:TextBox></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDeptID" runat="server" CssClass="inputstyle" Width="200px" AutoPostBack="true" OnSelectedIndexChanged="cboDeptID_SelectedIndexChanged"></asp:DropDownList></td>
</tr>
<tr>
<td>First Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="196px"></asp:TextBox></td>
<td>Section</td>
<td><asp:DropDownList ID="cboSec" runat="server" CssClass="inputstyle" Width="200px"></asp:DropDownList></td>
</tr>
<tr>
<td>Last Name <span id="NameSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle" MaxLength="50" Width="196px"></asp:TextBox></td>
<td>Category</td>
<td><asp:DropDownList ID="cboCategory" runat="server" CssClass="inputstyle" Width="200px"></asp:DropDownList></td>
</tr>
<tr>
<td>Address</td>
<td><asp:TextBox ID="txtAddress" runat="server" CssClass="inputstyle" MaxLength="255" Width="196px"></asp:TextBox></td>
<td id="Td1" runat="server">Building</td>
<td><asp:DropDownList ID="cboBulding" runat="server" CssClass="inputstyle" Width="200px"></asp:DropDownList></td>
</tr>
<tr>
<td id="tdlblactstart" runat="server">City</td>
<td><asp:TextBox ID="txtCity" runat="server" CssClass="inputstyle" MaxLength="50" Width="196px"></asp:TextBox></td>
<td id="Td2" runat="server">Work Floor</td>
<td><asp:DropDownList ID="cboWork" runat="server" CssClass="inputstyle" Width="200px"></asp:DropDownList></td>
</tr>
<tr>
<td id="Td3" runat="server">Date of Birth</td>
<td><FOAS:DatePicker ID="txtDatePicker" runat="server" /></td>
<td id="Td6" runat="server">Business Group</td>
<td><asp:DropDownList ID="cboBusiness" runat="server" CssClass="inputstyle" Width="200px"></asp:DropDownList></td>
</tr>
<tr>
<td id="Td7" runat="server">Valid From</td>
<td id="Td8" runat="server"><FOAS:DatePicker ID="txtValidFrom" runat="server" /></td>
<td id="Td9" runat="server">Valid To</td>
<td id="Td15" runat="server"><FOAS:DatePicker ID="txtValidTo" runat="server" /></td>
</tr>
<tr>
<td colspan="2"><span id="spFName" runat="server">Father Name <asp:TextBox ID="txtFname" runat="server" CssClass="inputstyle" MaxLength="100" Width="196px"></asp:TextBox></span></td>
<td><span id="lblRem" runat="server">Remarks</span></td>
<td><asp:TextBox ID="txtRemarks" runat="server" CssClass="inputstyle" TextMode="MultiLine" Rows="3" Width="196px"></asp:TextBox></td>
</tr>
<tr>
<td id="Td10" runat="server"><span id="spnImage" runat="server">Photo</span></td>
<td id="Td11" runat="server" colspan="3">
<asp:Image ID="imgNonEmployee" runat="server" Width="90" Height="100" AlternateText="Photo" /><br />
<asp:Button ID="btnGetImage" runat="server" Text="Get Image" CssClass="inputstyle" OnClick="btnGetImage_Click" />
<asp:Button ID="btnClearImage" runat="server" Text="Clear Image" CssClass="inputstyle" OnClick="btnClearImage_Click" />
</td>
</tr>
<tr>
<td id="Td12" runat="server"><span id="lblfluNonEmployee" runat="server">Upload Photo</span></td>
<td id="Td13" runat="server" colspan="3">
<asp:FileUpload ID="fluNonEmployees" runat="server" CssClass="inputstyle" />
<asp:LinkButton ID="btn_inline" runat="server" OnClick="btn_inline_Click">Upload</asp:LinkButton>
</td>
</tr>
<tr>
<td></td>
<td colspan="3">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" OnClick="btnSearch_Click1" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClick="btnClear_Click" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnSave_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClick="btnCancel_Click" />
</td>
</tr>
<tr><td id="Td14" runat="server" colspan="4"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
<asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
<table id="NonEmployeesSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="0" border="0">
<tr><td>
<asp:GridView ID="gvNonEmployees" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvNonEmployees_PageIndexChanging" OnRowDeleting="gvNonEmployees_RowDeleting"
 OnSorting="gvNonEmployees_Sorting" OnRowDataBound="gvNonEmployees_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:HyperLinkField DataTextField="TokenNo" DataNavigateUrlFields="TokenNo" DataNavigateUrlFormatString="NonEmployees.aspx?TokenNo={0}" HeaderText="Token No" SortExpression="TokenNo" />
<asp:BoundField DataField="FullName" HeaderText="Name" SortExpression="FullName" />
<asp:BoundField DataField="SubRegName" HeaderText="Register" SortExpression="SubRegName" />
<asp:BoundField DataField="DeptName" HeaderText="Department" SortExpression="DeptName" />
<asp:BoundField DataField="SectName" HeaderText="Section" SortExpression="SectName" />
<asp:BoundField DataField="CategoryName" HeaderText="Category" SortExpression="CategoryName" />
<asp:BoundField DataField="City" HeaderText="City" SortExpression="City" />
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
