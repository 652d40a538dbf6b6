/*
 * Maintains application user logins in the UserLogins table, choosing one of three modes from the
 * request. With "new" present it shows an empty add form, with "ID" it loads that login for
 * editing, and with neither it shows a search form above a results grid. Rights are checked
 * through FOASCommon.GetUserAccess with a one-letter code per action; an empty return means
 * allowed, while any other text is shown and hides the affected buttons or the whole page.
 * ToggleButtonStatus and FillDropDown prepare the controls for the mode, bindDataToGrid builds a
 * filtered query from those same controls, and btnUpdate_Click inserts or updates depending on
 * whether the login ID box is read-only.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace FOAS.admin
{
    public partial class Users : FOAS.CodeLibrary.basePage
    {
        #region ModuleName
        /// <summary>
        /// Module key passed to every GetUserAccess call and to the tooltip lookup.
        /// </summary>
        private const string MODULE_NAME = "User";
        #endregion

        #region protected string AccessMessage = String.Empty;
        /// <summary>
        /// Shared by every access check in the page, so it holds only the result of the most recent
        /// check.
        /// </summary>
        protected string AccessMessage = String.Empty;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            txtLoginID.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtLName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtCpwd.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtPwd.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            // Changing the Admin list runs a page script on the client side only; the server
            // learns the value only when the form posts back.
            cboAdmin.Attributes.Add("onchange", "javascript:setModuleValue();");

            #region Access
            //check whether the user have access to this module
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");
            //if access message is not empty,then hide the content area and display error message
            if (AccessMessage.Length > 0)
            {
                divShortcut.Visible = false;
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;

                // Returning here skips mode setup and tooltips, so a user without the first right
                // sees only the access error.
                return;
            }
            #endregion

            // Mode setup runs only on the first request; on postbacks the controls keep their
            // view-state values and the button and grid handlers do the work.
            if (!IsPostBack)
            {
                SetFocus(txtLoginID);

                FOAS.CodeLibrary.FOASCommon.SetGridSettings(gvwUsers);

                string sID = string.Empty;
                // The Request indexer searches the query string, form, cookies and server
                // variables, and only the presence of "new" matters, not its value.
                if (Request["new"] != null)
                {
                    ToggleButtonStatus(true);
                    FillDropDown();
                    UsersSearchTable.Visible = false;
                    // The add form starts with Admin set to the "No" item, value "0".
                    cboAdmin.SelectedValue = "0";
                    #region Access
                    //check whether the user has rights to this area
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    //if access message is not empty, then hide the button
                    if (AccessMessage.Length > 0)
                    {
                        // Without this right the form is still shown, but with no way to save it.
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;

                    }
                    #endregion
                }
                else if (Request["ID"] != null)
                {
                    // Presence was checked through Request, but the value is read from the query
                    // string alone.
                    sID = Request.QueryString["ID"].ToString();
                    ToggleButtonStatus(true);

                    #region Access
                    //check whether the user has rights to this area
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    //if access message is not empty, then hide the button
                    if (AccessMessage.Length > 0)
                    {
                        // When this check fails the lists are not filled and no row is loaded, so
                        // the form stays empty.
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;

                    }
                    else
                    {
                        // A failed second check hides the buttons but still loads the record,
                        // giving a read-only view.
                        AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");

                        if (AccessMessage.Length > 0)
                        {
                            btnSave.Visible = false;
                            btnCancel.Visible = false;
                            FOASAccessError.ErrorMessage = AccessMessage;
                        }

                        FillDropDown();

                        // ReadOnly marks edit mode; btnUpdate_Click reads it to choose UPDATE
                        // instead of INSERT, and the TextBox keeps the flag across postbacks in
                        // view state.
                        txtLoginID.ReadOnly = true;
                        txtLoginID.CssClass = "inputstyle_readonly";

                        #region Single Row
                        // Quotes in the ID are doubled so that they stay inside the SQL literal.
                        string sql = "Select * from UserLogins where LoginID='" + sID.Replace("'", "''") + "'";
                        DataTable objDT = CodeLibrary.dataService.GetDataTable(sql);
                        if (objDT.Rows.Count > 0)
                        {
                            foreach (DataRow rs in objDT.Rows)
                            {
                                // The grid is bound inside the loop, before this row's values are
                                // copied into the controls, so its filters use whatever the
                                // controls hold at that moment.
                                bindDataToGrid();

                                txtLoginID.ReadOnly = true;
                                txtLoginID.CssClass = "inputstyle_readonly";
                                SetFocus(txtName);
                                UsersSearchTable.Visible = false;

                                txtLoginID.Text = rs["LoginID"].ToString();
                                txtName.Text = rs["Name"].ToString();
                                txtLName.Text = rs["LastName"].ToString();
                                // If the stored RoleID is not in the list, FindByValue gives null,
                                // IndexOf returns -1, and setting SelectedIndex to -1 clears the
                                // selection.
                                cboRole.SelectedIndex = cboRole.Items.IndexOf(cboRole.Items.FindByValue(rs["RoleID"].ToString().Trim()));

                                // A boolean column converts to "True" or "False", so lower-casing
                                // makes the check match "true".
                                if (rs["IsActive"].ToString().ToLower() == "true")
                                {
                                    cboStatus.SelectedValue = "1";
                                }
                                else
                                {
                                    cboStatus.SelectedValue = "0";
                                }
                                string sIsAdmin = "";
                                string sIsAdminValue = "";
                                
                                sIsAdmin = rs["IsAdmin"].ToString().ToLower();
                                // A stored IsAdmin of True selects the "1" (Yes) item, and
                                // anything else selects "0" (No).
                                sIsAdminValue = (sIsAdmin == "true" ? "1" : "0");
                                cboAdmin.SelectedIndex = cboAdmin.Items.IndexOf(cboAdmin.Items.FindByValue( sIsAdminValue));
                                cboDateFormat.SelectedIndex = cboDateFormat.Items.IndexOf(cboDateFormat.Items.FindByValue(rs["DTFormatID"].ToString().Trim()));
                                // For administrators the role list is reset to its first item and
                                // locked.
                                if (rs["IsAdmin"].ToString().ToLower() == "true")
                                {
                                    cboRole.SelectedIndex = 0;
                                    cboRole.Enabled = false;
                                }


                            }
                        }
                        #endregion
                    }
                    #endregion

                    string strChkVersion = System.Configuration.ConfigurationManager.AppSettings["AppVersion"].ToString();
                    if (strChkVersion == "OLD")
                    {
                        // The comparison is lower-cased, so "Admin" and "DEMO" are blocked as
                        // well.
                        if (txtLoginID.Text.ToLower() == "admin" || txtLoginID.Text.ToLower() == "demo")
                        {
                            lblMsg.Text = "This user cannot be edited in the online demo version!";
                            btnSave.Enabled = false;
                        }
                    }
                }
                else
                {
                    // Without "new" or "ID" the page is in search mode, with the filter form and
                    // buttons but no save controls.
                    ToggleButtonStatus(false);
                    UsersSearchTable.Visible = true;
                    FillDropDown();

                    #region Access
                    //check whether the user has rights to this area
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage.Length > 0)
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    #endregion
                }
            }

            #region Tooltip
            // Tooltips are applied on every request that passed the first access check, including
            // postbacks.
            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table1);
            #endregion
        }

        /// <summary>
        /// Switches the form between add/edit (true) and search (false): the password fields and
        /// Save/Cancel appear only in add/edit, Search/Clear only in search, and the two marker
        /// labels change in opposite directions.
        /// </summary>
        private void ToggleButtonStatus(bool buttonStatus)
        {
            btnSearch.Visible = !buttonStatus;
            btnClear.Visible = !buttonStatus;

            btnSave.Visible = buttonStatus;
            btnCancel.Visible = buttonStatus;
            txtPwd.Visible = buttonStatus;
            txtCpwd.Visible = buttonStatus;
            lblCpwd.Visible = buttonStatus;
            lblPwd.Visible = buttonStatus;
            lblCPStarMark.Visible = buttonStatus;
            lblPStarMark.Visible = buttonStatus;
            spLNameAs.Visible = buttonStatus;
            spcboDateFormat.Visible = buttonStatus;
            spDateFormat.Visible = buttonStatus;
            
            lblLoginSM.Visible = buttonStatus;
            lblNameSM.Visible = !buttonStatus;
        }

        private void clearFields()
        {
            txtLoginID.Text = "";
            txtName.Text = "";
            txtPwd.Text = "";
            txtCpwd.Text = "";
            cboRole.SelectedIndex = 0;
            cboAdmin.SelectedIndex = 0;
            cboStatus.SelectedIndex = 0;
            lblMsg.Text = "";
        }

        /// <summary>
        /// Builds the search query from the current filter controls, applies the last sort, and
        /// binds the grid; errors are shown in lblMsg instead of being thrown.
        /// </summary>
        private void bindDataToGrid()
        {
            string strSql = string.Empty;

            // The grid's Name column is filled from LastName, while the name filter below matches
            // the Name column.
            strSql = " Select LoginID,L.LastName as Name,";
            // Switch returns the value paired with the first true condition, so IsAdmin 0 gives
            // 'No' and any non-zero value gives 'Yes'; IsActive becomes 'Active' or 'InActive' the
            // same way.
            strSql += " switch( L.IsAdmin = 0,'No',L.IsAdmin <> 0,'Yes') as IsAdmin ,";
            strSql += " switch ( L.IsActive = True,'Active', L.IsActive = False,'InActive') as IsActive ,";
            strSql += " ST.Name as  UserRole";
            
            strSql += " From UserLogins L";
            // "Where 1=1" lets every optional filter below start with " and" whether or not an
            // earlier one was added.
            strSql += " Left Join SubTypes ST on L.RoleID = ST.ID Where 1=1";

            string strLoginID = txtLoginID.Text.Trim();
            if (strLoginID != string.Empty)
            {
                // The value is wrapped in % on both sides for a substring match, so "ad" matches
                // "admin" and "head".
                strSql = strSql + " and LoginID like '%" + strLoginID.Replace("'", "''") + "%'";
            }

            string strName = txtName.Text.Trim();
            if (strName != string.Empty)
            {
                strSql = strSql + " and L.Name like '%" + strName.Replace("'", "''") + "%' ";
            }

            string strLname = txtLName.Text.Trim();
            if (strLname != string.Empty)
            {
                strSql = strSql + " and L.LastName like '%" + strLname.Replace("'", "''") + "%' ";
            }

            string strRole = cboRole.SelectedValue;
            // A role value of "0" means no role filter; any other value is the numeric ID bound
            // from GetSubTypeList and is appended unquoted.
            if (strRole != "0")
            {
                strSql = strSql + " and RoleID=" + strRole;
            }

            string strStatus = cboStatus.SelectedValue;
            if (strStatus.ToLower() != "")
            {
                // An empty status value skips the filter, "1" filters on True, and any other value
                // filters on False.
                strSql = strSql + " and L.IsActive=" + (strStatus == "1" ? "True" : "False");
            }

            string strAdmin = cboAdmin.SelectedValue;
            if (strAdmin.ToLower() != "")
            {
                // The empty "select" item skips this filter, "0" becomes False, and any other
                // value becomes True.
                if (strAdmin == "0")
                {
                    strAdmin = "False";
                }
                else
                {
                    strAdmin = "True";
                }
                strSql = strSql + " and IsAdmin=" + strAdmin;
            }

            strSql += " Order By LoginID ";

            try
            {
                DataTable objDT = CodeLibrary.dataService.GetDataTable(strSql);
                DataView objDV = objDT.DefaultView;

                // The sort applies to the in-memory view after the SQL ORDER BY; for example
                // LastSortColumn "UserRole" and LastSortDirection " DESC" give "UserRole DESC".
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    objDV.Sort = LastSortColumn + LastSortDirection;
                }

                gvwUsers.DataSource = objDV;
                // Column 0 is made visible while binding so that its cells receive text, which
                // gvwUsers_RowDeleting reads as the login ID, and it is hidden again after
                // binding.
                gvwUsers.Columns[0].Visible = true;
                gvwUsers.DataBind();

                #region Access
                //check whether the user has rights to this area
                AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
                //if access message is not empty, then disable the grid
                if (AccessMessage != "")
                {
                    // Column 6 is hidden when the 'D' check fails.
                    gvwUsers.Columns[6].Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
                #endregion

                gvwUsers.Columns[0].Visible = false;
                gvwUsers.Enabled = true;
            }
            catch (Exception ex)
            {
                // The exception message is passed to GetErrorDescription before it is displayed.
                lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        /// <summary>
        /// Fills the Status, Admin, Role and Date Format lists for the current mode. Items.Add
        /// appends, so each list must be filled only once per page life, as the first-load branches
        /// do.
        /// </summary>
        public void FillDropDown()
        {
            // The Request indexer is case-insensitive, so "id" here and "ID" below test the same
            // parameter; search mode passes true to GetStatusList and the forms pass false.
            if (Request["new"] == null && Request["id"] == null)
            {
                CodeLibrary.FOASCommon.GetStatusList(cboStatus,true);
            }
            else
            {
                CodeLibrary.FOASCommon.GetStatusList(cboStatus,false);
            }
            if (Request["new"] != null || Request["ID"] != null)
            {
                cboAdmin.Items.Add(new ListItem("Yes", "1"));
                cboAdmin.Items.Add(new ListItem("No", "0"));    
            }
            else
            {
                // In search mode the Admin list starts with an empty-value item, which
                // bindDataToGrid treats as "no filter".
                cboAdmin.Items.Add(new ListItem(CodeLibrary.FOASCommon.GetDropDownSelectText(), ""));
                cboAdmin.Items.Add(new ListItem("Yes", "1"));
                cboAdmin.Items.Add(new ListItem("No", "0"));
            }

            // Both lists bind the SubTypes Name as the text and the ID as the value, which is what
            // the RoleID and DTFormatID columns store.
            cboRole.DataSource = FOAS.CodeLibrary.dataService.GetSubTypeList(FOAS.CodeLibrary.FOASCommon.ST_CODE_USER_ROLE, true, "");
            cboRole.DataTextField = "Name";
            cboRole.DataValueField = "ID";
            cboRole.DataBind();

            cboDateFormat.DataSource = FOAS.CodeLibrary.dataService.GetSubTypeList(FOAS.CodeLibrary.FOASCommon.ST_CODE_DATETIME_FORMAT);
            cboDateFormat.DataTextField = "Name";
            cboDateFormat.DataValueField = "ID";
            cboDateFormat.DataBind();
        }


        /// <summary>
        /// Saves the form as a new login or as changes to an existing one, then refreshes session
        /// and ACL data and returns to the list, or shows the database error.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            string sResult = string.Empty;
            string sqlQ = string.Empty;
            string stStatus = cboStatus.SelectedValue.Trim();
            // A role or date format of "0" becomes the word null in the SQL.
            string stRole = (cboRole.SelectedValue.Trim() != "0" ? cboRole.SelectedValue.Trim() : "null");
            string stDateFormat = (cboDateFormat.SelectedValue.Trim() != "0" ? cboDateFormat.SelectedValue.Trim() : "null");
            // Convert.ToChar needs exactly one character; in add/edit mode the Admin list holds
            // only "1" and "0", so the value goes into the SQL as 1 or 0.
            char cIsAdmin = Convert.ToChar(cboAdmin.SelectedValue.Trim());

            if (txtLoginID.ReadOnly == false)
            {
                string sExistingLoginID = CodeLibrary.dataService.GetScalar("select LoginID from UserLogins where LoginID = '" + txtLoginID.Text.Replace("'", "''") + "' ");
                // Both sides are lower-cased, so typing "admin" when "Admin" comes back counts as
                // a duplicate; an empty result never equals a non-empty ID.
                if (sExistingLoginID.ToLower() == txtLoginID.Text.ToLower())
                {
                    lblMsg.Text = "Login ID already exists!";
                    return;
                }
                
                sqlQ += " Insert into UserLogins (LoginID, Pwd, Name, RoleID, IsActive, IsAdmin,DTFormatID,";
                sqlQ += " CreatedBy, CreatedOn,LastName) " ;
                sqlQ = sqlQ + " Values('" + txtLoginID.Text.Replace("'", "''") + "','";
                // The password is stored encrypted with UtilService.EncryptText.
                sqlQ = sqlQ + CodeLibrary.UtilService.EncryptText(txtPwd.Text) + "','";
                sqlQ = sqlQ + txtName.Text.Trim().Replace("'", "''") + "',";
                sqlQ = sqlQ + stRole + ",";
                sqlQ = sqlQ + stStatus + ","; 
                sqlQ = sqlQ + cIsAdmin + ",'";
                sqlQ = sqlQ + stDateFormat + "',";
                // The creator comes from Session["LoginID"], so a logged-in session is required,
                // and date() takes the date from the database.
                sqlQ = sqlQ + "'" + Session["LoginID"].ToString() + "',";
                sqlQ += "date(),'";
                sqlQ = sqlQ + txtLName.Text.Trim().Replace("'", "''") + "')";

            }
            else
            {
                sqlQ = sqlQ + " Update UserLogins set Name = '" + txtName.Text.Trim().Replace("'", "''") + "',";
                sqlQ = sqlQ + " LastName = '" + txtLName.Text.Trim().Replace("'", "''") + "',";
                sqlQ = sqlQ + " RoleID = " + stRole + ",";
                sqlQ = sqlQ + " IsActive = " + stStatus + ",";
                sqlQ = sqlQ + " IsAdmin = " + cIsAdmin + ",";
                sqlQ = sqlQ + " DTFormatID = '" + stDateFormat + "',";
                sqlQ = sqlQ + " LastModifiedBy = '" + Session["LoginID"].ToString() + "',";
                sqlQ += " LastModifiedOn=date() ";
                // The statements are joined by the !|~| marker; the password update is added only
                // when a new password is typed, so a blank box keeps the stored password.
                sqlQ = sqlQ + " Where LoginID ='" + txtLoginID.Text.Replace("'", "''") + "' !|~| ";
                if (txtPwd.Text != "")
                {
                    sqlQ = sqlQ + " Update UserLogins Set Pwd = '" + CodeLibrary.UtilService.EncryptText(txtPwd.Text) + "'";
                    sqlQ = sqlQ + " Where LoginID ='" + txtLoginID.Text.Replace("'", "''") + "' ";
                }
            }

            // An empty result means success; session data and the ACL cache are refreshed before
            // the redirect back to the list.
            sResult = CodeLibrary.dataService.ExecCommand(sqlQ);
            if (sResult == String.Empty)
            {
                FOAS.CodeLibrary.FOASCommon.FOAS_SessionStart();
                FOAS.CodeLibrary.FOASCommon.UpdateACLCache();
                Response.Redirect("Users.aspx?");
            }
            else
            {
                lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(sResult);
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindDataToGrid();
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            Response.Redirect("Users.aspx?");
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Users.aspx?");
        }

        protected void gvwUsers_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Delete rights are checked again on the server, because hiding the delete column does
            // not stop the event from being posted.
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMsg.Text = AccessMessage;
                return;
            }
            #region demo
            string strChkVersion = System.Configuration.ConfigurationManager.AppSettings["AppVersion"].ToString();
            if (strChkVersion == "OLD")
            {
                // Cell 0 holds the login ID that bindDataToGrid fills while column 0 is
                // temporarily visible.
                string sID = gvwUsers.Rows[e.RowIndex].Cells[0].Text;
                if (sID.ToLower() == "admin" || sID.ToLower() == "demo")
                {
                    lblMsg.Text = "This user cannot be deleted in the online demo version!";
                    return;
                }
            }
            #endregion

            string sResult = string.Empty;
            string sSQL = string.Empty;
            // The login ID from cell 0 is placed in the delete with its quotes doubled.
            sSQL = "delete from UserLogins where LoginID = '" + gvwUsers.Rows[e.RowIndex].Cells[0].Text.Replace("'", "''") + "'" .Trim();
            
            sResult = CodeLibrary.dataService.ExecCommand(sSQL);
            if (sResult == String.Empty)
            {
                Response.Redirect("Users.aspx");
            }
            else
            {
                string sResultText = sResult.ToLower();
                // A delete blocked by a related record is recognised by the text of the database
                // message.
                if (sResultText.Contains("the record cannot be deleted"))
                {
                    lblMsg.Text = "Cannot delete this User! It's being referenced by one or more Registers!";
                }
                else
                {
                    lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(sResult);
                }
            }
        }

        protected void gvwUsers_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Paging changes only the page index, and the grid is then rebuilt with the current
            // filters and sort.
            gvwUsers.PageIndex = e.NewPageIndex;
            bindDataToGrid();
        }

        protected void gvwUsers_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Any direction other than " DESC" switches to " DESC", so the first click on a column
            // sorts it descending; the direction is not reset when a different column is clicked.
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
            }
            else
            {
                LastSortDirection = " ASC" ;
            }
            bindDataToGrid();
        }

        protected void gvwUsers_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only the header row is changed, using the current sort column and direction from
            // LastSortColumn and LastSortDirection.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Update the Header Text to reflect the appropriate column labels
                CodeLibrary.FOASCommon.MakeGridViewHeaderClickable(gvwUsers, e.Row, LastSortColumn, LastSortDirection, "Company Name");
            }
        }

    }
}
