<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.WebcamServers" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Webcam Servers</title>
<script type="text/javascript">
// The list is kept in the page: hdnItemDatas brings 'ip^url^SortNo^ID^|...', Save sends
// hdnInsVal 'ip^url|...|'. hdnACL holds the Insert, Update and Delete rights (1 = denied);
// hdnID is the index of the entry being changed.
var wcsItems = [];
function wcsBox(id) { return document.getElementById(id); }
function wcsLoad() {
    var rows = wcsBox('hdnItemDatas').value.split('|');
    for (var i = 0; i < rows.length; i++) {
        var f = rows[i].split('^');
        if (f.length >= 2 && f[0] != '') wcsItems.push({ ip: f[0], url: f[1] });
    }
    var acl = wcsBox('hdnACL').value;
    if (acl.charAt(0) == '1') wcsBox('btnAdd').style.display = 'none';
    if (acl.charAt(1) == '1') wcsBox('btnUpdate').style.display = 'none';
    wcsShow();
}
function wcsShow() {
    var acl = wcsBox('hdnACL').value, html = '<table cellspacing="0" cellpadding="4" border="1" class="body"><tr class="welcome"><td>Client IP</td><td>Webcam URL</td><td></td></tr>';
    for (var i = 0; i < wcsItems.length; i++) {
        html += '<tr><td><a href="#" onclick="return wcsPick(' + i + ');">' + wcsItems[i].ip + '</a></td><td>' + wcsItems[i].url + '</td><td>'
            + (acl.charAt(2) == '1' ? '' : '<a href="#" onclick="return wcsRemove(' + i + ');">Remove</a>') + '</td></tr>';
    }
    wcsBox('divList').innerHTML = html + '</table>';
}
function wcsPick(i) {
    wcsBox('hdnID').value = i;
    wcsBox('txtClientIP').value = wcsItems[i].ip;
    wcsBox('txtURL').value = wcsItems[i].url;
    wcsBox('WebcamImg').src = wcsItems[i].url;
    return false;
}
function wcsRead() {
    var ip = wcsBox('txtClientIP').value.replace(/\s/g, ''), url = wcsBox('txtURL').value.replace(/\s/g, '');
    if (ip == '' || url == '') { alert('Please enter the Client IP and its Webcam URL!'); return null; }
    for (var i = 0; i < wcsItems.length; i++)
        if (wcsItems[i].ip == ip && String(i) != wcsBox('hdnID').value) { alert('This Client IP is already in the list!'); return null; }
    return { ip: ip, url: url };
}
function wcsAdd() {
    wcsBox('hdnID').value = '';
    var item = wcsRead();
    if (item) { wcsItems.push(item); wcsReset(); }
}
function wcsUpdate() {
    if (wcsBox('hdnID').value == '') { alert('Please pick an entry of the list to change!'); return; }
    var item = wcsRead();
    if (item) { wcsItems[parseInt(wcsBox('hdnID').value, 10)] = item; wcsReset(); }
}
function wcsRemove(i) {
    wcsItems.splice(i, 1);
    wcsReset();
    return false;
}
function wcsReset() {
    wcsBox('hdnID').value = '';
    wcsBox('txtClientIP').value = '';
    wcsBox('txtURL').value = '';
    wcsBox('WebcamImg').src = '../include/images/__photo_unavailable.gif';
    wcsShow();
}
function wcsSave() {
    var v = '';
    for (var i = 0; i < wcsItems.length; i++) v += wcsItems[i].ip + '^' + wcsItems[i].url + '|';
    wcsBox('hdnInsVal').value = v;
    return true;
}
if (window.addEventListener) window.addEventListener('load', wcsLoad, false); else window.attachEvent('onload', wcsLoad);
</script>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdnDumpVal" runat="server" />
<input type="hidden" id="hdnID" runat="server" />
<input type="hidden" id="hdnSubTypesDel" runat="server" />
<input type="hidden" id="hdnItemDatas" runat="server" />
<input type="hidden" id="hdnInsVal" runat="server" />
<input type="hidden" id="hdnBtnStatus" runat="server" />
<input type="hidden" id="hdnACL" runat="server" />
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Webcam Server" /></td>
<td><div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="4" border="0" class="body">
<tr><td colspan="3" class="heading">Webcam Servers</td></tr>
<tr>
<td>Client IP</td>
<td><asp:TextBox ID="txtClientIP" runat="server" CssClass="inputstyle" MaxLength="40" Width="300px"></asp:TextBox></td>
<td id="tdImageHolder" runat="server" rowspan="4" valign="top"><asp:Image ID="WebcamImg" runat="server" ImageUrl="~/include/images/__photo_unavailable.gif" Width="160" Height="120" AlternateText="Webcam" /></td>
</tr>
<tr>
<td>Webcam URL</td>
<td><asp:TextBox ID="txtURL" runat="server" CssClass="inputstyle" MaxLength="200" Width="300px"></asp:TextBox></td>
</tr>
<tr>
<td></td>
<td>
<input type="button" id="btnAdd" runat="server" value="Add" class="inputstyle" onclick="wcsAdd();" />
<input type="button" id="btnUpdate" runat="server" value="Update" class="inputstyle" onclick="wcsUpdate();" />
<input type="button" id="btnReset" runat="server" value="Reset" class="inputstyle" onclick="wcsReset();" />
</td>
</tr>
<tr><td colspan="2"><div id="divList"></div></td></tr>
<tr><td colspan="3"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
<tr>
<td></td>
<td colspan="2">
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnCommand="Page_Command" CommandName="Save" OnClientClick="return wcsSave();" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnCommand="Page_Command" CommandName="Cancel" />
</td>
</tr>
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
