/*
 * Code-behind for a register page that records entries (sub-register, name, quantity, remarks,
 * time in) and lists the open ones, those with no time out, for the selected sub-register.
 * Page_Load runs the access checks, fills the sub-register dropdown and binds the grid, and when
 * the query string carries an id it loads that entry into the form for editing. Page_Command
 * handles Save (insert or update, plus the user-defined field values produced by UDFLayout),
 * Cancel, setting a row's time out, and deleting a row. Each successful change redirects back with
 * a SubRegister query value, so the reloaded page lists the same sub-register. GridViewBind is the
 * only code that queries and binds the grid; paging, sorting and dropdown changes all call it,
 * with sort state kept in LastSortColumn and LastSortDirection.
 */
#region Library Imports
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;
#endregion

namespace FOAS.registers
{
    public partial class Miscellaneous : FOAS.CodeLibrary.basePage
    {
        #region Class Declarations
        /// <summary>
        /// Key for every access check, tooltip, UDF build and editability lookup on this page, so
        /// changing it changes which settings apply.
        /// </summary>
        private const string MODULE_NAME = "Miscellaneous Register";
        /// <summary>
        /// Holds the result of the most recent access call: empty means allowed, any other text is
        /// the message to show. Each check overwrites it, including the checks inside GridViewBind.
        /// </summary>
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // These keystroke filters run only in the browser; on the server, values are still
            // escaped by SqlText and SqlNumber before they go into SQL.
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtQty.Attributes.Add("onkeypress", "return isFloat(event,this.value);");
            txtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table2);

            #region Check for View Access

            // The "E" check gates the whole page: on failure the main block is hidden and the
            // method returns before anything loads, on first load and on postback alike.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            #endregion

            // First load only; on postback the controls keep their posted state and the grid is
            // rebound only by the event handlers.
            if (!IsPostBack)
            {
                SetFocus(cbosubreg);
                FOASCommon.SetGridSettings(gvMiscelleous);
                string strID = string.Empty;
                // Defaults the time-in picker to the current time; in edit mode it is overwritten
                // from the stored row.
                DPDate.DateValue = FOASCommon.GetCurrentDate_DMY_HM();

                // The dropdown must be filled before the grid binds, because GridViewBind filters
                // on its selected value.
                FillDropDown();
                GridViewBind();

                FOASCommon.ToolTip(MODULE_NAME, MiscellaneousSearchTable);
                gvMiscelleous.Visible = true;

                #region Check for Screen Access
                // With no id in the query string the form is in new-entry mode, and the "I" check
                // decides whether Save and Cancel stay visible.
                if (Request["id"] == null)
                {
                    UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        btnImgSave.Visible = false;
                        btnImgCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else
                {

                    #region "Edit Mode"
                    // The raw id is only ever used through SqlNumber, so a non-numeric id such as
                    // "abc" queries ID=0 and finds no row.
                    strID = Request["id"].ToString();
                    
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != "")
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        btnImgSave.Visible = false;
                        btnImgCancel.Visible = false;
                        UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                    }
                    else
                    {
                        // The DateTimeFMT alias produced here is the column read into the date
                        // picker below.
                        string strSQL = " Select *, " + FOASCommon.GetDateFormat("datetimein", "DateTimeFMT");
                        strSQL = strSQL + " from vwMiscellaneousregister_List where ID=" + SqlNumber(strID);
                        DataTable rstData = dataService.GetDataTable(strSQL);
                        if (rstData.Rows.Count > 0)
                        {
                            // If several rows came back, the form would end up with the last row's
                            // values.
                            foreach (DataRow row in rstData.Rows)
                            {
                                // When no item has the stored value, FindByValue returns null,
                                // IndexOf gives -1, and setting -1 clears the selection.
                                cbosubreg.SelectedIndex = cbosubreg.Items.IndexOf(cbosubreg.Items.FindByValue(row["SregID"].ToString()));
                                txtName.Text = row["Name"].ToString();
                                txtQty.Text = row["Qty"].ToString();
                                DPDate.DateValue = (row["DateTimeFMT"].ToString());
                                txtRemarks.Text = row["Remarks"].ToString();
                            }
                            // Rebinds after the entry's sub-register is selected, so the list
                            // shows that sub-register's open entries.
                            GridViewBind();
                            UDFLayout.BuildControl(MODULE_NAME, rstData, Table1);
                            FOASCommon.ToolTip(MODULE_NAME, MiscellaneousSearchTable);
                        }
                        // The checks run in order: "V", then "U", then IsEntryEditable. Any
                        // failure hides Save and Cancel and shows the message from that check.
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                        if (AccessMessage != "")
                        {
                            btnImgSave.Visible = false;
                            btnImgCancel.Visible = false;
                            FOASAccessError.ErrorMessage = AccessMessage;
                        }
                        else
                        {
                            AccessMessage = FOASCommon.IsEntryEditable(MODULE_NAME, strID);
                            if (AccessMessage != "")
                            {
                                btnImgSave.Visible = false;
                                btnImgCancel.Visible = false;
                                FOASAccessError.ErrorMessage = AccessMessage;
                            }
                        }
                    }

                    #endregion
                }
                #endregion

