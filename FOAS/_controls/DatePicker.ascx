<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.DatePicker" %>
<input type="text" id="txtDate" runat="server" class="inputstyle" size="20" maxlength="20" /><input type="button" id="btnShowCal" runat="server" class="inputstyle" />
<script type="text/javascript">
if (window.Calendar) Calendar.setup({ inputField: "<%= txtDate.ClientID %>", ifFormat: "<%= IFormat %>", showsTime: <%= ShowTime %>, timeFormat: "<%= TFormat %>", button: "<%= btnShowCal.ClientID %>" });
</script>
