<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.Calls" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Call Register</title>
<script type="text/javascript">
/* a name typed over a picked employee no longer names that employee */
function clearCallFor() {
    var name = document.getElementById('txtCallForId');
    if (name.foasOld !== undefined && name.value != name.foasOld) document.getElementById('hdntxtEmpID').value = '';
    return true;
}
</script>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Call" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<input type="hidden" id="hdntxtEmpID" runat="server" />
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Call Register" /></td>
<td>
<table id="Table1" runat="server" cellspacing="0" cellpadding="3" border="0" class="body">
<tr><td colspan="4" class="heading">Call Register</td></tr>
<tr>
<td><%= DEFAULT_REG %> <span id="SubRegSM" runat="server" class="error">*</span></td>
<td><asp:DropDownList ID="cboSubReg" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboSubReg_SelectedIndexChanged"></asp:DropDownList></td>
<td><span id="SpanDT" runat="server">DateTime</span> <span id="Span2" runat="server" class="error">*</span></td>
<td><FOAS:DatePicker ID="DPDateTime" runat="server" DisplayTime="true" /></td>
</tr>
<tr>
<td>Call For <span id="Span3" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtCallForId" runat="server" CssClass="inputstyle" MaxLength="100" onfocus="this.foasOld = this.value;"></asp:TextBox><input type="button" id="btnPopup" runat="server" class="inputstyle" value="..." onclick="window.open('../PopupEmpCw.aspx?Value=calls', 'foasPopup', 'width=640,height=520,resizable=yes,scrollbars=yes'); return false;" /></td>
<td>Call From <span id="CallFromSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtCallFrom" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td>Subject <span id="SMSub" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtSubject" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
<td>Attended By <span id="AttendBYSM" runat="server" class="error">*</span></td>
<td><asp:TextBox ID="txtAttendBy" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr><td id="TDCaption1" runat="server"></td><td id="TDUDF1" runat="server"></td><td id="TDCaption4" runat="server"></td><td id="TDUDF4" runat="server"></td></tr>
<tr><td id="TDCaption2" runat="server"></td><td id="TDUDF2" runat="server"></td><td id="TDCaption5" runat="server"></td><td id="TDUDF5" runat="server"></td></tr>
<tr><td id="TDCaption3" runat="server"></td><td id="TDUDF3" runat="server"></td><td id="TDCaption6" runat="server"></td><td id="TDUDF6" runat="server"></td></tr>
</table>
<%-- Not in Table1: Mono indents a text area's content inside a server table. --%>
<table cellspacing="0" cellpadding="3" border="0" class="body">
<tr>
<td>Call Info <span id="CallInFoSM" runat="server" class="error"></span></td>
<td colspan="3"><asp:TextBox ID="txtCallInfo" runat="server" CssClass="inputstyle" TextMode="MultiLine" Rows="3" Columns="60"></asp:TextBox><span id="DateTimeSM" runat="server"></span></td>
</tr>
</table>
<table id="Table2" runat="server" cellspacing="0" cellpadding="3" border="0">
<tr>
<td><asp:Button ID="ImgSave" runat="server" Text="Save" CssClass="inputstyle" CommandName="Save" OnCommand="Page_Command" /></td>
<td><asp:Button ID="ImgClear" runat="server" Text="Cancel" CssClass="inputstyle" CommandName="Cancel" OnCommand="Page_Command" CausesValidation="false" /></td>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td><asp:Label ID="lblMesg" runat="server" CssClass="error"></asp:Label></td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="CallsSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="3" border="0">
<tr><td id="tdRegListCaption" runat="server" class="welcome"></td></tr>
<tr><td>
<asp:GridView ID="gvCalls" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnPageIndexChanging="gvCalls_PageIndexChanging" OnRowDataBound="gvCalls_RowDataBound" OnSorting="gvCalls_Sorting">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:BoundField DataField="CallDateTime" HeaderText="DateTime" SortExpression="DateTime" />
<asp:BoundField DataField="CallFor" HeaderText="Call For" SortExpression="CallFor" />
<asp:BoundField DataField="CallFrom" HeaderText="Call From" SortExpression="CallFrom" />
<asp:BoundField DataField="CallSubject" HeaderText="Subject" SortExpression="CallSubject" />
<asp:BoundField DataField="AttendedBy" HeaderText="Attended By" SortExpression="AttendedBy" />
<asp:TemplateField HeaderText="Edit">
<ItemTemplate><a href='Calls.aspx?id=<%# Eval("ID") %>'>Edit</a></ItemTemplate>
</asp:TemplateField>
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
