<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Miscellaneous" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Miscellaneous Register</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Miscellaneous" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="Shortcut_Menu" runat="server" ModuleName="Miscellaneous Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Miscellaneous Register</td></tr>
<tr>
<td><%= DEFAULT_REG %> <span id="lblSubRegSM" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="cbosubreg" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cbosubreg_SelectedIndexChanged"></asp:DropDownList></td>
<td>Name <span id="lblNameSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td>Quantity</td>
<td><asp:TextBox ID="txtQty" runat="server" CssClass="inputstyle" MaxLength="10"></asp:TextBox></td>
<td>DateTime In <span id="lblDateTimeIN" runat="server" class="error">*</span></td>
<td><FOAS:DatePicker ID="DPDate" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>Remarks</td>
<td colspan="3"><asp:TextBox ID="txtRemarks" runat="server" CssClass="inputstyle" MaxLength="255" Width="300"></asp:TextBox></td>
</tr>
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table id="Table2" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr>
<td><asp:Button ID="btnImgSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" /></td>
<td><asp:Button ID="btnImgCancel" runat="server" Text="Cancel" CssClass="inputstyle" CommandName="Cancel" OnCommand="Page_Command" CausesValidation="false" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Label ID="lblMessg" runat="server" CssClass="error"></asp:Label></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="MiscellaneousSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="3" border="0">
<tr><td id="tdRegListCaption" runat="server" class="welcome"></td></tr>
<tr><td>
<asp:GridView ID="gvMiscelleous" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvMiscelleous_PageIndexChanging1" OnRowDataBound="gvMiscelleous_RowDataBound" OnSorting="gvMiscelleous_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="Name" HeaderText="Name" SortExpression="Name" />
<asp:BoundField DataField="Qty" HeaderText="Quantity" SortExpression="Qty" />
<asp:BoundField DataField="DateTimeInEd" HeaderText="DateTime In" SortExpression="DateTimeIn" />
<asp:TemplateField HeaderText="DateTime Out">
<ItemTemplate>
<FOAS:DatePicker ID="txtTimeOut" runat="server" DisplayTime="true" />
</ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Edit">
<ItemTemplate><asp:Button ID="btnOut" runat="server" Text="Out" CssClass="inputstyle" CommandName="UpdateOutDateTime" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" /> <a href='Miscellaneous.aspx?id=<%# Eval("ID") %>'>Edit</a></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Delete">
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
