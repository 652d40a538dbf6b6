<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Materials" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Material</title>
<script type="text/javascript">
/* a picked owner's ID is dropped when the name is cleared */
function clearAssetOwner() {
    if (document.getElementById('txtAssetOwner').value == '') document.getElementById('hdnAssetOwner').value = '';
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdntext" runat="server" />
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><div id="divShortcut" runat="server">
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Material" />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Material" />
</div></td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td colspan="4" class="heading">Material</td></tr>
<tr>
<td>Code <span id="CodeSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtCode" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Status</td>
<td><asp:DropDownList ID="cboStatus" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Description <span id="DescriptionSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtDesc" runat="server" CssClass="inputstyle" MaxLength="255" Width="200px"></asp:TextBox></td>
<td>Type</td>
<td><asp:DropDownList ID="cboType" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Rate</td>
<td><asp:TextBox ID="txtRate" runat="server" CssClass="inputstyle" MaxLength="12" Width="200px"></asp:TextBox></td>
<td>Category</td>
<td><asp:DropDownList ID="cboCategory" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Asset ID</td>
<td><asp:TextBox ID="txtAssetID" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
<td>Group</td>
<td><asp:DropDownList ID="cboGroup" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Asset Owner</td>
<td><asp:TextBox ID="txtAssetOwner" runat="server" CssClass="inputstyle" MaxLength="100" Width="176px"></asp:TextBox><input type="hidden" id="hdnAssetOwner" runat="server" /><span id="spAssetOwner" runat="server"><input type="button" value="..." class="inputstyle" onclick="window.open('../PopupEmployees.aspx','foasPopup','width=760,height=520,resizable=yes,scrollbars=yes');" /></span></td>
<td>Make</td>
<td><asp:DropDownList ID="cboMake" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td>Asset Type</td>
<td><asp:DropDownList ID="cboAssetType" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
<td>Asset Group</td>
<td><asp:DropDownList ID="cboAssetGroup" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td></td>
<td colspan="3">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" OnClick="btnSearch_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Clear" CssClass="inputstyle" OnClick="btnCancel_Click" />
<asp:Button ID="btnUpdate" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnUpdate_Click" />
<asp:Button ID="btnClear" runat="server" Text="Cancel" CssClass="inputstyle" OnClick="btnClear_Click" />
</td>
</tr>
<tr><td colspan="4"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="MaterialsSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0">
<tr><td>
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body" DataKeyNames="ID"
 OnPageIndexChanging="grdMain_PageIndexChanging" OnRowDeleting="grdMain_RowDeleting" OnSorting="grdMain_Sorting" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:HyperLinkField DataTextField="Code" HeaderText="Code" SortExpression="Code" DataNavigateUrlFields="ID" DataNavigateUrlFormatString="Materials.aspx?ID={0}" />
<asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
<asp:BoundField DataField="TypeName" HeaderText="Type" SortExpression="TypeName" />
<asp:BoundField DataField="IsActive" HeaderText="Status" SortExpression="IsActive" />
<asp:CommandField ShowDeleteButton="true" DeleteText="Delete" />
<asp:BoundField DataField="AssetID" HeaderText="Asset ID" SortExpression="AssetID" />
<asp:BoundField DataField="AssetName" HeaderText="Asset Owner" SortExpression="AssetName" />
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
