<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Visitors" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Visitor Register</title>
<script type="text/javascript">
function el(id) { return document.getElementById(id); }
/* a name, company or person to meet emptied by hand is no longer the one picked in a popup */
function clearName() { if (el('txtName').value == '') el('hdnContactID').value = ''; return true; }
function clearCompany() { if (el('txtCompany').value == '') el('hdnCompanyID').value = ''; return true; }
function clearToMeet() { if (el('txtPerToMet').value == '') el('hdnToMeetPersonID').value = ''; return true; }
/* the pickers fill this page's fields by their ids */
function openPopup(url) {
    var w = window.open(url, 'foasPopup', 'width=720,height=520,resizable=yes,scrollbars=yes,status=no,toolbar=no,menubar=no');
    if (w) w.focus();
    return false;
}
function printPass(id) { return openPopup('../PopupPrint.aspx?Print=1&PassNo=' + id); }
/* items carried, as PopupVisitorItems writes them: ItemID^ItemDesc^Qty^IsItemTaken| */
function showVisitorItems() {
    var rows = el('hdnVisitorItems').value.split('|'), html = '';
    for (var i = 0; i < rows.length - 1; i++) {
        var c = rows[i].split('^');
        var taken = (c[3] == '1' || String(c[3]).toLowerCase() == 'true') ? 'Taken' : 'Left';
        html += c[0] + ' ' + c[1] + ' x ' + c[2] + ' (' + taken + ') <a href="#" onclick="return removeVisitorItem(' + i + ')">remove</a><br />';
    }
    el('spnVisitorItems').innerHTML = html;
}
function removeVisitorItem(n) {
    var rows = el('hdnVisitorItems').value.split('|');
    rows.splice(n, 1);
    el('hdnVisitorItems').value = rows.join('|');
    showVisitorItems();
    return false;
}
/* the signature pad uploads <temp name>.jpg to hdnSignImagePostUrl; the save keeps it on CAPTURE */
function signClick(what) {
    el('hdnSignLastClick').value = what;
    var img = el('imgSign');
    if (img) img.src = what == 'CLEAR' ? '../themes/foas.new/images/pixel_01.gif' : el('hdnSignImageGetUrl').value + el('hdnSignImageTempFileName').value + '.jpg?time=' + new Date().getTime();
    return false;
}
function visitorsLoad() {
    if (el('hdnVisitorItems')) showVisitorItems();
    var img = el('imgSign');
    if (img && el('hdnSignImageExistingFileName').value != '') img.src = el('hdnSignImageGetUrl').value + el('hdnSignImageExistingFileName').value;
    if (el('hdnPrintPassID') && el('hdnPrintPassID').value != '' && el('hdnAutoPrintAfterSave').value.toLowerCase() == 'true') printPass(el('hdnPrintPassID').value);
}
if (window.addEventListener) window.addEventListener('load', visitorsLoad, false);
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Visitor" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Visitor Register" /></td>
<td>
<FOAS:VisitorQuickAdd ID="FOASVisitorQuickAdd" runat="server" />
<table id="tblMain" runat="server" cellspacing="2" cellpadding="0" border="0" class="body">
<tr><td colspan="5" class="heading">Visitor Entry</td></tr>
<tr>
<td>Pass No</td>
<td><asp:TextBox ID="txtID" runat="server" CssClass="inputstyle_readonly" ReadOnly="true" Width="60px"></asp:TextBox><asp:TextBox ID="txtCard" runat="server" CssClass="inputstyle" MaxLength="50" Width="120px"></asp:TextBox></td>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboSubRegister" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboSubRegister_SelectedIndexChanged"></asp:DropDownList></td>
<td id="tdImageCaption" runat="server" class="welcome">Photo</td>
</tr>
<tr>
<td>First Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Last Name</td>
<td><asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox><input type="button" id="Button3" runat="server" value="..." class="inputstyle" title="Pick a contact" onclick="return openPopup('../PopupContacts.aspx?callfrom=Visitors')" /></td>
<td id="tdImageHolder" runat="server" rowspan="6" valign="top">
<asp:Image ID="imgVisitor" runat="server" Width="120" Height="140" AlternateText="Visitor" /><br />
<asp:Button ID="btnGetImage" runat="server" Text="Get Image" CssClass="inputstyle" CausesValidation="false" OnClick="btnGetImage_Click" />
<asp:Button ID="btnClearImage" runat="server" Text="Clear Image" CssClass="inputstyle" CausesValidation="false" OnClick="btnClearImage_Click" />
</td>
</tr>
<tr>
<td>Phone</td>
<td><asp:TextBox ID="txtPhone" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Purpose</td>
<td><asp:DropDownList ID="cboPOV" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>E-mail</td>
<td><asp:TextBox ID="txtEmailID" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
<td>Visitor Type</td>
<td><asp:DropDownList ID="cboVisitorType" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>Vehicle No</td>
<td><asp:TextBox ID="txtVehicle" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>To Meet</td>
<td><asp:TextBox ID="txtPerToMet" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox><input type="button" value="..." class="inputstyle" title="Pick an employee" onclick="return openPopup('../PopupEmployees.aspx')" /></td>
</tr>
<tr>
<td>Company</td>
<td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox><input type="button" id="Button1" runat="server" value="..." class="inputstyle" title="Pick a company" onclick="return openPopup('../PopupCompany.aspx')" /></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDepartment" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboDepartment_SelectedIndexChanged"></asp:DropDownList></td>
</tr>
<tr>
<td>Address</td>
<td><asp:TextBox ID="txtAddress" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
<td>No. of Visitors</td>
<td><asp:TextBox ID="txtVisitorCount" runat="server" CssClass="inputstyle" MaxLength="5" Width="40px"></asp:TextBox></td>
</tr>
<tr>
<td></td>
<td><asp:TextBox ID="txtAddress2" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
<td>Time In</td>
<td colspan="2"><FOAS:DatePicker ID="dpkDateTimeIn" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>City</td>
<td><asp:TextBox ID="txtCity" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Exp. Time Out</td>
<td colspan="2"><FOAS:DatePicker ID="dpkDateTimeOutExpected" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>PIN</td>
<td><asp:TextBox ID="txtPinCode" runat="server" CssClass="inputstyle" MaxLength="20"></asp:TextBox></td>
<td>Secure Area</td>
<td colspan="2"><asp:DropDownList ID="cboSecureArea" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr valign="top">
<td>Remarks</td>
<td><asp:TextBox ID="txtRemarks" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
<td id="tdSignImageCaption" runat="server">Signature</td>
<td id="tdSignImageHolder" runat="server" colspan="2">
<img id="imgSign" src="../themes/foas.new/images/pixel_01.gif" alt="" width="160" height="60" /><br />
<input type="button" value="Capture" class="inputstyle" onclick="return signClick('CAPTURE')" />
<input type="button" value="Clear" class="inputstyle" onclick="return signClick('CLEAR')" />
</td>
</tr>
<tr id="Tr1" runat="server">
<td>Section</td>
<td><asp:DropDownList ID="cboSection" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Items Carried</td>
<td colspan="2"><span id="spnVisitorItems"></span></td>
</tr>
<tr id="Tr2" runat="server">
<td>Building</td>
<td><asp:DropDownList ID="cboBuilding" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Floor</td>
<td colspan="2"><asp:DropDownList ID="cboFloor" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td id="TDCaption1" runat="server" visible="false"></td><td id="TDUDF1" runat="server" visible="false"></td>
<td id="TDCaption4" runat="server" visible="false"></td><td id="TDUDF4" runat="server" visible="false" colspan="2"></td>
</tr>
<tr>
<td id="TDCaption2" runat="server" visible="false"></td><td id="TDUDF2" runat="server" visible="false"></td>
<td id="TDCaption5" runat="server" visible="false"></td><td id="TDUDF5" runat="server" visible="false" colspan="2"></td>
</tr>
<tr>
<td id="TDCaption3" runat="server" visible="false"></td><td id="TDUDF3" runat="server" visible="false"></td>
<td id="TDCaption6" runat="server" visible="false"></td><td id="TDUDF6" runat="server" visible="false" colspan="2"></td>
</tr>
</table>
<asp:Label ID="lblErrMsg" runat="server" CssClass="error"></asp:Label>
<table id="Table1" runat="server" cellspacing="2" cellpadding="0" border="0">
<tr><td>
<input type="button" id="btnScanCard" runat="server" value="Scan Card" class="inputstyle" />
<input type="button" id="btnVisitor" runat="server" value="Items Carried" class="inputstyle" onclick="return openPopup('../PopupVisitorItems.aspx?id=' + el('hdnCurrentEntryID').value)" />
<asp:Button ID="btnCopy" runat="server" Text="Save &amp; Copy" CssClass="inputstyle" CommandName="SaveCopy" OnCommand="Page_Command" />
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" CausesValidation="false" CommandName="Clear" OnCommand="Page_Command" />
</td></tr>
</table>
<table id="VisitorSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0" class="body">
<tr><td id="tdRegListCaption" runat="server" class="welcome"></td></tr>
<tr><td>
<asp:GridView ID="gvVisitorPass" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvVisitorPass_PageIndexChanging" OnRowDataBound="gvVisitorPass_RowDataBound" OnSorting="gvVisitorPass_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="CardNo" HeaderText="Pass No" SortExpression="CardNo" />
<asp:BoundField DataField="VisitorName" HeaderText="Visitor" SortExpression="VisitorName" />
<asp:BoundField DataField="CompanyName" HeaderText="Company" SortExpression="CompanyName" />
<asp:BoundField DataField="ToMeetPerson" HeaderText="To Meet" SortExpression="ToMeetPerson" />
<asp:BoundField DataField="DateTime InDate" HeaderText="Time In" SortExpression="DateTimeIn" />
<asp:BoundField DataField="ExpOut DateTimeDate" HeaderText="Exp. Time Out" SortExpression="DateTimeOutExpected" />
<asp:TemplateField HeaderText="Time Out">
<ItemTemplate><FOAS:DatePicker ID="dpkDateTimeOut" runat="server" DisplayTime="true" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Edit">
<ItemTemplate><asp:Button ID="btnOut" runat="server" Text="Out" CssClass="inputstyle" CommandName="UpdateOutDateTime" CommandArgument='<%# Container.DisplayIndex + 1 %>' OnCommand="Page_Command" /> <a href='Visitors.aspx?id=<%# Eval("ID") %>'>Edit</a></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Pass">
<ItemTemplate><a href="#" onclick="return printPass('<%# Eval("ID") %>')">Print</a></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField>
<ItemTemplate><asp:TextBox ID="Highlight" runat="server" Text='<%# Eval("HighLight") %>'></asp:TextBox></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Delete">
<ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CssClass="inputstyle" CommandName="DeleteEntry" CommandArgument='<%# Container.DisplayIndex + 1 %>' OnCommand="Page_Command" OnClientClick="return confirm('Delete this entry?');" /></ItemTemplate>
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
<input type="hidden" id="hdnCompanyID" runat="server" />
<input type="hidden" id="hdnContactID" runat="server" />
<input type="hidden" id="hdnVisitorItems" runat="server" />
<input type="hidden" id="hdnToMeetPersonID" runat="server" />
<input type="hidden" id="hdnCurrentEntryID" runat="server" />
<input type="hidden" id="hdnPrintPassID" runat="server" />
<input type="hidden" id="hdnAutoPrintAfterSave" runat="server" />
<input type="hidden" id="hdnWebSite" runat="server" />
<input type="hidden" id="hdnSignImagePostUrl" runat="server" />
<input type="hidden" id="hdnSignImageTempFileName" runat="server" />
<input type="hidden" id="hdnSignImageGetUrl" runat="server" />
<input type="hidden" id="hdnSignImageExistingFileName" runat="server" />
<input type="hidden" id="hdnSignLastClick" runat="server" />
</form>
</body>
</html>
