<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.CallsSearch" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Call Register Search</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Call" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Call Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Call Register Search</td></tr>
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Call For</td>
<td><asp:TextBox ID="txtCallforName" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td>Call From</td>
<td><asp:TextBox ID="txtCallFrom" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
<td>Subject</td>
<td><asp:TextBox ID="txtSubject" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
</tr>
<tr>
<td>Attended By</td>
<td><asp:TextBox ID="txtAttendBy" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
<td></td><td></td>
</tr>
<tr>
<td>DateTime From</td>
<td><FOAS:DatePicker ID="DPDateTimeFrom" runat="server" DisplayTime="true" /></td>
<td>DateTime To</td>
<td><FOAS:DatePicker ID="DPDateTimeTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<table id="Table3" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr>
<td><asp:Button ID="btnSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" /></td>
<td><asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="inputstyle" OnClientClick="location.href = 'CallsSearch.aspx'; return false;" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Label ID="lblMesg" runat="server" CssClass="error"></asp:Label></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="CallsSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="3" border="0">
<tr><td>
<asp:GridView ID="gvCalls" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvCalls_PageIndexChanging" OnRowDataBound="gvCalls_RowDataBound" OnSorting="gvCalls_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="SubRegName" HeaderText="Register" />
<asp:BoundField DataField="CallDateTime" HeaderText="DateTime" SortExpression="DateTime" />
<asp:BoundField DataField="CallFor" HeaderText="Call For" SortExpression="CallFor" />
<asp:BoundField DataField="CallFrom" HeaderText="Call From" SortExpression="CallFrom" />
<asp:BoundField DataField="CallSubject" HeaderText="Subject" SortExpression="CallSubject" />
<asp:BoundField DataField="AttendedBy" HeaderText="Attended By" SortExpression="AttendedBy" />
<asp:BoundField DataField="ItemMailed" HeaderText="Mailed" SortExpression="ItemMailed" />
<asp:TemplateField HeaderText="Delete">
<ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CssClass="inputstyle" CommandName="Delete" CommandArgument='<%# ((GridViewRow)Container).RowIndex + 1 %>' OnCommand="Page_Command" OnClientClick="return confirm('Delete this entry?');" /></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
</td></tr>
</table>
</td>
</tr>
</table>
</div>
<table width="100%" cellspacing="0" cellpadding="0" border="0">
<FOAS:Footer ID="FOASFooter" runat="server" />
</table>
</form>
</body>
</html>
