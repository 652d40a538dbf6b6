/*
 * Runs the employee check-in register page: staff pick a sub-register, enter an employee code and
 * an in time, and later record an out time or delete the entry from a grid of open entries.
 * Page_Load checks access, fills the sub-register list and binds the grid, and when an "id" query
 * value is present it loads that entry into the form for viewing or editing. Page_Command handles
 * saving, cancelling, checking out and deleting, and each successful change redirects back with
 * the current sub-register so the list is rebuilt. Employee checks go through IsValidEmployee, and
 * every value placed in SQL text passes through SqlQuote or SqlNumber.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FOAS.registers
{
    public class Employees : FOAS.CodeLibrary.basePage
    {
        /// <summary>
        /// Key passed to every access check, tooltip lookup and user-defined-field layout call on
        /// this page, so changing it changes which rights and field settings apply.
        /// </summary>
        private const string MODULE_NAME = "Employee Register";


        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnEmpID;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblSubregSM;
        protected System.Web.UI.WebControls.DropDownList cboSubReg;
        protected System.Web.UI.HtmlControls.HtmlGenericControl EmpCodeSM;
        protected System.Web.UI.WebControls.TextBox txtEmpCode;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnPopup;
        protected System.Web.UI.WebControls.TextBox txtDept;
        protected System.Web.UI.WebControls.TextBox txtEmpName;
        protected System.Web.UI.WebControls.TextBox txtRem;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DateTimeSM;
        protected FOAS._controls.DatePicker DPDateTimeIn;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spLName;
        protected System.Web.UI.WebControls.TextBox txtLName;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption1;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF1;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption4;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF4;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption2;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF2;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption5;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF5;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption3;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF3;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption6;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF6;
        protected System.Web.UI.WebControls.Label lblMesg;
        protected System.Web.UI.HtmlControls.HtmlTable Table2;
        protected System.Web.UI.WebControls.Button ImgSave;
        protected System.Web.UI.WebControls.Button ImgClear;
        protected System.Web.UI.WebControls.Image image3;
        protected System.Web.UI.WebControls.Image image4;
        protected System.Web.UI.HtmlControls.HtmlTable EmployeesSearchTable;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdRegListCaption;
        protected System.Web.UI.WebControls.GridView gvEmployeesReg;
        protected FOAS._controls.Footer FOASFooter;

        /// <summary>
        /// Holds the result of the latest access or editability check; an empty string means
        /// allowed, and any other text is the message shown to the user. Each check overwrites it.
        /// </summary>
        protected string AccessMessage = string.Empty;
       /// <summary>
       /// Filled on each load from the application setting for the sub-register caption.
       /// </summary>
       protected string DEFAULT_REG = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attaches client-side key filters to the input boxes; these only limit typing in the
            // browser, which is why server-side checks still run on save.
            txtEmpCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtDept.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtEmpName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtRem.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            

            // Leaving the code box runs a client script that looks up the employee's details.
            txtEmpCode.Attributes.Add("onblur", "javascript:return getEmployeeDetails()");

            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table1);
            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table2);

            spLName.Visible = false;

            DEFAULT_REG = CodeLibrary.FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            // Access Control
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");

            // Without the base "E" right the whole form is hidden and nothing else loads, so no
            // later check runs for that user.
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // List and form setup runs only on the first request; on postbacks the controls keep
            // their view state and the user-defined fields are rebuilt in InitializeComponent
            // instead.
            if (!IsPostBack)
            {
                SetFocus(cboSubReg);
                CodeLibrary.FOASCommon.SetGridSettings(gvEmployeesReg);
                // A new entry defaults its in time to the current date and time, so a plain save
                // records a check-in for now.
                DPDateTimeIn.DateValue = CodeLibrary.FOASCommon.GetCurrentDate_DMY_HM();
                // The name box is read-only because the name follows from the employee code rather
                // than being typed.
                txtEmpName.ReadOnly = true;
                txtEmpName.CssClass = "inputstyle_readonly";
                FillDropDown();
                GridViewBind();
                CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, EmployeesSearchTable);


                string EntryID = string.Empty;
                if (Request["id"] != null)
                {
                    EntryID = Request.QueryString["id"].ToString();
                }

                // No id means a new entry, which needs the insert right; without it the save and
                // clear buttons are hidden but the empty user-defined fields are still built so
                // the form shows.
                if (EntryID == string.Empty)
                {
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        ImgSave.Visible = false;
                        ImgClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    CodeLibrary.UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                }
                else
                {
                    // An existing entry needs the view right before its data is loaded; without it
                    // only the empty field layout is shown.
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != "")
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        CodeLibrary.UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                        ImgSave.Visible = false;
                        ImgClear.Visible = false;
                    }
                    else
                    {
                        string EmpName = "";

                        // The nested parentheses around the joins follow Access SQL syntax, which
                        // needs each extra join wrapped; the left joins keep the entry even if its
                        // sub-register, employee or department is missing.
                        string SqlQuery = " Select ER.*, E.Name, E.LastName, E.Code, E1.Name as Department, ";
                        SqlQuery = SqlQuery + " E2.Name as [Section], S1.Name as SubRegister, ";
                        SqlQuery = SqlQuery + CodeLibrary.FOASCommon.GetDateFormat("DateTimeIN", "DateTimeINEd");
                        SqlQuery = SqlQuery + " from (((EmployeeRegister ER ";
                        SqlQuery = SqlQuery + " Left Join SubTypes S1 on ER.SRegID=S1.ID) ";
                        SqlQuery = SqlQuery + " Left Join Employees E on ER.EmpID=E.ID) ";
                        SqlQuery = SqlQuery + " Left Join SubTypes E1 on E.DeptId=E1.ID) ";
                        SqlQuery = SqlQuery + " Left Join SubTypes E2 on E.SectID=E2.ID ";
                        // SqlNumber turns any non-numeric id into 0, so a bad id matches no row
                        // and the form stays empty.
                        SqlQuery = SqlQuery + " Where ER.ID=" + SqlNumber(EntryID);

                        DataTable ResultTable = CodeLibrary.dataService.GetDataTable(SqlQuery);
                        if (ResultTable.Rows.Count > 0)
                        {
                            foreach (DataRow dr in ResultTable.Rows)
                            {
                                // Joining first and last name then trimming drops the trailing
                                // space when the last name is empty, e.g. "Ann" and "" give "Ann".
                                EmpName = dr["Name"].ToString() + ' ' + dr["LastName"].ToString();
                                txtEmpCode.Text = dr["Code"].ToString();
                                txtEmpName.Text = EmpName.Trim();
                                txtDept.Text = dr["Department"].ToString();
                                // The sub-register is matched by its display name, not its ID,
                                // because the query returns the name.
                                cboSubReg.SelectedIndex = cboSubReg.Items.IndexOf(cboSubReg.Items.FindByText(dr["SubRegister"].ToString()));
                                DPDateTimeIn.DateValue = dr["DateTimeINEd"].ToString();
                                txtRem.Text = dr["Remarks"].ToString();
                            }
                            GridViewBind();
                            // Passing the loaded row lets the user-defined fields show this
                            // entry's stored values.
                            CodeLibrary.UDFLayout.BuildControl(MODULE_NAME, ResultTable, Table1);
                            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, EmployeesSearchTable);

                        }
                        // Viewing is allowed at this point, but saving also needs the update right
                        // and an entry the library reports as editable; either failure hides the
                        // save and clear buttons.
                        AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
                        if (AccessMessage != "")
                        {
                            ImgSave.Visible = false;
                            ImgClear.Visible = false;
                            FOASAccessError.ErrorMessage = AccessMessage;
                        }
                        else
                        {
                            AccessMessage = CodeLibrary.FOASCommon.IsEntryEditable(MODULE_NAME, EntryID);
                            if (AccessMessage != "")
                            {
                                ImgSave.Visible = false;
                                ImgClear.Visible = false;
                                FOASAccessError.ErrorMessage = AccessMessage;
                            }
                        }
                    }
                }

                // A SubRegister value in the query string, set by the redirects after each save,
                // checkout or delete, reselects that sub-register by its ID and rebinds the grid
                // so the user returns to the same list.
                if (Request["SubRegister"] != null)
                {
                    cboSubReg.SelectedIndex = cboSubReg.Items.IndexOf(cboSubReg.Items.FindByValue(Request["SubRegister"].ToString()));
                    GridViewBind();
                }
            }
        }

        /// <summary>
        /// Fills the sub-register list for the employee register type, showing each item's Name and
        /// posting back its ID.
        /// </summary>
        private void FillDropDown()
        {
            cboSubReg.DataSource = CodeLibrary.dataService.GetSubRegisterList(CodeLibrary.FOASCommon.ST_CODE_REG_NAME_EMPLOYEES);
            cboSubReg.DataTextField = "Name";
            cboSubReg.DataValueField = "ID";
            cboSubReg.DataBind();
        }

        /// <summary>
        /// Binds the grid to entries of the selected sub-register that have no out time yet, oldest
        /// check-in first, then hides action columns the user may not use.
        /// </summary>
        private void GridViewBind()
        {
            try
            {
                // execute the query
                bool blnDateCheck = Boolean.Parse(CodeLibrary.FOASCommon.GetApplicationVarValue("system/Do_Not_Allow_Back_Dated_Checkouts"));
                // ltrim removes the leading space when the first name is blank, e.g. "" and "Lee"
                // give "Lee"; & is Access string concatenation.
                string SqlQuery = " Select ER.*, E.Name, E.LastName, ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as FullName, ";
                SqlQuery = SqlQuery + " E.Code, E1.Name as Department, E2.Name as [Section], S1.Name as SubRegister, ";
                SqlQuery = SqlQuery + CodeLibrary.FOASCommon.GetDateFormat("DateTimeIn", "DateTimeInEd");
                SqlQuery = SqlQuery + " from  (((EmployeeRegister ER ";
                SqlQuery = SqlQuery + " Left Join SubTypes S1 on ER.SRegID=S1.ID) ";
                SqlQuery = SqlQuery + " Left Join Employees E on ER.EmpID=E.ID) ";
                SqlQuery = SqlQuery + " Left Join SubTypes E1 on E.DeptId=E1.ID) ";
                SqlQuery = SqlQuery + " Left Join SubTypes E2 on E.SectID=E2.ID ";

                SqlQuery = SqlQuery + " Where ER.DateTimeOut is Null and ER.SRegID=" + SqlNumber(cboSubReg.SelectedValue.Trim());
                SqlQuery = SqlQuery + " Order By ER.DateTimeIn";


                DataTable ResultSet = CodeLibrary.dataService.GetDataTable(SqlQuery);
                DataView dv = ResultSet.DefaultView;
                // LastSortDirection carries its leading space, so e.g. "FullName" + " DESC" gives
                // the DataView sort text "FullName DESC".
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    dv.Sort = LastSortColumn + LastSortDirection;
                }

                gvEmployeesReg.DataSource = dv;
                // Column 0 holds the entry ID that checkout and delete read from Cells[0]; a
                // column hidden during binding gets no cell values, so it is shown for the bind
                // and hidden again.
                gvEmployeesReg.Columns[0].Visible = true;  // Make visible for datatable data to bind (to find control)
                gvEmployeesReg.DataBind();
                gvEmployeesReg.Columns[0].Visible = false;  // making invisible again

                // Without the update right, columns 6 and 7 are hidden; without the delete right,
                // column 8 is hidden.
                AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != "")
                {
                    gvEmployeesReg.Columns[6].Visible = false;
                    gvEmployeesReg.Columns[7].Visible = false;
                }
                AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    gvEmployeesReg.Columns[8].Visible = false;
                }

                // When back-dated checkouts are not allowed, column 6 is hidden even for users who
                // have the update right.
                if (blnDateCheck)
                {
                    gvEmployeesReg.Columns[6].Visible = false;
                }
            }
            catch (Exception ex)
            {
                lblMesg.Text = CodeLibrary.FOASCommon.GetErrorDescription(ex.Message);
            }
            // Set after the try block, so the caption follows the selected sub-register even if
            // binding failed.
            tdRegListCaption.InnerHtml = "&nbsp;Employee Register : " + cboSubReg.SelectedItem.Text;
        }

        /// <summary>
        /// Resets the selection to the first sub-register and empties the date, code, name and
        /// remarks fields.
        /// </summary>
        private void ClearFields()
        {
            cboSubReg.SelectedIndex = 0;
            DPDateTimeIn.DateValue = "";
            txtEmpCode.Text = "";
            txtEmpName.Text = "";
            txtRem.Text = "";
        }

        /// <summary>
        /// Handles every command button on the page, each chosen by CommandName; the grid's row
        /// commands also come here.
        /// </summary>
        protected void Page_Command(Object sender, CommandEventArgs e)
        {

            if (e.CommandName == "Save")
            {
                string EntryID = string.Empty;
                string errors = string.Empty;
                string SqlQuery = string.Empty;
                string vstrEmpID = hdnEmpID.Value;
                
                string vstrDateTimeIn;
                // The picker's display value is converted to the format used in SQL and parsed
                // below for the future-time check.
                vstrDateTimeIn = CodeLibrary.DateFunctions.ConvertDtFormat(DPDateTimeIn.DateValue);
                string retID = string.Empty;
               

                DateTime cdDateTimeIn = Convert.ToDateTime(CodeLibrary.DateFunctions.ConvertDtFormat(DPDateTimeIn.DateValue));
                // Current time is cut to whole minutes to match the picker, e.g. at 10:30:45 an in
                // time of 10:30 passes but 10:31 is rejected.
                DateTime dtCurrentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                if (dtCurrentDate.CompareTo(cdDateTimeIn) < 0)
                {
                    lblMesg.Text = "DateTime In cannot be in future!";
                    return;
                }

                // The user-defined fields must validate before either the insert or the update
                // path runs; any error text stops the save.
                errors = CodeLibrary.UDFLayout.ValidateBuildControls(MODULE_NAME, Table1);

                if (errors == "")
                {
                    // check whether it is a new record or update
                    if (Request["id"] != null)
                    {
                        EntryID = Request.QueryString["id"].ToString();
                    }

                    // A blank id means insert; otherwise the entry with that id is updated.
                    if (EntryID.Trim() == "")
                    {
                        if (txtEmpCode.Text.Trim() != string.Empty)
                        {
                            // On success IsValidEmployee replaces vstrEmpID, first read from the
                            // hidden field, with the ID looked up from the typed code.
                            string vResult = IsValidEmployee(ref vstrEmpID);
                            if (!string.IsNullOrEmpty(vResult))
                            {
                                lblMesg.Text = vResult;
                                return;
                            }
                            SqlQuery = "Insert Into EmployeeRegister(SRegID,DateTimeIn,EmpID,Remarks,CreatedBy,CreatedOn) ";
                            SqlQuery = SqlQuery + "Values('" + SqlQuote(cboSubReg.SelectedValue) + "','" + SqlQuote(vstrDateTimeIn) + "','" + SqlQuote(vstrEmpID.Trim()) +
                                "','" + SqlQuote(txtRem.Text) + "','" + SqlQuote(Session["LoginID"].ToString()) + "',now())";


                            // ExecCommand returns an error string, empty on success, and hands
                            // back the new row's ID in retID, which the user-defined-field update
                            // needs to target the inserted entry.
                            errors = CodeLibrary.dataService.ExecCommand(SqlQuery, ref retID);
                            if (errors == string.Empty)
                            {
                                SqlQuery = "";
                                SqlQuery = CodeLibrary.UDFLayout.updateBuildControl(MODULE_NAME, Table1, retID);
                                errors = CodeLibrary.dataService.ExecCommand(SqlQuery);
                            }
                            else
                            {
                                lblMesg.Text = CodeLibrary.FOASCommon.GetErrorDescription(errors);
                            }

                            if (errors == string.Empty)
                            {
                                Response.Redirect("Employees.aspx?SubRegister=" + cboSubReg.SelectedValue);
                            }
                            else if (errors.Contains("FK_EmployeeRegister_EmpID"))
                            {
                                lblMesg.Text = txtEmpCode.Text + ". This Code is invalid!";
                            }
                            else
                            {
                                lblMesg.Text = CodeLibrary.FOASCommon.GetErrorDescription(errors);
                            }
                        }
                    }
                    else
                    {

                        string SqlQuery1 = string.Empty;
                        string SqlQuery2 = string.Empty;

                        // Updates always revalidate the employee, and the already-checked-in test
                        // skips this entry's own id so re-saving it passes.
                        string vResult = IsValidEmployee(ref vstrEmpID);
                        if (!string.IsNullOrEmpty(vResult))
                        {
                            lblMesg.Text = vResult;
                            return;
                        }

                        SqlQuery2 += (cboSubReg.SelectedValue.Trim() != "0") ? "SRegID='" + SqlQuote(cboSubReg.SelectedValue) + "'" : "SRegID=Null,";

                        // The update and the user-defined-field statements are joined by the
                        // marker "!|~|" and passed in one ExecCommand call.
                        SqlQuery1 = "Update EmployeeRegister SET " + SqlQuery2.Trim() + ",EmpID='" + SqlQuote(vstrEmpID) + "',DateTimeIn='" + SqlQuote(vstrDateTimeIn) +
                            "',Remarks='" + SqlQuote(txtRem.Text) + "',LastModifiedBy='" + SqlQuote(Session["LoginID"].ToString()) + "',LastModifiedOn=now() where ID=" + SqlNumber(EntryID) + "!|~|";
                        SqlQuery1 += CodeLibrary.UDFLayout.updateBuildControl(MODULE_NAME, Table1, EntryID);

                        errors = CodeLibrary.dataService.ExecCommand(SqlQuery1);
                        if (errors == string.Empty)
                        {
                            Response.Redirect("Employees.aspx?SubRegister=" + cboSubReg.SelectedValue);
                        }
                        else
                        {
                            lblMesg.Text = CodeLibrary.FOASCommon.GetErrorDescription(errors);
                        }
                    }
                }
                else
                {
                    lblMesg.Text = CodeLibrary.FOASCommon.GetErrorDescription(errors);
                }
            }

            if (e.CommandName == "Cancel")
            {
                // Redirecting without an id drops the edited entry and reloads an empty form.
                Response.Redirect("Employees.aspx?");
            }

            if (e.CommandName == "UpdateOutDateTime")
            {
                // The command argument is taken as a 1-based row number, so "3" selects Rows[2].
                GridViewRow tr = gvEmployeesReg.Rows[(Int32.Parse(e.CommandArgument.ToString())) - 1];

                string strResult = string.Empty;  // returns data or error string.
                string strSQLQuery = string.Empty;

                string vstrEntryID = tr.Cells[0].Text;
                FOAS._controls.DatePicker txtActOUTTime = (FOAS._controls.DatePicker)tr.FindControl("txtActOUTTime");

                string strDateTimeOut = string.Empty;
                // An empty out time records the current time; a typed one is converted and must
                // not be later than now, cut to the minute as for check-in.
                if (txtActOUTTime.DateValue.Trim() == string.Empty)
                {
                    strDateTimeOut = "'" + SqlQuote(CodeLibrary.DateFunctions.ConvertDtFormat(CodeLibrary.FOASCommon.GetCurrentDate_DMY_HM())) + "'";
                }
                else
                {
                    strDateTimeOut = "'" + SqlQuote(CodeLibrary.DateFunctions.ConvertDtFormat(txtActOUTTime.DateValue)) + "'";

                    DateTime timeOut = Convert.ToDateTime(CodeLibrary.DateFunctions.ConvertDtFormat(txtActOUTTime.DateValue));
                    DateTime dtCurrentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                    if (dtCurrentDate.CompareTo(timeOut) < 0)
                    {
                        lblMesg.Text = "DateTime Out cannot be in future!";
                        return;
                    }
                }

                strSQLQuery = "UPDATE EmployeeRegister SET DateTimeOut=" + strDateTimeOut + ",LastModifiedBy='" + SqlQuote(Session["LoginID"].ToString()) +
                    "',LastModifiedOn = now() where ID=" + SqlNumber(vstrEntryID);
                strResult = CodeLibrary.dataService.ExecCommand(strSQLQuery);

                // A database check constraint rejects an out time before the in time; the error is
                // lower-cased so its constraint name matches regardless of case, and a friendlier
                // message is shown.
                if (strResult != "")
                {
                    string strLowerResult = strResult.ToLower();
                    if (strLowerResult.Contains("ck_employeeregister_timecheck"))
                    {
                        lblMesg.Text = "DateTime Out should be greater than DateTime In!";
                    }
                    else
                    {
                        lblMesg.Text = CodeLibrary.FOASCommon.GetErrorDescription(strResult);
                    }
                }
                else
                {
                    Response.Redirect("Employees.aspx?SubRegister=" + cboSubReg.SelectedValue);
                }
            }

            if (e.CommandName == "Delete")
            {
                // Delete rights are checked again here, not only by hiding the column, because the
                // command arrives from the posted request.
                AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblMesg.Text = AccessMessage;
                    return;
                }
                GridViewRow tr = gvEmployeesReg.Rows[(Int32.Parse(e.CommandArgument.ToString())) - 1];

                string stRecID = tr.Cells[0].Text;

                string strResult = CodeLibrary.dataService.ExecCommand("Delete from EmployeeRegister where ID=" + SqlNumber(stRecID));
                if (strResult == string.Empty)
                {
                    Response.Redirect("Employees.aspx?SubRegister=" + cboSubReg.SelectedValue);
                }
                else
                {
                    lblMesg.Text = CodeLibrary.FOASCommon.GetErrorDescription(strResult);
                }
            }
        }

        /// <summary>
        /// Changing the sub-register rebinds the grid to that sub-register's open entries.
        /// </summary>
        protected void cboSubReg_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridViewBind();
        }

        /// <summary>
        /// Moving to another page keeps the current sort because GridViewBind reapplies it.
        /// </summary>
        protected void gvEmployeesReg_PageIndexChanging1(object sender, GridViewPageEventArgs e)
        {
            gvEmployeesReg.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so the dynamic fields exist early.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// On postbacks the user-defined field controls are rebuilt during init so ASP.NET can
        /// restore their posted values before load and validation read them.
        /// </summary>
        private void InitializeComponent()
        {    
            if (IsPostBack)
            {
                CodeLibrary.UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }
        }

        /// <summary>
        /// Each header click sets the column and flips the direction; a new column starts with DESC
        /// unless the last direction was already DESC.
        /// </summary>
        protected void gvEmployeesReg_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                GridViewBind();
            }
            else
            {
                LastSortDirection = " ASC";
                GridViewBind();
            }
        }

        /// <summary>
        /// Only the header row is handled: its headers become clickable sort links showing the
        /// current sort, with "DateTime In" also passed to the helper.
        /// </summary>
        protected void gvEmployeesReg_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                CodeLibrary.FOASCommon.MakeGridViewHeaderClickable(gvEmployeesReg, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
            }
        }
   

        /// <summary>
        /// Returns an empty string when the typed code belongs to an active employee with no other
        /// open entry, otherwise the message to show; on success EmployeeID is set to that
        /// employee's ID.
        /// </summary>
        private string IsValidEmployee(ref string EmployeeID)
        {
            string strResult = string.Empty;
            string vstrEmpCode = txtEmpCode.Text.Trim();
            string vresultData = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(txtEmpCode.Text.Trim()))
                {
                    strResult = "Code cannot be empty!";
                }
                else
                {
                     // Existence is checked before active status so an unknown code and an
                     // inactive employee get different messages.
                     vresultData = CodeLibrary.dataService.GetScalar(" Select Code from Employees where Code='" + SqlQuote(vstrEmpCode) + "'");

                     if (string.IsNullOrEmpty(vresultData))
                     {
                         return txtEmpCode.Text + ". Invalid Code!";
                     }

                      vresultData = CodeLibrary.dataService.GetScalar(" Select Code from Employees where Code='" + SqlQuote(vstrEmpCode) + "' and IsActive = True");
                      if (string.IsNullOrEmpty(vresultData))
                      {
                          return txtEmpCode.Text + ". This Employee's status is inactive!";
                      }
                   

                        EmployeeID = CodeLibrary.dataService.GetScalar(" Select ID from Employees where Code='" + SqlQuote(vstrEmpCode) + "'");

                 
                  // Looks for an open entry of the same employee other than the one being edited;
                  // with no id, SqlNumber gives 0, so every open entry of that employee counts.
                  vresultData = CodeLibrary.dataService.GetScalar("Select EmpId from EmployeeRegister where DateTimeOut is Null and EmpID=" + SqlNumber(EmployeeID.Trim()) + " and ID <> " + SqlNumber(Request["id"]));
                    if (vresultData == EmployeeID)
                    {
                        return txtEmpCode.Text + ". This Employee is already checked in!";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes the returned message, so the caller shows it instead of
                // saving.
                strResult = ex.Message;
            }
            return strResult;  //Returning the error if any.
        }

        /// <summary>
        /// Doubles single quotes so a value like O'Neil stays inside one quoted SQL literal; null
        /// gives an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value == null) ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Emits only a parsed integer, so text such as "12abc" or null becomes "0"; surrounding
        /// spaces are accepted, e.g. " 42" gives "42".
        /// </summary>
        private static string SqlNumber(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString() : "0";
        }

    }
}
