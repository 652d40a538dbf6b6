<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.VPDesigner" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Visitor Pass Designer</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<input type="hidden" id="hdnStep" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr><td colspan="2" class="heading">Visitor Pass Designer</td></tr>
<tr valign="top">
<td width="160"><div id="divShortcut" runat="server">
<FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Visitor Pass Designer" />
<FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Visitor Pass Designer" />
</div></td>
<td><div id="divMain" runat="server" class="body">
<div id="divNew" runat="server">
<a href="VPDesigner.aspx?new=1">New Template</a><br /><br />
<asp:GridView ID="grdMain" runat="server" AutoGenerateColumns="false" AllowPaging="true" Width="100%" CssClass="body"
    OnRowDeleting="grdMain_RowDeleting" OnRowEditing="grdMain_RowEditing" OnPageIndexChanging="grdMain_PageIndexChanging" OnRowDataBound="grdMain_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="IsDefault" HeaderText="IsDefault" />
<asp:BoundField DataField="Name" HeaderText="Name" />
<asp:BoundField DataField="Dimension" HeaderText="Dimension (mm)" />
<asp:BoundField DataField="RowCount" HeaderText="Rows" />
<asp:BoundField DataField="ColCount" HeaderText="Columns" />
<asp:BoundField DataField="IsSelected" HeaderText="Selected" />
<asp:ButtonField CommandName="Edit" Text="Select" />
<asp:TemplateField>
<ItemTemplate><a href="#" onclick="window.open('../PopupPrint.aspx?ID=<%# Eval("ID") %>', 'VisitorPass', 'width=400,height=300,resizable=yes,scrollbars=yes'); return false;">View</a></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
<ItemTemplate><asp:ImageButton ID="imgDelete" runat="server" CommandName="Delete" ImageUrl="~/themes/foas.new/images/delete.gif" AlternateText="Delete" OnClientClick="return confirm('Delete this template?');" /></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
</div>
<div id="divMainControls" runat="server">
<table cellspacing="2" cellpadding="2" border="0" class="body">
<tr><td>Name</td><td colspan="3"><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>Description</td><td colspan="3"><asp:TextBox ID="txtDesc" runat="server" CssClass="inputstyle" MaxLength="255" Width="300"></asp:TextBox></td></tr>
<tr><td>Rows</td><td><asp:TextBox ID="txtRowCount" runat="server" CssClass="inputstyle" MaxLength="2" Width="40"></asp:TextBox></td>
<td>Columns</td><td><asp:TextBox ID="txtColCount" runat="server" CssClass="inputstyle" MaxLength="2" Width="40"></asp:TextBox></td></tr>
<tr><td>Top Margin</td><td><asp:TextBox ID="txtTopMargin" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td>
<td>Left Margin</td><td><asp:TextBox ID="txtLeftMargin" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td></tr>
<tr><td>Cell Spacing</td><td><asp:TextBox ID="txtCellSpacing" runat="server" CssClass="inputstyle" MaxLength="2" Width="40"></asp:TextBox></td>
<td>Cell Padding</td><td><asp:TextBox ID="txtCellPadding" runat="server" CssClass="inputstyle" MaxLength="2" Width="40"></asp:TextBox></td></tr>
<tr><td>Cell Border</td><td><asp:DropDownList ID="cboCellBorder" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Wrap Text</td><td><asp:DropDownList ID="cboWrapText" runat="server" CssClass="inputstyle"></asp:DropDownList></td></tr>
<tr><td>Label Indent</td><td><asp:TextBox ID="txtLabelIndent" runat="server" CssClass="inputstyle" MaxLength="2" Width="40"></asp:TextBox></td>
<td>Field Indent</td><td><asp:TextBox ID="txtFieldIndent" runat="server" CssClass="inputstyle" MaxLength="2" Width="40"></asp:TextBox></td></tr>
<tr><td>Max Chars</td><td colspan="3"><asp:TextBox ID="txtMaxChars" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td></tr>
<tr><td>Visitor Image Height</td><td><asp:TextBox ID="txtVisitorImgHeight" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td>
<td>Width</td><td><asp:TextBox ID="txtVisitorImgWidth" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td></tr>
<tr><td>Signature Image Height</td><td><asp:TextBox ID="txtSignImgHeight" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td>
<td>Width</td><td><asp:TextBox ID="txtSignImgWidth" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td></tr>
<tr><td>Logo Height</td><td><asp:TextBox ID="txtLogoHeight" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td>
<td>Width</td><td><asp:TextBox ID="txtLogoWidth" runat="server" CssClass="inputstyle" MaxLength="3" Width="40"></asp:TextBox></td></tr>
</table>
</div>
<div id="divVP" runat="server" visible="false">
<table id="tableHeader" runat="server" cellspacing="0" cellpadding="2" border="0">
<tr><td class="welcome"><div id="divHeader" runat="server"></div></td></tr>
</table>
<div id="divBody" runat="server" enableviewstate="false"></div>
<table cellspacing="0" cellpadding="2" border="0" class="body">
<tr id="divNote" runat="server" visible="false"><td><asp:Label ID="lblNote" runat="server"></asp:Label></td></tr>
</table>
</div>
<asp:Label ID="lblMessage" runat="server" CssClass="error" EnableViewState="false"></asp:Label>
<div id="divbuttons" runat="server">
<asp:Button ID="btnNext" runat="server" Text="Next" CssClass="inputstyle" OnClick="btnNext_Click" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnSave_Click" Visible="false" />
<asp:Button ID="btnReset" runat="server" Text="Cancel" CssClass="inputstyle" OnClick="btnReset_Click" />
</div>
</div></td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
