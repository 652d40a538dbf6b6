<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Logos" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Logos</title>
</head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<FOAS:Header ID="FOASHeader" runat="server" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:AdminMenu ID="FOASAdminMenu" runat="server" ActiveTab="Logo" /></td>
<td><div id="divMain" runat="server">
<table id="Table1" runat="server" cellspacing="0" cellpadding="4" border="0" class="body">
<tr><td colspan="2" class="heading">Logos</td></tr>
<tr><td colspan="2" class="welcome">Company Logo (shown in the header)</td></tr>
<tr>
<td><asp:Image ID="imgCompanyLogo" runat="server" AlternateText="Company Logo" /></td>
<td><asp:Button ID="btnClearCompLogo" runat="server" Text="Clear" CssClass="inputstyle" OnClick="btnClearCompLogo_Click" /></td>
</tr>
<tr><td colspan="2"><asp:FileUpload ID="fluCompanyLogo" runat="server" CssClass="inputstyle" /></td></tr>
<tr id="trVBLogo1" runat="server"><td colspan="2" class="welcome">Badge Logo (printed on the visitor pass)</td></tr>
<tr id="trVBLogo2" runat="server">
<td><asp:Image ID="imgBadgeLogo" runat="server" AlternateText="Badge Logo" /></td>
<td><asp:Button ID="btnClearBadgeLogo" runat="server" Text="Clear" CssClass="inputstyle" OnClick="btnClearBadgeLogo_Click" /></td>
</tr>
<tr id="trVBLogo3" runat="server"><td colspan="2"><asp:FileUpload ID="fluBadgeLogo" runat="server" CssClass="inputstyle" /></td></tr>
<tr id="trVBLogo4" runat="server"><td colspan="2"></td></tr>
<tr><td colspan="2"><asp:Label ID="lblError" runat="server" CssClass="error"></asp:Label></td></tr>
<tr>
<td colspan="2">
<asp:Button ID="btnUpload" runat="server" Text="Upload" CssClass="inputstyle" OnClick="btnUpload_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" OnClientClick="document.forms[0].reset(); return false;" />
</td>
</tr>
</table>
</div></td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
