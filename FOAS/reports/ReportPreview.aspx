<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.reports.ReportPreview" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<link rel="stylesheet" type="text/css" href="../themes/foas.new/foas.css" />
<title>FOAS - Report Preview</title>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdnPrint" runat="server" />
<table width="<%= sReportTableWidth %>" cellspacing="0" cellpadding="2" border="0">
<tr><td colspan="2" class="report_top_heading"><%= HttpUtility.HtmlEncode(sSubRegisterSelected) %></td></tr>
<tr><td colspan="2"><asp:Label ID="lblError" runat="server" CssClass="error"></asp:Label></td></tr>
<%= sReportHTMLContent %>
</table>
</form>
<script type="text/javascript">
if (document.getElementById('hdnPrint').value == 'True') window.print();
</script>
</body>
</html>
