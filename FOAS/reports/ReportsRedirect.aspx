<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.reports.ReportsRedirect" %>
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title>FOAS - Reports</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
