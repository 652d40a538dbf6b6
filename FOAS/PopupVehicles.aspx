<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupVehicles" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Vehicle List</title>
<script type="text/javascript">
/* hands the picked vehicle's number back to the Vehicle Register form */
function pickVehicle(link) {
    if (window.opener && !window.opener.closed) {
        var box = window.opener.document.getElementById('txtVechRegNo');
        if (box) box.value = link.innerText || link.textContent;
    }
    window.close();
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdntxtNEmp" runat="server" />
<table width="100%" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Vehicle Search</td></tr>
<tr>
<td id="tdTye" runat="server">Vehicle Type</td>
<td><asp:DropDownList ID="cboVechType" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Vehicle No</td>
<td><asp:TextBox ID="txtRegNo" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
</tr>
<tr>
<td id="Td1" runat="server">Make</td>
<td><asp:TextBox ID="txtVechMake" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td colspan="2">
<asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="location.href = 'PopupVehicles.aspx'; return false;" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClientClick="window.close(); return false;" />
<asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
<asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
</td>
</tr>
<tr><td colspan="4" class="welcome">Vehicle List</td></tr>
<tr><td colspan="4">
<asp:GridView ID="gvPopupVehicle" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvPopupEmp_PageIndexChanging" OnSorting="gvPopupVehicle_Sorting" OnRowDataBound="gvPopupVehicle_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:TemplateField HeaderText="RegNo" SortExpression="Regno">
<ItemTemplate><a href="#" onclick="return pickVehicle(this);"><%# HttpUtility.HtmlEncode(Eval("Regno").ToString()) %></a></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="TypeName" HeaderText="Type" SortExpression="TypeName" />
<asp:BoundField DataField="Make" HeaderText="Make" SortExpression="Make" />
</Columns>
</asp:GridView>
</td></tr>
</table>
</form>
</body>
</html>
