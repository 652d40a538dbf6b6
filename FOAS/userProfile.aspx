<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.userProfile" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - User Profile</title>
</head>
<body>
<form id="frmUserProfile" runat="server">
<table align="center" cellspacing="4" cellpadding="0" border="0" class="body" style="margin-top:10px;">
<tr><td colspan="2" class="heading">User Profile</td></tr>
<tr><td colspan="2"><asp:Label ID="lblMessage" runat="server" CssClass="error"></asp:Label></td></tr>
<tr>
<td>Login ID</td>
<td><asp:TextBox ID="txtLoginID" runat="server" CssClass="inputstyle_readonly" ReadOnly="true" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>First Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Last Name *</td>
<td><asp:TextBox ID="txtLName" runat="server" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Role</td>
<td><asp:TextBox ID="txtRole" runat="server" CssClass="inputstyle_readonly" ReadOnly="true" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Default Module</td>
<td><asp:TextBox ID="txtDefaultModule" runat="server" CssClass="inputstyle_readonly" ReadOnly="true" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Date Format</td>
<td><asp:DropDownList ID="cboDateFormat" runat="server" CssClass="inputstyle" Width="204px"></asp:DropDownList></td>
</tr>
<tr><td colspan="2" class="welcome"><br />Change Password</td></tr>
<tr>
<td>Current Password</td>
<td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>New Password</td>
<td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td>Retype New Password</td>
<td><asp:TextBox ID="txtNewPassword2" runat="server" TextMode="Password" CssClass="inputstyle" MaxLength="50" Width="200px"></asp:TextBox></td>
</tr>
<tr>
<td></td>
<td>
<asp:Button ID="btnOK" runat="server" Text="OK" CssClass="inputstyle" OnClick="btnOK_Click" />
<input type="button" value="Cancel" class="inputstyle" onclick="window.close();" />
</td>
</tr>
</table>
</form>
</body>
</html>
