<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.about" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - About</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<table align="center" cellspacing="4" cellpadding="0" border="0" class="body" style="margin-top:40px;margin-bottom:40px;">
<tr><td class="heading">Front Office Automation System</td></tr>
<tr><td><span id="spanVersionNumber" runat="server"></span></td></tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
