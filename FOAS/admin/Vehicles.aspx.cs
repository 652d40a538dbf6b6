/*
 * Runs the admin page for adding, editing, searching and deleting vehicle records, building its
 * SQL text by hand and passing it to dataService. Page_Load checks access rights, then picks one
 * of four modes from the query string: new record, search, edit by ID, or the default list view.
 * In new and edit modes the Save and Cancel buttons show; in search and list modes the Search and
 * Clear buttons show. btnSave_Click, grdMain_RowDeleting, btnCancel_Click1 and btnClear_Click1 all
 * send the browser back to plain Vehicles.aspx, while bindgrid rebuilds the grid from the current
 * filter fields on search, paging and sorting.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FOAS.CodeLibrary;


namespace FOAS.admin
{
    public class Vehicles : FOAS.CodeLibrary.basePage
    {
       /// <summary>
       /// Module key passed to every FOASCommon.GetUserAccess call in this page.
       /// </summary>
       private const string MODULE_NAME = "Vehicle";
       /// <summary>
       /// Holds the result of the latest access check. An empty string means the right was granted,
       /// and any other text is the reason for refusing it. Each check overwrites the value.
       /// </summary>
       protected string AccessMessage = string.Empty;

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected HtmlInputHidden hdntext;
        protected HtmlGenericControl divShortcut;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected FOAS._controls.AdminMenu FOASAdminMenu;
        protected HtmlGenericControl divMain;
        protected HtmlTable Table1;
        protected HtmlGenericControl RegSM;
        protected TextBox txtNo;
        protected DropDownList cboStatus;
        protected TextBox txtMake;
        protected HtmlGenericControl TypeSM;
        protected DropDownList lstType;
        protected TextBox txtRemark;
        protected TextBox txtColor;
        protected TextBox txtYear;
        protected Label lblMessage;
        protected Button btnSearch;
        protected Button btnSave;
        protected Button btnCancel;
        protected Button btnClear;
        protected HtmlTable VehiclesSearchTable;
        protected GridView grdMain;
        protected FOAS._controls.Footer FOASFooter;

        /// <summary>
        /// Doubles every single quote so the value can be placed inside a '...' SQL literal, and
        /// turns null into an empty string. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the value only when it parses as a long, written back in canonical form, and
        /// returns "0" otherwise. For example, "007" gives "7", " 42" gives "42" because
        /// surrounding spaces are allowed, and "12abc" or null gives "0".
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "0";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The "E" right gates the whole page. Without it, the main and shortcut areas are
            // hidden and the method returns before any control setup, so the tooltips are skipped
            // as well.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divShortcut.Visible = false;
                divMain.Visible = false;

                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            else
            {
                // The key filters are attached on every request, postbacks included.
                txtYear.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
                txtColor.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
                txtNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
                txtMake.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
                txtRemark.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");

                // Mode selection and loading the form from the database happen only on the first
                // request. Postbacks keep the control state and go straight to the button and grid
                // handlers.
                if (!IsPostBack)
                {
                    SetFocus(txtNo);
                    FOASCommon.SetGridSettings(grdMain);

                    // FillDropDowns must run before the edit branch below, because that branch
                    // selects items in lstType and cboStatus by value and by index.
                    FillDropDowns();
                    ToggleButtonStatus(false);

                    string ID = string.Empty;

                    // Only the presence of the query key is checked, so "?new" with no value still
                    // enters insert mode.
                    if (Request["new"] != null)
                    {
                        VehiclesSearchTable.Visible = false;
                        ToggleButtonStatus(true);
                        txtNo.ReadOnly = false;
                        // The "I" right controls only whether Save and Cancel are visible. The
                        // empty form is shown either way.
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");

                        if (AccessMessage != "")
                        {
                            btnCancel.Visible = false;
                            btnSave.Visible = false;

                            FOASAccessError.ErrorMessage = AccessMessage;
                        }

                    }
                    else if (Request["search"] != null)
                    {
                        ToggleButtonStatus(false);
                        VehiclesSearchTable.Visible = true;
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                        if (AccessMessage != "")
                        {
                            btnClear.Visible = false;
                            btnSearch.Visible = false;

                            FOASAccessError.ErrorMessage = AccessMessage;
                        }
                    }
                    else if (Request["ID"] != null)
                    {
                        // ID is not trusted as a number. It goes through SqlNumber before it is
                        // used in the query.
                        ID = Request.QueryString["ID"].ToString();

                        ToggleButtonStatus(true);
                        // Both the "U" and the "V" rights are checked. The "V" result overwrites
                        // the "U" message. If "U" is denied but "V" is granted, the record still
                        // loads but Save and Cancel stay hidden. If "V" is denied, nothing is
                        // loaded.
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");

                        if (AccessMessage != "")
                        {
                            btnCancel.Visible = false;
                            btnSave.Visible = false;

                            FOASAccessError.ErrorMessage = AccessMessage;
                        }

                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                        if (AccessMessage != "")
                        {
                            btnCancel.Visible = false;
                            btnSave.Visible = false;

                            FOASAccessError.ErrorMessage = AccessMessage;
                        }
                        else
                        {
                            string Sql = "select *from Vehicles where ID =" + SqlNumber(ID);
                            DataTable dt = dataService.GetDataTable(Sql);
                            if (dt.Rows.Count > 0)
                            {
                                foreach (DataRow row in dt.Rows)
                                {
                                    VehiclesSearchTable.Visible = false;
                                    // Storing the record ID in the hidden field is what tells
                                    // btnSave_Click to run an UPDATE instead of an INSERT when the
                                    // form posts back.
                                    hdntext.Value = row["ID"].ToString();
                                    txtNo.Text = row["RegNo"].ToString();
                                    // If the stored Type is not in the list, FindByValue gives
                                    // null and IndexOf gives -1, which leaves no item selected.
                                    lstType.SelectedIndex = lstType.Items.IndexOf(lstType.Items.FindByValue(row["Type"].ToString()));
                                    txtMake.Text = row["Make"].ToString();
                                    txtColor.Text = row["Color"].ToString();
                                    txtYear.Text = row["Year"].ToString();
                                    txtRemark.Text = row["Remarks"].ToString();
                                    // IsActive may come back as a boolean; Convert.ToInt32(true)
                                    // is 1. The value 1 selects item 0 of cboStatus, and any other
                                    // value selects item 1.
                                    int isActiveStatus = Convert.ToInt32(row["IsActive"]);
                                    cboStatus.SelectedIndex = ((isActiveStatus == 1) ? 0 : 1);
                                    // In edit mode the registration number is locked, and the
                                    // UPDATE in btnSave_Click never writes RegNo.
                                    txtNo.ReadOnly = true;
                                    txtNo.CssClass = "inputstyle_readonly";
                                    grdMain.Visible = false;
                                    SetFocus(txtMake);
                                }

                            }
                        }
                    }
                    else
                    {
                        // The default view with no query key needs the list right "L", just like
                        // the explicit search mode.
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                        if (AccessMessage != "")
                        {
                            btnSearch.Visible = false;
                            btnClear.Visible = false;

                            FOASAccessError.ErrorMessage = AccessMessage;
                        }
                        txtNo.ReadOnly = false;
                    }

                }

                FOASCommon.ToolTip(MODULE_NAME, Table1);
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            string strMessage = String.Empty;
            string vstatus = cboStatus.SelectedValue.Trim();
            // A non-empty hdntext means a record was loaded for editing in Page_Load, so its ID is
            // used to update that record. An empty hdntext means a new record is inserted.
            if (hdntext.Value != "")
            {
                strMessage = dataService.ExecCommand("update Vehicles set [Type]='" + SqlText(lstType.SelectedValue.Trim()) + "',[Make]='" + SqlText(txtMake.Text.Trim()) +
                                                                "',[Color]='" + SqlText(txtColor.Text.Trim()) + "',[Year]='" + SqlText(txtYear.Text.Trim()) + "',[Remarks]='" + SqlText(txtRemark.Text.Trim())
                                                                + "',[IsActive]='" + SqlText(vstatus) + "' where ID =" + SqlNumber(hdntext.Value));
                // ExecCommand reports success with an empty string and failure with error text,
                // which GetErrorDescription turns into the message shown on the page.
                if (strMessage == string.Empty)
                {
                    // Response.Redirect(url) ends the response by default, so the code after the
                    // if/else runs only when the command failed.
                    Response.Redirect("Vehicles.aspx?");
                }
                else
                {
                    lblMessage.Text = FOASCommon.GetErrorDescription(strMessage);
                }
            }
            else
            {
                // Duplicate check: the query looks up the typed registration number. The match is
                // then compared case-insensitively in C#, so "ab12" counts as a duplicate of an
                // existing "AB12".
                string RegNo = dataService.GetScalar("Select RegNo from Vehicles where RegNo='" + SqlText(txtNo.Text) + "'");
                if (RegNo.ToLower() == txtNo.Text.ToLower())
                {
                    lblMessage.Text = "Vehicle No already exists!";
                    return;
                }
                // CreatedBy takes the session's LoginID, and an absent value becomes an empty
                // string. CreatedOn is stamped by the database's now() function.
                strMessage = dataService.ExecCommand("insert into vehicles([RegNo],[Type],[Make],[Color],[Year],[Remarks],[IsActive],[CreatedBy],[CreatedOn]) values" +
                                                                "('" + SqlText(txtNo.Text.Trim()) + "'," + SqlNumber(lstType.SelectedValue.Trim()) + ",'" + SqlText(txtMake.Text.Trim()) + "','" + SqlText(txtColor.Text.Trim()) + "','" +
                                                                SqlText(txtYear.Text.Trim()) + "','" + SqlText(txtRemark.Text.Trim()) + "','" + SqlText(vstatus) + "','" + SqlText(Convert.ToString(Session["LoginID"])) + "',now())");
                if (strMessage == string.Empty)
                {
                    Response.Redirect("Vehicles.aspx?");
                }
                else
                {
                    lblMessage.Text = FOASCommon.GetErrorDescription(strMessage);
                }

            }
            // Reached only after a failed save. It unlocks the registration number field again.
            txtNo.ReadOnly = false;
        }

        public void FillDropDowns()
        {
            // Request lookups ignore case, so the "id" check below matches the same "ID" key
            // tested here. The list is filled one way for new and edit modes and another way for
            // search and list modes.
            if (Request["new"] != null || Request["ID"] != null)
            {
                lstType.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_VEHICLE_TYPE);
            }
            else
            {
                lstType.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_VEHICLE_TYPE, true, "");
            }
            // Item text is the subtype Name and the item value is its ID. Page_Load and bindgrid
            // both rely on the value being the ID.
            lstType.DataTextField = "Name";
            lstType.DataValueField = "ID";
            lstType.DataBind();

            if (Request["new"] == null && Request["id"] == null)
            {
                FOASCommon.GetStatusList(cboStatus, true);
            }
            else
            {
                FOASCommon.GetStatusList(cboStatus, false);
            }
        }

        /// <summary>
        /// Builds a Switch expression, True/False literals and a where 1=1 base, so that each
        /// non-empty filter can be appended as an " and ..." clause. Text filters are substring
        /// matches wrapped in LIKE '%...%'.
        /// </summary>
        public void bindgrid()
        {
            VehiclesSearchTable.Visible = true;
             string sql = string.Empty;
             sql = " SELECT V.ID, V.RegNo, V.Type, V.Make, V.Color, V.Year, V.Remarks,";
             sql = sql + " Switch(V.IsActive=True,'Active',V.IsActive=False,'InActive') AS IsActive,";
             sql = sql + " V.CreatedBy, V.CreatedOn, V.LastModifiedBy, ";
             sql = sql + " V.LastModifiedOn, S.Name AS TypeName";
             sql = sql + " FROM Vehicles AS V";
             // The LEFT JOIN keeps vehicles whose Type has no matching SubTypes row; TypeName is
             // then null.
             sql = sql + "  LEFT JOIN SubTypes AS S ON V.Type = S.ID where 1=1 ";
             string regID = txtNo.Text.Trim();
             if (regID != string.Empty)
             {
                 sql = sql + " and V.RegNo like '%" + SqlText(regID) + "%' ";
             }
             string type = lstType.SelectedValue;

             // A Type value of "0" adds no type filter; any other value is converted with
             // SqlNumber and matched exactly.
             if (type != "0")
             {
                 sql = sql + " and V.Type = " + SqlNumber(type);
             }
             string make = txtMake.Text.Trim();
             if (make != string.Empty)
             {
                 sql = sql + " and V.Make like '%" + SqlText(make) + "%' ";
             }
             string color = txtColor.Text.Trim();
             if (color != string.Empty)
             {
                 sql = sql + " and V.Color like '%" + SqlText(color) + "%' ";
             }
             string Year = txtYear.Text.Trim();
             if (Year != string.Empty)
             {
                 sql = sql + " and V.Year like '%" + SqlText(Year) + "%' ";
             }
             string vstatus = cboStatus.SelectedValue.Trim();
             // An empty status adds no filter. "1" keeps active vehicles, and any other non-empty
             // value keeps inactive ones.
             if (vstatus != "")
             {
                 if (cboStatus.SelectedValue == "1")
                 {
                     sql += " and V.IsActive = True";
                 }
                 else
                 {
                     sql += " and V.IsActive = False";
                 }
             }
             string remark = txtRemark.Text.Trim();
             if (remark != string.Empty)
             {
                 sql = sql + " and V.Remarks like '%" + SqlText(remark) + "%' ";
             }
            
            sql += " Order By RegNo";

            try
            {
                DataTable dt = dataService.GetDataTable(sql);
                DataView dv = dt.DefaultView;

                // The SQL Order By RegNo sets the starting order. A user sort from grdMain_Sorting
                // then re-sorts the DataView, for example "Make DESC", when both the column and
                // the direction are set.
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    dv.Sort = LastSortColumn + LastSortDirection;
                }

                grdMain.DataSource = dv;

                // Column 0 is shown only during DataBind and hidden afterwards.
                // grdMain_RowDeleting reads cell 0 of the clicked row as the record ID, and a
                // hidden column's cells would not receive their text during binding.
                grdMain.Columns[0].Visible = true;
                grdMain.DataBind();
                grdMain.Columns[0].Visible = false;
                // Without the "D" right, column 7 is hidden and the refusal message is shown.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    grdMain.Columns[7].Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
                
            }
            catch (Exception exe)
            {
                lblMessage.Text = FOASCommon.GetErrorDescription(exe.Message);
            }
        }

        /// <summary>
        /// true sets up edit mode: Save and Cancel plus the RegSM and TypeSM elements are shown.
        /// false sets up search mode: Search and Clear are shown.
        /// </summary>
        private void ToggleButtonStatus(bool ButtonStatus)
        {
            btnSearch.Visible = !ButtonStatus;
            btnClear.Visible = !ButtonStatus;
            btnSave.Visible = ButtonStatus;
            btnCancel.Visible = ButtonStatus;
            TypeSM.Visible = ButtonStatus;
            RegSM.Visible = ButtonStatus;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindgrid();
        }

        /// <summary>
        /// Resets every input field to its first or empty state.
        /// </summary>
        private void clearfield()
        {
            txtNo.Text = "";
            txtRemark.Text = "";
            txtYear.Text = "";
            txtMake.Text = "";
            txtColor.Text = "";
            lstType.SelectedIndex = 0;

            txtNo.ReadOnly = false;

            lblMessage.Text = "";
            cboStatus.SelectedIndex = 0;

        }
        protected void grdMain_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The delete right is checked again on the server, because hiding the grid column does
            // not stop a delete request from being posted.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMessage.Text = AccessMessage;
                return;
            }
            // The ID comes from cell 0 of the clicked row, which bindgrid fills. Text that does
            // not parse becomes 0 through SqlNumber.
            string strMessage = dataService.ExecCommand("Delete from Vehicles where ID = " + SqlNumber(grdMain.Rows[e.RowIndex].Cells[0].Text));
            if (strMessage == string.Empty)
            {
                Response.Redirect("Vehicles.aspx?");
            }
            else
            {
                // The error text is lower-cased, so "The record cannot be deleted" in any casing
                // triggers the friendlier message that the vehicle is in use.
                string errMsg = strMessage.ToLower();
                if (errMsg.Contains("the record cannot be deleted"))
                {
                    lblMessage.Text = "Cannot delete this Vehicle! It's being referenced by one or more Registers!";
                }
                else
                {
                    lblMessage.Text = FOASCommon.GetErrorDescription(strMessage);
                }
            }
        }
        
        protected void grdMain_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            // The new page is applied before bindgrid reruns the search with the current filter
            // fields.
            grdMain.PageIndex = e.NewPageIndex;
            bindgrid();
        }

        protected void grdMain_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Cancel and Clear both reload the page with no query key, which returns to the default
        /// list view and discards the form state.
        /// </summary>
        protected void btnCancel_Click1(object sender, EventArgs e)
        {
            Response.Redirect("Vehicles.aspx?");
        }

        protected void btnClear_Click1(object sender, EventArgs e)
        {
            Response.Redirect("Vehicles.aspx?");
        }
        //Sorting
        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The direction flips on every sort event, even when the column changes. Starting from
            // an empty value, the first click gives " DESC", the next gives " ASC", and so on. The
            // leading space lets the direction be joined straight onto the column name.
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
            }
            else
            {
                LastSortDirection = " ASC";
            }
            bindgrid();
        }
        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // Only the header row is changed. The current sort column and direction are passed in,
            // and "Vehicle No" is passed as a further argument.
            if (e.Row.RowType == DataControlRowType.Header)
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Vehicle No");
        }

    }
}