                #region Query String Variable
                // The SubRegister value comes from the redirects after save, check-out and delete.
                // It is applied last, so it decides which list the page shows.
                if (Request["SubRegister"] != null)
                {
                    cbosubreg.SelectedIndex = cbosubreg.Items.IndexOf(cbosubreg.Items.FindByValue(Request["SubRegister"].ToString()));
                    GridViewBind();
                }
                #endregion
            }
        }


        private void FillDropDown()
        {
            cbosubreg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_MISCELLANEOUS);
            cbosubreg.DataTextField = "Name";
            cbosubreg.DataValueField = "ID";
            cbosubreg.DataBind();
        }
        private void ClearFields()
        {

            cbosubreg.SelectedIndex = 0;
            txtName.Text = "";
            txtQty.Text = "";
            txtRemarks.Text = "";

            lblMessg.Visible = false;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Brien
        /// becomes O''Brien. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Passes only text that parses as a long, normalised: " 12 " gives "12", "-5" gives "-5",
        /// while "abc", null or a value too large for a long all give "0".
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "0";
        }

        /// <summary>
        /// Lists entries of the selected sub-register that have no DateTimeOut, ordered by time in,
        /// then applies any saved sort and hides the action columns according to the "U" and "D"
        /// checks and the back-dated-checkout setting.
        /// </summary>
        private void GridViewBind()
        {
            string strSQL = string.Empty;
            strSQL = "Select *, " + FOASCommon.GetDateFormat("DateTimeIn", "DateTimeInEd");
            strSQL = strSQL + " from vwMiscellaneousregister_List where DateTimeOut is Null and SRegID=" + SqlNumber(cbosubreg.SelectedValue.Trim()) + " order by datetimein";

            // bool.Parse accepts only "true" or "false" in any letter case. It runs before the
            // try, so the catch below does not handle its exceptions.
            bool doNotAllowBackDatedCheckout = bool.Parse(FOASCommon.GetApplicationVarValue("system/Do_Not_Allow_Back_Dated_Checkouts"));

            DataTable rstData;
            try
            {
                rstData = new DataTable();
                rstData = dataService.GetDataTable(strSQL);
                DataView dataView = rstData.DefaultView;

                // The sort applies only when both parts are set, e.g. column "Name" plus " DESC"
                // gives the sort string "Name DESC".
                if ((LastSortDirection != string.Empty) && (LastSortColumn != string.Empty))
                {
                    dataView.Sort = LastSortColumn + LastSortDirection;
                }

                gvMiscelleous.DataSource = dataView;
                // Column 0 is made visible just for the bind so that its cells get the row ID
                // text, which the check-out and delete commands later read from Cells[0]; it is
                // hidden again for display.
                gvMiscelleous.Columns[0].Visible = true;
                gvMiscelleous.DataBind();
                gvMiscelleous.Columns[0].Visible = false;

                // Failing "U" hides columns 4 and 5, and failing "D" hides column 6. These calls
                // also overwrite AccessMessage for the rest of the request.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != "")
                {
                    gvMiscelleous.Columns[4].Visible = false;
                    gvMiscelleous.Columns[5].Visible = false;
                }

                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    gvMiscelleous.Columns[6].Visible = false;
                }

                // This setting hides column 4 even when "U" access is granted.
                if (doNotAllowBackDatedCheckout)
                {
                    gvMiscelleous.Columns[4].Visible = false; // masking the checkout updating image
                }
            }
            catch (Exception _error)
            {
                
                // On failure the message is shown and the grid keeps whatever it held before.
                lblMessg.Text = FOASCommon.GetErrorDescription(_error.Message);
            }
            // Runs outside the try, so the caption is set even when the query fails.
            tdRegListCaption.InnerHtml = "&nbsp;Miscellanous Register : " + cbosubreg.SelectedItem.Text;
        }

        /// <summary>
        /// Dispatches on CommandName. Response.Redirect ends the request, so a redirecting branch
        /// never reaches the later ones.
        /// </summary>
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            

            if (e.CommandName == "Cancel")
            {
                // Returns to the bare page, dropping both id and SubRegister from the query
                // string.
                Response.Redirect("Miscellaneous.aspx");
            }
            #region Save Functionality

            if (e.CommandName == "Save")
            {
                string strErrMsg = string.Empty;
                string strID = string.Empty;
                string strSQL = string.Empty;

                // UDF validation runs before anything else, and any message stops the save.
                string ErrorMessage = UDFLayout.ValidateBuildControls(MODULE_NAME, Table1);
                if (ErrorMessage.Trim().Length > 0)
                {
                    lblMessg.Text = ErrorMessage;
                    return;
                }

                // A blank quantity is stored as "0" for both insert and update.
                if (txtQty.Text.Trim() == string.Empty) txtQty.Text = "0";



                // An id in the query string means update; no id means insert.
                if (Request["id"] != null)
                {
                    strID = Request.QueryString["id"].ToString();
                }
                if (strID == string.Empty)
                {
                    #region Validations
                    DateTime dtmDateTimeIn = Convert.ToDateTime(DateFunctions.ConvertDtFormat(DPDate.DateValue));
                    // The current time is cut to whole minutes, e.g. at 10:42:37 the limit is
                    // 10:42:00. An entry of 10:42 compares equal and passes, while 10:43 is
                    // rejected.
                    DateTime dtmCurrentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

                    if (dtmCurrentTime.CompareTo(dtmDateTimeIn) < 0)
                    {
                        lblMessg.Text = "DateTime In cannot be in future!";
                        return;
                    }

                    #endregion

                    // Every value here, including the numeric SRegID, is written as a quoted
                    // literal; ExecCommand passes the new record's ID back through strID.
                    strSQL = "Insert into Miscellaneousregister(SRegID,Name,Qty,Remarks,DateTimeIn,CreatedBy,CreatedOn) Values('"; ;
                    strSQL = strSQL + SqlNumber(cbosubreg.SelectedValue) + "','" + SqlText(txtName.Text) + "','" + SqlText(txtQty.Text) + "','";
                    strSQL = strSQL + SqlText(txtRemarks.Text) + "','" + SqlText(DateFunctions.ConvertDtFormat(DPDate.DateValue)) + "','";
                    strSQL = strSQL + Session["LoginID"].ToString() + "',now())";

                    strErrMsg = dataService.ExecCommand(strSQL, ref strID);
                    if (strErrMsg == string.Empty)
                    {
                        strSQL = "";

                        // The UDF statement needs the new ID, so it runs as a second call, and
                        // only after the insert succeeded.
                        strSQL = UDFLayout.updateBuildControl(MODULE_NAME, Table1, strID);
                        strErrMsg = dataService.ExecCommand(strSQL);
                    }
                    else
                    {
                        lblMessg.Text = FOASCommon.GetErrorDescription(strErrMsg);
                    }
                    if (strErrMsg == string.Empty)
                    {
                        Response.Redirect("Miscellaneous.aspx?SubRegister=" + cbosubreg.SelectedValue );
                    }
                    else
                    {
                        lblMessg.Text = FOASCommon.GetErrorDescription(strErrMsg);
                    }
                }
                else
                {
                    #region Validations
                    DateTime dtmDateTimeIn = Convert.ToDateTime(DateFunctions.ConvertDtFormat(DPDate.DateValue));
                    DateTime dtmCurrentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

                    if (dtmCurrentTime.CompareTo(dtmDateTimeIn) < 0)
                    {
                        lblMessg.Text = "DateTime In cannot be in future!";
                        return;
                    }
                    #endregion

                    // The update repeats the same future-time check as the insert before building
                    // its statement.
                    strSQL = " Update Miscellaneousregister set SregID=" + SqlNumber(cbosubreg.SelectedValue) + ",";
                    strSQL = strSQL + " DateTimeIn='" + SqlText(DateFunctions.ConvertDtFormat(DPDate.DateValue)) + "',";
                    strSQL = strSQL + " Name='" + SqlText(txtName.Text) + "', Qty='" + SqlText(txtQty.Text) + "', Remarks='" + SqlText(txtRemarks.Text) + "',";
                    strSQL = strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "', LastModifiedOn = Now()";
                    // The "!|~|" marker joins the row update and the UDF statement into one string
                    // passed to a single ExecCommand call.
                    strSQL = strSQL + " where ID=" + SqlNumber(strID) + "!|~|";
                    strSQL = strSQL + UDFLayout.updateBuildControl(MODULE_NAME, Table1, strID);

                    strErrMsg = dataService.ExecCommand(strSQL);
                    if (strErrMsg == string.Empty)
                    {
                        Response.Redirect("Miscellaneous.aspx?SubRegister=" + cbosubreg.SelectedValue );
                    }
                    else
                    {
                        lblMessg.Text = FOASCommon.GetErrorDescription(strErrMsg);
                    }

                }
            }
            #endregion

            #region Update Check-out Command

            if (e.CommandName == "UpdateOutDateTime")
            {
                // CommandArgument is a 1-based row position, e.g. "3" selects Rows[2], counted
                // within the rows of the current grid page.
                GridViewRow row = gvMiscelleous.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                string result = string.Empty;
                string strSQL = string.Empty;

                // The register ID is read from the first cell, which GridViewBind filled during
                // its bind.
                string strRegisterID = row.Cells[0].Text;

                FOAS._controls.DatePicker txtTimeOut = (FOAS._controls.DatePicker)row.FindControl("txtTimeOut");

                string timeOut = string.Empty;

                // A blank time out means now, so no future check is needed on that path.
                if (txtTimeOut.DateValue.Trim() == string.Empty)
                {
                    timeOut = "'" + SqlText(DateFunctions.ConvertDtFormat(FOASCommon.GetCurrentDate_DMY_HM()))  + "'";
                }
                else
                {
                    timeOut = "'" + SqlText(DateFunctions.ConvertDtFormat(txtTimeOut.DateValue)) + "'";
                    DateTime dtmDateTimeout = Convert.ToDateTime(DateFunctions.ConvertDtFormat(txtTimeOut.DateValue));
                    DateTime dtmCurrentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

                    if (dtmCurrentTime.CompareTo(dtmDateTimeout) < 0)
                    {
                        lblMessg.Text = "DateTime Out cannot be in future!";
                        return;
                    }

                }

                strSQL = "Update Miscellaneousregister set DateTimeOut=" + timeOut + ", LastModifiedBy='" + Session["LoginID"].ToString() + "', ";
                strSQL = strSQL + " LastModifiedOn = Now() where ID=" + SqlNumber(strRegisterID);


                result = dataService.ExecCommand(strSQL);
                if (result == string.Empty)
                {
                    Response.Redirect("Miscellaneous.aspx?SubRegister=" + cbosubreg.SelectedValue );
                }
                else
                {
                    string _error = result.ToLower();
                    // A database error whose text names this check constraint is shown as a
                    // friendly ordering message; any other error goes through GetErrorDescription.
                    if (_error.Contains("ck_miscellaneousregister_timecheck"))
                    {
                        lblMessg.Text = "DateTime Out should be greater than DateTime In!";
                    }
                    else
                    {
                        lblMessg.Text = FOASCommon.GetErrorDescription(result);
                    }
                }
            }
            #endregion

            #region Deletion of Record

            if (e.CommandName == "Delete")
            {
                // "D" access is checked again on the server, because hiding the delete column does
                // not stop a posted Delete command.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblMessg.Text = AccessMessage;
                    return;
                }
                GridViewRow row = gvMiscelleous.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                string strRowID = row.Cells[0].Text;
                string result = dataService.ExecCommand("Delete from Miscellaneousregister where ID=" + SqlNumber(strRowID));
                if (result == string.Empty)
                {
                    Response.Redirect("Miscellaneous.aspx?SubRegister=" + cbosubreg.SelectedValue );
                    return;
                }
                else
                {
                    lblMessg.Text = FOASCommon.GetErrorDescription(result);
                }
            }

            #endregion
        }


        #endregion

        #region Navigation

        /// <summary>
        /// Paging changes only the page index; GridViewBind requeries the data and reapplies the
        /// saved sort.
        /// </summary>
        protected void gvMiscelleous_PageIndexChanging1(Object sender, GridViewPageEventArgs e)
        {
            gvMiscelleous.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        /// <summary>
        /// Each dropdown change relists the grid for the newly chosen sub-register.
        /// </summary>
        protected void cbosubreg_SelectedIndexChanged(Object sender, EventArgs e)
        {
            GridViewBind();
        }

        #endregion

        #region gridview Sorting functionality
        /// <summary>
        /// The direction flips on every click and does not reset when the column changes: the first
        /// click gives " DESC", the next " ASC", and so on.
        /// </summary>
        protected void gvMiscelleous_Sorting(Object sender, GridViewSortEventArgs e)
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
        /// Only the header row is changed, using the current sort column and direction.
        /// </summary>
        protected void gvMiscelleous_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(gvMiscelleous, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
            }
        }

        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so on postback the UDF controls are rebuilt
        /// during init. They then exist when view state and posted values are loaded, which Save
        /// needs when it validates and reads them.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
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
