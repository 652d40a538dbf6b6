<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.UDF" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - User Defined Fields</title>
<script type="text/javascript">
// A field whose list key changes loses the values its register rows hold (they are items of the
// old list): note its number in hdnType ("n|n|"), which Save turns into clearing udf<n>.
function udfKeyChanged(code) {
    var hdn = document.getElementById('hdnType');
    var n = code.replace(/^UDF/i, '');
    if (('|' + hdn.value).indexOf('|' + n + '|') < 0) hdn.value += n + '|';
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<input type="hidden" id="gridCount" runat="server" />
<input type="hidden" id="gridConID" runat="server" />
<input type="hidden" id="hdnTxtModID" runat="server" />
<input type="hidden" id="hdnType" runat="server" />
<input type="hidden" id="hdntxtCaption" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="User Defined Field" /></td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="2" class="heading">User Defined Fields</td></tr>
<tr>
<td>Register</td>
<td><asp:DropDownList ID="cboModuleList" runat="server" CssClass="inputstyle" Width="200px" AutoPostBack="true" OnSelectedIndexChanged="ModuleList_SelectedIndexChanged1"></asp:DropDownList></td>
</tr>
</table>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" CssClass="body" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="IsActive" />
<asp:BoundField DataField="Type" />
<asp:BoundField DataField="Code" />
<asp:BoundField DataField="DropDownKey" />
<asp:TemplateField HeaderText="No"><ItemTemplate><asp:Label ID="lblSlNo" runat="server"></asp:Label></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Caption"><ItemTemplate><input type="text" id="txtCaption" runat="server" class="inputstyle" maxlength="50" value='<%# Eval("Caption") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Type"><ItemTemplate><asp:DropDownList ID="TypeList" runat="server" CssClass="inputstyle"></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Active"><ItemTemplate><asp:DropDownList ID="IsActivate" runat="server" CssClass="inputstyle"></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order"><ItemTemplate><input type="text" id="txtSortno" runat="server" class="inputstyle" size="4" maxlength="3" value='<%# Eval("SortNo") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Size"><ItemTemplate><input type="text" id="txtMaxLen" runat="server" class="inputstyle" size="4" maxlength="3" value='<%# Eval("MaxSize") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="List Key"><ItemTemplate><span onchange="udfKeyChanged('<%# Eval("Code") %>')"><asp:DropDownList ID="cboKey" runat="server" CssClass="inputstyle"></asp:DropDownList></span></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<p>
<asp:Button ID="btnUpdate" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" />
<input type="button" id="btnClear" runat="server" value="Reset" class="inputstyle" onclick="this.form.reset(); document.getElementById('hdnType').value = '';" />
</p>
<asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label>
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
