<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.AdminMenu" %>
<table id="tblAdmin" runat="server" width="158" cellspacing="0" cellpadding="0" border="0">
<tr><td height="22" class="welcome">&nbsp;Administration</td></tr>
<tr><td><table width="100%" cellspacing="0" cellpadding="0" border="0"><%= adMenuStrip %></table></td></tr>
</table>
