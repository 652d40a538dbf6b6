/*
 * Administers user-defined field definitions one module at a time. Page_Load checks access, fills
 * the module list with only those subtypes that have rows in udfdefs, selects the module named in
 * the query string and binds that module's definitions to the grid. RowDataBound turns each row's
 * hidden column values into selections in the Active, Type and drop-down key lists. On Save,
 * Page_Command reads every row back, builds one UPDATE per row plus optional column-clearing
 * UPDATEs, joins them with the "!|~|" marker and sends them in a single ExecCommand call. The
 * hidden hdnTxtModID field carries the selected module id from one request to the next for the
 * WHERE clause.
 */
#region Directives
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;
#endregion

namespace FOAS.admin
{
    public partial class UDF : basePage
    {
        #region Constants
        private const string MODULE_NAME = "User Defined Field";
        /// <summary>
        /// Holds the text returned by the most recent access check; an empty string means the check
        /// passed.
        /// </summary>
        protected string AccessMessage = string.Empty;
        #endregion

        #region EVENT HANDLERS
        protected void Page_Load(object sender, System.EventArgs e)
        {
            SetFocus(cboModuleList);
            hdntxtCaption.Value = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
            // The "E" check runs on every request; when it fails, the whole editing area is hidden
            // and nothing else on the page is loaded.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != string.Empty)
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            if (!IsPostBack)
            {
                // The "U" and "I" checks only hide the update button, so a user who fails them can
                // still view the grid.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != string.Empty)
                {
                    btnUpdate.Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                if (AccessMessage != string.Empty)
                {
                    btnUpdate.Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
                // The module list must be bound before the query-string module can be looked up
                // among its items.
                ModuleFill();
                if (Request["ModuleName"] != null)
                {
                    // Set after a successful save redirect, so the user returns to the module they
                    // just edited.
                    cboModuleList.SelectedIndex = cboModuleList.Items.IndexOf(cboModuleList.Items.FindByValue(Request["ModuleName"].ToString()));
                }
                // Stored so that Page_Command builds its WHERE clause from the module that was
                // bound, not from a later change to the list.
                hdnTxtModID.Value = cboModuleList.SelectedValue;
                FillGrid(cboModuleList.SelectedValue);
            }
            FOASCommon.ToolTip(MODULE_NAME, Table1);
        }

        protected void ModuleFill()
        {
            cboModuleList.DataTextField = "NAME";
            cboModuleList.DataValueField = "ID";
            cboModuleList.DataSource = dataService.GetDataTable("select id,name from subtypes where id in (select distinct regid from udfdefs)");
            cboModuleList.DataBind();
        }

        protected void FillGrid(string ModName)
        {
            try
            { 
                // ToSqlNumber turns a missing or non-numeric module id into "null", so the query
                // then returns no rows instead of failing.
                grdMain.DataSource = dataService.GetDataTable("select * from udfdefs where regid=" + ToSqlNumber(ModName));
                // Columns 0 to 3 are made visible while binding so that their cells receive text
                // that RowDataBound and Page_Command read; they are hidden again afterward so they
                // do not appear on screen.
                grdMain.Columns[0].Visible = true;
                grdMain.Columns[1].Visible = true;
                grdMain.Columns[2].Visible = true;
                grdMain.Columns[3].Visible = true;
                grdMain.DataBind();
                grdMain.Columns[0].Visible = false;
                grdMain.Columns[1].Visible = false;
                grdMain.Columns[2].Visible = false;
                grdMain.Columns[3].Visible = false;
                // Gives client script the number of rendered rows.
                gridCount.Value = grdMain.Rows.Count.ToString();
            }
            catch (Exception ex)
            {
                lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string strIsActivate, strType;

                HtmlInputText txtSortno = (HtmlInputText)e.Row.FindControl("txtSortno");
                // Client-side key filters only; the server still passes the sort number and max
                // length through ToSqlNumber on save.
                txtSortno.Attributes.Add("onkeypress", "return isNumeric(event);");

                HtmlInputText txtCaption = (HtmlInputText)e.Row.FindControl("txtCaption");
                txtCaption.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");

                HtmlInputText txtMaxLen = (HtmlInputText)e.Row.FindControl("txtMaxLen");
                txtMaxLen.Attributes.Add("onkeypress", "return isNumeric(event);");

                Label lblSlNo = (Label)e.Row.FindControl("lblSlNo");
                // DataItemIndex is zero-based, so the first row shows 1.
                lblSlNo.Text = (e.Row.DataItemIndex + 1).ToString();

                // Cells 0, 1 and 3 hold IsActive, Type and DropDownKey from the hidden columns;
                // cell 2 holds the Code that Page_Command uses in its WHERE clause.
                strIsActivate = e.Row.Cells[0].Text;
                strType = e.Row.Cells[1].Text;
                string strDropDownKey="";
                strDropDownKey = e.Row.Cells[3].Text;

                // Compared without regard to case, so "True" maps to "1" and any other text maps
                // to "0".
                string strIsActiveValue = (strIsActivate.ToLower() == "true") ? "1" : "0";
                //Active/InActive ....
                DropDownList DRPIsActive = (DropDownList)e.Row.FindControl("IsActivate");
                DRPIsActive.Items.Add(new ListItem("No", "0"));
                DRPIsActive.Items.Add(new ListItem("Yes", "1"));
                if (strIsActivate != string.Empty)
                {
                    DRPIsActive.SelectedIndex = DRPIsActive.Items.IndexOf(DRPIsActive.Items.FindByValue(strIsActiveValue));
                }

                DropDownList DRPType = (DropDownList)e.Row.FindControl("TypeList");
                DRPType.Items.Add(new ListItem("Text", "Text"));
                DRPType.Items.Add(new ListItem("List", "List"));
                DRPType.Items.Add(new ListItem("Date", "Date"));
                DRPType.Items.Add(new ListItem("DateTime", "DateTime"));
                // Only the first 11 characters of the type list's client id are kept, and each
                // bound row overwrites the value, so the last row's value remains.
                gridConID.Value = DRPType.ClientID.Substring(0,11);
                if (strType != string.Empty)
                {
                    DRPType.SelectedIndex = DRPType.Items.IndexOf(DRPType.Items.FindByValue(strType));
                }
                
                DropDownList cboKey = (DropDownList)e.Row.FindControl("cboKey");
                cboKey.DataSource = getSubtypes();
                cboKey.DataTextField = "SubName";
                cboKey.DataValueField = "Value";
                cboKey.DataBind();
                int intSelectedIndex = 0;
                // An empty bound cell renders as "&nbsp;", so that case keeps index 0, the
                // "<-Pick->" entry.
                if (strDropDownKey.Trim() != "&nbsp;")
                {
                    // Key values from getSubtypes end with "|", so the stored key has "|" appended
                    // before the lookup; for example, stored key ABC matches value "ABC|".
                    intSelectedIndex = cboKey.Items.IndexOf(cboKey.Items.FindByValue(strDropDownKey + "|"));
                }
                cboKey.SelectedIndex = intSelectedIndex;
            }
        }
        
        protected void Page_Command(Object sender, CommandEventArgs e)             //.... Update button click event......     
        {
            if (e.CommandName == "Save")
            {
                string strSqlCommand="";
                string strKey=string.Empty;
                {
                foreach (GridViewRow data in grdMain.Rows)
                {
                    // Every row gets its own UPDATE statement, each ending with the "!|~|" marker,
                    // and all of them share one string.
                    strSqlCommand += "Update udfdefs set ";
                    DropDownList isActivate = (DropDownList)data.FindControl("IsActivate");
                    strSqlCommand += "IsActive=" + isActivate.SelectedValue;

                    HtmlInputText txtSortNo = (HtmlInputText)data.FindControl("txtSortno");
                    if (txtSortNo.Value.Trim() != string.Empty)
                    {
                        strSqlCommand += ", SortNo=" + ToSqlNumber(txtSortNo.Value);
                    }
                    else
                    {
                        strSqlCommand += ", SortNo=null";
                    }

                    HtmlInputText txtCaption = (HtmlInputText)data.FindControl("txtCaption");
                    // Single quotes are doubled so a caption such as O'Neil stays inside the SQL
                    // string literal.
                    strSqlCommand += ", Caption='" + txtCaption.Value.Replace("'", "''") + "'";

                    // The type is written only for active rows, so an inactive row keeps whatever
                    // type is already stored.
                    if (isActivate.SelectedValue == "1")
                    {
                        DropDownList DRPType = (DropDownList)data.FindControl("TypeList");
                        strSqlCommand += ", Type='" + DRPType.SelectedValue + "'";
                    }
                    HtmlInputText txtMaxLen = (HtmlInputText)data.FindControl("txtMaxLen");
                    string strSetClause = string.Empty;
                    if (txtMaxLen.Value.ToLower() != string.Empty)
                    {
                        // A non-numeric entry also becomes "null" through ToSqlNumber.
                        strSetClause = ", MaxSize=" + ToSqlNumber(txtMaxLen.Value);
                    }
                    else
                    {
                        strSetClause = ", MaxSize=null";
                    }
                    strSqlCommand += strSetClause;

                    DropDownList cboKey = (DropDownList)data.FindControl("cboKey");
                    // Index 0 is treated as "no key", which is the position RowDataBound gives to
                    // rows with an empty key.
                    if (cboKey.SelectedIndex == 0)
                    {
                        strSetClause = ", DropDownKey = null";
                    }
                    else
                    {
                        strKey = cboKey.SelectedValue;
                        // Drops the trailing "|" that getSubtypes leaves on each value, so "ABC|"
                        // is stored as "ABC".
                        strKey = strKey.Substring(0, strKey.Length - 1);
                        strSetClause = ", DropDownKey='" + strKey + "'";
                    }
                    strSqlCommand += strSetClause;

                    strSqlCommand = strSqlCommand + " where Regid=" + ToSqlNumber(hdnTxtModID.Value) + " and Code='" + data.Cells[2].Text + "'" + "!|~|"; 
                }
                //This is for DropDown Delete
                string strValues;
                strValues = hdnType.Value;
                string[] strArray = strValues.Split('|');
                // The bound stops one short because a trailing "|" leaves an empty last element;
                // for example, "A|B|" splits to "A", "B" and "" and only A and B are used.
                for (int i = 0; i < strArray.Length-1; i++)
                {
                    // Only names made of letters, digits and underscores are placed into a column
                    // name; any other entry is skipped.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(strArray[i], "^[A-Za-z0-9_]+$"))
                        continue;
                    strSqlCommand=strSqlCommand+ " Update " + UDFLayout.GetTableName(cboModuleList.SelectedItem.Text) + " set ";
                    // This statement has no WHERE clause, so column udf plus the name is set to
                    // null in every row of the module's table.
                    strSqlCommand=strSqlCommand+ " udf"+ strArray[i] +" = null" + "!|~|";
                }
                string result = dataService.ExecCommand(strSqlCommand);
                // An empty result means the batch succeeded; the redirect reloads the page with
                // the same module so the grid shows the saved values.
                if (result == string.Empty)
                {
                    Response.Redirect("UDF.aspx?ModuleName=" + cboModuleList.SelectedValue);
                    return;
                }
                lblMsg.Text = FOASCommon.GetErrorDescription(result);
               }
           }
        }

        protected void ModuleList_SelectedIndexChanged1(Object sender, EventArgs e)
        {
            // Keeps the hidden module id aligned with the new selection before the grid is
            // rebound.
            hdnTxtModID.Value = cboModuleList.SelectedValue;
            FillGrid(cboModuleList.SelectedValue);
            FOASCommon.ToolTip(MODULE_NAME, Table1);
        }
        #endregion

        #region PRIVATE METHODS
        protected DataTable getSubtypes()
        {
            string strSQL = string.Empty;
            // The first branch supplies the "<-Pick->" entry with value '0'; because UNION removes
            // duplicates, it appears only once even though it is selected from every SubTypes row.
            strSQL = " Select '0' as [Value],'<-Pick->' as SubName from SubTypes";
            // Mid from 1 to INSTR takes the name up to and including the first "|", so
            // "ABC|Orders" gives value "ABC|" and caption "Orders".
            strSQL = strSQL + "  Union  Select Mid([Name],1,(INSTR(Name,'|'))) as [Value],  ";
            // The placeholder caption is shown as "Register", and text after the pipe is cut at 50
            // characters.
            strSQL = strSQL + " iif(MID([name],(INSTR(Name,'|')+1),50) = '<%SUB_REG_CAPTION%>','Register',";
            strSQL = strSQL + " MID([name],(INSTR(Name,'|')+1),50)) as SubName";
            strSQL = strSQL + " From SubTypes  Where Code='SubTypeDef' ";
            strSQL = strSQL + "  And IsActive = True and IsEditable= True";
            return dataService.GetDataTable(strSQL);
        }

        private static string ToSqlNumber(string value)
        {
            long number;
            // Trims the input and keeps only values that parse as a 64-bit integer; " 12 " gives
            // "12", while "abc", an empty string or null gives "null", which is written unquoted
            // into the SQL.
            return long.TryParse((value ?? string.Empty).Trim(), out number) ? number.ToString() : "null";
        }
        #endregion
    }
}
