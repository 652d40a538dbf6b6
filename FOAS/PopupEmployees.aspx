<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupEmployees" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Pick an Employee</title>
<script type="text/javascript">
/* hands the picked employee (ID^Code^Full name^Name|LastName^Department) to its opener:
   ?IsAuthorizer=True is the gate pass authorizer (by code); otherwise the opener's own fields:
   admin/Materials' asset owner, the gate pass taker (by code), a visitor's person to meet,
   admin/Employees' reports-to, or the employee of an employee register entry */
function pick(a) {
    var v = a.getAttribute('data-pick').split('^');
    var name = v[3].split('|');
    if (/[?&]IsAuthorizer=True/.test(window.location.search)) {
        foasSetOpener('hdnAuthorizer', v[1]);
        foasSetOpener('txtAuthorizer', v[2]);
    } else if (foasSetOpener('hdnAssetOwner', v[0])) {
        foasSetOpener('txtAssetOwner', v[2]);
    } else if (foasSetOpener('hdnTakenBy', v[1])) {
        foasSetOpener('txtTakenBy', v[2]);
    } else if (foasSetOpener('hdnToMeetPersonID', v[0])) {
        foasSetOpener('txtPerToMet', v[2]);
    } else if (foasSetOpener('txtReportsTo', v[2])) {
        foasSetOpener('hdnEmpID', v[0]);
    } else if (foasSetOpener('hdnEmpID', v[0])) {
        foasSetOpener('txtEmpCode', v[1]);
        foasSetOpener('txtEmpName', name[0]);
        foasSetOpener('txtLName', name[1]);
        foasSetOpener('txtDept', v[4]);
    }
    window.close();
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<table width="100%" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="5" class="heading">Pick an Employee</td></tr>
<tr>
<td>Code</td>
<td><asp:TextBox ID="txtEmpCode" runat="server" CssClass="inputstyle" MaxLength="50" Width="140px"></asp:TextBox></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td>Name</td>
<td><asp:TextBox ID="txtEmpName" runat="server" CssClass="inputstyle" MaxLength="100" Width="140px"></asp:TextBox></td>
</tr>
<tr>
<td>Department</td>
<td><asp:DropDownList ID="cboDepartment" runat="server" CssClass="inputstyle" Width="144px"></asp:DropDownList></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td colspan="2">
<asp:Button ID="btnImgSearch" runat="server" Text="Search" CssClass="inputstyle" OnClick="btnImgSearch_Click" />
<asp:Button ID="btnImgClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="window.location.href = window.location.href; return false;" />
<asp:Button ID="btnimgCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClientClick="window.close(); return false;" />
</td>
</tr>
<tr><td colspan="5"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
<asp:TemplateField HeaderText="Name" SortExpression="FullName"><ItemTemplate><a href="#" onclick="return pick(this);" data-pick='<%# Server.HtmlEncode(Eval("ID") + "^" + Eval("Code") + "^" + Eval("FullName") + "^" + Eval("sFullName") + "^" + Eval("DeptID")) %>'><%# Server.HtmlEncode(Convert.ToString(Eval("FullName"))) %></a></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="DeptID" HeaderText="Department" SortExpression="DeptID" />
<asp:BoundField DataField="SectID" HeaderText="Section" SortExpression="SectID" />
<asp:BoundField DataField="CategoryName" HeaderText="Category" SortExpression="CategoryName" />
</Columns>
</asp:GridView>
</form>
</body>
</html>
