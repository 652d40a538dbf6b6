<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.Login" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Login</title>
</head>
<body>
<form id="form1" runat="server">
<input type="hidden" id="hdnAppVersion" runat="server" />
<FOAS:Header ID="FOASHeader" runat="server" bShowNavigationBar="false" />
<table align="center" cellspacing="4" cellpadding="0" border="0" class="body" style="margin-top:40px;margin-bottom:40px;">
<tr><td colspan="2" class="heading">Login</td></tr>
<tr><td colspan="2"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td></tr>
<tr>
<td>Login ID</td>
<td><asp:TextBox ID="txtLoginID" runat="server" CssClass="inputstyle" MaxLength="50" Width="160px"></asp:TextBox></td>
</tr>
<tr>
<td>Password</td>
<td><asp:TextBox ID="txtPwd" runat="server" TextMode="Password" CssClass="inputstyle" MaxLength="50" Width="160px"></asp:TextBox></td>
</tr>
<tr>
<td></td>
<td>
<asp:Button ID="btnLogin" runat="server" Text="Login" CssClass="inputstyle" OnClick="btnLogin_Click" />
<asp:Button ID="btnReset" runat="server" Text="Reset" CssClass="inputstyle" CausesValidation="false" OnClick="btnReset_Click" />
</td>
</tr>
<tr>
<td></td>
<td><asp:LinkButton ID="lnkRegister" runat="server" CssClass="body" CausesValidation="false" OnClick="lnkRegister_Click">Register the licence</asp:LinkButton></td>
</tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
