<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.ReportsConfig" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Report Config</title>
<script type="text/javascript">
// Widths of the report's columns by caption: first those the server sent (hdnFieldName and
// hdnFieldWidth, "a|b|"), then what the user types.
var rcWidths = {};

function rcList(id) { return document.getElementById(id); }

function rcInit() {
    var names = rcList('hdnFieldName').value.split('|'), widths = rcList('hdnFieldWidth').value.split('|');
    for (var i = 0; i < names.length - 1; i++) rcWidths[names[i]] = widths[i];
    rcShowWidths();
}

// One width box per column of the report, in the report's order.
function rcShowWidths() {
    var list = rcList('lstRepFields'), html = '';
    for (var i = 0; i < list.options.length; i++) {
        var name = list.options[i].text;
        html += '<tr><td>' + name + '</td><td><input type="text" class="inputstyle" size="5" maxlength="4" value="'
            + (rcWidths[name] || '100') + '" onkeypress="return isNumeric(event);" onchange="rcWidths[\'' + name.replace(/'/g, "\\'")
            + '\'] = this.value;" /></td></tr>';
    }
    document.getElementById('tdWidths').innerHTML = '<table cellspacing="0" cellpadding="2" border="0" class="body">'
        + '<tr><td class="welcome">Column</td><td class="welcome">Width</td></tr>' + html + '</table>';
}

// Moves the selected items of one list to the end of the other.
function rcMove(fromId, toId) {
    var from = rcList(fromId), to = rcList(toId);
    for (var i = 0; i < from.options.length; i++) {
        if (!from.options[i].selected) continue;
        to.appendChild(from.options[i]);
        i--;
    }
    rcShowWidths();
}

// Moves the selected report field up (-1) or down (+1).
function rcShift(step) {
    var list = rcList('lstRepFields'), i = list.selectedIndex, j = i + step;
    if (i < 0 || j < 0 || j >= list.options.length) return;
    var item = list.options[i];
    list.removeChild(item);
    list.insertBefore(item, list.options[j] || null);
    item.selected = true;
    rcShowWidths();
}

// Hands the two lists ("caption^expression|") and the widths ("width|") to the server.
function rcSave() {
    var left = rcList('lstFields'), right = rcList('lstRepFields'), l = '', r = '', w = '';
    for (var i = 0; i < left.options.length; i++) l += left.options[i].text + '^' + left.options[i].value + '|';
    for (var i = 0; i < right.options.length; i++) {
        var width = rcWidths[right.options[i].text] || '100';
        if (!/^[0-9]+$/.test(width)) { alert('Please enter a valid width for ' + right.options[i].text + '!'); return false; }
        r += right.options[i].text + '^' + right.options[i].value + '|';
        w += width + '|';
    }
    rcList('txtLeft').value = l;
    rcList('txtRight').value = r;
    rcList('txtTDWidth').value = w;
    return true;
}

if (window.addEventListener) window.addEventListener('load', function () { if (rcList('lstRepFields')) rcInit(); }, false);
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<input type="hidden" id="txtLeft" runat="server" />
<input type="hidden" id="txtRight" runat="server" />
<input type="hidden" id="txtTDWidth" runat="server" />
<input type="hidden" id="hdnFieldName" runat="server" />
<input type="hidden" id="hdnFieldWidth" runat="server" />
<input type="hidden" id="hdntxtCaption" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Report Config" /></td>
<td>
<div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Report Config</td></tr>
<tr>
<td>Report</td>
<td colspan="3"><asp:DropDownList ID="cboRepMod" runat="server" CssClass="inputstyle" Width="200px" AutoPostBack="true" OnSelectedIndexChanged="cboRepMod_SelectedIndexChanged"></asp:DropDownList></td>
</tr>
<tr valign="top">
<td>Available fields<br /><asp:ListBox ID="lstFields" runat="server" CssClass="inputstyle" Rows="12" Width="200px" SelectionMode="Multiple"></asp:ListBox></td>
<td valign="middle" align="center">
<span id="spanAdd" runat="server" class="homeLink" onclick="rcMove('lstFields', 'lstRepFields');">Add &gt;&gt;</span><br /><br />
<span id="spanRemove" runat="server" class="homeLink" onclick="rcMove('lstRepFields', 'lstFields');">&lt;&lt; Remove</span>
</td>
<td>Report fields<br /><asp:ListBox ID="lstRepFields" runat="server" CssClass="inputstyle" Rows="12" Width="200px" SelectionMode="Multiple" OnDataBinding="lstRepFields_DataBinding"></asp:ListBox></td>
<td valign="middle">
<input type="button" id="ctlMoveUp" runat="server" value="Up" class="inputstyle" onclick="rcShift(-1);" /><br /><br />
<input type="button" id="ctlMoveDown" runat="server" value="Down" class="inputstyle" onclick="rcShift(1);" />
</td>
</tr>
<tr><td colspan="4" id="tdWidths"></td></tr>
<tr>
<td colspan="4">
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" OnClientClick="return rcSave();" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" CommandName="Cancel" OnCommand="Page_Command" />
</td>
</tr>
</table>
<asp:Label ID="lblError" runat="server" CssClass="error"></asp:Label>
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
