<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.AccessError" %>
<table id="tblError" runat="server" width="100%" cellspacing="0" cellpadding="0" border="0">
<tr><td>
<table id="tblErrorFiller" runat="server" width="100%" cellspacing="0" cellpadding="0" border="0">
<tr><td align="center" valign="middle">
<table id="tblErrorMsg" runat="server" cellspacing="4" cellpadding="0" border="0">
<tr>
<td><asp:Image ID="imgStop" runat="server" ImageUrl="~/themes/foas.new/images/stop.gif" AlternateText="Error" /></td>
<td id="td1" runat="server" class="body"><asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label></td>
</tr>
</table>
</td></tr>
</table>
</td></tr>
</table>
