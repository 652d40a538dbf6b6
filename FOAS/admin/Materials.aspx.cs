/*
 * Runs an admin page that lists, searches, creates, edits and deletes rows of the Materials table,
 * building SQL text by concatenation and running it through the inherited dataService. Page_Load
 * picks a mode from the request (new, search, ID or default), fills the lookup drop-downs, sets
 * the visible buttons through ToggleButtonStatus and checks user access with
 * FOASCommon.GetUserAccess, where a non-empty reply hides controls and is shown as an error.
 * btnUpdate_Click chooses insert or update by whether txtCode is read-only, a flag Page_Load sets
 * when a record is loaded. GridViewBind turns the same form fields into search filters, and the
 * grid's paging and sorting events rebind through it using the inherited LastSortColumn and
 * LastSortDirection. Successful saves and deletes redirect to a bare Materials.aspx, which opens
 * in the default mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using FOAS.CodeLibrary;
using System.Web.UI;

namespace FOAS.admin
{
    public partial class Materials : FOAS.CodeLibrary.basePage
    {
        /// <summary>
        /// Module key passed to every access check and to the tooltip helper on this page.
        /// </summary>
        private const string MODULE_NAME = "Material";
        /// <summary>
        /// Result of the most recent access check: empty means allowed, anything else is the
        /// message to show. Each check overwrites it, so only the latest result survives.
        /// </summary>
        protected string AccessMessage = string.Empty; 


        /// <summary>
        /// Doubles every single quote so the text can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty string. Callers still add the surrounding quotes
        /// themselves.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // clientside validation
            txtRate.Attributes.Add("onkeypress", "return isFloat(event,this.value);");
            // These keypress handlers only filter keystrokes in the browser; the server code below
            // does its own checks, such as duplicate codes and asset IDs.
            txtCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtDesc.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtAssetID.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtAssetOwner.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtAssetOwner.Attributes.Add("onblur", "javascript:return clearAssetOwner()");


            // The page-wide access check runs first. On denial the main panels are hidden and the
            // method returns before any setup, so the drop-downs are not filled and the tooltip
            // call at the end is skipped.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divShortcut.Visible = false;
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            // Initial setup runs on the first request only; on postbacks the controls keep their
            // state and only the tooltip call below runs.
            if (!IsPostBack)
            {
                SetFocus(this.txtCode);
                FOASCommon.SetGridSettings(grdMain);
                FillDropDowns();
                // Defaults to search-style buttons with a locked code box; each branch below
                // overrides these as needed.
                ToggleButtonStatus(false);
                txtCode.ReadOnly = true;
                txtCode.CssClass = "inputstyle_readonly";
                string code = string.Empty;
                // The branches are tested in order, so a request carrying both new and ID is
                // treated as new.
                if (Request["new"] != null)
                {
                    // New mode: edit buttons shown, search table and grid hidden, and the code box
                    // unlocked, which is what makes btnUpdate_Click insert rather than update.
                    ToggleButtonStatus(true);
                    MaterialsSearchTable.Visible = false;
                    grdMain.Visible = false;
                    txtCode.ReadOnly = false;
                    txtCode.CssClass = "inputstyle";
                    // Without this permission the form still shows, but Update and Clear are
                    // hidden so nothing can be saved.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        btnUpdate.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if (Request["search"] != null)
                {
                    ToggleButtonStatus(false);
                    MaterialsSearchTable.Visible = true;
                    txtCode.ReadOnly = false;
                    txtCode.CssClass = "inputstyle";
                    // Same denial handling as the default branch: the search buttons disappear but
                    // the form stays visible.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if (Request["ID"] != null)
                {
                    code = Request.QueryString["ID"].ToString();
                    ToggleButtonStatus(true);
                    // Two separate checks: a denial from either hides Update and Clear, but only
                    // the second one stops the record from being loaded.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != "")
                    {
                        btnUpdate.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != "")
                    {
                        btnUpdate.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    else
                    {
                      int materialId;
                      // A non-numeric ID leaves materialId at 0, so the query asks for ID 0 and
                      // normally returns no rows, leaving the form empty.
                      int.TryParse(code, out materialId);
                      string sql = "select * from Materials where ID =" + materialId;
                      DataTable dt = dataService.GetDataTable(sql);
                      if (dt.Rows.Count > 0)
                      {
                        // ID is expected to match at most one row; if several came back, the last
                        // one's values would remain in the form.
                        foreach (DataRow dr in dt.Rows)
                        {
                            MaterialsSearchTable.Visible = false;
                            this.hdntext.Value = dr["Code"].ToString();
                            txtCode.Text = dr["Code"].ToString();
                            txtDesc.Text = dr["Description"].ToString();
                            
                            txtRate.Text = dr["Rate"].ToString();
                            // The hidden field keeps the employee ID that is saved; the text box
                            // only shows the name looked up from it.
                            hdnAssetOwner.Value = dr["AssetOwner"].ToString();
                            if (hdnAssetOwner.Value != "" && hdnAssetOwner != null)
                            {
                                int assetOwnerId;
                                int.TryParse(hdnAssetOwner.Value, out assetOwnerId);
                                // The iif builds the display name: LastName alone when Name is
                                // null, otherwise Name, a space and LastName, trimmed.
                                txtAssetOwner.Text = dataService.GetScalar("Select iif(isnull(ltrim(trim(name))),ltrim(trim(LastName)),Name  & ' ' & LastName)  as AssetName  from employees where ID= " + assetOwnerId + "").Trim();
                            }
                            txtAssetID.Text = dr["AssetID"].ToString();
                            // IndexOf(FindByValue(x)) gives -1 when the stored value is not in the
                            // list, which clears the selection so the list falls back to its first
                            // item.
                            cboAssetGroup.SelectedIndex = cboAssetGroup.Items.IndexOf(cboAssetGroup.Items.FindByValue(dr["AssetGroup"].ToString()));
                            cboAssetType.SelectedIndex = cboAssetType.Items.IndexOf(cboAssetType.Items.FindByValue(dr["AssetType"].ToString()));
                            cboMake.SelectedIndex = cboMake.Items.IndexOf(cboMake.Items.FindByValue(dr["Make"].ToString()));
                            cboCategory.SelectedIndex = cboCategory.Items.IndexOf(cboCategory.Items.FindByValue(dr["Category"].ToString()));
                            cboGroup.SelectedIndex = cboGroup.Items.IndexOf(cboGroup.Items.FindByValue(dr["Group"].ToString()));
                            cboType.SelectedValue = dr["Type"].ToString();
                            cboType.SelectedIndex = cboType.Items.IndexOf(cboType.Items.FindByValue(dr["Type"].ToString()));
                            int IsActive = Convert.ToInt32(dr["IsActive"]);
                            // A non-zero IsActive (True converts to 1) picks index 0, otherwise
                            // index 1; btnUpdate_Click reverses this mapping when saving.
                            cboStatus.SelectedIndex = IsActive != 0 ? 0 : 1;
                            // The code box is locked again because btnUpdate_Click uses Code as
                            // the key of the update and takes the update path only when it is
                            // read-only.
                            txtCode.ReadOnly = true;
                            txtCode.CssClass = "inputstyle_readonly";
		                    SetFocus(this.cboCategory);
                        }
                      }
                    }
                }
                else
                {
                    // Default mode, reached by the bare redirect after a save, delete, clear or
                    // cancel: search buttons with an editable code box used as a filter.
                    txtCode.ReadOnly = false;
                    txtCode.CssClass = "inputstyle";
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
            }
            // Runs on every request that passed the page-wide access check, postbacks included.
            FOASCommon.ToolTip(MODULE_NAME, Table1);
        }
        // search Event
        protected void btnSearch_Click(Object sender, EventArgs e)
        {
            // Filters come from whatever is currently typed or selected in the form.
            GridViewBind();
        }

        protected void btnClear_Click(Object sender, EventArgs e)
        {
            // Clearing is done by reloading the page in default mode rather than resetting fields
            // in place.
            Response.Redirect("Materials.aspx?");
        }

        /// <summary>
        /// Status list: the true variant is used when the request has neither new nor id, the false
        /// variant for add and edit; GetStatusList decides what each contains.
        /// </summary>
        public void FillDropDowns()
        {
            if (Request["new"] == null && Request["id"] == null)
            {
                FOASCommon.GetStatusList(cboStatus, true);
            }
            else
            {
                FOASCommon.GetStatusList(cboStatus, false);
            }
            // Material Type
            cboType.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_TYPE, true, "");
            cboType.DataTextField = "Name";
            cboType.DataValueField = "ID";
            cboType.DataBind();
            // Material Category
            cboCategory.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_CATEGORY, true, "");
            cboCategory.DataTextField = "Name";
            cboCategory.DataValueField = "ID";
            cboCategory.DataBind();
            // Material Group
            cboGroup.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_GROUP, true, "");
            cboGroup.DataTextField = "Name";
            cboGroup.DataValueField = "ID";
            cboGroup.DataBind();
            // Dropdown for Asset Group
            cboAssetGroup.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_ASSET_GROUP, true, "");
            cboAssetGroup.DataTextField="Name";
            cboAssetGroup.DataValueField="ID";
            cboAssetGroup.DataBind();
            // Dropdown for Asset type 
            cboAssetType.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_ASSET_TYPE, true, "");
            cboAssetType.DataTextField="Name";
            cboAssetType.DataValueField="ID";
            cboAssetType.DataBind();
            // Dropdown for Make
            cboMake.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_MAKE, true, "");
            cboMake.DataTextField="Name";
            cboMake.DataValueField="ID";
            cboMake.DataBind();
        }
        /// <summary>
        /// Resets only code, description, rate, type, status and the message; the asset, category,
        /// group and make fields keep their values. It unlocks the code box, so the next save
        /// inserts.
        /// </summary>
        private void clearfield()
        {
            txtDesc.Text = "";
            txtRate.Text = "";
            txtCode.Text = "";
            cboType.SelectedIndex = 0;
            cboStatus.SelectedIndex = 0;
            txtCode.ReadOnly = false;
            txtCode.CssClass = "inputstyle";
            lblMsg.Text = "";
        }
        protected void btnAdd_Click(Object sender, EventArgs e)
        {
            ToggleButtonStatus(true);
            clearfield();
            // Overrides the index 0 that clearfield just set, so a newly added material starts on
            // the second status entry.
            cboStatus.SelectedIndex = 1;
            grdMain.Visible = false;
        }
        // Update
        protected void btnUpdate_Click(Object sender, EventArgs e)
        {
            // Values and column names are built in parallel: each value sits at the same position
            // as its column, and both strings end with a comma that the insert statement relies
            // on.
            string fieldList = "";
            string fieldNames = "";
            // Text in the owner box with no ID in the hidden field means the name was typed rather
            // than picked; it is resolved by exact full-name match among active employees, and no
            // match stops the save.
            if (hdnAssetOwner.Value == string.Empty && txtAssetOwner.Text.Trim() != string.Empty)
            {
                string empId = dataService.GetScalar("Select ID from Employees where rtrim(ltrim(Name & ' ' & LastName))='" + SqlText(txtAssetOwner.Text.Trim()) + "' and IsActive= True");
                if (empId == "")
                {
                    lblMsg.Text = "Enter a valid Assert Owner name or pick a name from the list!";
                    return;
                }
                else
                {
                    hdnAssetOwner.Value = empId;
                }
            }
            // Placeholder index 0 stores null, otherwise the selected ID is quoted, e.g.
            // SelectedValue 12 gives '12',.
            fieldList += (cboType.SelectedIndex == 0 ? "null," : "'" + SqlText(cboType.SelectedValue) + "',");
            fieldNames += "[Type],";
            fieldList += (cboCategory.SelectedIndex == 0 ? "null," : "'" + SqlText(cboCategory.SelectedValue) + "',");
            fieldNames += "[Category],";
            fieldList += (cboGroup.SelectedIndex == 0 ? "null," : "'" + SqlText(cboGroup.SelectedValue) + "',");
            fieldNames += "[Group],";
            fieldList += (cboAssetGroup.SelectedIndex == 0 ? "null," : "'" + SqlText(cboAssetGroup.SelectedValue) + "',");
            fieldNames += "[AssetGroup],";
            fieldList += (cboAssetType.SelectedIndex == 0 ? "null," : "'" + SqlText(cboAssetType.SelectedValue) + "',");
            fieldNames += "[AssetType],";
            fieldList += (cboMake.SelectedIndex == 0 ? "null," : "'" + SqlText(cboMake.SelectedValue) + "',");
            fieldNames += "[make],";
            // An empty rate is saved as '0' rather than null.
            fieldList += (txtRate.Text == "" ? "'0'," : "'" + SqlText(txtRate.Text) + "',");
            fieldNames += "Rate,";
            fieldList += (hdnAssetOwner.Value == "" ? "null," : "'" + SqlText(hdnAssetOwner.Value) + "',");
            fieldNames += "AssetOwner,";
            fieldList += (txtAssetID.Text == "" ? "null," : "'" + SqlText(txtAssetID.Text.Trim()) + "',");
            fieldNames += "AssetID,";
            // ExecCommand returns an empty string on success and the error text otherwise.
            string SqlExceptionMessage = string.Empty;
            //Check for Duplicates for AssetID and Materials Code

            int isActive = cboStatus.SelectedIndex != 0 ? 0 : 1;
            string results, MaterialCode, AssetIDCode;
            // isActive is 1 when status index 0 is selected and 0 otherwise. An editable code box
            // means a new record (insert); a read-only one means a loaded record (update).
            if (txtCode.ReadOnly == false)
            {
                // if record is new
                if (txtAssetID.Text.Trim() != string.Empty)
                {
                    // On insert, a non-empty asset ID must not already exist on any material.
                    AssetIDCode=dataService.GetScalar("Select AssetID from materials Where AssetID='" +SqlText(txtAssetID.Text.Trim())+ "'");
                    if (AssetIDCode !="")
                    {
                        lblMsg.Text = "Assert ID already exist!";
                        return;
                    }   
                }
                MaterialCode = dataService.GetScalar("Select Code from Materials where Code='" + SqlText(txtCode.Text) + "'");
                // The comparison ignores case. When no row is found the lookup is empty, so an
                // empty code also matches and is rejected with this same message.
                if(MaterialCode.ToLower()== txtCode.Text.ToLower())
                {
                    lblMsg.Text = "Code already exists!";
                   return;
                }
                // Column order is Code, Description, the accumulated fieldNames, IsActive,
                // CreatedBy from Session["LoginID"] and CreatedOn from date(); fieldList supplies
                // values in that same order.
                string strCommand = "insert into Materials(Code,Description," + fieldNames + "IsActive,CreatedBy,CreatedOn) " + "values('" + SqlText(txtCode.Text.Trim()) + "','" + SqlText(txtDesc.Text.Trim()) + "'," + fieldList + "'" + isActive + "','" + Session["LoginID"] + "',date())";                
                SqlExceptionMessage = dataService.ExecCommand(strCommand);

                // On success the page reloads in default mode; on failure the error is mapped to a
                // readable description and the form stays as entered.
                if (SqlExceptionMessage == string.Empty)
                    Response.Redirect("Materials.aspx?");
                else
                    lblMsg.Text = FOASCommon.GetErrorDescription(SqlExceptionMessage);
            }
            // if record is being updated
            else
            {
                string currentCode = string.Empty;
                if (txtAssetID.Text.Trim() != string.Empty)
                {
                // The stored asset ID for this code is fetched first, and the uniqueness check
                // runs only when the user changed it, so a record keeping its own asset ID does
                // not collide with itself.
                currentCode = dataService.GetScalar("Select AssetId from materials where Code='" + SqlText(txtCode.Text.Trim()) + "'");
                if (currentCode != txtAssetID.Text)
                {
                    AssetIDCode = dataService.GetScalar("Select AssetID from materials Where AssetID='" + SqlText(txtAssetID.Text.Trim()) + "'");
                    if (AssetIDCode != "")
                    {
                        lblMsg.Text = "Assert ID already exist!";
                        return;
                    }
                }
                }
                string strUpdate = "";
                // The update tests SelectedValue "0" rather than SelectedIndex 0; both rely on the
                // first item being the "0" placeholder.
                strUpdate += cboType.SelectedValue.Trim() == "0" ? "Type=Null," : "Type='" + SqlText(cboType.SelectedValue) + "',";
                strUpdate += cboCategory.SelectedValue.Trim() == "0" ? "[Category]=Null," : "[Category]='" + SqlText(cboCategory.SelectedValue) + "',";
                strUpdate += cboGroup.SelectedValue.Trim() == "0" ? "[Group]=Null," : "[Group]='" + SqlText(cboGroup.SelectedValue) + "',";
                strUpdate += cboAssetGroup.SelectedValue.Trim() == "0" ? "[AssetGroup]=Null," : "[AssetGroup]='" + SqlText(cboAssetGroup.SelectedValue) + "',";
                strUpdate += cboAssetType.SelectedValue.Trim() == "0" ? "[AssetType]=Null," : "[AssetType]='" + SqlText(cboAssetType.SelectedValue) + "',";
                strUpdate += cboMake.SelectedValue.Trim() == "0" ? "[Make]=Null," : "[make]='" + SqlText(cboMake.SelectedValue) + "',";
                strUpdate += txtRate.Text == "" ? "Rate='0'," : "Rate='" + SqlText(txtRate.Text) + "',";
                strUpdate += hdnAssetOwner.Value == "" ? "AssetOwner=null," : "AssetOwner='" + SqlText(hdnAssetOwner.Value) + "',";
                strUpdate += txtAssetID.Text == "" ? "AssetID=null," : "AssetID='" + SqlText(txtAssetID.Text.Trim()) + "',";

                // Code is the key of the update and cannot be changed here, because the box is
                // read-only in this path.
                string strCommand = "update Materials set Description='" + SqlText(txtDesc.Text.Trim()) + "'," + strUpdate + " IsActive='" + isActive + "' where Code='" + SqlText(txtCode.Text.Trim()) + "'";
                SqlExceptionMessage = dataService.ExecCommand(strCommand);

                if (SqlExceptionMessage == string.Empty)
                    Response.Redirect("Materials.aspx?");
                else
                    lblMsg.Text = FOASCommon.GetErrorDescription(SqlExceptionMessage);
            }
        }
        // Update End
        public void GridViewBind()
        {
            // The query starts with where 1=1 so that each optional filter below can simply append
            // " and ...".
            string sql = string.Empty;
            sql = " SELECT M.ID,M.Code, M.Description, M.Rate, M.Type, M.Category, M.Group, M.Make, M.AssetID, M.AssetOwner, M.AssetGroup,";
            // Switch turns the IsActive flag into the text Active or InActive for display.
            sql += " Switch(M.IsActive=True,'Active',M.IsActive=False,'InActive') AS IsActive, ";
            sql += " M.CreatedBy, M.CreatedOn, M.LastModifiedBy, M.LastModifiedOn,iif(isnull(E.Name),E.LastName,E.Name & ' ' & E.LastName) as AssetName,";
            sql += " S.Name AS TypeName FROM (Materials AS M ";
            sql += " LEFT JOIN Employees E on M.AssetOwner=E.ID)";
            sql += " LEFT JOIN SubTypes AS S ON M.Type = S.ID where 1=1";

            string sType = cboType.SelectedValue;
            // Drop-down values are parsed as numbers before being appended; the "0" placeholder
            // adds no filter.
            if (sType != "0")
                sql += " and M.Type = " + long.Parse(sType);
            string sCategory = cboCategory.SelectedValue;
            if (sCategory != "0")
                sql += " and M.Category = " + long.Parse(sCategory);
            string sGroup = cboGroup.SelectedValue;
            if (sGroup != "0")
                sql += " and M.[Group] = " + long.Parse(sGroup);
            string sAssetGroup = cboAssetGroup.SelectedValue;
            if (sAssetGroup != "0")
                sql += " and M.AssetGroup = " + long.Parse(sAssetGroup);
            string sAssetType = cboAssetType.SelectedValue;
            if (sAssetType!="0")
                sql += " and M.AssetType = " + long.Parse(sAssetType);
            string sMake = cboMake.SelectedValue;
            if (sMake!="0")
                sql += " and M.Make = " + long.Parse(sMake);
            // Text fields become substring filters, e.g. code AB matches any code containing AB.
            string mCode = SqlText(txtCode.Text.Trim());
            if (mCode != string.Empty)
                sql += " and M.Code like '%" + mCode + "%' ";
            string mAssetID = SqlText(txtAssetID.Text.Trim());
            if (mAssetID != string.Empty)
                sql += " and M.AssetID like '%" + mAssetID + "%' ";
            string mAssetOwner = SqlText(txtAssetOwner.Text.Trim());
            if (mAssetOwner != string.Empty)
                sql += " and iif(isnull(E.Name),E.LastName,E.Name & ' ' & E.LastName) like '%" + mAssetOwner + "%' ";
            string sStatus = cboStatus.SelectedValue;
            // An empty status value adds no filter; "1" keeps active rows and any other value
            // keeps inactive ones.
            if (cboStatus.SelectedValue != "")
            {
                if (cboStatus.SelectedValue == "1")
                    sql += " and M.IsActive= True";
                else
                    sql += " and M.IsActive= False";
            }

            // Rate is matched as text, so 5 matches rates such as 15 and 0.5.
            string sRate = SqlText(txtRate.Text.Trim());
            if (sRate != string.Empty)
                sql += " and M.Rate like '%" + sRate + "%' ";
            string mDes = SqlText(txtDesc.Text.Trim());
            if (mDes != string.Empty)
                sql += " and M.Description like '%" + mDes + "%' ";

            sql += " Order By M.Code";
            try
            {
                DataTable dt = dataService.GetDataTable(sql);
                DataView myDataView = dt.DefaultView;
                // A stored sort overrides the query's Order By; column and direction are joined
                // directly, e.g. "Code" + " DESC" gives "Code DESC", which is why the directions
                // carry a leading space.
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                    myDataView.Sort = LastSortColumn + LastSortDirection;
                grdMain.DataSource = myDataView;
                // Column 0 is visible only while binding, so its cells receive the text that
                // grdMain_RowDeleting later reads as the row ID, and is hidden again for display.
                grdMain.Columns[0].Visible = true;
                grdMain.DataBind();
                grdMain.Columns[0].Visible = false;
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    // Without this permission grid column 5 is hidden; grdMain_RowDeleting still
                    // checks the same access itself.
                    grdMain.Columns[5].Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
            }

            catch (Exception ex)
            {
                // Errors from fetching, sorting or binding are shown in the message label instead
                // of the grid.
                lblMsg.Text = ex.Message;
            }
        }

        /// <summary>
        /// true gives edit mode (Clear, Update and the marker elements spAssetOwner, CodeSM and
        /// DescriptionSM); false gives search mode (Search and Cancel). The two sets are always
        /// opposite.
        /// </summary>
        private void ToggleButtonStatus(bool ButtonStatus)
        {
            btnSearch.Visible = (!ButtonStatus);
            btnClear.Visible = (ButtonStatus);
            btnUpdate.Visible = (ButtonStatus);
            btnCancel.Visible = (!ButtonStatus);
            spAssetOwner.Visible = ButtonStatus;
            CodeSM.Visible = ButtonStatus;
            DescriptionSM.Visible = ButtonStatus;
        }

        protected void btnCancel_Click(Object sender, EventArgs e)
        {
            Response.Redirect("Materials.aspx?");
        }

        protected void grdMain_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Access is checked again on the server because hiding a grid column does not block a
            // delete request on its own.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMsg.Text = AccessMessage;
                return;
            }
            // The row ID comes from the text of the first cell, filled by GridViewBind.
            string delCommand = "Delete from Materials where ID =" + this.grdMain.Rows[e.RowIndex].Cells[0].Text.Trim();
            string SqlExceptionMessage = dataService.ExecCommand(delCommand);

            if (SqlExceptionMessage == string.Empty)
                Response.Redirect("Materials.aspx?");
            else
            {
                string sLower = SqlExceptionMessage.ToLower();
                // This error text is mapped to a message about the material being referenced; any
                // other error goes through the shared description lookup.
                if (sLower.Contains("the record cannot be deleted"))
                {
                    lblMsg.Text = "Cannot delete this Material! It's being referenced by one or more Registers!";
                }
                else
                    lblMsg.Text = FOASCommon.GetErrorDescription(SqlExceptionMessage);
            }
        }
        protected void grdMain_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            // The grid is rebound after the page change, since the new page is shown only after
            // GridViewBind runs again with the current filters.
            this.grdMain.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The direction toggles whatever the column: first click on a column sorts descending,
            // and clicking another column right after a descending sort sorts it ascending.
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

        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Code");
        }
   }
}
