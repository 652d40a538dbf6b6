<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.reports.Materials" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Material Report</title>
<script type="text/javascript" src="../include/scripts/reports.js"></script>
<script type="text/javascript">
function reportParams() {
    return { ReturnType: document.getElementById('cboReturnType').value, RtnDetails: document.getElementById('chkRtnDetails').checked ? 'true' : 'false',
        GpNo: rptVal('txtGpNo'), DcNo: rptVal('txtDcNo'), Dept: rptVal('cboDept'), TakenBy: rptVal('txtTakenBy'), AuthorizedBy: rptVal('txtAuthorizedBy'),
        DCDateFrom: rptDate('DCFromDate'), DCDateTo: rptDate('DCToDate'), InDateFrom: rptDate('DPFromDateIn'), InDateTo: rptDate('DPToDateIn'), OutDateFrom: rptDate('DPFromDateOut'), OutDateTo: rptDate('DPToDateOut') };
}
/* Inward passes carry a GRN (goods received note), outward ones a GSN (goods sent note). */
function noteVal() {
    var gsn = rptVal('cboSubReg').toLowerCase() == 'outward';
    document.getElementById('note').innerHTML = gsn ? 'GSN No' : 'GRN No';
    document.getElementById('dateFrom').innerHTML = gsn ? 'GSN Date From' : 'GRN Date From';
    return true;
}
/* Materials Not Returned lists returnable passes only, without return details. */
function toggle() {
    var show = rptVal('cboReportType') == 'General' ? '' : 'none';
    document.getElementById('tdType').style.display = show;
    document.getElementById('tdRetDet').style.display = show;
    return true;
}
if (window.addEventListener) window.addEventListener('load', noteVal, false);
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Report" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:ReportMenu ID="FOASReportMenu" runat="server" ActiveTab="Material" /></td>
<td>
<table id="tblMain" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Material Report</td></tr>
<tr>
<td>Report Type</td><td><asp:DropDownList ID="cboReportType" runat="server" CssClass="inputstyle" Width="204px" /></td>
<td><%= DEFAULT_REG %></td><td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle" Width="204px" /></td>
</tr>
<tr><td colspan="2" id="tdType" runat="server">Return Type&nbsp;<asp:DropDownList ID="cboReturnType" runat="server" CssClass="inputstyle" Width="204px" /></td>
<td colspan="2" id="tdRetDet" runat="server"><asp:CheckBox ID="chkRtnDetails" runat="server" Text="With Return Details" /></td></tr>
<tr><td>GP No</td><td><asp:TextBox ID="txtGpNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px" /></td><td id="note" runat="server">GRN No</td><td><asp:TextBox ID="txtDcNo" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px" /></td></tr>
<tr><td>Taken By</td><td><asp:TextBox ID="txtTakenBy" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px" /></td><td>Authorized By</td><td><asp:TextBox ID="txtAuthorizedBy" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px" /></td></tr>
<tr><td>Department</td><td><asp:DropDownList ID="cboDept" runat="server" CssClass="inputstyle" Width="204px" /></td><td></td><td></td></tr>
<tr><td>GP Date From</td><td><FOAS:DatePicker ID="DPFromDateIn" runat="server" DisplayTime="false" /></td><td>To</td><td><FOAS:DatePicker ID="DPToDateIn" runat="server" DisplayTime="false" /></td></tr>
<tr><td>Due Date From</td><td><FOAS:DatePicker ID="DPFromDateOut" runat="server" DisplayTime="false" /></td><td>To</td><td><FOAS:DatePicker ID="DPToDateOut" runat="server" DisplayTime="false" /></td></tr>
<tr><td id="dateFrom" runat="server">GRN Date From</td><td><FOAS:DatePicker ID="DCFromDate" runat="server" DisplayTime="false" /></td><td>To</td><td><FOAS:DatePicker ID="DCToDate" runat="server" DisplayTime="false" /></td></tr>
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
<asp:Button ID="btnView" runat="server" Text="Preview" CssClass="inputstyle" OnClientClick="return showReport('Material', false);" />
<asp:Button ID="btnExpotoXL" runat="server" Text="Export to Excel" CssClass="inputstyle" OnClientClick="return showReport('Material', true);" />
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
