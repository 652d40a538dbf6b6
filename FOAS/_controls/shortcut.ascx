<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.Shortcut" %>
<table width="158" cellspacing="0" cellpadding="0" border="0">
<tr><td colspan="2" height="22" class="welcome">&nbsp;Shortcuts</td></tr>
<%= shtMenuStrip %>
</table>
