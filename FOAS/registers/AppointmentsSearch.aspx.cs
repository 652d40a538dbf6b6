/*
 * Searches appointments, which are VisitorRegister rows with IsAppointment true, and lists them in
 * a sortable, pageable grid. Page_Load checks "E" and "L" access, builds user-defined filter
 * controls, fills the dropdowns and sets the date range to today before the first bind.
 * bindDataToGrid builds an Access SQL query from every filter field, and the calendar handler
 * builds a one-day query instead. Both apply the shared LastSortColumn/LastSortDirection state,
 * which the sorting and header handlers also use. The calendar marks every date that has an
 * appointment.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb ;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FOAS.CodeLibrary;

namespace FOAS.registers
{
    public partial class AppointmentsSearch : basePage        
    {
        /// <summary>
        /// Module key used for tooltips, access checks and the user-defined field layout and
        /// search.
        /// </summary>
        private const string MODULE_NAME = "Appointment";
        /// <summary>
        /// Holds the text of the last GetUserAccess call; the code treats an empty string as access
        /// granted.
        /// </summary>
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            String sDateFormat = Session["DTFormat"].ToString();

            txtName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtCompany.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtPerToMet.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtVehicle.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtAddress.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            DEFAULT_REG = FOAS.CodeLibrary.FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table3);
            // Runs on every request and before the access checks, so the calendar marks are
            // refreshed even when the rest of the page is then hidden.
            bindDate();
            // The "E" check fails hardest and hides the whole main block; the "L" check, tried
            // only after "E" passes, keeps the form but hides the search and cancel buttons.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != string.Empty)
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }

            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
            if (AccessMessage != string.Empty)
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                ImgSearch.Visible = false;
                ImgCancel.Visible = false;
                return;
            }

            if (!IsPostBack)
            {
                SetFocus(cboRegister);
                FOASCommon.SetGridSettings(gvAppointments);
                // The user-defined controls are built here only on first load; postbacks rebuild
                // them in InitializeComponent during OnInit, so posted values can be restored into
                // them.
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                this.FillDropDowns();

                string strDateFrom;
                // Builds year-month-day with no zero padding (month 3 stays "3"). Appending "00:00
                // am" and "11:59 pm" below makes the default range cover the whole of today.
                strDateFrom =DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString();
                dpkDateTimeInFrom.DateValue = FOASCommon.GetDate_DMY_HM(strDateFrom + " 00:00 am");
                dpkDateTimeInTo.DateValue = FOASCommon.GetDate_DMY_HM(strDateFrom + " 11:59 pm");


                bindDataToGrid();
            }
        }

        #region Public methods...
        public void FillDropDowns()
        {
            // Each list binds "Name" as text and "ID" as value; the filters treat the value "0" or
            // "" as no selection.
            cboRegister.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_VISITORS, true, "");
            cboRegister.DataTextField = "Name";
            cboRegister.DataValueField = "ID";
            cboRegister.DataBind();

            cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDepartment.DataTextField = "Name";
            cboDepartment.DataValueField = "ID";
            cboDepartment.DataBind();

           // Sections depend on the department, so the list starts with only the placeholder until
           // a department is chosen.
           ClearSectionList();

            cboPOV.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_PURPOSE_OF_VISIT, true, "");
            cboPOV.DataTextField = "Name";
            cboPOV.DataValueField = "ID";
            cboPOV.DataBind();


            cboFloor.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_FLOOR, true, "");
            cboFloor.DataTextField = "Name";
            cboFloor.DataValueField = "ID";
            cboFloor.DataBind();

            cboVisitorType.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_VISITOR_TYPE, true, "");
            cboVisitorType.DataTextField = "Name";
            cboVisitorType.DataValueField = "ID";
            cboVisitorType.DataBind();

            cboBuilding.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_BUILDING, true, "");
            cboBuilding.DataTextField = "Name";
            cboBuilding.DataValueField = "ID";
            cboBuilding.DataBind();

        }
        /// <summary>
        /// Sets each list to index 0, so every list needs at least one item. Emptying both date
        /// pickers removes both date bounds from the next search.
        /// </summary>
        public void ClearFields()
        {
            txtName.Text = "";
            txtCompany.Text = "";
            txtAddress.Text = "";
            dpkDateTimeInFrom.DateValue = "";
            dpkDateTimeInTo.DateValue = "";
            txtVehicle.Text = "";
            txtPerToMet.Text = "";
            cboPOV.SelectedIndex = 0;
            cboVisitorType.SelectedIndex = 0;
            cboDepartment.SelectedIndex = 0;
            cboSection.SelectedIndex = 0;
            cboBuilding.SelectedIndex = 0;
            cboFloor.SelectedIndex = 0;
        }
        #endregion
        #region Page_Commands ...

        /// <summary>
        /// It is used for handling page commands like Search
        /// </summary>
        /// <param name="sender">Control raising the command</param>
        /// <param name="e">Event argument</param>
        protected void Page_Command(Object sender, CommandEventArgs e)
        {

            // "Search" is the only command handled; any other command name is reported in the
            // error label.
            if (e.CommandName == "Search")
            {
                bindDataToGrid();
                return;
            }


            lblErrMsg.Text = "Unknown Page Command : " + e.CommandName;
        }
        #endregion
        #region Private Data base call methods ...

        /// <summary>
        /// This function calls a database call to populate the Grid.
        /// Any sort can also be applied.
        /// </summary>
        private void bindDataToGrid()
        {

            String strSQL = string.Empty;
            String sDateIn = string.Empty;
            String sDateOut = string.Empty;

            // CreatePass is an empty column. VisitorName falls back to the last name when the
            // first name is null. ToMeetPerson uses the free-text name when no employee ID is set,
            // otherwise the employee's name.
            strSQL = strSQL + " Select V.ID,Cn.ID as ContactID,cn.FirstName,cn.lastName,";
                strSQL = strSQL + " iif(isnull(cn.firstname),cn.lastname,cn.firstname & ' ' & cn.lastname) as VisitorName,";
                strSQL = strSQL + " '' as CreatePass,Cm.ID as CompanyID, Cm.CompanyName,";
                strSQL = strSQL + " iif(isnull(ToMeetPersonID),[ToMeetPersonName],ltrim(rtrim(E.Name) & ' ' & E.LastName)) as [ToMeetPerson],";
                strSQL = strSQL + FOASCommon.GetDateFormat("v.DateTimeInExpected", "DateTimeIn ExpectedDate") + ",";
                strSQL = strSQL + " DateTimeInExpected as [DateTimeInExpectedDate]";
                // Access SQL needs these nested parentheses when three or more tables are joined.
                strSQL = strSQL + " From ((VisitorRegister V ";
                strSQL = strSQL + " Inner Join Contacts Cn on V.ContactID = Cn.ID)";
                strSQL = strSQL + " Left Join Company Cm on V.CompanyID = Cm.ID) ";
                strSQL = strSQL + " Left Join Employees E on V.ToMeetPersonID = E.ID ";
                // "1 = 1" lets every optional filter below be appended with a leading " and".
                strSQL = strSQL + " Where 1 = 1 and V.IsAppointment=true ";


            if (cboRegister.SelectedValue != "0" && cboRegister.SelectedValue != "")
            {
                // ToSqlNumber turns a non-integer value into NULL, so "V.SRegID=NULL" matches no
                // rows instead of breaking the statement.
                strSQL = strSQL + " and V.SRegID=" + ToSqlNumber(cboRegister.SelectedValue);
            }
            // Single quotes are doubled so a name containing an apostrophe stays inside the string
            // literal.
            String strName = txtName.Text.Trim().Replace("'", "''");
            if (strName != string.Empty)
            {
                // A row matches if the text appears in the full name, the first name or the last
                // name.
                strSQL = strSQL + " and (cn.FirstName + ' ' + cn.LastName like " + "'%" + strName + "%'" +
                    " or cn.FirstName Like " + "'%" + strName + "%'" + " or cn.LastName Like " + "'%" + strName + "%')"; 
            }

            if (txtCompany.Text.Trim() != string.Empty)
            {
                strSQL = strSQL + " and Cm.CompanyName Like " + "'%" + txtCompany.Text.Trim().Replace("'", "''") + "%'";
            }
            if (txtAddress.Text.Trim() != string.Empty )
            {
                // A row matches if the text appears in either company address line.
                strSQL = strSQL + " and (Cm.AddressLine1 like " + "'%" + txtAddress.Text.Trim().Replace("'", "''") +
                        "%'" + " or Cm.AddressLine2 like " + "'%" + txtAddress.Text.Trim().Replace("'", "''") + "%')";

            }
            if (txtVehicle.Text.Trim() != string.Empty)
            {
                strSQL = strSQL + " and V.VehicleNo Like " + "'%" + txtVehicle.Text.Trim().Replace("'", "''") + "%'";
            }

            if (cboPOV.SelectedValue != "0" && cboPOV.SelectedValue != "")
            {
                strSQL = strSQL + " and V.Purpose=" + ToSqlNumber(cboPOV.SelectedValue) + " ";
            }
            if (cboVisitorType.SelectedValue != "0" && cboVisitorType.SelectedValue != "")
            {
                strSQL = strSQL + " and V.VisitorType=" + ToSqlNumber(cboVisitorType.SelectedValue) + " ";
            }
            if (cboDepartment.SelectedValue != "0" && cboDepartment.SelectedValue != "")
            {
                strSQL = strSQL + " and V.DeptID=" + ToSqlNumber(cboDepartment.SelectedValue) + " ";
            }
            if (txtPerToMet.Text.Trim() != string.Empty)
            {
                // A row matches if the text appears in the free-text name or in the same computed
                // employee name used for the ToMeetPerson column.
                strSQL = strSQL + " and (ToMeetPersonName Like " + "'%" + txtPerToMet.Text.Trim().Replace("'", "''") + "%'" +
                                   " or (iif(isnull(ToMeetPersonID)," + "[ToMeetPersonName]" +
                                   ",ltrim(rtrim(E.Name) & ' ' & E.LastName))) like " + "'%" +
                                   txtPerToMet.Text.Trim().Replace("'", "''") + "%') ";
            }

            // An empty result skips that bound. The # signs delimit date literals in Access SQL.
            sDateIn = DateFunctions.ConvertDtFormat(dpkDateTimeInFrom.DateValue.Trim());
            sDateOut = DateFunctions.ConvertDtFormat(dpkDateTimeInTo.DateValue.Trim());
            if (sDateIn != string.Empty)
            {
                strSQL = strSQL + " and v.DateTimeInExpected >=#" + sDateIn + "#";
            }
            if (sDateOut != string.Empty)
            {
                strSQL = strSQL + " and v.DateTimeInExpected <=#" + sDateOut + "#";
            }
            // Adds conditions taken from the user-defined controls in Table1; the returned
            // fragment is concatenated as is.
            strSQL = strSQL + UDFLayout.SearchControl(MODULE_NAME, Table1);
            // This is only the default order; a stored sort below reorders the DataView.
            strSQL += " order by DateTimeInExpected";
            try
            {
                DataTable dtbl;
                DataView dtview;

                dtbl = dataService.GetDataTable(strSQL);
                dtview = dtbl.DefaultView;

                // The sort is applied to the DataView after the query. For example, column
                // "CompanyName" and direction " DESC" give "CompanyName DESC".
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                    dtview.Sort = LastSortColumn + LastSortDirection;
                
                gvAppointments.DataSource = dtview;
                // Column 0 is made visible for the bind so its cells get the row ID text, which
                // RowDeleting reads later. It is hidden again after binding.
                gvAppointments.Columns[0].Visible = true;
                gvAppointments.DataBind();

                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != string.Empty)
                {
                    // Without "D" access, column 6 is hidden.
                    gvAppointments.Columns[6].Visible = false;
                }
                gvAppointments.Columns[0].Visible = false;


            }
            catch (Exception ex)
            {
                lblErrMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
           

        }

        /// <summary>
        /// Marks every distinct expected appointment time on the calendar. Date2 ends up as the
        /// last row's value.
        /// </summary>
        private void bindDate()
        {
            DataTable dtbl;

            dtbl = dataService.GetDataTable("select distinct DateTimeInExpected from visitorregister where IsAppointment= True");
            calAppDate.SelectedDates.Clear();
            DateTime Date2 = System.DateTime.Now;
            foreach (DataRow myDataRow in dtbl.Rows)
            {
                Date2 = (DateTime) myDataRow[0];
                calAppDate.SelectedDates.Add((DateTime) myDataRow[0]);
            }

            // With exactly one appointment date, the selection is dropped, and that date is shown
            // as the calendar's "today" with a custom background instead.
            if (calAppDate.SelectedDates.Count == 1)
            {
                calAppDate.SelectedDates.Clear();
                calAppDate.TodaysDate = Date2 ;
                System.Drawing.Color mycolor = System.Drawing.ColorTranslator.FromHtml("#D0DCE8");
                string mycolstr = System.Drawing.ColorTranslator.ToHtml(mycolor);
                calAppDate.TodayDayStyle.BackColor = System.Drawing.Color.FromName(mycolstr);

            }

        }


       #endregion
        protected void gvAppointments_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The delete right is checked again here, so a hidden column alone does not decide
            // access.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != string.Empty)
            {
                lblErrMsg.Text = AccessMessage;
                return;
            }
            String strResult = "";
            String strSQL = string.Empty;
            // The ID comes from the hidden column 0 cell. The IsAppointment condition limits the
            // delete to appointment rows.
            strSQL = strSQL + "delete from VisitorRegister where ID=" + ToSqlNumber(gvAppointments.Rows[e.RowIndex].Cells[0].Text) + " and IsAppointment=True";
            strResult = dataService.ExecCommand(strSQL);


            // An empty result from ExecCommand means success. On success the page redirects to
            // itself as a fresh GET, which also drops the current filters.
            if (strResult == string.Empty)
            {
                FOASCommon.ResetPassNo();
                HttpContext.Current.Response.Redirect("AppointmentsSearch.aspx");
            }
            else
            {
                lblErrMsg.Text = strResult;
            }
        }
        protected void gvAppointments_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Rebinds through bindDataToGrid, so the page uses the current filter fields. After a
            // calendar click, those fields hold that day's range.
            gvAppointments.PageIndex = e.NewPageIndex;
            bindDataToGrid();
        }
        /// <summary>
        /// Returns an invariant-culture integer string or the literal NULL. For example, " 12 "
        /// gives "12", "-5" gives "-5", and "abc" or null gives "NULL".
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            long number;
            if (value != null && long.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number.ToString(CultureInfo.InvariantCulture);
            return "NULL";
        }
        private void ClearSectionList()
        {
            cboSection.Items.Clear();
            // The placeholder's value "0" is what the search treats as no section chosen.
            cboSection.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
            cboSection.SelectedIndex = 0;
        }
        /// <summary>
        /// The direction toggles whatever column is clicked. An empty direction, as on the first
        /// click, becomes " DESC", and clicking a new column after " DESC" sorts it ascending. The
        /// leading space is needed because the direction is appended directly to the column name.
        /// </summary>
        protected void gvAppointments_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression; 

            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                bindDataToGrid(); 
               
            }
            else
            {
                LastSortDirection = " ASC";
                bindDataToGrid(); 
               
            }
        }

        protected void gvAppointments_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Adds clickable sort links to the header using the current sort state.
                FOASCommon.MakeGridViewHeaderClickable(gvAppointments, e.Row, LastSortColumn, LastSortDirection, "ExpectedTime-In");
            }
        }
        #region Page Common methods

        protected override void OnInit(EventArgs e)
        {
            // Runs before base.OnInit, so the user-defined controls exist before postback data is
            // loaded.
            InitializeComponent();
            base.OnInit(e);
            
        }

        /// <summary>
        /// Only postbacks rebuild here; first loads build the controls in Page_Load.
        /// </summary>
        private void InitializeComponent()
        {
            if (IsPostBack)
            {
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }
        }

        #endregion 
        protected void cboDepartment_SelectedIndexChanged1(object sender, EventArgs e)
        {
            String sDepID = "";

            sDepID = cboDepartment.SelectedValue.Trim();

            // An empty value or "0" means no department, which resets the section list to the
            // placeholder.
            if (sDepID != string.Empty && sDepID != "0")
            {
                this.cboSection.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, string.Empty, sDepID);
                this.cboSection.DataTextField = "Name";
                this.cboSection.DataValueField = "ID";
                this.cboSection.DataBind();
                // Restores the placeholder when the department has no sections, so the list always
                // has an item at index 0.
                if (cboSection.Items.Count == 0)
                    ClearSectionList();
                
            }
            else
                this.ClearSectionList ();

        }

        /// <summary>
        /// Lists the appointments for the clicked day. The filters are ignored, but the page's sort
        /// is still applied. The date pickers are then set to that day.
        /// </summary>
        protected void calAppDate_SelectionChanged(object sender, EventArgs e)
        
        {
            // The first 10 characters of the session format are used as the date pattern; for
            // example, "dd/MM/yyyy hh:mm tt" gives "dd/MM/yyyy". The session format needs at least
            // 10 characters.
            String sDateFormat = System.Web.HttpContext.Current.Session["DTFormat"].ToString();

            String sDate1;
            String sDate2;
            String sDate3;

            // Only the register list is reset; the other filter fields keep their values but are
            // not used by this query.
            cboRegister.SelectedIndex = 0; 
            String sSQL = string.Empty;

            // Selects the same columns as bindDataToGrid, so the same grid columns bind.
            sSQL = sSQL + " Select V.ID,Cn.ID as ContactID,cn.FirstName,cn.lastName,";
            sSQL = sSQL + " iif(isnull(cn.firstname),cn.lastname,cn.firstname & ' ' & cn.lastname) as VisitorName,";
            sSQL = sSQL + " '' as CreatePass,Cm.ID as CompanyID, Cm.CompanyName,";
            sSQL = sSQL + " iif(isnull(ToMeetPersonID),[ToMeetPersonName],ltrim(rtrim(E.Name) & ' ' & E.LastName)) as [ToMeetPerson],";
            sSQL = sSQL + FOASCommon.GetDateFormat("v.DateTimeInExpected", "DateTimeIn ExpectedDate");
            sSQL = sSQL + ",DateTimeInExpected as [DateTimeInExpectedDate]";
            sSQL = sSQL + " From ((VisitorRegister V ";
            sSQL = sSQL + " Inner Join Contacts Cn on V.ContactID = Cn.ID)";
            sSQL = sSQL + " Left Join Company Cm on V.CompanyID = Cm.ID) ";
            sSQL = sSQL + " Left Join Employees E on V.ToMeetPersonID = E.ID ";
            sSQL = sSQL + " Where 1 = 1 and V.IsAppointment=true";
           
            

            // Both bounds use the clicked day, widened to "12:00 am" and "11:59 pm" so the whole
            // day matches.
            sDate1 = calAppDate.SelectedDate.ToString(sDateFormat.Substring(0, 10));
            sDate2 = calAppDate.SelectedDate .ToString (sDateFormat.Substring(0, 10));
            if (sDate1 != string.Empty)
            {
                sSQL = sSQL + " and v.DateTimeInExpected >=#" + DateFunctions.ConvertDtFormat(sDate1 + " 12:00 am") + "#";
            }
            if (sDate2 != string.Empty)
            {
                sSQL = sSQL + " and v.DateTimeInExpected <=#" + DateFunctions.ConvertDtFormat(sDate2 + " 11:59 pm") + "#";
            }
            try
            {
                DataTable dtbl;
                DataView dtview;

                dtbl = dataService.GetDataTable(sSQL);
                dtview = dtbl.DefaultView;

                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                    dtview.Sort = LastSortColumn + LastSortDirection;

                gvAppointments.DataSource = dtview;
                // Same column 0 handling as in bindDataToGrid, so deleting still finds the row ID.
                gvAppointments.Columns[0].Visible = true;
                gvAppointments.DataBind();

                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != string.Empty)
                {
                    gvAppointments.Columns[6].Visible = false;
                }
                gvAppointments.Columns[0].Visible = false;
                // Setting the pickers to the clicked day makes a later Search or page change use
                // that same date range.
                sDate3 = calAppDate.SelectedDate.Year.ToString() + "-" + calAppDate.SelectedDate.Month.ToString()   + "-" + calAppDate.SelectedDate.Day.ToString()  ;
                dpkDateTimeInFrom.DateValue = FOASCommon.GetDate_DMY_HM(sDate3 + " 00:00 am");
                dpkDateTimeInTo.DateValue = FOASCommon.GetDate_DMY_HM(sDate3 + " 11:59 pm");
                // Selecting a day replaced the calendar's selection, so all appointment dates are
                // marked again.
                bindDate();
            }
            catch (Exception ex)
            {
                lblErrMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

    }
}
