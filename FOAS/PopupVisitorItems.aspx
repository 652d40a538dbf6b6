<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupVisitorItems" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Items Carried</title>
<script type="text/javascript">
function el(id) { return document.getElementById(id); }
/* hands the item to the opener's hdnVisitorItems as ItemID^ItemDesc^Qty^IsItemTaken| */
function addItem() {
    if (el('hdnBtnStatus').value == 'false') return false;
    var id = el('txtItemID').value, desc = el('txtItemDesc').value, qty = el('txtQty').value;
    if (desc == '' || qty == '') { alert('Please enter the item description and quantity!'); return false; }
    var clean = function (s) { return s.replace(/[\^|]/g, ' '); };
    var hdn = window.opener ? window.opener.document.getElementById('hdnVisitorItems') : null;
    if (hdn) {
        hdn.value += clean(id) + '^' + clean(desc) + '^' + qty + '^' + el('cboTakenBy').value + '|';
        if (window.opener.showVisitorItems) window.opener.showVisitorItems();
    }
    window.close();
    return false;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table cellspacing="4" cellpadding="0" border="0" class="body">
<tr><td colspan="2" class="heading">Item Carried</td></tr>
<tr><td>Item ID</td><td><asp:TextBox ID="txtItemID" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>Description</td><td><asp:TextBox ID="txtItemDesc" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td></tr>
<tr><td>Quantity</td><td><asp:TextBox ID="txtQty" runat="server" CssClass="inputstyle" MaxLength="10" Width="60px"></asp:TextBox></td></tr>
<tr><td>Status</td><td><asp:DropDownList ID="cboTakenBy" runat="server" CssClass="inputstyle"></asp:DropDownList></td></tr>
<tr><td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><input type="button" value="OK" class="inputstyle" onclick="return addItem()" /> <input type="button" value="Cancel" class="inputstyle" onclick="window.close()" />
<asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td></tr>
</table>
<input type="hidden" id="hdnBtnStatus" runat="server" />
</form>
</body>
</html>
