<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.VisitorQuickAdd" %>
<table cellspacing="2" cellpadding="0" border="0" class="body">
<tr><td colspan="3" class="welcome">Quick Add Visitor</td></tr>
<tr>
<td>Card No</td>
<td><asp:TextBox ID="txtCardNo" runat="server" CssClass="inputstyle" MaxLength="20"></asp:TextBox></td>
<td id="tdImageCaption" runat="server">Photo</td>
</tr>
<tr>
<td>Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td id="tdImageHolder" runat="server" rowspan="3" valign="top">
<asp:Image ID="imgVisitor" runat="server" Width="80" Height="90" AlternateText="Visitor" /><br />
<asp:Button ID="btnGetImage" runat="server" Text="Get Image" CssClass="inputstyle" CausesValidation="false" OnClick="btnGetImage_Click" />
<asp:Button ID="btnClearImage" runat="server" Text="Clear Image" CssClass="inputstyle" CausesValidation="false" OnClick="btnClearImage_Click" />
</td>
</tr>
<tr>
<td>Company</td>
<td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
</tr>
<tr>
<td>To Meet</td>
<td><asp:TextBox ID="txtToMeet" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
</tr>
<tr>
<td colspan="3">
<asp:Button ID="btnSave" runat="server" Text="Save" CssClass="inputstyle" OnClick="btnSave_Click" OnCommand="Page_Command" CommandName="QuickAddSave" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="inputstyle" CausesValidation="false" OnClick="btnCancel_Click" OnCommand="Page_Command" CommandName="QuickAddCancel" />
<asp:Label ID="lblMsg" runat="server" CssClass="error"></asp:Label>
</td>
</tr>
</table>
