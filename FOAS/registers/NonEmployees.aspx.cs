/*
 * Runs a web page that checks non-employees into and out of a register table. Page_Load checks the
 * user's module access, lists entries that have no out time in a grid, and loads an existing entry
 * into the form when the query string carries an ID. Page_Command handles saving (insert or
 * update, plus the user-defined field values through UDFLayout), cancel, per-row checkout and
 * delete. Each of these either redirects to the bare page or writes an error to lblMsg. Sort state
 * lives in LastSortColumn and LastSortDirection, which the grid handlers change and GridViewBind
 * applies.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;
using FOAS._controls;

namespace FOAS.registers
{
    public partial class NonEmployees : basePage
    {
        /// <summary>
        /// Key passed to every access check, tooltip and UDF call; the access letters used with it
        /// here are E, I, V, U and D.
        /// </summary>
        private const string MODULE_NAME = "NonEmployee Register";
        /// <summary>
        /// Result of the latest access check, overwritten by each one; empty means allowed and any
        /// text is the message to show.
        /// </summary>
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Client-side hooks: leaving the token box runs a script lookup, and key presses in
            // both boxes are filtered by script functions.
            txtTokenNo.Attributes.Add("onblur", "return getNonEmployeeDetails()");
            txtTokenNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");

            // These two spans are hidden on every request, postbacks included.
            this.spWork.Visible = false;
            this.spLName.Visible = false;

            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table2);

            // Entry access is checked before anything else; when it is denied the main div is
            // hidden and the rest of Page_Load is skipped.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");

            if (AccessMessage != string.Empty)
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // Only the first request fills the form and the grid; postbacks keep the posted
            // control values.
            if (!IsPostBack)
            {
                SetFocus(txtTokenNo);

                FOASCommon.SetGridSettings(gvNonEmployeesReg);

                string ID = string.Empty;

                // A new entry's in time defaults to the current date and time.
                DPTimeIn.DateValue = FOASCommon.GetCurrentDate_DMY_HM();

                GridViewBind();

                FOASCommon.ToolTip(MODULE_NAME, NonEmployeesSearchTable);

                imgConWorker.ImageUrl = FOASCommon.GetNoImageURL();

                // Without an ID the page is in new-entry mode, which needs insert access; without
                // it the Save and Cancel buttons are hidden.
                if (Request["ID"] == null)
                {
                    imgConWorker.ImageUrl = FOASCommon.GetNoImageURL();
                    UDFLayout.BuildControl(MODULE_NAME, null, Table1);

                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != string.Empty)
                    {
                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                        return;
                    }
                }
                else
                {
                    // A non-numeric ID is replaced by "0" before it is put into the query, so
                    // "?ID=12x" looks for row 0, finds nothing and leaves the form empty.
                    ID = Request.QueryString["ID"].ToString();
                    int numericID;
                    if (!int.TryParse(ID, out numericID))
                        ID = "0";

                    // Viewing needs V access; when it is denied the UDF controls are still built,
                    // with no data, and the buttons are hidden.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != string.Empty)
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        UDFLayout.BuildControl(MODULE_NAME, null, Table1);

                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;

                        return;
                    }

                    string strFullName = "";
                    // The register row is joined to SubTypes for its sub-register name and to
                    // NonEmployees twice: Nemp supplies the department, category and image
                    // extension, and N supplies the first and last name.
                    string SQLQuery = " SELECT NE.*, N.Name, S1.Name as SubRegister, ";
                    SQLQuery += " SU.name as DeptName, SUB.name as Category, Nemp.ImageFileExtn, N.LastName, ";
                    // Adds the formatted in-time column DateTimeFMT, which fills the date picker
                    // below.
                    SQLQuery += FOASCommon.GetDateFormat("DateTimeIn", "DateTimeFMT");
                    SQLQuery += " from ((((NonEmployeeRegister NE ";
                    SQLQuery += " Left Join SubTypes S1 on NE.SRegID = S1.ID) ";
                    SQLQuery += " Left Join NonEmployees Nemp on NE.TokenNo=Nemp.TokenNo) ";
                    SQLQuery += " Left Join SubTypes SU on SU.ID=Nemp.DeptID) ";
                    SQLQuery += " Left Join SubTypes SUB on SUB.ID=Nemp.Category) ";
                    SQLQuery += " Left Join NonEmployees N on NE.TokenNo = N.TokenNo ";
                    SQLQuery = SQLQuery + " where NE.ID=" + ID;

                    DataTable dtblNonEmpReg = dataService.GetDataTable(SQLQuery);

                    if (dtblNonEmpReg.Rows.Count > 0)
                    {
                        foreach (DataRow dtrowRegistry in dtblNonEmpReg.Rows)
                        {
                            txtTokenNo.Text = dtrowRegistry["TokenNo"].ToString();
                            // First and last name are joined by a space and trimmed, so "Ann" with
                            // an empty last name gives "Ann".
                            strFullName = dtrowRegistry["Name"].ToString() + ' ' + dtrowRegistry["LastName"].ToString();
                            txtName.Text = strFullName.Trim();
                            DPTimeIn.DateValue = dtrowRegistry["DateTimeFMT"].ToString();
                            txtRemarks.Text = dtrowRegistry["Remarks"].ToString();
                            txtSubregistetr.Value = dtrowRegistry["SubRegister"].ToString();
                            txtDept.Text = dtrowRegistry["DeptName"].ToString();
                            txtCategory.Text = dtrowRegistry["Category"].ToString();
                            // The path built with true is what File.Exists checks. When the file
                            // exists, the URL is rebuilt with the other path form and a ticks
                            // query string, which changes on every load so the browser fetches a
                            // fresh copy instead of a cached image.
                            this.imgConWorker.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_NonEmployee, true) + txtTokenNo.Text + "." + dtrowRegistry["ImageFileExtn"];

                            if (File.Exists(imgConWorker.ImageUrl))
                            {
                                this.imgConWorker.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_NonEmployee) + txtTokenNo.Text + "." + dtrowRegistry["ImageFileExtn"] + "?time=" + DateTime.Now.Ticks;
                            }
                            else
                            {
                                imgConWorker.ImageUrl = FOASCommon.GetNoImageURL();
                            }
                        }

                        // UDF controls are built from the loaded table only when a row was found;
                        // an ID that matches nothing builds none on this path.
                        UDFLayout.BuildControl(MODULE_NAME, dtblNonEmpReg, Table1);
                    }

                    // Editing needs U access, and IsEntryEditable can still lock this particular
                    // entry; either refusal hides the buttons and shows the message.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != string.Empty)
                    {
                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                        return;
                    }

                    AccessMessage = FOASCommon.IsEntryEditable(MODULE_NAME, ID);

                    if (AccessMessage != string.Empty)
                    {
                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
            }
        }
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Save")
            {
                string Result = string.Empty;
                string Qry = string.Empty;
                string UpQry = string.Empty;
                string ID = string.Empty;
                string NonEmpID = string.Empty;

                // Looks up the typed sub-register name among the SubTypes children of the
                // non-employee Register entry; the result is stored as SRegID.
                string SubRegID = dataService.GetScalar("Select * from SubTypes where ParentID=(Select ID from Subtypes where Code='Register' and Name = '" + FOASCommon.ST_CODE_REG_NAME_NONEMPLOYEES + "') and Name='" + this.txtSubregistetr.Value.Replace("'", "''") + "'");

                // UDF validation runs first; a non-empty result skips both save paths and is shown
                // through GetErrorDescription.
                Result = UDFLayout.ValidateBuildControls(MODULE_NAME, Table1);
                DateTime tranDate = Convert.ToDateTime(DateFunctions.ConvertDtFormat(DPTimeIn.DateValue));
                // The current time is cut to the whole minute so an in time within this minute is
                // not called future. At 10:15:40 an entry of 10:15 compares equal and passes,
                // while 10:16 is rejected.
                DateTime currDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

                if (Result == "")
                {
                    // An ID in the query string selects the update path. An empty ID stays empty
                    // and means insert, and a non-numeric one becomes "0".
                    if (Request["ID"] != null)
                    {
                        ID = Request.QueryString["ID"].ToString();
                        int numericID;
                        if (ID != string.Empty && !int.TryParse(ID, out numericID))
                            ID = "0";
                    }

                    // Insert path; a blank token number makes Save do nothing and show no message.
                    if (ID == string.Empty)
                    {
                        if (txtTokenNo.Text.Trim() != String.Empty)
                        {
                            // Validate whether the complete info in NonEmployees is OK, and whether the NonEmployee is expired or not
                            Result = IsValidNonEmployee();
                            if (Result != String.Empty)
                            {
                                // Give error message indicating the error.
                                this.lblMsg.Text = Result;
                                return;
                            }

                            // Looks for an open entry (no out time) with the same token; the match
                            // is trimmed and case-insensitive.
                            string strTempTokenNo = dataService.GetScalar("Select TokenNo from NonEmployeeRegister where DateTimeOut is  Null and TokenNo='" + txtTokenNo.Text.Trim().Replace("'", "''") + "'");

                            if (strTempTokenNo.ToLower().Trim() == txtTokenNo.Text.ToLower().Trim())
                            {
                                this.lblMsg.Text = txtTokenNo.Text + ". This Non-Employee is already checked in!";
                                return;
                            }
                            if (currDateTime.CompareTo(tranDate) < 0)
                            {
                                this.lblMsg.Text = "DateTime In cannot be in future!";
                                return;
                            }

                            // ExecCommand's ref argument returns the new row's ID in NonEmpID,
                            // which the UDF save below is keyed on.
                            Qry = "Insert into NonEmployeeRegister(SRegID,TokenNo,DateTimeIn,Remarks,CreatedBy,CreatedOn) values ('";
                            Qry = Qry + SubRegID + "','" + txtTokenNo.Text.Trim().Replace("'", "''") + "','" + DateFunctions.ConvertDtFormat(DPTimeIn.DateValue) + "','" + txtRemarks.Text.Replace("'", "''") + "','" + Session["LoginID"].ToString() + "', now())";

                            Result = dataService.ExecCommand(Qry, ref NonEmpID);

                            if (Result == string.Empty)
                            {
                                Qry = "";
                                // The UDF values are saved by a separate command, run only after
                                // the insert succeeded.
                                Qry = UDFLayout.updateBuildControl(MODULE_NAME, Table1, NonEmpID);
                                Result = dataService.ExecCommand(Qry);
                            }
                            else
                            {
                                lblMsg.Text = FOASCommon.GetErrorDescription(Result);
                            }

                            // A failure naming the SRegID foreign key is reported as an invalid
                            // token number; any other failure gets the GetErrorDescription text.
                            if (Result == string.Empty)
                                Response.Redirect("NonEmployees.aspx?");
                            else if (Result.Contains("FK_NonEmployeeRegister_SRegID"))
                                lblMsg.Text = txtTokenNo.Text + ". This Token No. is invalid!";
                            else
                                lblMsg.Text = FOASCommon.GetErrorDescription(Result);
                        }
                    }
                    else
                    {
                        // Validate whether the complete info in NonEmployees is OK, and whether the NonEmployee is expired or not
                        Result = IsValidNonEmployee();
                        if (Result != String.Empty)
                        {
                            // Give error message indicating the error.
                            this.lblMsg.Text = Result;
                            return;
                        }
                        // Same open-entry check as for an insert, but it leaves out the entry
                        // being edited so that entry does not match itself.
                        string strTempTokenNo = dataService.GetScalar("Select TokenNo from NonEmployeeRegister where DateTimeOut is  Null and TokenNo='" + txtTokenNo.Text.Trim().Replace("'", "''") + "' and  ID <> " + ID);

                        if (strTempTokenNo.ToLower().Trim() == txtTokenNo.Text.ToLower().Trim())
                        {
                            this.lblMsg.Text = txtTokenNo.Text + ". This NonEmployee is already checked in!";
                            return;
                        }
                        if (currDateTime.CompareTo(tranDate) < 0)
                        {
                            this.lblMsg.Text = "DateTime In cannot be in future!";
                            return;
                        }

                        // The register update and the UDF update are joined by the "!|~|" marker
                        // and sent in a single ExecCommand call.
                        UpQry = "Update NonEmployeeRegister SET SRegID ='" + SubRegID + "',";
                        UpQry += "TokenNo='" + txtTokenNo.Text.Trim().Replace("'", "''") + "',DateTimeIn='";
                        UpQry += DateFunctions.ConvertDtFormat(DPTimeIn.DateValue) + "',";
                        UpQry += "Remarks='" + txtRemarks.Text.Replace("'", "''") + "',LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                        UpQry += "LastModifiedOn=now() where ID=" + ID + "!|~|";
                        UpQry += UDFLayout.updateBuildControl(MODULE_NAME, Table1, ID);

                        Result = dataService.ExecCommand(UpQry);

                        if (Result == string.Empty)
                            Response.Redirect("NonEmployees.aspx?");
                        else
                        {
                            lblMsg.Text = FOASCommon.GetErrorDescription(Result);
                        }
                    }
                }
                else
                    lblMsg.Text = FOASCommon.GetErrorDescription(Result);
            }

            // Redirecting without the ID leaves edit mode and resets the form.
            if (e.CommandName == "Cancel")
                Response.Redirect("NonEmployees.aspx?");

            if (e.CommandName == "UpdateOutDateTime")
            {
                // CommandArgument is a 1-based row number, so "3" selects Rows[2]; Rows holds only
                // the rows on the current grid page.
                GridViewRow gvw = gvNonEmployeesReg.Rows[(Int32.Parse(e.CommandArgument.ToString()) - 1)];

                string Res;
                string Qry;
                // The entry ID comes from the first cell, which GridViewBind fills while column 0
                // is visible and hides afterwards.
                string ID = gvw.Cells[0].Text;
                DatePicker txtOutTime = (DatePicker)gvw.FindControl("txtActOUTTime");
                string CheckOutDateTime = string.Empty;

                // An empty out time checks the visitor out now; a typed out time must not be later
                // than the current minute.
                if (txtOutTime.DateValue.Trim() == string.Empty)
                {
                    CheckOutDateTime = "'" + DateFunctions.ConvertDtFormat(FOASCommon.GetCurrentDate_DMY_HM()) + "'"; //Only valid for sql based databases
                }
                else
                {
                    CheckOutDateTime = "'" + DateFunctions.ConvertDtFormat(txtOutTime.DateValue) + "'"; //Only valid for sql based databases
                    DateTime tranDate = Convert.ToDateTime(DateFunctions.ConvertDtFormat(txtOutTime.DateValue));
                    DateTime currDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                    if (currDateTime.CompareTo(tranDate) < 0)
                    {
                        this.lblMsg.Text = "DateTime Out cannot be in future!";
                        return;
                    }
                }

                // The out time is already quoted, so it goes into the statement as is.
                Qry = "UPDATE NonEmployeeRegister SET DateTimeOut=" + CheckOutDateTime + ",LastModifiedBy='" + Session["LoginID"].ToString() + "',LastModifiedOn = now() where ID=" + ID;

                Res = dataService.ExecCommand(Qry);

                if (Res == string.Empty)
                    Response.Redirect("NonEmployees.aspx?");
                else
                {
                    string errorMessage = Res.ToLower();
                    // The constraint name is matched in lower case, so the message's casing does
                    // not matter; a match means the out time was not after the in time.
                    if (errorMessage.Contains("ck_nonemployeeregister_timecheck"))
                        this.lblMsg.Text = "DateTime Out should be greater than DateTime In!";
                    else
                        lblMsg.Text = FOASCommon.GetErrorDescription(Res);
                }
            }

            if (e.CommandName == "Delete")
            {
                // Delete access is checked again when the command runs, not only through the
                // hidden grid column.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != string.Empty)
                {
                    lblMsg.Text = AccessMessage;
                    return;
                }
                GridViewRow gvw = gvNonEmployeesReg.Rows[(Int32.Parse(e.CommandArgument.ToString()) - 1)];

                string ID = gvw.Cells[0].Text;
                string Res = dataService.ExecCommand("Delete from NonEmployeeRegister where ID=" + ID);

                if (Res == string.Empty)
                    Response.Redirect("NonEmployees.aspx?");
                else
                    lblMsg.Text = FOASCommon.GetErrorDescription(Res);
            }
        }
        /// <summary>
        /// Clears only the token and remarks boxes; the name, dates and UDF fields keep their
        /// values.
        /// </summary>
        public void ClearFields()
        {
            txtRemarks.Text = "";
            txtTokenNo.Text = "";
        }
        /// <summary>
        /// Lists only open entries (no out time), ordered by in time unless a stored sort column
        /// and direction override that through the DataView.
        /// </summary>
        private void GridViewBind()
        {
            // Each name part is trimmed and the joined result is left-trimmed, so an empty first
            // name with last name "Lee" gives "Lee" rather than " Lee".
            string SQLQuery = " SELECT NE.*, ltrim(trim(N.Name) & ' ' & trim(N.LastName)) as FullName, S1.Name as SubRegister, ";
            SQLQuery += " SU.name as DeptName, SUB.name as Category, Nemp.ImageFileExtn, N.LastName, ";
            SQLQuery += FOASCommon.GetDateFormat("datetimein", "DateTimeInEd");
            SQLQuery += " from ((((NonEmployeeRegister NE ";
            SQLQuery += " Left Join SubTypes S1 on NE.SRegID = S1.ID) ";
            SQLQuery += " Left Join NonEmployees Nemp on NE.TokenNo=Nemp.TokenNo) ";
            SQLQuery += " Left Join SubTypes SU on SU.ID=Nemp.DeptID) ";
            SQLQuery += " Left Join SubTypes SUB on SUB.ID=Nemp.Category) ";
            SQLQuery += " Left Join NonEmployees N on NE.TokenNo = N.TokenNo ";
            SQLQuery += " where NE.DateTimeOut is Null Order By DateTimeIn ";

            // bool.Parse throws on any value other than true or false, and this call sits outside
            // the try block.
            bool Do_Not_Allow_BackDated_Checkouts = bool.Parse(FOASCommon.GetApplicationVarValue("system/Do_Not_Allow_Back_Dated_Checkouts"));

            try
            {
                DataTable dtblNonEmpReg = dataService.GetDataTable(SQLQuery);

                DataView dvwNonEmpReg = dtblNonEmpReg.DefaultView;

                // LastSortDirection carries a leading space, so joining it to the column gives a
                // sort string such as "Name DESC".
                if ((LastSortDirection != string.Empty) && (LastSortColumn != string.Empty))
                    dvwNonEmpReg.Sort = LastSortColumn + LastSortDirection;

                gvNonEmployeesReg.DataSource = dvwNonEmpReg;

                // Columns 0 and 1 are shown during DataBind so their cells receive values, then
                // hidden again; the command handlers read the entry ID from cell 0.
                gvNonEmployeesReg.Columns[0].Visible = true;
                gvNonEmployeesReg.Columns[1].Visible = true;

                gvNonEmployeesReg.DataBind();

                gvNonEmployeesReg.Columns[0].Visible = false;
                gvNonEmployeesReg.Columns[1].Visible = false;

                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != string.Empty)
                {
                    // Without update access the checkout columns 5 and 6 are hidden; without
                    // delete access column 7 is hidden.
                    gvNonEmployeesReg.Columns[5].Visible = false;
                    gvNonEmployeesReg.Columns[6].Visible = false;
                }

                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != string.Empty)
                {
                    gvNonEmployeesReg.Columns[7].Visible = false;
                }

                if (Do_Not_Allow_BackDated_Checkouts == true)
                {
                    gvNonEmployeesReg.Columns[5].Visible = false; //To disable the current checkout
                }
            }
            catch (Exception ex)
            {
                lblMsg.Text = ex.Message;
            }
        }
        /// <summary>
        /// The grid is rebound because the data source is not kept between requests.
        /// </summary>
        protected void gvNonEmployeesReg_PageIndexChanging(Object sender, GridViewPageEventArgs E)
        {
            gvNonEmployeesReg.PageIndex = E.NewPageIndex;
            GridViewBind();
        }
        /// <summary>
        /// The direction toggles even when the column changes: after sorting A descending, a click
        /// on B sorts B ascending. The first sort of a page is descending.
        /// </summary>
        protected void gvNonEmployeesReg_Sorting(object sender, GridViewSortEventArgs e)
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
        protected void gvNonEmployeesReg_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is changed; the current sort state is passed along with
                // "DateTime In".
                FOASCommon.MakeGridViewHeaderClickable(gvNonEmployeesReg, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
            }
        }
        /// <summary>
        /// Returns an empty string when the token is usable; otherwise it returns the message to
        /// show. An inactive status is reported first. Expiry is checked only when both validity
        /// dates are set. A token with no row is reported as invalid, and a query exception returns
        /// its own message.
        /// </summary>
        private string IsValidNonEmployee()
        {
            string errMessage = String.Empty;
            string strTokenNo = txtTokenNo.Text.Trim();

            string strQuery = " SELECT NE.Name, NE.IsActive as IsActive, NE.ValidFrom as ValidFrom, NE.ValidTo as ValidTo, ";
            // Expired is 0 when today falls within the validity range, ends included, so a ValidTo
            // of today still counts as valid.
            strQuery += " iif((date() >= NE.ValidFrom and date() <= NE.ValidTo), 0, 1) as Expired ";
            strQuery += " From NonEmployees NE ";
            strQuery = strQuery + " Where NE.TokenNo='" + strTokenNo.Replace("'", "''") + "'";

            try
            {

                DataTable ds = dataService.GetDataTable(strQuery);

                if (ds.Rows.Count > 0)
                {
                    // The value is compared as text, so a boolean column whose text is "False"
                    // matches once lowered.
                    if (ds.Rows[0]["IsActive"].ToString().ToLower() == "false") // Checks if NonEmployee is active
                        errMessage = strTokenNo + ". This NonEmployee's status is inactive!";
                    else if ((ds.Rows[0]["ValidFrom"].ToString() != "") && (ds.Rows[0]["ValidTo"].ToString() != ""))
                    {
                        if (ds.Rows[0]["Expired"].ToString() != "0") // Checks if NonEmployee is expired
                            errMessage = strTokenNo + ". This NonEmployee's period has expired!";
                    }
                }
                // If control is here, then all things are OK.
                else
                    errMessage = strTokenNo + ". This Token No. is invalid!";
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
            }

            return errMessage;
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before the base OnInit.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// On postback the UDF controls are rebuilt with no data during init, before Page_Load and
        /// the command handlers, so that Page_Command's ValidateBuildControls and
        /// updateBuildControl find them in Table1.
        /// </summary>
        private void InitializeComponent()
        {

            if (IsPostBack)
            {
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }


        }
        #endregion
    }
}
