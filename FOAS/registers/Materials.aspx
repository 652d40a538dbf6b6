<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Materials" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Material Gate Pass</title>
<script type="text/javascript">
function el(id) { return document.getElementById(id); }

/* GRN for an Inward pass, GSN for an Outward one */
function noteVal() {
    var c = el('cboSubRegID'), t = c.options.length ? c.options[c.selectedIndex].text : '';
    var n = t == 'Inward' ? 'GRN' : 'GSN';
    el('note').innerHTML = n + ' No';
    el('noteDate').innerHTML = n + ' Date';
    return true;
}

/* a non-returnable pass needs no due date and no people */
function toggle() {
    var show = el('cboReturnType').value == '0' ? 'none' : '';
    el('Span8').style.display = show; el('Span4').style.display = show; el('Span5').style.display = show;
    return true;
}

function clearAuthorizer() { if (el('txtAuthorizer').value == '') el('hdnAuthorizer').value = ''; return true; }
function clearTakenBy() { if (el('txtTakenBy').value == '') el('hdnTakenBy').value = ''; return true; }

/* employee picker: PopupEmployees writes the code and name into hdnAuthorizer and txtAuthorizer
   (?IsAuthorizer=True) or into hdnTakenBy and txtTakenBy */
function pickEmployee(target, authorizers) {
    window.open('../PopupEmployees.aspx' + (authorizers ? '?IsAuthorizer=True' : ''), 'foasEmployees', 'width=700,height=500,resizable=yes,scrollbars=yes');
    return false;
}

