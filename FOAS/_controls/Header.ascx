<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.Header" %>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<tr>
<td id="tdFOABannerImage" runat="server" align="left" valign="top"></td>
<td id="tdCompanyLogo" runat="server" align="right" valign="middle"></td>
</tr>
<tr>
<td colspan="2" align="right" class="body" id="tdHomeLinks" runat="server"></td>
</tr>
<tr>
<td colspan="2"><table cellspacing="0" cellpadding="0" border="0"><tr><%= MenuStrip %></tr></table></td>
</tr>
<tr>
<td id="tdWelcomeStrip" runat="server" height="22" align="left" valign="middle"></td>
<td id="tdDateTime" runat="server" height="22" align="right" valign="middle"></td>
</tr>
</table>
<input type="hidden" id="UserDTFormat" runat="server" />
<input type="hidden" id="hdnEnableCheckin" runat="server" />
