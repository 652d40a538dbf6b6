/*
 * Checks contract workers in and out of the "Contractor Register". Every request first needs the
 * 'E' right. On the first request the page fills the grid of open entries (no DateTimeOut). It
 * then either prepares a blank check-in form or loads one entry by the query-string ID. The 'I',
 * 'V', 'U' and IsEntryEditable checks hide the submit and cancel buttons when denied. Page_Command
 * handles Save (insert or update), Cancel, UpdateOutDateTime and Delete, and redirects back to
 * this page on success. User-defined fields in Table1 are built in OnInit on postbacks and in
 * Page_Load on first requests.
 */
using System;
using System.Data;
using FOAS.CodeLibrary;
using System.IO;


namespace FOAS.registers
{
    public partial class ContractWorkers : FOAS.CodeLibrary.basePage
    {
        protected string DEFAULT_REG = "";
        private const string MODULE_NAME = "Contractor Register";
        /// <summary>
        /// Each access check overwrites this. An empty string means the right is granted, and any
        /// other value is the message to show.
        /// </summary>
        protected string AccessMessage;

        protected void Page_Load(object sender, EventArgs e)
        {
            spWFloor.Visible = false;
            spLName.Visible = false;
            
            txtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtTokenNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtTokenNo.Attributes.Add("onblur", "javascript:return getTokenDetails()");
                       
            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table2);
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            // This gate runs on every request, postbacks included. Hiding divMain and returning
            // skips all first-load setup below.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                this.FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            if (!IsPostBack)
            {
                // The session's date format is copied to a hidden field so the client side can
                // read it.
                hdnDtFormat.Value = Session["DTFormat"].ToString();
                SetFocus(txtTokenNo);
                FOASCommon.SetGridSettings(gvContractWorkerReg);              
                string ID = string.Empty;
                GridViewBind();
                imgConWorker.ImageUrl = FOASCommon.GetNoImageURL();
                FOASCommon.ToolTip(MODULE_NAME, ContractWorkerSearchTable);
                if (Request["ID"] == null)
                {
                    imgConWorker.ImageUrl = FOASCommon.GetNoImageURL();
                    // Builds the user-defined field controls with no data, so a new entry starts
                    // blank.
                    UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    // Defaults the check-in time to the current date and time.
                    this.DPTimeIn.DateValue = FOASCommon.GetCurrentDate_DMY_HM();
                }
                else
                {
                    ID = Request["ID"].ToString();
                    // Without the 'V' right, the row is not loaded and only blank user-defined
                    // fields are built.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != "")
                    {
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;
                        UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                        return;
                    }
                    string lsName = "";
                    // Joins the register entry to the worker master by TokenNo and to three
                    // SubTypes lookups for sub-register, department and category. GetDateFormat
                    // appends the formatted DateTimeFMT column. This dialect (iif, now(), &) needs
                    // the nested parentheses to chain more than one join.
                    string detailsSQL = " Select CW.*, C.ImageFileExtn, C.Name , C.LastName, S1.NAME AS SubRegister, SU.Name as DeptName, SUB.Name as Category, ";
                    detailsSQL += FOASCommon.GetDateFormat("datetimein", "DateTimeFMT");
                    detailsSQL += " from (((ContractworkerRegister CW ";
                    detailsSQL += " Left Join Contractworkers C on CW.TokenNo=C.TokenNo) ";
                    detailsSQL += " Left Join SubTypes S1 on CW.SRegID=S1.ID) ";
                    detailsSQL += " Left Join SubTypes SU on SU.ID=C.DEPTID) ";
                    detailsSQL += " Left Join SubTypes SUB on SUB.ID=C.Category ";
                    // SqlNumber makes the ID numeric text. For example, "abc" becomes "0".
                    detailsSQL = detailsSQL + " Where CW.ID=" + SqlNumber(ID);
                    DataTable dtblContractWorkersUpdate = dataService.GetDataTable(detailsSQL);
                    if (dtblContractWorkersUpdate.Rows.Count > 0)
                    {
                        // If several rows came back, the fields would end up holding the last
                        // row's values.
                        foreach (DataRow drContract in dtblContractWorkersUpdate.Rows)
                        {
                            // A char between two strings concatenates as text. With Name "A" and
                            // LastName "", this gives "A ", and the Trim below reduces it to "A".
                            lsName = drContract["Name"].ToString() + ' ' + drContract["LastName"].ToString();
                            txtTokenNo.Text = drContract["TokenNo"].ToString();
                            txtName.Text = lsName.Trim();
                            DPTimeIn.DateValue = drContract["DateTimeFMT"].ToString();
                            txtRemarks.Text = drContract["Remarks"].ToString();
                            txtDept.Text = drContract["DeptName"].ToString();
                            txtSubRegister.Value = drContract["SubRegister"].ToString();
                            txtCategory.Text = drContract["Category"].ToString();

                            // The path built with true as the second argument is the one tested
                            // with File.Exists.
                            this.imgConWorker.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_ContractWorker, true) + this.txtTokenNo.Text + "." + drContract["ImageFileExtn"];
                            if (System.IO.File.Exists(this.imgConWorker.ImageUrl) == true)
                            {
                                // On success the path is rebuilt without that argument. The
                                // ?time=ticks suffix differs on every request, so the browser
                                // fetches the current photo instead of a cached one.
                                this.imgConWorker.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_ContractWorker) + this.txtTokenNo.Text + "." + drContract["ImageFileExtn"] + "?time=" + System.DateTime.Now.Ticks;
                            }
                            else
                            {
                                imgConWorker.ImageUrl = FOASCommon.GetNoImageURL();
                            }
                        }
                        // Building the user-defined fields from the loaded table lets them show
                        // the stored values.
                        UDFLayout.BuildControl(MODULE_NAME, dtblContractWorkersUpdate, Table1);
                    }
                    // This runs after the data is loaded, so a user without the 'U' right still
                    // sees the entry but gets no buttons.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != "")
                    {
                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                        return;
                    }
                    AccessMessage = FOASCommon.IsEntryEditable(MODULE_NAME, ID);
                    if (AccessMessage != "")
                    {
                        btnimgSubmit.Visible = false;
                        imgbtnCancel.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
            }
        }

