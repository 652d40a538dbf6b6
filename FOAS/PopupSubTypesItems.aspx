<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupSubTypesItems" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Sub Type Item</title>
<script type="text/javascript">
/* ?Status=true edits the item that the opener passes as SortNo, Name, IsActive (1/0) and
   MailID in the address; OK hands the item back to the opener's setSubTypeItem(code, sortNo,
   name, isActive, mailId), and is disabled when hdnBtnStatus is "false" (no I or U right) */
function param(name) {
    var m = new RegExp('[?&]' + name + '=([^&]*)', 'i').exec(window.location.search);
    return m ? decodeURIComponent(m[1].replace(/\+/g, ' ')) : null;
}
function showItem() {
    var mail = document.getElementById('txtMailId');
    if (document.getElementById('hdnBtnStatus').value == 'false') document.getElementById('btnOK').disabled = true;
    if (param('Status') != 'true') return;
    document.getElementById('txtSortNo').value = param('SortNo') || '';
    document.getElementById('txtName').value = param('Name') || '';
    if (param('IsActive') != null) document.getElementById('cboIsActive').value = param('IsActive');
    if (mail) mail.value = param('MailID') || '';
}
function handItem() {
    var mail = document.getElementById('txtMailId');
    if (window.opener && !window.opener.closed && window.opener.setSubTypeItem)
        window.opener.setSubTypeItem(document.getElementById('hdnCode').value, document.getElementById('txtSortNo').value,
            document.getElementById('txtName').value, document.getElementById('cboIsActive').value, mail ? mail.value : '');
    window.close();
    return false;
}
</script>
</head>
<body onload="showItem();">
<form id="form1" runat="server">
<input type="hidden" id="hdnBtnStatus" runat="server" />
<input type="hidden" id="hdnCode" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table align="center" cellspacing="4" cellpadding="0" border="0" class="body" style="margin-top:10px;">
<tr><td colspan="2" class="heading">Sub Type Item</td></tr>
<tr>
<td>Sort No</td>
<td><asp:TextBox ID="txtSortNo" runat="server" CssClass="inputstyle" MaxLength="5" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Active</td>
<td><asp:DropDownList ID="cboIsActive" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr>
<td id="lblMailID" runat="server">Mail ID</td>
<td><asp:TextBox ID="txtMailId" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td></td>
<td>
<input type="button" id="btnOK" value="OK" class="inputstyle" onclick="return handItem();" />
<input type="button" value="Cancel" class="inputstyle" onclick="window.close();" />
</td>
</tr>
</table>
</form>
</body>
</html>