/* item lines, kept in hdnPop as desc^qty^flag^origDesc^mtrlID^origMtrlID^assetOwner^assetID| */
var lines = [], current = -1, picked = { id: '', owner: '', asset: '' };
function locked() { return el('hdnCheckMaterial').value == '1' || el('hdnBtnStatus').value == 'false'; }
function readLines() {
    lines = [];
    var parts = el('hdnPop').value.split('|');
    for (var i = 0; i < parts.length - 1; i++) lines.push(parts[i].split('^'));
}
function writeLines() {
    var s = '';
    for (var i = 0; i < lines.length; i++) s += lines[i].join('^') + '|';
    el('hdnPop').value = s;
    var h = '<table cellspacing="0" cellpadding="3" border="1" class="body"><tr class="welcome"><td>#</td><td>Material</td><td>Qty</td><td>Asset ID</td><td>Asset Owner</td><td></td></tr>';
    for (var i = 0; i < lines.length; i++) {
        h += '<tr><td>' + (i + 1) + '</td><td>' + esc(lines[i][0]) + '</td><td>' + esc(lines[i][1]) + '</td><td>' + esc(lines[i][7]) + '</td><td>' + esc(lines[i][6]) + '</td><td>';
        if (!locked()) h += '<a href="#" onclick="return editLine(' + i + ');">Edit</a> <a href="#" onclick="return removeLine(' + i + ');">Remove</a>';
        h += '</td></tr>';
    }
    el('divItems').innerHTML = lines.length ? h + '</table>' : '';
}
function esc(s) { return String(s || '').replace(/&/g, '&amp;').replace(/</g, '&lt;'); }
function clearMaterialDescription() { picked = { id: '', owner: '', asset: '' }; return true; }
/* PopupMaterialMaster calls setMaterial(id, description, assetOwner, assetID) on its opener */
function pickMaterial() { window.open('../PopupMaterialMaster.aspx', 'foasMaterials', 'width=750,height=500,resizable=yes,scrollbars=yes'); return false; }
function setMaterial(id, desc, owner, asset) { el('txtMaterialDesc').value = desc; picked = { id: id, owner: owner, asset: asset }; }
function lineFromForm() {
    var d = el('txtMaterialDesc').value.replace(/[\^|]/g, ' ').replace(/^\s+|\s+$/g, ''), q = el('txtQty').value;
    if (d == '') { alert('Enter the material description!'); return null; }
    if (q == '' || !(parseFloat(q) > 0)) { alert('Enter the quantity!'); return null; }
    return [d, q, picked.id, picked.owner, picked.asset];
}
function addLine() {
    var f = lineFromForm(); if (!f) return false;
    lines.push([f[0], f[1], '1', '', f[2], '', f[3], f[4]]);
    resetLine(); writeLines(); return false;
}
function editLine(i) {
    current = i;
    el('txtMaterialDesc').value = lines[i][0]; el('txtQty').value = lines[i][1];
    picked = { id: lines[i][4], owner: lines[i][6], asset: lines[i][7] };
    el('btnAdd').disabled = true; el('btnUpdate').disabled = false;
    return false;
}
function updateLine() {
    if (current < 0) return false;
    var f = lineFromForm(); if (!f) return false;
    lines[current][0] = f[0]; lines[current][1] = f[1]; lines[current][4] = f[2]; lines[current][6] = f[3]; lines[current][7] = f[4];
    resetLine(); writeLines(); return false;
}
function removeLine(i) {
    if (lines[i][2] == '0') el('hdnDel').value += lines[i].join('^') + '|';
    lines.splice(i, 1); resetLine(); writeLines(); return false;
}
function resetLine() {
    current = -1; el('txtMaterialDesc').value = ''; el('txtQty').value = ''; clearMaterialDescription();
    el('btnAdd').disabled = locked(); el('btnUpdate').disabled = true;
    return false;
}
function checkSave() {
    var msg = '';
    if (el('txtGp').value.replace(/\s/g, '') == '') msg = 'Enter the GP No!';
    else if (el('dtDate_txtDate').value == '') msg = 'Enter the GP Date!';
    else if (el('cboReturnType').value == '1' && el('dtDueDate_txtDate').value == '') msg = 'Enter the Due Date!';
    else if (lines.length == 0) msg = 'Add at least one material!';
    if (msg != '') { el('lblMsg').innerHTML = msg; return false; }
    return true;
}
window.onload = function () {
    if (!el('cboSubRegID')) return;
    noteVal(); toggle(); readLines(); writeLines(); resetLine();
    if (locked()) { el('btnAdd').disabled = true; el('btnReset').disabled = true; el('btnPickMaterial').disabled = true; }
};
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Material" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<input type="hidden" id="hdnAuthorizer" runat="server" />
<input type="hidden" id="hdnTakenBy" runat="server" />
<input type="hidden" id="hdnID" runat="server" />
<input type="hidden" id="hdnCheckMaterial" runat="server" />
<input type="hidden" id="hdnPop" runat="server" />
<input type="hidden" id="hdnDel" runat="server" />
<input type="hidden" id="hdnBtnStatus" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="Shortcut_Menu" runat="server" ModuleName="Material Register" /></td>
<td>
<table width="100%" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td class="heading">Material Gate Pass</td></tr>
<tr><td><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
</table>
<table id="tblMain" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr>
<td><%= DEFAULT_REG %> <span id="Span11" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="cboSubRegID" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
<td>Type <span id="Span10" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="cboReturnType" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr>
<td>GP No <span id="Span6" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtGp" runat="server" CssClass="inputstyle" MaxLength="50" Width="146px"></asp:TextBox></td>
<td>GP Date <span id="Span2" runat="server" class="error">*</span></td>
<td><FOAS:DatePicker ID="dtDate" runat="server" /></td>
</tr>
<tr>
<td id="note" runat="server">GSN/GRN No</td>
<td><asp:TextBox ID="txtDCNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="146px"></asp:TextBox></td>
<td id="noteDate" runat="server">GSN/GRN Date</td>
<td><FOAS:DatePicker ID="dtDcDate" runat="server" /></td>
</tr>
<tr>
<td>Due Date <span id="Span8" runat="server" class="error">*</span></td>
<td><FOAS:DatePicker ID="dtDueDate" runat="server" /></td>
<td>Department <span id="Span9" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="cboDept" runat="server" CssClass="inputstyle" Width="150px"></asp:DropDownList></td>
</tr>
<tr>
<td>Authorized By <span id="Span4" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtAuthorizer" runat="server" CssClass="inputstyle" MaxLength="100" Width="120px"></asp:TextBox><input type="button" id="btnPopupAuth" runat="server" class="inputstyle" value="..." onclick="return pickEmployee('Authorizer', true);" /></td>
<td>Taken By <span id="Span5" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtTakenBy" runat="server" CssClass="inputstyle" MaxLength="100" Width="120px"></asp:TextBox><input type="button" id="btnPopupTaken" runat="server" class="inputstyle" value="..." onclick="return pickEmployee('TakenBy', false);" /></td>
</tr>
<tr>
<td id="Td1" runat="server">Remarks</td>
<td><asp:TextBox ID="txtRemarks" runat="server" CssClass="inputstyle" MaxLength="255" Width="146px"></asp:TextBox></td>
<td id="Td6" runat="server">Moved To</td>
<td><asp:TextBox ID="txtMoveTo" runat="server" CssClass="inputstyle" MaxLength="255" Width="146px"></asp:TextBox></td>
</tr>
</table>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table id="Table2" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="welcome">Materials</td></tr>
<tr>
<td>Material</td>
<td><asp:TextBox ID="txtMaterialDesc" runat="server" CssClass="inputstyle" MaxLength="255" Width="200px"></asp:TextBox><input type="button" id="btnPickMaterial" class="inputstyle" value="..." onclick="return pickMaterial();" /></td>
<td>Qty</td>
<td><asp:TextBox ID="txtQty" runat="server" CssClass="inputstyle" MaxLength="10" Width="60px"></asp:TextBox></td>
</tr>
<tr>
<td></td>
<td colspan="3">
<input type="button" id="btnAdd" runat="server" class="inputstyle" value="Add" onclick="return addLine();" />
<input type="button" id="btnUpdate" runat="server" class="inputstyle" value="Update" onclick="return updateLine();" />
<input type="button" id="btnReset" runat="server" class="inputstyle" value="Reset" onclick="return resetLine();" />
</td>
</tr>
<tr><td colspan="4"><div id="divItems"></div></td></tr>
</table>
<table cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnSave_Click" OnClientClick="return checkSave();" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClick="btnClear_Click" />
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
