/*
 * Serves the admin page for creating, editing, searching and deleting user roles, and the rights
 * each role holds per module. Page_Load checks the "E" right, then on first load picks a mode from
 * the query string: a Role with a value loads that role's rights into grdMain, New fills grdMain
 * with every module and all rights ticked, and otherwise only the "L" right is checked for the
 * search view. btnSave_Click reads the grdMain checkboxes back, writes the role row in SubTypes
 * and one ACL row per module, refreshes the ACL cache and redirects back to the bare page. The
 * hidden txtRoleID field carries the role ID between requests, and an empty value means a new
 * role. grdRole lists roles for searching, sorting, paging and deletion through bindRoleGrid.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace FOAS.admin
{
    /// <summary>
    /// This page manages the user roles and their access rights per module
    /// </summary>
    public class UserRoles : FOAS.CodeLibrary.basePage
    {
        /// <summary>
        /// Module name passed to every GetUserAccess check and to the tooltip helper, so it must
        /// match the name those helpers use for this page.
        /// </summary>
        private const string MODULE_NAME = "User Role";
        /// <summary>
        /// Result of the latest GetUserAccess call: an empty string means the right was granted,
        /// and any other text is the message shown in FOASAccessError.
        /// </summary>
        protected string AccessMessage = string.Empty;

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm frmACL;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        /// <summary>
        /// Holds the ID of the role being edited across postbacks. btnSave_Click treats an empty
        /// value as a new role and otherwise converts it with Convert.ToInt32.
        /// </summary>
        protected HtmlInputHidden txtRoleID;
        protected HtmlGenericControl divShortcut;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected FOAS._controls.AdminMenu FOASAdminMenu;
        protected HtmlGenericControl divMain;
        protected HtmlTable Table1;
        protected HtmlGenericControl SpanRole;
        protected TextBox txtRole;
        protected HtmlGenericControl spDefaultModule;
        protected HtmlGenericControl spcboDefaultModule;
        protected DropDownList cboModules;
        protected Button btnSearch;
        protected Button btnClear;
        protected Button btnSave;
        protected Button btnCancel;
        protected Label lblMsg;
        protected HtmlTable UsersSearchTable;
        /// <summary>
        /// Rights matrix. Column 0 holds the module ID and column 1 the module name. Columns 2
        /// onward hold one checkbox column per right, with each row checkbox named "chk" plus the
        /// column header text and each header checkbox named "chkH" plus it.
        /// </summary>
        protected GridView grdMain;
        /// <summary>
        /// Role list used for searching. Column 0 holds the role ID read by grdRole_RowDeleting,
        /// and column 2 is hidden when the "D" right is denied.
        /// </summary>
        protected GridView grdRole;
        protected FOAS._controls.Footer FOASFooter;


        /// <summary>
        /// This event handler is called whenever the form is loaded. This will occur
        /// on almost all postbacks.
        /// </summary>
        /// <param name="sender">The page</param>
        /// <param name="e">Not used</param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string strSql = string.Empty;
            // Adds a client key-press handler to the role box. Returning false from onKeyPress
            // cancels the key, so the script function decides which characters can be typed.
            txtRole.Attributes.Add("onKeyPress", "return isAlphaNumeric_code(event)");

            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, this.Table1);

            // This check runs on every request, postbacks included. A denial hides both the
            // shortcut and main areas and stops all further loading.
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E"); // Security.

            if (AccessMessage != "")
            {
                divShortcut.Visible = false;
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // POST BACK START
            if (!IsPostBack)
            {
                ///set focus on first field in form
                SetFocus(txtRole);

                // Setup below runs only on the first request. The default module list must be
                // filled before the edit branch selects a value in it.
                CodeLibrary.FOASCommon.SetGridSettings(grdRole);
                // Starts in search mode, with Search and Clear shown and Save, Cancel and the role
                // detail spans hidden.
                ToggleButtonStatus(false);

                FillDropDown(); // Filling the drop down for Default Modules!

                string strID = string.Empty;

                if (Request["Role"] != null)
                {
                    strID = Request.QueryString["Role"].ToString();

                    /// edit a record
                    if (strID == string.Empty)
                    {
                        // With an empty Role value, as in "?Role=", only the "I" right is checked.
                        // The page stays in search mode because ToggleButtonStatus(true) is not
                        // called here.
                        AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I"); // Security.

                        if (AccessMessage != "")
                        {
                            btnSave.Visible = false;
                            btnCancel.Visible = false;
                            FOASAccessError.ErrorMessage = AccessMessage;
                            return;
                        }
                    }
                    else
                    {
                        // A named role switches to edit mode. A denied "U" right hides Save and
                        // Cancel but does not return, so the rights still load for viewing if the
                        // "V" check passes.
                        ToggleButtonStatus(true);
                        AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U"); // Security.

                        if (AccessMessage != "")
                        {
                            btnSave.Visible = false;
                            btnCancel.Visible = false;
                            FOASAccessError.ErrorMessage = AccessMessage;
                        }

                        AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "V"); // Security.

                        if (AccessMessage != "")
                        {
                            FOASAccessError.ErrorMessage = AccessMessage;
                            btnSave.Visible = false;
                            btnCancel.Visible = false;
                            return;
                        }

                        // The role is found by its Name. Single quotes are doubled so that a name
                        // containing an apostrophe stays inside the SQL string literal.
                        strSql = "Select * From subtypes where Name='" + strID.Replace("'", "''") + "'";

                        DataTable dtbl = CodeLibrary.dataService.GetDataTable(strSql);

                        if (dtbl.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtbl.Rows)
                            {
                                txtRole.Text = dr["Name"].ToString();
                                // FindByValue returns null when the stored DefaultModuleID is not
                                // in the list, and IndexOf(null) then gives -1, which clears the
                                // selection.
                                cboModules.SelectedIndex = cboModules.Items.IndexOf(cboModules.Items.FindByValue(dr["DefaultModuleID"].ToString()));
                            }
                        }

                        // The numeric RoleID is looked up through the view by role name and kept
                        // in txtRoleID, where btnSave_Click relies on it to choose update over
                        // insert.
                        strSql = "select distinct(RoleID) from vwACL_list where RoleName='" + txtRole.Text.Trim().Replace("'", "''") + "'";
                        txtRoleID.Value = CodeLibrary.dataService.GetScalar(strSql);

                        // txtRoleID.Value is concatenated unquoted, so it must be the numeric ID.
                        // Rows come back ordered by SortNo.
                        strSql = "Select * from vwACL_List where RoleID=" + txtRoleID.Value + " order by SortNo"; // ModuleID

                        grdRole.Visible = false;
                        grdMain.Visible = true;
                        // Column 0 is made visible while binding so its cells receive the module
                        // IDs that btnSave_Click reads from Cells[0]. It is hidden again once the
                        // checkboxes are set.
                        grdMain.Columns[0].Visible = true;
                        grdMain.DataSource = CodeLibrary.dataService.GetDataTable(strSql);
                        grdMain.DataBind();

                        // For each row and each right column, one scalar query fetches that single
                        // right by column header and module name.
                        for (int i = 0; i < grdMain.Rows.Count; i++)
                        {
                            // j runs from 1 to Columns.Count - 2 and the code uses Columns[j + 1],
                            // which covers column 2 through the last column. With ten columns, j
                            // goes 1..8 and touches columns 2..9, the same cells the header
                            // handlers below use for Enabled through Import.
                            for (int j = 1; j < grdMain.Columns.Count - 1; j++)
                            {
                                // The column header text is used, inside brackets, as the view's
                                // column name. The checkbox ID is built from the same text, so
                                // header texts must match both.
                                strSql = "select [" + grdMain.Columns[j + 1].HeaderText + "]";
                                strSql = strSql + " from vwACL_List where RoleName='" + txtRole.Text.Trim().Replace("'", "''") +
                                         "' and ModuleName='" + grdMain.Rows[i].Cells[1].Text.Trim().Replace("'", "''") +
                                          "'";

                                string strValue = string.Empty;

                             

                                strValue = CodeLibrary.dataService.GetScalar(strSql);

                                CheckBox mycheck = (CheckBox)grdMain.Rows[i].FindControl("chk" + grdMain.Columns[j + 1].HeaderText);
                                // Convert.ToBoolean on a string accepts only "True" or "False" in
                                // any letter case, returns false for null and throws on any other
                                // text, so the scalar must come back in that form.
                                mycheck.Checked = System.Convert.ToBoolean(strValue);

                             
                            }
                            
                        }

                        grdMain.Columns[0].Visible = false;
                        return;
                    }
                }
                else if (Request["Search"] != null)
                {
                    // The Search key only checks the "L" right. The role list itself appears once
                    // btnSearch_Click binds it.
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "L"); // Security.

                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                        return;
                    }
                }
                else if (Request["New"] != null)
                {
                    // A new role starts in edit mode with an empty txtRoleID, so btnSave_Click
                    // takes its insert path.
                    ToggleButtonStatus(true);

                    // A denied "I" right hides Save and Cancel without returning, so the full
                    // matrix is still built.
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I"); // Security.

                    if (AccessMessage != "")
                    {
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }

                    // Every module of the ACL module subtype comes back with all eight rights set
                    // to 1. The columns are aliased ModuleID, ModuleName and one name per right,
                    // so the same grid columns used for an existing role can bind to them.
                    strSql = " Select ID as ModuleID,[Name] as ModuleName,1 as [Enabled],";
                    strSql = strSql + " 1 as [List],1 as [View],1 as [Insert],1 as [Update],1 as [Delete],";
                    strSql = strSql + " 1 as [Export], 1 as [Import] ";
                    strSql = strSql + " From SubTypes ";
                    // The constant goes between the quote opened here and the one closed on the
                    // next line.
                    strSql = strSql + " Where Code = '" + CodeLibrary.FOASCommon.ST_CODE_ACLMODULE; 
                    strSql = strSql + "' Order by SortNo";

                    grdRole.Visible = false;
                    grdMain.Visible = true;
                    grdMain.Columns[0].Visible = true;
                    grdMain.DataSource = CodeLibrary.dataService.GetDataTable(strSql);
                    grdMain.DataBind();

                    // Ticks every row checkbox using the same column walk as the edit branch, from
                    // column 2 through the last column.
                    for (int i = 0; i < grdMain.Rows.Count; i++)
                    {
                        for (int j = 1; j < grdMain.Columns.Count - 1; j++)
                        {
                            ((CheckBox)grdMain.Rows[i].FindControl("chk" + grdMain.Columns[j + 1].HeaderText)).Checked = true;
                        }
                    }

                    // Header checkboxes are walked over the same columns 2 through the last, so
                    // header and row boxes all start ticked together.
                    for (int j = 2; j < grdMain.Columns.Count; j++)
                    {
                        ((CheckBox)grdMain.HeaderRow.FindControl("chkH" + grdMain.Columns[j].HeaderText)).Checked = true;
                    }

                    grdMain.Columns[0].Visible = false;
                    return;
                }
                else
                {
                    // Covers a plain request with no Role, Search or New key, where only the "L"
                    // right is checked. ClearAll and btnCancel_Click land here after their
                    // redirect.
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "L"); // Security.

                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                        return;
                    }
                }
            }
            // POST BACK END
        }

        /// <summary>
        /// To get the boolean value depend on the check box checked status
        /// </summary>
        private int getBool(bool check)
        {
            // Maps a checkbox state to the 1 or 0 literal written into the ACL insert and update
            // statements.
            if (check)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// To change Visibility of buttons depend on the form status
        /// </summary>
        private void ToggleButtonStatus(bool ButtonStatus)
        {
            // true means edit mode: Save, Cancel and the role and default module spans show, while
            // Search and Clear hide. false is the reverse.
            btnSearch.Visible = !ButtonStatus;
            btnClear.Visible = !ButtonStatus;
            btnSave.Visible = ButtonStatus;
            btnCancel.Visible = ButtonStatus;
            SpanRole.Visible = ButtonStatus;
            spDefaultModule.Visible = ButtonStatus;
            spcboDefaultModule.Visible = ButtonStatus;
        }


        /// <summary>
        /// To bind data in the user roles grid
        /// </summary>
        private void bindRoleGrid()
        {
            try
            {
                // Swaps the rights matrix out for the role list.
                grdMain.Visible = false;
                grdRole.Visible = true;
                // Column 0 is visible only while binding, so the ID cells are filled for
                // grdRole_RowDeleting.
                grdRole.Columns[0].Visible = true;

                // Lists every role with the user role subtype code, ordered by name.
                DataTable dtblS = CodeLibrary.dataService.GetDataTable("select ID, Name from SubTypes where Code='" + CodeLibrary.FOASCommon.ST_CODE_USER_ROLE + "' Order By Name");
                DataView myView = dtblS.DefaultView;
                // Sorting applies only when both a column and a direction are set. grdRole_Sorting
                // stores the direction with a leading space, so "Name" and " DESC" join to "Name
                // DESC".
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    myView.Sort = LastSortColumn + LastSortDirection;
                }
                grdRole.DataSource = myView;
                grdRole.DataBind();
                grdRole.Columns[0].Visible = false;

                // The "D" right is checked after binding. When it is denied, column 2 is hidden
                // for every row.
                AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D"); // Security.

                if (AccessMessage != "")
                {
                    FOASAccessError.ErrorMessage = AccessMessage;
                    grdRole.Columns[2].Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading is reported in lblMsg through GetErrorDescription
                // instead of being rethrown.
                lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        /// <summary>
        /// to clear the All Values
        /// </summary>
        private void ClearAll()
        {
            // Redirecting with no query keys reloads the page fresh, dropping view state and
            // landing in Page_Load's final branch with only the "L" check.
            Response.Redirect("UserRoles.aspx?");
        }


        /// <summary>
        /// To fill the drop down for Default Modules
        /// </summary>
        private void FillDropDown()
        {
            //Filling the drop down for Default Modules
            cboModules.DataSource = CodeLibrary.dataService.GetSubTypeList(CodeLibrary.FOASCommon.ST_CODE_ACL_MODULES);
            // Items show the subtype Name and carry its ID as value. The edit branch matches
            // DefaultModuleID against that value, and btnSave_Click stores SelectedValue.
            cboModules.DataTextField = "Name";
            cboModules.DataValueField = "ID";
            cboModules.DataBind();
        }

        /// <summary>
        /// To delete the selected role together with its access rights
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdRole_RowDeleting(Object sender, GridViewDeleteEventArgs e)
        {
            // The "D" right is checked again at delete time. A denial shows its message in lblMsg
            // and deletes nothing.
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMsg.Text = AccessMessage;
                return;
            }
            string strSQL;
            string strResult;

            strSQL = string.Empty;
            // The role ID comes from the hidden column 0 of the clicked row. Text that is not an
            // integer throws FormatException here.
            int roleID = System.Convert.ToInt32(grdRole.Rows[e.RowIndex].Cells[0].Text.Trim());
            // ACL rows for the role are removed before the role row itself. Both statements are
            // joined with the "!|~|" marker into one string for a single ExecCommand call.
            strSQL = strSQL + "delete from ACL where RoleID=" + roleID + "!|~|";
            strSQL = strSQL + "delete from SubTypes where ID=" + roleID + "!|~|";

            strResult = CodeLibrary.dataService.ExecCommand(strSQL);

            // An empty result means success: the list is rebound and the page is redirected.
            if (strResult == string.Empty)
            {
                bindRoleGrid();
                ClearAll();
            }
            else
            {
                string strErrorLower = strResult.ToLower();

                // Matching is done on the lowercased error text, so this phrase in any letter case
                // is shown as the message about users still holding the role.
                if (strErrorLower.Contains("the record cannot be deleted"))
                {
                    lblMsg.Text = "Role cannot be deleted! User(s) exists with this Role!";
                }
                else
                {
                    lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(strResult);
                }
            }
        }

        /// <summary>
        /// To show the selected page of the user roles grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdRole_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new page index must be set before rebinding, because the list is queried again
            // on every bind.
            grdRole.PageIndex = e.NewPageIndex;
            bindRoleGrid();
        }

        /// <summary>
        /// To change the Enabled Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkEnabled_Changed(object sender, EventArgs e)
        {
            // Copies the header checkbox state to the chkEnabled box in cell 2 of every row.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[2].FindControl("chkEnabled"));

                chk.Checked = chkTemp.Checked;

            }
        }

        /// <summary>
        /// To change the List Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkList_Changed(object sender, EventArgs e)
        {
            // Same header-to-rows copy for the chkList boxes in cell 3.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[3].FindControl("chkList"));
                chk.Checked = chkTemp.Checked;
            }
        }

        /// <summary>
        /// To change the View Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkView_Changed(object sender, EventArgs e)
        {
            // Same copy for the chkView boxes in cell 4.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[4].FindControl("chkView"));
                chk.Checked = chkTemp.Checked;
            }
        }

        /// <summary>
        /// To change the Insert Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkInsert_Changed(object sender, EventArgs e)
        {
            // Same copy for the chkInsert boxes in cell 5.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[5].FindControl("chkInsert"));
                chk.Checked = chkTemp.Checked;
            }
        }

        /// <summary>
        /// To change the Update Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkUpdate_Changed(object sender, EventArgs e)
        {
            // Same copy for the chkUpdate boxes in cell 6.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[6].FindControl("chkUpdate"));
                chk.Checked = chkTemp.Checked;
            }
        }

        /// <summary>
        /// To change the Delete Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkDelete_Changed(object sender, EventArgs e)
        {
            // Same copy for the chkDelete boxes in cell 7.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[7].FindControl("chkDelete"));
                chk.Checked = chkTemp.Checked;
            }
        }

        /// <summary>
        /// To change the Export Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkExport_Changed(object sender, EventArgs e)
        {
            // Same copy for the chkExport boxes in cell 8.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[8].FindControl("chkExport"));
                chk.Checked = chkTemp.Checked;
            }
        }

        /// <summary>
        /// To change the Import Column check box status depend on the header check box checked
        /// status    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chkImport_Changed(object sender, EventArgs e)
        {
            // Same copy for the chkImport boxes in cell 9, the last right column.
            CheckBox chkTemp = (CheckBox)sender;

            foreach (GridViewRow gr in grdMain.Rows)
            {
                CheckBox chk = ((CheckBox)gr.Cells[9].FindControl("chkImport"));
                chk.Checked = chkTemp.Checked;
            }
        }


        /// <summary>
        /// To search user roles depend on the Role name entered in the search text box
        /// </summary>
        /// <param name="sender">The button</param>
        /// <param name="e">Not used</param>
        protected void btnSearch_Click(object sender, System.EventArgs e)
        {
            // bindRoleGrid runs first for its grid visibility switch and the "D" check. Its full
            // list is then replaced by the filtered result below.
            bindRoleGrid();

            grdRole.Columns[0].Visible = true;
            // The name is matched anywhere with LIKE '%...%', so an empty search box returns every
            // role with code 'UserRole'. No sort is applied to this result.
            grdRole.DataSource = CodeLibrary.dataService.GetDataTable("select ID, Name from SubTypes where Code='UserRole' and Name like '%" + txtRole.Text.Trim().Replace("'", "''") + "%'");
            grdRole.DataBind();
            grdRole.Columns[0].Visible = false;
        }

        /// <summary>
        /// To save the user role
        /// </summary>
        /// <param name="sender">The button</param>
        /// <param name="e">Not used</param>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            string strResult, strSql = string.Empty;
            // Index 0 is unused. Indexes 1 to 8 hold a row's checkbox states in column order
            // Enabled, List, View, Insert, Update, Delete, Export and Import, which is the order
            // the getBool calls below write them.
            bool[] bChecks = new bool[50];
            string strOutput = string.Empty;


            ////  check whether Module is enabled or not

            foreach (GridViewRow gridRow in grdMain.Rows)
            {
                // Finds the grid row whose module name matches the chosen default module, and
                // refuses to save if that row's Enabled box is unticked.
                if (gridRow.Cells[1].Text.Trim() == cboModules.SelectedItem.Text.Trim())
                {
                    
                    if (((CheckBox)gridRow.FindControl("chkEnabled")).Checked == false)
                    {
                      
                        lblMsg.Text = "The Default Module selected is not enabled!" +
                                       "<BR>Please enable the module, by checking in the Enabled checkbox!";
                        return;

                    }
                }

            }



            // An empty hidden role ID means the page was opened with New, so a role is inserted.
            // Otherwise the existing role is updated.
            if (txtRoleID.Value == string.Empty)
            {
                // To save New Role 

                strResult = CodeLibrary.dataService.GetScalar("select ID from Subtypes where Name='" + txtRole.Text.Trim().Replace("'", "''") + "' and Code='UserRole'");

                // Any returned ID means a role with that exact name already exists, so nothing is
                // written.
                if (strResult != string.Empty)
                {
                    lblMsg.Text = "Role Name already exists!";
                    return;
                }

                // The new role stores the selected default module, with the session LoginID as
                // creator.
                strSql = " insert into SubTypes(Name,Code,DefaultModuleID,CreatedBy) values('" + txtRole.Text.Trim().Replace("'", "''") + "','" + CodeLibrary.FOASCommon.ST_CODE_USER_ROLE + "','" + cboModules.SelectedValue.Replace("'", "''") + "','" + System.Convert.ToString(Session["LoginID"]).Replace("'", "''") + "')";

                // The ref argument strOutput receives a value that the ACL inserts below use as
                // the new role's ID.
                strResult = CodeLibrary.dataService.ExecCommand(strSql, ref strOutput);

                if (strResult == string.Empty)
                {
                    // ACL rows, one per grid row, are inserted only after the role insert
                    // succeeded.
                    for (int i = 0; i < grdMain.Rows.Count; i++)
                    {
                        strSql = "";
                        GridViewRow mygrid = grdMain.Rows[i];
                        for (int j = 1; j < grdMain.Columns.Count - 1; j++)
                        {
                            bChecks[j] = ((CheckBox)mygrid.FindControl("chk" + grdMain.Columns[j + 1].HeaderText)).Checked;
                        }
                        // Positional insert of the role ID, the module ID from hidden Cells[0],
                        // then the eight rights as 1 or 0. The ACL table's column order must match
                        // this sequence.
                        strSql = "insert into ACL values(" + strOutput + "," + System.Convert.ToInt32(grdMain.Rows[i].Cells[0].Text.Trim()) + "," + getBool(bChecks[1]) + "," + getBool(bChecks[2]) + "," + getBool(bChecks[3]) + "," + getBool(bChecks[4]) + "," + getBool(bChecks[5]) + "," + getBool(bChecks[6]) + "," + getBool(bChecks[7]) + "," + getBool(bChecks[8]) + ") ";
                        strResult = CodeLibrary.dataService.ExecCommand(strSql);
                    }
                }
            }
            else
            {
                // To update Existing Role Name

                strResult = CodeLibrary.dataService.GetScalar("Select Name from Subtypes where Code='UserRole' and Name='" + txtRole.Text.Trim().Replace("'", "''") + "' and ID <> " + System.Convert.ToInt32(txtRoleID.Value));
                // The duplicate check excludes the role's own ID, so saving under the same name
                // passes.
                if (strResult != string.Empty)
                {
                    lblMsg.Text = "Role Name already exists!";
                    return;
                }

                // The rename and default module change are limited to the row that has the user
                // role code and this ID.
                strSql = "update SubTypes set Name='" + txtRole.Text.Trim().Replace("'", "''") + "',DefaultModuleID='" + cboModules.SelectedValue.Replace("'", "''") + "', LastModifiedBy='" + System.Convert.ToString(Session["LoginID"]).Replace("'", "''") + "', LastModifiedOn=date() where Code='" + CodeLibrary.FOASCommon.ST_CODE_USER_ROLE + "' and ID=" + System.Convert.ToInt32(txtRoleID.Value);
                strResult = CodeLibrary.dataService.ExecCommand(strSql);

                if (strResult == string.Empty)
                {
                    strSql = "";
                    // Each module's existing ACL row for this role is updated in place from the
                    // row's checkboxes.
                    for (int i = 0; i < grdMain.Rows.Count; i++)
                    {
                        GridViewRow mygrid = grdMain.Rows[i];
                        for (int j = 1; j < grdMain.Columns.Count - 1; j++)
                        {
                            bChecks[j] = ((CheckBox)mygrid.FindControl("chk" + grdMain.Columns[j + 1].HeaderText)).Checked;
                        }
                        strSql = "update ACL set [Enabled]=" + getBool(bChecks[1]) + ", [List]=" + getBool(bChecks[2]) + ", [View]=" + getBool(bChecks[3]) + ", [Insert]=" + getBool(bChecks[4]) + ",[Update]=" + getBool(bChecks[5]) + ", [Delete]=" + getBool(bChecks[6]) + ", [Export]=" + getBool(bChecks[7]) + ", [Import]=" + getBool(bChecks[8]) + " where ModuleID = " + System.Convert.ToInt32(grdMain.Rows[i].Cells[0].Text.Trim()) + " and RoleID = " + System.Convert.ToInt32(txtRoleID.Value) + "";

                        strResult = CodeLibrary.dataService.ExecCommand(strSql);
                    }
                }
            }
            // On success, the list is rebound, the ACL cache is refreshed through UpdateACLCache
            // and the page redirects to its plain form.
            if (strResult == string.Empty)
            {
                bindRoleGrid();
                grdRole.Visible = true;
                grdMain.Visible = false;
                CodeLibrary.FOASCommon.UpdateACLCache(); // For Updating all Roles to this current Role
                ClearAll();
                ToggleButtonStatus(false);


            }
            else
            {
                // Failure text from the data layer is shown through GetErrorDescription. There is
                // no redirect, so the grid keeps the user's ticks.
                lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(strResult);
            }
        }

        /// <summary>
        /// To cancel the user role editing
        /// </summary>
        /// <param name="sender">The button</param>
        /// <param name="e">Not used</param>
        protected void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Leaving without saving reloads the page with no query keys, so nothing typed is
            // kept.
            Response.Redirect("UserRoles.aspx?");
        }

        /// <summary>
        /// When the grdRole is sorted. Data bind everything again
        /// </summary>
        /// <param name="sender">The GridView</param>
        /// <param name="e">Not used</param>
        protected void grdRole_Sorting(Object sender, GridViewSortEventArgs e)
        {
            // The direction flips on every click, whatever the column. From empty or " ASC" it
            // becomes " DESC", and from " DESC" it goes back to " ASC", so the first click sorts
            // descending.
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
            }
            else
            {
                LastSortDirection = " ASC";
            }
            bindRoleGrid();
        }

        /// <summary>
        /// This event handler is called when a gridRole row is data bound.
        /// </summary>
        /// <param name="sender">The row object</param>
        /// <param name="e">Event details</param>
        protected void grdRole_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only the header row is changed. "Name" is passed to MakeGridViewHeaderClickable
            // along with the current sort column and direction.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                CodeLibrary.FOASCommon.MakeGridViewHeaderClickable(grdRole, e.Row, LastSortColumn, LastSortDirection, "Name");
            }
        }
    }
}