        public void ClearFields()
        {
            txtRemarks.Text = "";
            txtTokenNo.Text = "";
            gvContractWorkerReg.Visible = true;
        }

        /// <summary>
        /// Returns the ID of the SubTypes child named SubRegisterName, under the Register row named
        /// ST_CODE_REG_NAME_CONTRACTWORKERS. Save writes it into SRegID in quotes.
        /// </summary>
        public string GetCboSubregisterID(string SubRegisterName)
        {
            string ssql = " Select ID from SubTypes where ParentID=";
            ssql = ssql + " (Select ID from Subtypes where Code='Register' and Name = '" + FOASCommon.ST_CODE_REG_NAME_CONTRACTWORKERS + "')";
            ssql = ssql + " and Name='" + SqlText(SubRegisterName) + "'";
            return dataService.GetScalar(ssql);
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal. For example,
        /// O'B becomes O''B. Null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the canonical form of a whole number, or "0" when the value is not one. For
        /// example, "007" becomes "7", " 12 " becomes "12" (the default style allows surrounding
        /// spaces), and "x1" becomes "0".
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "0";
        }

        /// <summary>
        /// Lists the register entries that are still open, oldest check-in first unless a sort was
        /// chosen. Afterwards it hides the action columns the user may not use.
        /// </summary>
        private void GridViewBind()
        {
            string sSQL = string.Empty;
            try
            {
                // The ltrim keeps FullName from starting with a space when Name is empty.
                sSQL = " Select CW.*, C.ImageFileExtn, C.Name, C.LastName, ltrim(trim(C.Name) & ' ' & trim(C.LastName)) as FullName, ";
                sSQL += " S1.NAME AS SubRegister, SU.Name as DeptName, SUB.Name as Category, ";
                sSQL += FOASCommon.GetDateFormat("DateTimeIn", "DateTimeInEd");
                sSQL += " from (((ContractworkerRegister CW ";
                sSQL += " Left Join SubTypes S1 on CW.SRegID=S1.ID) ";
                sSQL += " Left Join Contractworkers C on CW.TokenNo=C.TokenNo) ";
                sSQL += " Left Join SubTypes SU on SU.ID=C.DEPTID) ";
                sSQL += " Left Join SubTypes SUB on SUB.ID=C.Category ";
                sSQL += " Where CW.DateTimeOut is Null order by CW.DateTimeIn ";
                // bool.Parse accepts only true or false text, in any case. Anything else throws
                // into the catch below before the grid is bound.
                bool lbNotBackDated = bool.Parse(FOASCommon.GetApplicationVarValue("system/Do_Not_Allow_Back_Dated_Checkouts"));
                
                DataTable dtWorkersRegisterDetails = dataService.GetDataTable(sSQL);
                DataView dvSortedView = dtWorkersRegisterDetails.DefaultView;
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    // The direction strings carry a leading space, so "DateTimeIn" + " DESC" gives
                    // "DateTimeIn DESC".
                    dvSortedView.Sort = LastSortColumn + LastSortDirection;
                }

                gvContractWorkerReg.DataSource = dvSortedView;
                // Columns 0 and 1 are visible during DataBind so their cells get filled, then
                // hidden so they don't render. UpdateOutDateTime and Delete read the row ID from
                // Cells[0].
                gvContractWorkerReg.Columns[0].Visible = true;
                gvContractWorkerReg.Columns[1].Visible = true;
                gvContractWorkerReg.DataBind();
                gvContractWorkerReg.Columns[0].Visible = false;
                gvContractWorkerReg.Columns[1].Visible = false;

                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != "")
                {
                    gvContractWorkerReg.Columns[5].Visible = false; //Out Date Time
                    gvContractWorkerReg.Columns[6].Visible = false; //Edit
                }
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    gvContractWorkerReg.Columns[7].Visible = false; //Delete
                }
                // When back-dated checkouts are disallowed, the out-time column is hidden even for
                // users with the 'U' right.
                if (lbNotBackDated)
                {
                    gvContractWorkerReg.Columns[5].Visible = false; //Out Date Time
                }
            }
            catch (Exception sqlerror)
            {
                lblMsg.Text = FOASCommon.GetErrorDescription(sqlerror.Message);
            }
        
        }

        /// <summary>
        /// Dispatches by CommandName. The four names are distinct, so at most one branch acts per
        /// call.
        /// </summary>
        protected void Page_Command(Object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            if (e.CommandName == "Save")
            {
                string lsSql = string.Empty;
                string lsMsg = string.Empty;
                string lsID = string.Empty;
                string lsSubRegID=GetCboSubregisterID(txtSubRegister.Value);
                string lsReturnID = string.Empty;
                // A non-empty result from the user-defined field validation skips saving, and the
                // message is shown in the final else branch.
                lsMsg = UDFLayout.ValidateBuildControls(MODULE_NAME, Table1);
                // Convert.ToDateTime throws on text it cannot parse.
                System.DateTime ldtDateIn = Convert.ToDateTime(DateFunctions.ConvertDtFormat(this.DPTimeIn.DateValue));
                // The current time is cut to the minute. At 10:15:40, an entered 10:15 compares
                // equal and passes, but 10:16 is rejected as future.
                System.DateTime ldtDateTimeIn = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                if (lsMsg == "")
                {
                     if (Request["ID"] != null)
                    {
                        lsID = Request.QueryString["ID"].ToString();
                    }
                    // No ID means a new check-in. A blank token then does nothing and shows no
                    // message.
                    if (lsID == string.Empty)
                    {
                        if (txtTokenNo.Text.Trim() != "")
                        {
                            string lsValid = IsValidContractor();
                            if (lsValid != string.Empty)
                            {
                                lblMsg.Text = lsValid;
                                return;
                            }
                            // Looks for an open entry with the same token. Both sides are compared
                            // in lowercase, so a stored "ab12" blocks an entered "AB12".
                            string lsTokenno = dataService.GetScalar("Select TokenNo from Contractworkerregister where DateTimeOut is  Null and TokenNo='" + SqlText(txtTokenNo.Text.Trim()) + "'");
                            if (lsTokenno.ToLower() == txtTokenNo.Text.ToLower())
                            {
                                lblMsg.Text = txtTokenNo.Text + ". This Contractor is already checked in!";
                                return;
                            }
                            if (ldtDateTimeIn.CompareTo(ldtDateIn) < 0)
                            {
                                lblMsg.Text = "DateTime In cannot be in future!";
                                return;
                            }
                            lsSql = "Insert into Contractworkerregister(SRegID,TokenNo,DateTimeIn,Remarks,CreatedBy,CreatedOn) values ";
                            lsSql = lsSql + "('" + lsSubRegID + "','" + SqlText(txtTokenNo.Text.Trim());
                            lsSql = lsSql + "','" + DateFunctions.ConvertDtFormat(DPTimeIn.DateValue) + "','";
                            lsSql = lsSql + SqlText(txtRemarks.Text) + "','" + Session["LoginID"].ToString() + "',now())";

                            // The ref argument returns the new row's ID, which the user-defined
                            // field update needs.
                            lsMsg = dataService.ExecCommand(lsSql, ref lsReturnID);

                            if (lsMsg == string.Empty)
                            {
                                lsSql = "";
                                lsSql = UDFLayout.updateBuildControl(MODULE_NAME, Table1, lsReturnID);
                                lsMsg = dataService.ExecCommand(lsSql);
                            }
                            else
                            {
                                lblMsg.Text = FOASCommon.GetErrorDescription(lsMsg);
                            }

                            if (lsMsg == string.Empty)
                            {
                                // Redirecting reloads the page with an empty form and a fresh
                                // grid.
                                Response.Redirect("Contractworkers.aspx?");
                            }
                            else
                            {
                                // A failure on the SRegID foreign key is reported as an invalid
                                // Token No.
                                if (lsMsg.Contains("FK_ContractWorkerRegister_SRegID"))
                                {
                                    lblMsg.Text = txtTokenNo.Text + ". This Token No. is invalid!";
                                }
                                else
                                {
                                    lblMsg.Text = FOASCommon.GetErrorDescription(lsMsg);
                                }
                            }
                        }
                    }
                    else
                    {
                        string lsValid = IsValidContractor();
                        if (lsValid != string.Empty)
                        {
                            lblMsg.Text = lsValid;
                            return;
                        }
                        // Excludes this entry's own ID, so saving the same entry again is not
                        // treated as a duplicate check-in.
                        string lsTokenno = dataService.GetScalar("Select TokenNo  from Contractworkerregister where DateTimeOut is  Null and TokenNo='" + SqlText(txtTokenNo.Text.Trim()) + "' and ID <> " + SqlNumber(lsID));
                        if (lsTokenno.ToLower() == txtTokenNo.Text.ToLower())
                        {
                            lblMsg.Text = txtTokenNo.Text + ". This Contractor is already checked in!";
                            return;
                        }
                        if (ldtDateTimeIn.CompareTo(ldtDateIn) < 0)
                        {
                            lblMsg.Text = "DateTime In cannot be in future!";
                            return;
                        }
                        // The '!|~|' marker joins the update with the user-defined field SQL, so
                        // both go in one ExecCommand call.
                        lsSql = "Update Contractworkerregister SET SRegID='" + lsSubRegID + "', TokenNo='" + SqlText(txtTokenNo.Text.Trim()) + "', DateTimeIn = '" + DateFunctions.ConvertDtFormat(DPTimeIn.DateValue.Trim()) + "',Remarks  = '" + SqlText(txtRemarks.Text) + "',LastModifiedBy = '" + Session["LoginID"].ToString() + "',LastModifiedOn = now() where ID=" + SqlNumber(lsID) + "!|~|";

                        lsSql = lsSql + UDFLayout.updateBuildControl(MODULE_NAME, Table1, lsID);

                        lsMsg = dataService.ExecCommand(lsSql);
                        if (lsMsg == string.Empty)
                        {
                            Response.Redirect("Contractworkers.aspx?");
                        }
                        else
                        {
                            lblMsg.Text = FOASCommon.GetErrorDescription(lsMsg);
                        }
                    }
                }
                else
                {
                    lblMsg.Text = FOASCommon.GetErrorDescription(lsMsg);

                }
            }
            if (e.CommandName == "Cancel")
            {
                Response.Redirect("ContractWorkers.aspx?");
            }
            if (e.CommandName == "UpdateOutDateTime")
            {
                System.Web.UI.WebControls.GridViewRow dgItem;
                // CommandArgument is a 1-based row number on the current grid page. For example,
                // "3" selects Rows[2].
                dgItem = gvContractWorkerReg.Rows[Convert.ToInt32(e.CommandArgument.ToString()) - 1];

                string sSQL = string.Empty;
                string lsSubRegID = GetCboSubregisterID(txtSubRegister.Value);
                string lsID = dgItem.Cells[0].Text;
                string sErrMsg = string.Empty;
                FOAS._controls.DatePicker ldtTimeout = (FOAS._controls.DatePicker)dgItem.FindControl("txtActOUTTime");
                string lsTimeOut = string.Empty;
                
                // A blank out-time takes the current time and skips the future check.
                if (ldtTimeout.DateValue.Trim() == "")
                {
                    // The quotes are part of lsTimeOut, so the value drops straight into the SQL
                    // below.
                    lsTimeOut = "'" + DateFunctions.ConvertDtFormat(FOASCommon.GetCurrentDate_DMY_HM()) + "'";
                }
                else
                {
                    lsTimeOut = "'" + DateFunctions.ConvertDtFormat(ldtTimeout.DateValue) + "'";
                    System.DateTime rdtOut = Convert.ToDateTime(DateFunctions.ConvertDtFormat(ldtTimeout.DateValue));
                    // This is cut to the minute for the same reason as ldtDateTimeIn in Save.
                    System.DateTime rdtCurrDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                    if (rdtCurrDateTime.CompareTo(rdtOut) < 0)
                    {
                        lblMsg.Text = "DateTime Out cannot be in future!";
                        return;
                    }
                }
                sSQL = "Update ContractWorkerRegister SET DateTimeOut=" + lsTimeOut + ",LastModifiedBy='" + Session["LoginID"].ToString() + "',LastModifiedOn=now() where ID=" + lsID;
                sErrMsg = dataService.ExecCommand(sSQL);
                if (sErrMsg == string.Empty)
                {
                    Response.Redirect("Contractworkers.aspx?");
                }
                else
                {
                    string lLowerCase = sErrMsg.ToLower();

                    // The error text is lowercased so this constraint name matches in any case. It
                    // is shown as a readable message.
                    if (lLowerCase.Contains("ck_contractworkerregister_timecheck"))
                    {
                        lblMsg.Text = "DateTime Out should be greater than DateTime In!";
                    }
                    else
                    {
                        lblMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                    }
                }
            }
            if (e.CommandName == "Delete")
            {
                // The 'D' right is checked again here, not only by hiding the Delete column.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblMsg.Text = AccessMessage;
                    return;
                }
                System.Web.UI.WebControls.GridViewRow dgItem;
                dgItem = gvContractWorkerReg.Rows[Convert.ToInt32(e.CommandArgument.ToString()) - 1];
                string lsID = dgItem.Cells[0].Text;
                string sSQL = string.Empty;
                sSQL = "Delete from ContractWorkerRegister where ID=" + lsID;
                string sErrMsg = dataService.ExecCommand(sSQL);
                if (sErrMsg == string.Empty)
                {

                    Response.Redirect("ContractWorkers.aspx?");
                    return;
                }
                lblMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
            }
        }
        
        /// <summary>
        /// Changing the page needs a rebind, because the grid is not bound from view state here.
        /// </summary>
        protected void gvContractWorkerReg_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            gvContractWorkerReg.PageIndex = e.NewPageIndex;
            GridViewBind();
        }
        protected void imgbtnCancel_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("ContractWorkers.aspx?");
        }
        /// <summary>
        /// Returns an empty string when the token belongs to an active worker whose validity period
        /// includes today. Otherwise it returns a message, so Save stops.
        /// </summary>
        private string IsValidContractor()
        {
            string sErrMsg = string.Empty;
            string lsWorkerID = txtTokenNo.Text.Trim();
            string lsSQL = " SELECT CW.Name,CW.IsActive, CW.ValidFrom, CW.ValidTo, ";
            // Expired is 0 when today lies within ValidFrom to ValidTo, both ends included, and 1
            // otherwise.
            lsSQL += " iif((date() >= CW.ValidFrom and date() <= CW.ValidTo), 0, 1) as Expired ";
            lsSQL += " From ContractWorkers CW ";
            lsSQL = lsSQL + " Where CW.TokenNo='" + SqlText(lsWorkerID) + "'";
            try
            {
                DataTable dtbl = dataService.GetDataTable(lsSQL);
                if (dtbl.Rows.Count > 0)
                {
                    // A boolean column turns into "True" or "False" as text, so the lowercase
                    // compare catches inactive workers.
                    if (dtbl.Rows[0]["IsActive"].ToString().ToLower() == "false")
                    {
                        sErrMsg = lsWorkerID + ". This Contractor's status is inactive!";
                    }
                    else if (dtbl.Rows[0]["ValidFrom"].ToString() != "" && dtbl.Rows[0]["ValidTo"].ToString() != "" && dtbl.Rows[0]["Expired"].ToString() != "0")
                    {
                        sErrMsg = lsWorkerID + ". This Contractor's period has expired!";
                    }
                }
                else
                {
                    sErrMsg = lsWorkerID + ". This Token No. is invalid!";
                }
                return sErrMsg;
            }
            catch (Exception ex)
            {
                // Any query error is returned as the message, so the caller shows it and does not
                // save.
                return ex.Message;
            }
        }

        /// <summary>
        /// Any direction other than " DESC", including the empty one before the first sort, becomes
        /// " DESC". The direction is not reset when the column changes. After an ascending sort on
        /// one column, clicking another sorts it descending.
        /// </summary>
        protected void gvContractWorkerReg_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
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
        protected void gvContractWorkerReg_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(gvContractWorkerReg, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
            }
        }
        /// <summary>
        /// On postbacks the user-defined controls are rebuilt during Init, so they exist before
        /// posted values and view state are loaded into them. First requests build them in
        /// Page_Load instead.
        /// </summary>
        private void InitializeComponent()
        {
            if (IsPostBack)
            {
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }
        }
        /// <summary>
        /// The controls are built before base.OnInit runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
    }
}
