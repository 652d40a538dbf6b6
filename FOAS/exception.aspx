<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.exception" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Error</title>
</head>
<body>
<form id="frmError" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" bShowNavigationBar="false" />
<table width="90%" align="center" cellspacing="4" cellpadding="0" border="0" style="margin-top:20px;margin-bottom:20px;">
<tr><td id="tdErrorTitle" runat="server" class="heading">An error occurred.</td></tr>
<tr><td id="tdErrorDetail" runat="server" class="body"></td></tr>
<tr><td class="body"><br /><a href="default.aspx">Home</a> | <a href="Login.aspx">Login</a></td></tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
