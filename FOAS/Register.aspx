<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.admin.Register" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - License Registration</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" bShowNavigationBar="false" />
<input type="hidden" id="hdnSave" runat="server" />
<input type="hidden" id="hdnReferredUrl" runat="server" />
<input type="hidden" id="hdnExistingKey_Demo" runat="server" />
<input type="hidden" id="hdnExistingKey" runat="server" />
<table align="center" cellspacing="4" cellpadding="0" border="0" class="body" style="margin-top:20px;">
<tr><td colspan="2" class="heading">Request a License Key</td></tr>
<tr><td colspan="2"><asp:Label ID="lblMsg" runat="server" CssClass="error" /></td></tr>
<tr><td>Contact Person</td><td><input type="text" id="txtName" runat="server" class="inputstyle" maxlength="50" /></td></tr>
<tr><td>Email ID</td><td><input type="text" id="txtEMailID" runat="server" class="inputstyle" maxlength="100" /></td></tr>
<tr><td>Phone</td><td><input type="text" id="txtPhone" runat="server" class="inputstyle" maxlength="30" /></td></tr>
<tr><td>Company</td><td><input type="text" id="txtCompany" runat="server" class="inputstyle" maxlength="100" /></td></tr>
<tr><td></td><td>
<asp:Button ID="btnSubmit" runat="server" Text="Send Request" CssClass="inputstyle" OnClick="btnSubmit_Click" />
<input type="reset" id="btnReset1" runat="server" value="Reset" class="inputstyle" />
<asp:Button ID="btnBack1" runat="server" Text="Back" CssClass="inputstyle" OnClick="btnBack1_Click" />
</td></tr>
<tr><td colspan="2" class="heading" style="padding-top:20px;">Register the License Key</td></tr>
<tr><td colspan="2"><asp:Label ID="lblMsg1" runat="server" CssClass="error" /></td></tr>
<tr><td>License Key</td><td><input type="text" id="txtRegisterKey" runat="server" class="inputstyle" style="width:300px;" /></td></tr>
<tr><td></td><td>
<asp:Button ID="btnRegister" runat="server" Text="Register" CssClass="inputstyle" OnClick="btnReg_Click" />
<input type="reset" id="btnReset2" runat="server" value="Reset" class="inputstyle" />
<asp:Button ID="btnBack2" runat="server" Text="Back" CssClass="inputstyle" OnClick="btnBack2_Click" />
</td></tr>
</table>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
