<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Appointments" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Appointment</title>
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
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Visitor" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="Shortcut_Menu" runat="server" ModuleName="Appointment" /></td>
<td>
<table id="tblMain" runat="server" cellspacing="2" cellpadding="0" border="0" class="body">
<tr><td colspan="4" class="heading">Appointment</td></tr>
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboSubRegister" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Purpose</td>
<td><asp:DropDownList ID="cboPOV" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>First Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Visitor Type</td>
<td><asp:DropDownList ID="cboVisitorType" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>Last Name</td>
<td><asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox><input type="button" id="Button3" runat="server" value="..." class="inputstyle" title="Pick a contact" onclick="return openPopup('../PopupContacts.aspx?callfrom=Appointments')" /></td>
<td>To Meet</td>
<td><asp:TextBox ID="txtPerToMet" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox><input type="button" value="..." class="inputstyle" title="Pick an employee" onclick="return openPopup('../PopupEmployees.aspx')" /></td>
</tr>
<tr>
<td>Phone</td>
<td><asp:TextBox ID="txtPhone" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDepartment" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboDepartment_SelectedIndexChanged"></asp:DropDownList></td>
</tr>
<tr>
<td>E-mail</td>
<td><asp:TextBox ID="txtEmailID" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
<td>No. of Visitors</td>
<td><asp:TextBox ID="txtVisitorCount" runat="server" CssClass="inputstyle" MaxLength="5" Width="40px"></asp:TextBox></td>
</tr>
<tr>
<td>Vehicle No</td>
<td><asp:TextBox ID="txtVehicle" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Expected Time In</td>
<td><FOAS:DatePicker ID="dpkDateTimeIn" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>Company</td>
<td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox><input type="button" id="Button2" runat="server" value="..." class="inputstyle" title="Pick a company" onclick="return openPopup('../PopupCompany.aspx')" /></td>
<td>Remarks</td>
<td><asp:TextBox ID="txtRemarks" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
</tr>
<tr>
<td>Address</td>
<td><asp:TextBox ID="txtAddress" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
<td>Section</td>
<td><asp:DropDownList ID="cboSection" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td></td>
<td><asp:TextBox ID="txtAddress2" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
<td>Building</td>
<td><asp:DropDownList ID="cboBuilding" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>City</td>
<td><asp:TextBox ID="txtCity" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Floor</td>
<td><asp:DropDownList ID="cboFloor" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>PIN</td>
<td><asp:TextBox ID="txtPinCode" runat="server" CssClass="inputstyle" MaxLength="20"></asp:TextBox></td>
<td></td><td></td>
</tr>
<tr>
<td id="TDCaption1" runat="server" visible="false"></td><td id="TDUDF1" runat="server" visible="false"></td>
<td id="TDCaption4" runat="server" visible="false"></td><td id="TDUDF4" runat="server" visible="false"></td>
</tr>
<tr>
<td id="TDCaption2" runat="server" visible="false"></td><td id="TDUDF2" runat="server" visible="false"></td>
<td id="TDCaption5" runat="server" visible="false"></td><td id="TDUDF5" runat="server" visible="false"></td>
</tr>
<tr>
<td id="TDCaption3" runat="server" visible="false"></td><td id="TDUDF3" runat="server" visible="false"></td>
<td id="TDCaption6" runat="server" visible="false"></td><td id="TDUDF6" runat="server" visible="false"></td>
</tr>
</table>
<asp:Label ID="lblErrMsg" runat="server" CssClass="error"></asp:Label>
<table id="Table1" runat="server" cellspacing="2" cellpadding="0" border="0">
<tr>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td>
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" CausesValidation="false" CommandName="Cancel" OnCommand="Page_Command" />
</td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
</td>
</tr>
</table>
</div>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
<input type="hidden" id="txtID" runat="server" />
<input type="hidden" id="hdnCompanyID" runat="server" />
<input type="hidden" id="hdnContactID" runat="server" />
<input type="hidden" id="hdnToMeetPersonID" runat="server" />
<input type="hidden" id="hdnToMeetPersonID_BeforeUpdate" runat="server" />
</form>
</body>
</html>
