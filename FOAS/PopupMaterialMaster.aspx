<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupMaterialMaster" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Materials</title>
<script type="text/javascript">
/* hands the picked material to the opener's setMaterial(id, description, assetOwner, assetID) */
function pick(a) {
    if (window.opener && window.opener.setMaterial)
        window.opener.setMaterial(a.getAttribute('data-id'), a.getAttribute('data-desc'), a.getAttribute('data-owner'), a.getAttribute('data-asset'));
    window.close();
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdnPath" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0" class="body">
<tr><td class="heading">Materials</td></tr>
<tr><td>
<table cellspacing="0" cellpadding="3" border="0" class="body">
<tr>
<td>Code</td>
<td><asp:TextBox ID="txtCode" runat="server" CssClass="inputstyle" MaxLength="50" Width="146px"></asp:TextBox></td>
<td>Type</td>
<td><asp:DropDownList ID="cboType" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr>
<td>Description</td>
<td><asp:TextBox ID="txtDescri" runat="server" CssClass="inputstyle" MaxLength="255" Width="146px"></asp:TextBox></td>
<td>Category</td>
<td><asp:DropDownList ID="cboCategory" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr>
<td></td><td></td>
<td>Group</td>
<td><asp:DropDownList ID="cboGroup" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr><td colspan="4">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="location.href='PopupMaterialMaster.aspx'; return false;" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClientClick="window.close(); return false;" />
</td></tr>
</table>
</td></tr>
<tr><td>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="False" Width="100%" CssClass="body"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:TemplateField HeaderText="Code" SortExpression="Code">
<ItemTemplate><a href="#" onclick="return pick(this);" data-id='<%# Eval("ID") %>' data-desc='<%# HttpUtility.HtmlAttributeEncode(Eval("Description").ToString()) %>' data-owner='<%# HttpUtility.HtmlAttributeEncode(Eval("AssetName").ToString()) %>' data-asset='<%# HttpUtility.HtmlAttributeEncode(Eval("AssetID").ToString()) %>'><%# HttpUtility.HtmlEncode(Eval("Code").ToString()) %></a></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
<asp:BoundField DataField="TypeName" HeaderText="Type" SortExpression="TypeName" />
<asp:BoundField DataField="AssetID" HeaderText="Asset ID" SortExpression="AssetID" />
<asp:BoundField DataField="AssetName" HeaderText="Asset Owner" SortExpression="AssetName" />
</Columns>
<EmptyDataTemplate>No materials found.</EmptyDataTemplate>
</asp:GridView>
</td></tr>
</table>
</form>
</body>
</html>
