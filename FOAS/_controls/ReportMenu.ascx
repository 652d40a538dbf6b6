<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.ReportMenu" %>
<table id="tblReport" runat="server" width="158" cellspacing="0" cellpadding="0" border="0">
<tr><td height="22" class="welcome">&nbsp;Reports</td></tr>
<tr><td><table width="100%" cellspacing="0" cellpadding="0" border="0"><%= adMenuStrip %></table></td></tr>
</table>
