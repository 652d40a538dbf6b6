/*
 * Lets a user search configuration rows by name and category, and edit the value of one row picked
 * through the "id" query string. Page_Load checks access rights on every request. On the first
 * request it either sets up search mode or loads the row into edit mode, choosing a text, numeric
 * or list editor from the row's FieldType. Page_Command handles the buttons: Clear and Cancel
 * reload the bare page, Save runs an UPDATE and reloads on success, and Search fills the grid.
 * Grid paging and sorting rebind through BindDataToGrid, using the LastSortColumn and
 * LastSortDirection members inherited from basePage.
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
    public class Settings : CodeLibrary.basePage
    {
        /// <summary>
        /// Key passed to every GetUserAccess check and to ToolTip, so all rights and tooltips here
        /// are looked up under this one name.
        /// </summary>
        private const string MODULE_NAME = "Setting";

        /// <summary>
        /// An empty string means access was granted, and any other text is shown through
        /// FOASAccessError. The same field is reused for the "E", "L", "U" and "V" checks, and each
        /// check overwrites the last result.
        /// </summary>
        protected string AccessMessage = string.Empty;

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected FOAS._controls.AdminMenu FOASAdminMenu;
        protected HtmlGenericControl divMain;
        protected HtmlTable Table1;
        protected TextBox txtName;
        protected HtmlGenericControl lblCategory;
        protected DropDownList cboCategory;
        protected HtmlGenericControl lblValue;
        protected TextBox txtValue;
        protected DropDownList cboLiskKey;
        protected Label lblMsg;
        protected Button btnSearch;
        protected Button btnClear;
        protected Button btnSave;
        protected Button btnCancel;
        protected HtmlTable SettingSearchTable;
        protected GridView gvConfig;
        protected HtmlInputHidden hdnType;
        protected HtmlInputHidden hdnMaxLen;
        protected HtmlInputHidden hdnMinVal;
        protected HtmlInputHidden hdnMaxVal;
        protected FOAS._controls.Footer FOASFooter;

        protected void Page_Load(object sender, EventArgs e)
        {
            txtName.Attributes.Add("onkeypress", "javascript:return isAlphaNumeric_spl(event);");
            // The list editor starts hidden on every request, and only the "lst" branch below
            // shows it again.
            cboLiskKey.Visible = false;
            // The "E" check gates the whole page: on failure divMain is hidden and nothing else is
            // set up, not even tooltips.
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "") 
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            string ConfigID = string.Empty;
            if (Request["id"] != null)
            {
                ConfigID = Request.QueryString["id"].ToString();
            }
            // Setup runs only on the first request, and postbacks rely on the state the controls
            // already hold.
            if (!IsPostBack)
            {
                SetFocus(txtName);
                CodeLibrary.FOASCommon.SetGridSettings(gvConfig);
                // No id means search mode, and ToggleButtonStatus(true) shows Search and Clear
                // while hiding the value box, Save and Cancel.
                if (ConfigID == string.Empty) // start new record
                {
                    FillDropDown();
                    txtName.ReadOnly = false;
                    txtName.CssClass = "inputstyle";
                    ToggleButtonStatus(true);
                    Clearfields();
                    // Without "L" rights the search buttons disappear but the form stays visible.
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "") 
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else // for existing record
                {
                    // Edit mode: a failed "U" check hides Save and Cancel, and the "V" check then
                    // decides whether the row is loaded at all.
                    ToggleButtonStatus(false);
                    FillDropDown();
                    Clearfields();
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != "") 
                    {
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != "") 
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                    }
                    else
                    {
                        int configKey;
                        // A non-numeric id leaves configKey at 0, so "abc" produces "Select * from
                        // Config where ID=0".
                        int.TryParse(ConfigID, out configKey);
                        string strSQL = "Select * from Config where ID=" + configKey;
                        DataTable myDT = CodeLibrary.dataService.GetDataTable(strSQL);
                        if (myDT.Rows.Count > 0)
                        {
                            // Each row writes the same controls, so if several rows came back the
                            // last one's values would remain.
                            foreach (DataRow mydr in myDT.Rows)
                            {
                                cboLiskKey.Visible = false;
                                txtValue.Visible = false;
                                cboCategory.Enabled = false;
                                txtName.ReadOnly = true;
                                txtName.CssClass = "inputstyle_readonly";
                                SetFocus(txtValue);
                                txtName.Text = mydr["Name"].ToString();
                                // If the category is not in the list, FindByValue gives null and
                                // IndexOf gives -1, which clears the selection.
                                cboCategory.SelectedIndex = cboCategory.Items.IndexOf(cboCategory.Items.FindByValue(mydr["Category"].ToString()));
                                // hdnType carries the field type to the Save postback, where "lst"
                                // makes Save read the list instead of the text box.
                                hdnType.Value = mydr["FieldType"].ToString().Trim();
                                if (hdnType.Value != string.Empty)
                                {
                                    hdnMaxLen.Value = mydr["TxtMaxLength"].ToString();
                                    hdnMinVal.Value = mydr["NumMinValue"].ToString();
                                    hdnMaxVal.Value = mydr["NumMaxValue"].ToString();
                                    // Lower-casing lets "TXT" or "Txt" match. A type other than
                                    // txt, num or lst leaves both editors hidden, as set above.
                                    switch (hdnType.Value.ToLower())
                                    {
                                        case "txt":
                                            txtValue.Visible = true;
                                            txtValue.Attributes.Add("onkeypress", "javascript:return isAlphaNumeric_spl(event);");
                                            txtValue.Text = mydr["Value"].ToString(); ;
                                            break;

                                        case "num":
                                            txtValue.Visible = true;
                                            txtValue.Attributes.Add("onkeypress", "javascript:return isFloat(event,this.value);");
                                            txtValue.Text = mydr["Value"].ToString(); ;
                                            break;

                                        case "lst":
                                            cboLiskKey.Visible = true;
                                            cboLiskKey.DataSource = CodeLibrary.dataService.GetSubTypeList(mydr["LstSTKey"].ToString());
                                            cboLiskKey.DataTextField = "Name";
                                            cboLiskKey.DataValueField = "ID";
                                            cboLiskKey.DataBind();
                                            // List settings store the item's text rather than its
                                            // ID, so the current value is matched by text, and
                                            // Save writes the text back.
                                            cboLiskKey.SelectedIndex = cboLiskKey.Items.IndexOf(cboLiskKey.Items.FindByText(mydr["Value"].ToString()));
                                            break;
                                    }
                                }
                                else
                                {
                                    txtValue.Text = mydr["Value"].ToString();
                                }
                            }
                        }
                    }
                }
            }
            // Tooltips are applied on every request that passes the "E" check, postbacks included.
            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table1);
        }

        protected void Page_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // Both commands redirect to the page without an id, which drops any edits and returns
            // to search mode.
            if (e.CommandName == "Clear" | e.CommandName == "Cancel")
            {
                Response.Redirect("Settings.aspx");
                return;
            }
            else if (e.CommandName == "Save")
            {
                string ConfigID = string.Empty;
                string newValue = string.Empty;
                string SQLstr = string.Empty;
                string SQLmsg = string.Empty;
                // Save does nothing and shows no message unless a non-blank "ID" is in the query
                // string.
                if (Request["ID"] != null)
                {
                    ConfigID = Request.QueryString["ID"].ToString().Trim();
                    if (ConfigID != string.Empty)
                    {
                        if (hdnType.Value.ToLower() == "lst")
                        {
                            newValue = cboLiskKey.SelectedItem.Text;
                        }
                        else
                        {
                            newValue = txtValue.Text.Trim();
                        }
                        // The value is checked after trimming, so an entry of only spaces is
                        // rejected here.
                        if (newValue == string.Empty)
                        {
                            lblMsg.Text = "Config value cannot be empty!";
                            return;
                        }
                        int configKey;
                        int.TryParse(ConfigID, out configKey);
                        SQLstr += " Update Config ";
                        // Single quotes are doubled so the value stays inside the SQL string
                        // literal, for example it's becomes 'it''s'.
                        SQLstr = SQLstr + " Set [Value] = '" + newValue.Replace("'", "''");
                        SQLstr = SQLstr + "',LastModifiedBy = '" + Session["LoginID"].ToString().Replace("'", "''");
                        // Date() is evaluated by the database, not in C#.
                        SQLstr += "',LastModifiedOn = Date() ";
                        SQLstr = SQLstr + " Where ID=" + configKey;
                        SQLmsg = CodeLibrary.dataService.ExecCommand(SQLstr);
                        // ExecCommand returns an empty string on success, otherwise error text
                        // that GetErrorDescription turns into the shown message.
                        if (SQLmsg == string.Empty) // if no error
                        {
                            // Application-level values are refreshed before the redirect so the
                            // saved value takes effect.
                            CodeLibrary.FOASCommon.UpdateApplicationVars();
                            Response.Redirect("Settings.aspx");
                            return;
                        }
                        else
                        {
                            lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(SQLmsg);
                            return;
                        }
                    }
                }
            }
            else if (e.CommandName == "Search")
            {
                BindDataToGrid();
            }
        }

        /// <summary>
        /// true selects search mode and false selects edit mode, and each control gets one of the
        /// two opposite states.
        /// </summary>
        private void ToggleButtonStatus(bool Buttonstatus)
        {
            lblValue.Visible = !Buttonstatus;
            btnSave.Visible = !Buttonstatus;
            btnCancel.Visible = !Buttonstatus;
            btnSearch.Visible = Buttonstatus;
            btnClear.Visible = Buttonstatus;
            txtValue.Visible = !Buttonstatus;
        }

        private void Clearfields()
        {
            txtName.Text = "";
            txtValue.Text = "";
            // Index 0 is the prompt row added by FillDropDown, which BindDataToGrid treats as "no
            // category filter".
            cboCategory.SelectedIndex = 0;
            hdnType.Value = string.Empty;
            hdnMaxLen.Value = string.Empty;
            hdnMinVal.Value = string.Empty;
            hdnMaxVal.Value = string.Empty;
        }

        private void FillDropDown()
        {
            // The prompt text is selected once per Config row, but UNION removes the duplicates,
            // leaving a single prompt row. That row sorts with the category names by column 1. If
            // Config is empty, the prompt row is not produced either.
            cboCategory.DataSource = CodeLibrary.dataService.GetDataTable("SELECT '" + CodeLibrary.FOASCommon.GetDropDownSelectText() + "' as Category from Config UNION SELECT distinct Category FROM Config Order By 1");
            cboCategory.DataTextField = "Category";
            cboCategory.DataValueField = "Category";
            cboCategory.DataBind();
        }

        protected void BindDataToGrid()
        {
            // "1=1" lets each optional filter be appended with " and" whatever other filters are
            // present.
            string strSQL = "Select ID,Name,Category,Value From Config Where 1=1 ";
            if (txtName.Text != "")
            {
                // Name is matched as a substring, and quotes are doubled as in Save.
                strSQL = strSQL + " and Name like '%" + txtName.Text.Replace("'", "''") + "%'";
            }
            if (cboCategory.SelectedIndex != 0)
            {
                strSQL = strSQL + " and Category = '" + cboCategory.SelectedValue.Trim().Replace("'", "''") + "'";
            }
            strSQL += " order by Name";

            try
            {
                DataTable objDT = CodeLibrary.dataService.GetDataTable(strSQL);
                DataView dv = objDT.DefaultView;
                // Both values must be set. The direction keeps its leading space, so "Name" + "
                // DESC" gives "Name DESC".
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    dv.Sort = LastSortColumn + LastSortDirection;
                }
                gvConfig.DataSource = dv;
                // Column 0 is switched on only for DataBind and off again, so its cells are filled
                // while the column stays hidden.
                gvConfig.Columns[0].Visible = true;
                gvConfig.DataBind();
                gvConfig.Columns[0].Visible = false;
            }
            catch (Exception eSQL)
            {
                // On failure the message goes to lblMsg and the grid keeps what it showed before.
                lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(eSQL.Message);
                return;
            }
        }

        protected void gvConfig_PageIndexChanging1(object sender, GridViewPageEventArgs e)
        {
            // The grid is bound by hand, so the new page index only shows after rebinding.
            gvConfig.PageIndex = e.NewPageIndex;
            BindDataToGrid();
        }

        protected void gvConfig_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            // The direction flips on every click, whether or not the column changed. Sorting Name
            // to " DESC" and then clicking Category gives "Category ASC".
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                BindDataToGrid();
            }
            else
            {
                LastSortDirection = " ASC";
                BindDataToGrid();
            }
        }

        protected void gvConfig_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row gets clickable sort links, with "Name" passed as the default
                // column.
                CodeLibrary.FOASCommon.MakeGridViewHeaderClickable(gvConfig, e.Row, LastSortColumn, LastSortDirection, "Name");
            }
        }

    }
}
