<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.PopupPrint" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Visitor Pass</title>
<script type="text/javascript">
// Fits the popup to the pass (height|width from the template, margins included), then prints
// when the opener asked for it (PopupPrint.aspx?PassNo=..&Print=True).
window.onload = function () {
    var h = parseInt(document.getElementById('hdnWindowHeight').value, 10);
    var w = parseInt(document.getElementById('hdnWindowWidth').value, 10);
    if (h > 0 && w > 0) window.resizeTo(w + 40, h + 120);
    var p = document.getElementById('hdnPrint').value.toLowerCase();
    if (p == 'true' || p == '1') window.print();
};
</script>
</head>
<body style="margin:0">
<form id="frmPrint" runat="server">
<input type="hidden" id="hdnWindowHeight" runat="server" />
<input type="hidden" id="hdnWindowWidth" runat="server" />
<input type="hidden" id="hdnPrint" runat="server" />
<asp:Label ID="lblError" runat="server" CssClass="error"></asp:Label>
<div id="divContent" runat="server"></div>
</form>
</body>
</html>
