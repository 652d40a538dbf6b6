<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.reports.Visitors" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Visitor Report</title>
<script type="text/javascript" src="../include/scripts/reports.js"></script>
<script type="text/javascript">
function reportParams() {
    return { CardNo: rptVal('txtCardNo'), Name: rptVal('txtName'), Company: rptVal('txtCompany'), Vehicle: rptVal('txtVehicle'),
        ToMeet: rptVal('txtToMeet'), VisitorCnt: rptVal('txtVisitorCnt'), Purpose: rptVal('cboPurpose'), VType: rptVal('cboVType'),
        Dept: rptVal('cboDept'), InDateFrom: rptDate('DPFromDateIn'), InDateTo: rptDate('DPToDateIn'),
        OutDateFrom: rptDate('DPFromDateOut'), OutDateTo: rptDate('DPToDateOut') };
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Report" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:ReportMenu ID="FOASReportMenu" runat="server" ActiveTab="Visitor" /></td>
<td>
<table id="tblMain" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Visitor Report</td></tr>
<tr>
<td>Report Type</td><td><asp:DropDownList ID="cboReportType" runat="server" CssClass="inputstyle" Width="204px" /></td>
<td><%= DEFAULT_REG %></td><td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle" Width="204px" /></td>
</tr>
<tr>
<td>Pass No</td><td><asp:TextBox ID="txtCardNo" runat="server" CssClass="inputstyle" MaxLength="20" Width="200px" /></td>
<td>Purpose</td><td><asp:DropDownList ID="cboPurpose" runat="server" CssClass="inputstyle" Width="204px" /></td>
</tr>
<tr>
<td>Visitor Name</td><td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px" /></td>
<td>Visitor Type</td><td><asp:DropDownList ID="cboVType" runat="server" CssClass="inputstyle" Width="204px" /></td>
</tr>
<tr>
<td>Company</td><td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="100" Width="200px" /></td>
<td>Person To Meet</td><td><asp:TextBox ID="txtToMeet" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px" /></td>
</tr>
<tr>
<td>Vehicle No</td><td><asp:TextBox ID="txtVehicle" runat="server" CssClass="inputstyle" MaxLength="20" Width="200px" /></td>
<td>Visitor Count</td><td><asp:TextBox ID="txtVisitorCnt" runat="server" CssClass="inputstyle" MaxLength="5" Width="200px" /></td>
</tr>
<tr id="Tr1" runat="server">
<td>Department</td><td><asp:DropDownList ID="cboDept" runat="server" CssClass="inputstyle" Width="204px" AutoPostBack="true" OnSelectedIndexChanged="cboDept_SelectedIndexChanged" /></td>
<td>Section</td><td><asp:DropDownList ID="cboSect" runat="server" CssClass="inputstyle" Width="204px" /></td>
</tr>
<tr id="Tr2" runat="server">
<td>Building</td><td><asp:DropDownList ID="cboBuilding" runat="server" CssClass="inputstyle" Width="204px" /></td>
<td>Floor</td><td><asp:DropDownList ID="cboFloor" runat="server" CssClass="inputstyle" Width="204px" /></td>
</tr>
<tr>
<td>DateTime In From</td><td><FOAS:DatePicker ID="DPFromDateIn" runat="server" DisplayTime="true" /></td>
<td>To</td><td><FOAS:DatePicker ID="DPToDateIn" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>DateTime Out From</td><td><FOAS:DatePicker ID="DPFromDateOut" runat="server" DisplayTime="true" /></td>
<td>To</td><td><FOAS:DatePicker ID="DPToDateOut" runat="server" DisplayTime="true" /></td>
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
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:Button ID="btnView" runat="server" Text="Preview" CssClass="inputstyle" OnClientClick="return showReport('Visitor', false);" />
<asp:Button ID="btnExpotoXL" runat="server" Text="Export to Excel" CssClass="inputstyle" OnClientClick="return showReport('Visitor', true);" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="return clearReport();" />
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
