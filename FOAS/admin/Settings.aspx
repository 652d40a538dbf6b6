<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Settings" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Settings</title>
<script type="text/javascript">
// The limits the setting's row gives its value: a text's length, a number's range.
function checkValue() {
    var type = document.getElementById('hdnType').value.toLowerCase(), box = document.getElementById('txtValue');
    if (!box) return true;
    var v = box.value.replace(/^\s+|\s+$/g, '');
    if (v == '') { alert('Config value cannot be empty!'); return false; }
    var max = document.getElementById('hdnMaxLen').value;
    if (type == 'txt' && max != '' && v.length > parseInt(max, 10)) { alert('The value can be at most ' + max + ' characters long!'); return false; }
    if (type == 'num') {
        var n = parseFloat(v), lo = document.getElementById('hdnMinVal').value, hi = document.getElementById('hdnMaxVal').value;
        if (isNaN(n) || (lo != '' && n < parseFloat(lo)) || (hi != '' && n > parseFloat(hi))) { alert('Please enter a number from ' + lo + ' to ' + hi + '!'); return false; }
    }
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdnType" runat="server" />
<input type="hidden" id="hdnMaxLen" runat="server" />
<input type="hidden" id="hdnMinVal" runat="server" />
<input type="hidden" id="hdnMaxVal" runat="server" />
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Setting" /></td>
<td><div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="4" border="0" class="body">
<tr><td colspan="2" class="heading">Settings</td></tr>
<tr>
<td>Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="100" Width="300px"></asp:TextBox></td>
</tr>
<tr>
<td><span id="lblCategory" runat="server">Category</span></td>
<td><asp:DropDownList ID="cboCategory" runat="server" CssClass="inputstyle" Width="304px"></asp:DropDownList></td>
</tr>
<tr>
<td><span id="lblValue" runat="server">Value</span></td>
<td><asp:TextBox ID="txtValue" runat="server" CssClass="inputstyle" Width="300px"></asp:TextBox><asp:DropDownList ID="cboLiskKey" runat="server" CssClass="inputstyle" Width="304px"></asp:DropDownList></td>
</tr>
<tr><td colspan="2"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
<tr>
<td></td>
<td>
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" OnCommand="Page_Command" CommandName="Search" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnCommand="Page_Command" CommandName="Clear" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnCommand="Page_Command" CommandName="Save" OnClientClick="return checkValue();" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnCommand="Page_Command" CommandName="Cancel" />
</td>
</tr>
</table>
<table id="SettingSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="4" border="0">
<tr><td>
<asp:GridView ID="gvConfig" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvConfig_PageIndexChanging1" OnSorting="gvConfig_Sorting" OnRowDataBound="gvConfig_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" Visible="false" />
<asp:HyperLinkField HeaderText="Name" DataTextField="Name" DataNavigateUrlFields="ID" DataNavigateUrlFormatString="Settings.aspx?id={0}" SortExpression="Name" />
<asp:BoundField HeaderText="Category" DataField="Category" SortExpression="Category" />
<asp:BoundField HeaderText="Value" DataField="Value" SortExpression="Value" />
</Columns>
</asp:GridView>
</td></tr>
</table>
</div></td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
