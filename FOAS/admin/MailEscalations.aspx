<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.MailEscalations" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Mail Escalation Status</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Mail Escalation Status" /></td>
<td><div id="divMain" runat="server">
<table cellspacing="0" cellpadding="4" border="1" class="body">
<tr><td colspan="3" class="heading">Mail Escalation Status</td></tr>
<tr><td>Material mail escalations enabled</td><td id="tdMEStatus" runat="server" colspan="2"></td></tr>
<tr><td>Call escalations enabled</td><td id="tdCEStatus" runat="server" colspan="2"></td></tr>
<tr class="welcome"><td>Material escalation</td><td>Enabled</td><td>Last sent</td></tr>
<tr><td>Daily, materials out</td><td id="tdDEOutStatus" runat="server"></td><td id="tdDEOutLS" runat="server"></td></tr>
<tr><td>Weekly, materials out</td><td id="tdWEOutStatus" runat="server"></td><td id="tdWEOutLS" runat="server"></td></tr>
<tr><td>Monthly, materials out</td><td id="tdMEOutStatus" runat="server"></td><td id="tdMEOutLS" runat="server"></td></tr>
<tr><td>Daily, materials in</td><td id="tdDEInStatus" runat="server"></td><td id="tdDEInLS" runat="server"></td></tr>
<tr><td>Weekly, materials in</td><td id="tdWEInStatus" runat="server"></td><td id="tdWEInLS" runat="server"></td></tr>
<tr><td>Monthly, materials in</td><td id="tdMEInStatus" runat="server"></td><td id="tdMEInLS" runat="server"></td></tr>
</table>
<asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
<asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" />
</div></td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
