<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.AppointmentsSearch" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<FOAS:MetaHeader ID="FOASMetaHeader" runat="server" />
<title>FOAS - Search Appointments</title>
</head>
<body>
<form id="form1" runat="server">
<FOAS:Header ID="FOASHeader" runat="server" ActiveTab="Visitor" />
<FOAS:AccessError ID="FOASAccessError" runat="server" />
<div id="divMain" runat="server">
<table width="100%" cellspacing="0" cellpadding="4" border="0">
<tr valign="top">
<td width="160"><FOAS:Shortcut ID="FOASShortcut" runat="server" ModuleName="Appointment" /><br />
<asp:Calendar ID="calAppDate" runat="server" CssClass="body" Width="158px" OnSelectionChanged="calAppDate_SelectionChanged">
<SelectedDayStyle BackColor="#D0DCE8" ForeColor="#000000" />
</asp:Calendar>
</td>
<td>
<table id="Table1" runat="server" cellspacing="2" cellpadding="0" border="0" class="body">
<tr><td colspan="4" class="heading">Search Appointments</td></tr>
<tr>
<td><%= DEFAULT_REG %></td>
<td><asp:DropDownList ID="cboRegister" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Purpose</td>
<td><asp:DropDownList ID="cboPOV" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>Name</td>
<td><asp:TextBox ID="txtName" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Visitor Type</td>
<td><asp:DropDownList ID="cboVisitorType" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td>Company</td>
<td><asp:TextBox ID="txtCompany" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
<td>To Meet</td>
<td><asp:TextBox ID="txtPerToMet" runat="server" CssClass="inputstyle" MaxLength="100"></asp:TextBox></td>
</tr>
<tr>
<td>Address</td>
<td><asp:TextBox ID="txtAddress" runat="server" CssClass="inputstyle" MaxLength="255"></asp:TextBox></td>
<td>Department</td>
<td><asp:DropDownList ID="cboDepartment" runat="server" CssClass="inputstyle" AutoPostBack="true" OnSelectedIndexChanged="cboDepartment_SelectedIndexChanged1"></asp:DropDownList></td>
</tr>
<tr>
<td>Vehicle No</td>
<td><asp:TextBox ID="txtVehicle" runat="server" CssClass="inputstyle" MaxLength="50"></asp:TextBox></td>
<td>Expected From</td>
<td><FOAS:DatePicker ID="dpkDateTimeInFrom" runat="server" DisplayTime="true" /></td>
</tr>
<tr id="Tr1" runat="server">
<td>Section</td>
<td><asp:DropDownList ID="cboSection" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Expected To</td>
<td><FOAS:DatePicker ID="dpkDateTimeInTo" runat="server" DisplayTime="true" /></td>
</tr>
<tr id="Tr2" runat="server">
<td>Building</td>
<td><asp:DropDownList ID="cboBuilding" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
<td>Floor</td>
<td><asp:DropDownList ID="cboFloor" runat="server" CssClass="inputstyle"></asp:DropDownList></td>
</tr>
<tr>
<td id="TDCaption1" runat="server" visible="false"></td><td id="TDUDF1" runat="server" visible="false"></td>
<td id="TDCaption4" runat="server" visible="false"></td><td id="TDUDF4" runat="server" visible="false"></td>
</tr>
<tr>
<td id="TDCaption2" runat="server" visible="false"></td><td id="TDUDF2" runat="server" visible="false"></td>
<td id="TDCaption5" runat="server" visible="false"></td><td id="TDUDF5" runat="server" visible="false"></td>
</tr>
<tr>
<td id="TDCaption3" runat="server" visible="false"></td><td id="TDUDF3" runat="server" visible="false"></td>
<td id="TDCaption6" runat="server" visible="false"></td><td id="TDUDF6" runat="server" visible="false"></td>
</tr>
</table>
<asp:Label ID="lblErrMsg" runat="server" CssClass="error"></asp:Label>
<table id="Table3" runat="server" cellspacing="2" cellpadding="0" border="0">
<tr>
<td><asp:Image ID="image3" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
<td>
<asp:Button ID="ImgSearch" runat="server" Text="Search" CssClass="inputstyle" CommandName="Search" OnCommand="Page_Command" />
<asp:Button ID="ImgCancel" runat="server" Text="Cancel" CssClass="inputstyle" CausesValidation="false" OnClientClick="location.href='AppointmentsSearch.aspx'; return false;" />
</td>
<td><asp:Image ID="image4" runat="server" ImageUrl="~/themes/foas.new/images/pixel_01.gif" Width="10" Height="1" /></td>
</tr>
</table>
<table id="AppointmentsSearchTable" runat="server" width="100%" cellspacing="0" cellpadding="2" border="0" class="body">
<tr><td class="welcome">&nbsp;Appointments</td></tr>
<tr><td>
<asp:GridView ID="gvAppointments" runat="server" AutoGenerateColumns="false" Width="100%" CssClass="body"
 OnRowDeleting="gvAppointments_RowDeleting" OnPageIndexChanging="gvAppointments_PageIndexChanging" OnSorting="gvAppointments_Sorting" OnRowDataBound="gvAppointments_RowDataBound">
<HeaderStyle CssClass="welcome" HorizontalAlign="Left" />
<Columns>
<asp:BoundField DataField="ID" HeaderText="ID" />
<asp:TemplateField HeaderText="Visitor" SortExpression="VisitorName">
<ItemTemplate><a href='Appointments.aspx?id=<%# Eval("ID") %>'><%# Eval("VisitorName") %></a></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="CompanyName" HeaderText="Company" SortExpression="CompanyName" />
<asp:BoundField DataField="ToMeetPerson" HeaderText="To Meet" SortExpression="ToMeetPerson" />
<asp:BoundField DataField="DateTimeIn ExpectedDate" HeaderText="ExpectedTime-In" SortExpression="DateTimeInExpectedDate" />
<asp:TemplateField HeaderText="Visit">
<ItemTemplate><a href='Visitors.aspx?id=<%# Eval("ID") %>'>Create Pass</a></ItemTemplate>
</asp:TemplateField>
<asp:ButtonField HeaderText="Delete" Text="Delete" CommandName="Delete" ButtonType="Button" />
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
